/*
 * Reads a Canvas submission XML file chosen on the form and builds a pole model in the host
 * application from it. ProcessPole first checks that the mapping config and the catalog are
 * loaded. It then reads the pole's own values from the first section named Pole and selects the
 * framing mapping from the Framing response. Next it resolves the builder's interstitial keys and
 * turns each response group in the Span, Equipment, Guys and Riser sections into attachments,
 * whose element templates come from GetElement. After that it asks TestAndPromptSave, closes the
 * current pole and hands everything to PoleModelBuilder.BuildPoleModel, using the spacings from
 * the framing mapping, then adds any image paths. Problems that don't stop the import are gathered
 * in cErrors and shown together at the end, and AutoSummary is turned off for the whole run and
 * put back afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PPL_Lib;
using System.Collections.Specialized;
using PoleScreeningToolBase;
using GalvoLio;
using GalvoLio.Properties;
using System.Xml;

namespace CanvasPoleScreeningTool
{
    /// <summary>
    /// Canvas-specific screening form. The input and photo path fields, cConfigLoaded, cMappingSet,
    /// GetElement, PoleCode and Status are inherited members, not declared here. This subclass adds
    /// the registry and dialog settings and the XML parsing in ProcessPole.
    /// </summary>
    public class CanvasPoleScreeningForm : PoleScreeningForm
    {

        /// <summary>
        /// Messages for unknown labels, unexpected tags and missing interstitial keys. It is
        /// cleared at the start of each ProcessPole run and, if anything was added, shown as a text
        /// file in the finally block, so one list covers everything in the file.
        /// </summary>
        StringCollection cErrors = new StringCollection();

        public CanvasPoleScreeningForm(PPLMain pPPLMain)
            : base(pPPLMain)
        {
        }

        /// <summary>
        /// These overrides give the base form its registry key and the open-file dialog's filter
        /// and title; the filter limits the picker to .xml files.
        /// </summary>
        protected override string cRegBase => "Software\\CANVAS2OCP";
        protected override string cOfdFilter => "Canvas Submission|*.xml";
        protected override string cOfdTitle => "Canvas Submission File";

        /// <summary>
        /// Runs one import from the file named in the input field. Every recoverable problem is
        /// appended to cErrors. Every unrecoverable one, whether a bad number, a missing child
        /// element, an unknown framing key or an unexpected section, throws and is reported once by
        /// the catch at the end.
        /// </summary>
        protected override void ProcessPole()
        {
            // Both guards return before cErrors is cleared or AutoSummary is touched, so an
            // unloaded config or catalog changes nothing and shows no error list.
            if (!cConfigLoaded)
            {
                MessageBox.Show("Mapping Config not loaded.");
                return;
            }
            if (!cPPLMain.IsCatalogLoaded(true))
                return;

            // The path is taken straight from the form field. An empty path or an unreadable or
            // malformed file makes Load throw, and the outer catch reports that in a message box.
            string aInPath = inputPath.Text;
            cErrors.Clear();

            // The caller's AutoSummary setting is saved and turned off for the build. The finally
            // block restores it even when a return or an exception leaves early.
            bool lAutoSummary = cPPLMain.AutoSummary;
            cPPLMain.AutoSummary = false;
            try
            {
                // The builder supplies InterstitialKeysList and BuildPoleModel. The definition
                // collects the pole-level values read from the Pole section.
                PoleModelBuilder lPMB = new PoleModelBuilder();

                PoleModelBuilder.PoleDefinition lPoleDef = new PoleModelBuilder.PoleDefinition();

                Status = "Opening input";
                XmlDocument lSubmission = new XmlDocument();
                Status = "Reading pole";
                lSubmission.Load(aInPath);
                // The XPath is evaluated against the document node, so ./Submission matches only a
                // root element named Submission. The body therefore runs once, or not at all when
                // the root has another name, and in that case nothing is built and no error is
                // raised.
                foreach (XmlNode lResult in lSubmission.SelectNodes("./Submission"))
                {
                    string lFramingKey = string.Empty;

                    DateTime lAuditDate = DateTime.Now;
                    StringCollection lAuditExtraLines = new StringCollection();
                    // Image file paths collected from Image Capture responses and passed to
                    // SetPoleImages once the model has been built.
                    StringCollection lModelPhotos = new StringCollection();

                    // The Id attribute is required: without it the indexer returns null and .Value
                    // throws, which aborts the run through the outer catch. The id is also used in
                    // image file names and in the framing error message.
                    string lSubmissionId = lResult.Attributes["Id"].Value;

                    // Collector and submission details for the audit lines. Each SelectSingleNode
                    // must find its element, or reading InnerText on the null result throws.
                    lAuditExtraLines.Add("Submission ID : " + lSubmissionId);
                    lAuditExtraLines.Add("Collected by UserName : " + lResult.SelectSingleNode("./UserName").InnerText);
                    lAuditExtraLines.Add("Collected by FirstName : " + lResult.SelectSingleNode("./FirstName").InnerText);
                    lAuditExtraLines.Add("Collected by LastName : " + lResult.SelectSingleNode("./LastName").InnerText);
                    lAuditExtraLines.Add("Collection GUID : " + lResult.SelectSingleNode("./ResponseID").InnerText);
                    lAuditExtraLines.Add("Submission Date : " + lResult.SelectSingleNode("./Date").InnerText);

                    // The section list is walked twice: first for the Pole section, then, after
                    // the framing mapping is set, for attachments.
                    XmlNodeList lSections = lResult.SelectNodes("./Sections/Section");

                    foreach (XmlNode lSection in lSections)
                    {
                        XmlNode lNameNode = lSection.SelectSingleNode("./Name");
                        // Sections with no Name element, or with a name other than Pole, are
                        // skipped in this first pass.
                        if (lNameNode == null || lNameNode.InnerText != "Pole")
                            continue;

                        // .//Response finds responses at any depth under the section, so nested
                        // groups are flattened into one list. Every response must have Label,
                        // Value and Type children.
                        foreach (XmlNode lResponse in lSection.SelectNodes(".//Response"))
                        {
                            string lLabel = lResponse.SelectSingleNode("./Label").InnerText.Trim();
                            string lValue = lResponse.SelectSingleNode("./Value").InnerText.Trim();
                            string lType = lResponse.SelectSingleNode("./Type").InnerText.Trim();

                            switch (lLabel)
                            {
                                case "Pole ID":
                                    lPoleDef.cPoleNumber = lValue;
                                    break;
                                case "Length":
                                    lPoleDef.cPoleLength = Convert.ToInt32(lValue);
                                    break;
                                case "Class":
                                    lPoleDef.cPoleClass = lValue;
                                    break;
                                case "Species":
                                    lPoleDef.cSpecies = lValue;
                                    break;
                                case "Circumference":
                                    lPoleDef.cGroundlineCircumference = Convert.ToDouble(lValue);
                                    break;
                                case "Framing":
                                    // Only the key is stored here; it is looked up in the mapping
                                    // set after this section loop.
                                    lFramingKey = lValue;
                                    break;
                                case "Location":
                                    // Only GPS-typed Location responses are parsed. The value is
                                    // split on the comma, and the text after the first colon of
                                    // each part is used, so a:45.5,b:-122.6 gives latitude 45.5
                                    // and longitude -122.6. Any split or parse failure sets both
                                    // coordinates to 0 rather than failing.
                                    if (lType != "GPS")
                                        break;

                                    try
                                    {
                                        string[] lLocation = lValue.Split(new char[] { ',' });
                                        lPoleDef.cLatitude = Convert.ToDouble(lLocation[0].Split(new char[] { ':' })[1]);
                                        lPoleDef.cLongitude = Convert.ToDouble(lLocation[1].Split(new char[] { ':' })[1]);
                                    }
                                    catch
                                    {
                                        lPoleDef.cLatitude = 0;
                                        lPoleDef.cLongitude = 0;
                                    }
                                    break;
                                case "Date":
                                    // Only Date-typed responses reach the parse; if the parse
                                    // throws, lAuditDate is set to the current time.
                                    if (lType != "Date")
                                        break;
                                    try
                                    {
                                        DateTime lDate = DateTime.Parse(lValue);
                                    }
                                    catch (Exception) // ignore bad conversion: use current date/time
                                    {
                                        lAuditDate = DateTime.Now;
                                    }
                                    break;
                                case "Notes":
                                    // Note text is appended after the six collector and submission
                                    // lines.
                                    lAuditExtraLines.Add(lValue);
                                    break;
                                // These labels are accepted and ignored, so they don't show up as
                                // unknown elements in cErrors.
                                case "Actual or Estimate Length":
                                    break;
                                case "Actual or Estimate Class":
                                    break;
                                case "LoadCase":
                                    break;
                                default:
                                    // Any other label is treated as an image reference when its
                                    // type is Image Capture, and otherwise as an error. For value
                                    // v and submission id 12 the path becomes the photo folder
                                    // plus \Submission_12_Image_v.jpg, and the file's existence
                                    // isn't checked here. An empty value adds nothing.
                                    if (lType == "Image Capture")
                                    {
                                        if (lValue != string.Empty)
                                        {
                                            lModelPhotos.Add(photoPath.Text + "\\" + "Submission_" + lSubmissionId + "_Image_" + lValue + ".jpg");
                                        }
                                    }
                                    else
                                    {
                                        // Unknown labels are logged but don't stop the import.
                                        cErrors.Add("Unknown XML element: Pole." + lLabel);
                                    }
                                    break;
                            }
                        }
                        // Only the first section named Pole is read. Any later Pole sections are
                        // skipped again in the attachment pass.
                        break;
                    }

                    // PoleCode is inherited and is given to every pole built in this run.
                    lPoleDef.cCode = PoleCode;

                    // If the mapping set has no mapping for the key, cCurrentFramingMapping stays
                    // null and the exception names the key and the submission. The key stays empty
                    // when no Framing response was seen. The chosen mapping later supplies the
                    // spacings for BuildPoleModel.
                    cMappingSet.SetFraming(lFramingKey);
                    if (cMappingSet.cCurrentFramingMapping == null)
                        throw new Exception("Framing Key \"" + lFramingKey + "\" not found: " + "Submission_" + lSubmissionId);

                    // Each key the builder lists must resolve through GetElement. The first key
                    // that is missing is logged, and the method returns before the open pole is
                    // closed. The finally block still shows cErrors and restores AutoSummary.
                    Dictionary<string, PPL_Lib.PPLElement> lInterstitalKeys = new Dictionary<string, PPL_Lib.PPLElement>();
                    foreach (string key in lPMB.InterstitialKeysList)
                    {
                        PPL_Lib.PPLElement lElement = GetElement(key);
                        if (lElement != null)
                            lInterstitalKeys.Add(key, lElement);
                        else
                        {
                            cErrors.Add("No interstital key for: " + key);
                            return;
                        }
                    }

                    // Shared out variable for every TryParse below. A failed parse skips the
                    // assignment, so the field keeps its default value rather than a value from an
                    // earlier response.
                    double lNumeric = 0.0D;

                    List<PoleModelBuilder.PoleAttachment> lAttachments = new List<PoleModelBuilder.PoleAttachment>();
                    // Second pass over all sections. Here a section with no Name element throws
                    // NullReferenceException, unlike in the first pass, where it was simply
                    // skipped.
                    foreach (XmlNode lSection in lSections)
                    {
                        string lSectionName = lSection.SelectSingleNode("./Name").InnerText;

                        if (lSectionName == "Pole")
                            continue;

                        // Each ResponseGroup becomes zero, one or more attachments, depending on
                        // the section name. An unknown section name throws only when that section
                        // has at least one ResponseGroup; an unknown section with no groups is
                        // passed over silently.
                        foreach (XmlNode lResponseGroup in lSection.SelectNodes(".//ResponseGroup"))
                        {
                            // A Span group describes a wire with a fore side and a back side.
                            // Level, Quantity, Construction and Insulator Type go straight onto
                            // the attachment, and Type and Size build the element key.
                            if (lSectionName == "Span")
                            {
                                PoleModelBuilder.PoleAttachment lAttachment = new PoleModelBuilder.PoleAttachment();
                                XmlNodeList lResponses = lResponseGroup.SelectNodes(".//Response");
                                string lAttachmentType = string.Empty;
                                string lAttachmentSize = string.Empty;
                                foreach (XmlNode lResponse in lResponses)
                                {
                                    string lLabel = lResponse.SelectSingleNode("./Label").InnerText.Trim();
                                    string lValue = lResponse.SelectSingleNode("./Value").InnerText.Trim();
                                    string lType = lResponse.SelectSingleNode("./Type").InnerText.Trim();

                                    switch (lLabel)
                                    {
                                        case "Level":
                                            lAttachment.cLocation = Convert.ToInt32(lValue);
                                            break;
                                        case "Type":
                                            lAttachmentType = lValue;
                                            break;
                                        case "Size":
                                            lAttachmentSize = PoleModelBuilder.PoleAttachment.StringToSizeCode(lValue);
                                            break;
                                        case "Quantity":
                                            lAttachment.cQuantity = Convert.ToInt32(lValue);
                                            break;
                                        case "Construction":
                                            lAttachment.cConstruction = PoleModelBuilder.PoleAttachment.StringToConstruction(lValue);
                                            break;
                                        case "Insulator Type":
                                            lAttachment.cInsulatorType = PoleModelBuilder.PoleAttachment.StringToInsulator(lValue);
                                            break;
                                        // Lengths are read in yards and rounded to whole feet: a
                                        // Fore Length of 40.2 gives Math.Round(120.6) = 121 ft.
                                        // Angles are rounded to whole degrees.
                                        case "Fore Length":
                                            if (double.TryParse(lValue, out lNumeric))
                                                lAttachment.cForeSpanLength = Math.Round(lNumeric * 3); // Yd to ft
                                            break;
                                        case "Fore Angle":
                                            if (double.TryParse(lValue, out lNumeric))
                                                lAttachment.cForeSpanAngle = Math.Round(lNumeric);
                                            break;
                                        case "Fore Tension":
                                            try
                                            {
                                                // An unrecognised tension string falls back to NORMAL
                                                // instead of failing.
                                                lAttachment.cForeSpanTension = PoleModelBuilder.PoleAttachment.StringToTension(lValue);
                                            }
                                            catch
                                            {
                                                lAttachment.cForeSpanTension = PoleModelBuilder.PoleAttachment.TENSION_TYPE.NORMAL;
                                            }
                                            break;
                                        // Same yard-to-foot conversion for the back side: 15 yd
                                        // gives 45 ft.
                                        case "Back Length":
                                            if (double.TryParse(lValue, out lNumeric))
                                                lAttachment.cBackSpanLength = Math.Round(lNumeric * 3);
                                            break;
                                        case "Back Angle":
                                            if (double.TryParse(lValue, out lNumeric))
                                                lAttachment.cBackSpanAngle = Math.Round(lNumeric);
                                            break;
                                        case "Back Tension":
                                            try
                                            {
                                                lAttachment.cBackSpanTension = PoleModelBuilder.PoleAttachment.StringToTension(lValue);
                                            }
                                            catch
                                            {
                                                lAttachment.cBackSpanTension = PoleModelBuilder.PoleAttachment.TENSION_TYPE.NORMAL;
                                            }
                                            break;
                                        case "Note":
                                            lAttachment.cNote = lValue.Trim();
                                            break;
                                        default:
                                            // Unknown Span labels are logged, and the rest of the
                                            // group is still built.
                                            cErrors.Add("Unexpected tag in \"Span\" " + lLabel);
                                            break;
                                    }
                                }
                                // The element key is the Type, or Type_SizeCode when the size code
                                // is non-empty, so type T with size code S gives T_S. A blank Type
                                // drops the whole group without logging anything.
                                string lKey = lAttachmentType.Trim();
                                if (lKey != string.Empty)
                                {
                                    if (lAttachmentSize.Trim() != string.Empty)
                                        lKey = lKey + "_" + lAttachmentSize.Trim();

                                    // The fore and back templates are looked up from the same key.
                                    lAttachment.cElementTemplate = GetElement(lKey);
                                    lAttachment.cBackSpanElementTemplate = GetElement(lKey);

                                    // The template's kind decides the path. A PPLSpan keeps the
                                    // group as one attachment, and a PPLGuyBrace splits it into
                                    // separate fore and back attachments. A key that resolves to
                                    // null or to another element kind adds nothing and logs
                                    // nothing.
                                    if (lAttachment.cElementTemplate != null)
                                    {
                                        if (lAttachment.cElementTemplate is PPLSpan)
                                            if (lAttachment.cBackSpanElementTemplate == null || lAttachment.cBackSpanElementTemplate is PPLSpan)
                                                lAttachments.Add(lAttachment);

                                        if (lAttachment.cElementTemplate is PPLGuyBrace && (lAttachment.cBackSpanElementTemplate == null || lAttachment.cBackSpanElementTemplate is PPLGuyBrace))
                                        {
                                            // Each side is added only when its length is over 0.5
                                            // ft, so a missing or zero length skips that side. The
                                            // guy zone of both pieces is derived from the element
                                            // key itself, and each piece takes its side's length
                                            // as cLength and its angle as cOrientation.
                                            if (lAttachment.cForeSpanLength > 0.5)
                                            {
                                                PoleModelBuilder.PoleAttachment lForeSpan = new PoleModelBuilder.PoleAttachment();
                                                lForeSpan.cGuyZone = PoleModelBuilder.PoleAttachment.StringToGuyZone(lKey);
                                                lForeSpan.cElementTemplate = lAttachment.cElementTemplate;
                                                lForeSpan.cLength = lAttachment.cForeSpanLength;
                                                lForeSpan.cOrientation = lAttachment.cForeSpanAngle;
                                                lAttachments.Add(lForeSpan);
                                            }
                                            if (lAttachment.cBackSpanLength > 0.5)
                                            {
                                                PoleModelBuilder.PoleAttachment lBackSpan = new PoleModelBuilder.PoleAttachment();
                                                lBackSpan.cGuyZone = PoleModelBuilder.PoleAttachment.StringToGuyZone(lKey);
                                                // The back piece is flagged with
                                                // cUsePreviousGuyHeight. When both sides are
                                                // present, it is always added right after the fore
                                                // piece.
                                                lBackSpan.cUsePreviousGuyHeight = true;
                                                lBackSpan.cElementTemplate = lAttachment.cElementTemplate;
                                                if (lAttachment.cBackSpanElementTemplate is PPLGuyBrace)
                                                    lBackSpan.cElementTemplate = lAttachment.cBackSpanElementTemplate;

                                                lBackSpan.cLength = lAttachment.cBackSpanLength;
                                                lBackSpan.cOrientation = lAttachment.cBackSpanAngle;
                                                lAttachments.Add(lBackSpan);
                                            }
                                        }
                                    }
                                }
                            }
                            else if (lSectionName == "Equipment")
                            {
                                // An Equipment group becomes one attachment, keyed like a span as
                                // Type or Type_SizeCode, with Angle rounded to whole degrees. It
                                // is kept only if GetElement finds a template, and a blank Type
                                // drops the group silently.
                                PoleModelBuilder.PoleAttachment lAttachment = new PoleModelBuilder.PoleAttachment();
                                XmlNodeList lResponses = lResponseGroup.SelectNodes(".//Response");
                                string lAttachmentType = string.Empty;
                                string lAttachmentSize = string.Empty;
                                foreach (XmlNode lResponse in lResponses)
                                {
                                    string lLabel = lResponse.SelectSingleNode("./Label").InnerText.Trim();
                                    string lValue = lResponse.SelectSingleNode("./Value").InnerText.Trim();
                                    string lType = lResponse.SelectSingleNode("./Type").InnerText.Trim();

                                    switch (lLabel)
                                    {
                                        case "Level":
                                            lAttachment.cLocation = Convert.ToInt32(lValue);
                                            break;
                                        case "Type":
                                            lAttachmentType = lValue;
                                            break;
                                        case "Size":
                                            lAttachmentSize = PoleModelBuilder.PoleAttachment.StringToSizeCode(lValue);
                                            break;
                                        case "Quantity":
                                            lAttachment.cQuantity = Convert.ToInt32(lValue);
                                            break;
                                        case "Angle":
                                            if (double.TryParse(lValue, out lNumeric))
                                                lAttachment.cOrientation = Math.Round(lNumeric);
                                            break;
                                        case "Notes":
                                            lAttachment.cNote = lValue.Trim();
                                            break;
                                        default:
                                            cErrors.Add("Unexpected tag in \"Equipment\" " + lLabel);
                                            break;
                                    }
                                }
                                string lKey = lAttachmentType.Trim();
                                if (lKey != string.Empty)
                                {
                                    if (lAttachmentSize.Trim() != string.Empty)
                                        lKey = lKey + "_" + lAttachmentSize.Trim();

                                    lAttachment.cElementTemplate = GetElement(lKey);

                                    if (lAttachment.cElementTemplate != null)
                                        lAttachments.Add(lAttachment);
                                }
                            }
                            else if (lSectionName == "Guys")
                            {
                                // A guy group's element key starts as Down Guy. Here Type sets the
                                // guy zone rather than the key, and Size is kept as a measured
                                // diameter.
                                PoleModelBuilder.PoleAttachment lAttachment = new PoleModelBuilder.PoleAttachment();
                                XmlNodeList lResponses = lResponseGroup.SelectNodes(".//Response");
                                string lAttachmentType = "Down Guy";
                                foreach (XmlNode lResponse in lResponses)
                                {
                                    string lLabel = lResponse.SelectSingleNode("./Label").InnerText.Trim();
                                    string lValue = lResponse.SelectSingleNode("./Value").InnerText.Trim();
                                    string lType = lResponse.SelectSingleNode("./Type").InnerText.Trim();

                                    switch (lLabel)
                                    {
                                        case "Level":
                                            lAttachment.cLocation = Convert.ToInt32(lValue);
                                            break;
                                        case "Type":
                                            lAttachment.cGuyZone = PoleModelBuilder.PoleAttachment.StringToGuyZone(lValue);
                                            break;
                                        case "Size":
                                            if (double.TryParse(lValue, out lNumeric))
                                                lAttachment.cMeasuredGuyDiameter = lNumeric;
                                            break;
                                        case "Lead Length":
                                            if (double.TryParse(lValue, out lNumeric))
                                                lAttachment.cLength = Math.Round(lNumeric);
                                            break;
                                        case "Sidewalk Guy":
                                            // The check is case-sensitive: Yes or Y makes a
                                            // sidewalk guy and switches the element key to
                                            // Sidewalk Guy, while yes does not.
                                            lAttachment.cSidewalkGuy = lValue.Contains("Y");
                                            if (lAttachment.cSidewalkGuy)
                                                lAttachmentType = "Sidewalk Guy";
                                            break;
                                        case "Strut Height":
                                            if (double.TryParse(lValue, out lNumeric))
                                                lAttachment.cSidewalkGuyStrutHeight = Math.Round(lNumeric);
                                            break;
                                        case "Strut Length":
                                            if (double.TryParse(lValue, out lNumeric))
                                                lAttachment.cSidewalkGuyStrutLength = Math.Round(lNumeric);
                                            break;
                                        case "Quantity":
                                            lAttachment.cQuantity = Convert.ToInt32(lValue);
                                            break;
                                        case "Angle":
                                            if (double.TryParse(lValue, out lNumeric))
                                                lAttachment.cOrientation = Math.Round(lNumeric);
                                            break;
                                        case "Notes":
                                            lAttachment.cNote = lValue.Trim();
                                            break;
                                        default:
                                            cErrors.Add("Unexpected tag in \"Guys\" " + lLabel);
                                            break;
                                    }
                                }
                                string lKey = lAttachmentType;
                                if (lKey != string.Empty)
                                {
                                    lAttachment.cElementTemplate = GetElement(lKey);
                                    if (lAttachment.cElementTemplate != null)
                                        lAttachments.Add(lAttachment);
                                }
                            }
                            else if (lSectionName == "Riser")
                            {
                                // A Riser group becomes one attachment keyed as Type plus _Riser,
                                // so type T gives T_Riser. Size is accepted but never read, so
                                // lAttachmentSize stays empty and no size suffix is appended.
                                PoleModelBuilder.PoleAttachment lAttachment = new PoleModelBuilder.PoleAttachment();
                                // Responses are read from the current group of the Riser
                                // section.
                                XmlNodeList lResponses = lResponseGroup.SelectNodes(".//Response");
                                string lAttachmentType = string.Empty;
                                string lAttachmentSize = string.Empty;
                                foreach (XmlNode lResponse in lResponses)
                                {
                                    string lLabel = lResponse.SelectSingleNode("./Label").InnerText.Trim();
                                    string lValue = lResponse.SelectSingleNode("./Value").InnerText.Trim();
                                    string lType = lResponse.SelectSingleNode("./Type").InnerText.Trim();

                                    switch (lLabel)
                                    {
                                        case "Level":
                                            lAttachment.cLocation = Convert.ToInt32(lValue);
                                            break;
                                        case "Type":
                                            lAttachmentType = lValue + "_Riser";
                                            break;
                                        case "Quantity":
                                            lAttachment.cQuantity = Convert.ToInt32(lValue);
                                            break;
                                        case "Angle":
                                            if (double.TryParse(lValue, out lNumeric))
                                                lAttachment.cOrientation = Math.Round(lNumeric);
                                            break;
                                        case "Notes":
                                            lAttachment.cNote = lValue.Trim();
                                            break;

                                        case "Size": break;

                                        default:
                                            cErrors.Add("Unexpected tag in \"Riser\" " + lLabel);
                                            break;
                                    }
                                }
                                string lKey = lAttachmentType.Trim();
                                if (lKey != string.Empty)
                                {
                                    if (lAttachmentSize.Trim() != string.Empty)
                                        lKey = lKey + "_" + lAttachmentSize.Trim();

                                    lAttachment.cElementTemplate = GetElement(lKey);

                                    if (lAttachment.cElementTemplate != null)
                                        lAttachments.Add(lAttachment);
                                }
                            }
                            else
                                throw new Exception("Unexpected section in XML:" + lSectionName);
                        }

                    }

                    // If TestAndPromptSave returns false, the run stops here, after all parsing
                    // but before the open pole is closed, so the current model is left in place.
                    if (!cPPLMain.TestAndPromptSave())
                        return;

                    // The current pole is closed only after every parse and lookup has succeeded,
                    // so a submission that fails earlier leaves the open pole untouched.
                    cPPLMain.DoClosePole();

                    // Power, service and comms spacings and the bottom comm height all come from
                    // the framing mapping chosen by the submission's Framing response.
                    lPMB.BuildPoleModel(cPPLMain, lPoleDef, lAttachments, lInterstitalKeys, cMappingSet.cCurrentFramingMapping.cPowerSpacingIn, cMappingSet.cCurrentFramingMapping.cServiceSpacingIn, cMappingSet.cCurrentFramingMapping.cBottomCommHeightFt, cMappingSet.cCurrentFramingMapping.cCommsSpacingIn, true, false, true);

                    // Photos are attached after the model has been built, and only when at least
                    // one Image Capture response had a value.
                    if (lModelPhotos.Count > 0)
                    {
                        Status = "Adding images";
                        cPPLMain.SetPoleImages(lModelPhotos);
                    }
                }
            }
            catch (Exception lE)
            {
                // Any exception, including conversion failures, missing XML elements, an unknown
                // framing key or an unexpected section, ends the import and is shown with its
                // stack trace.
                MessageBox.Show("Error creating pole:" + lE.Message + Environment.NewLine + lE.StackTrace);
            }
            finally
            {
                // This runs on every exit after the two early guards, including the returns inside
                // try, so gathered errors are shown and AutoSummary is restored. Status is reset
                // to a single space.
                if (cErrors.Count > 0) PPLMain.ShowTextAsFile(cErrors);
                cPPLMain.AutoSummary = lAutoSummary;
                Status = " ";
            }
        }
    }
}
