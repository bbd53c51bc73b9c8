/*
 * Builds a PPL pole model from a pole definition and a list of attachment descriptions.
 * BuildPoleModel first checks the interstitial element mapping, then picks or makes a wood pole.
 * It then turns each attachment into anchors, crossarms, insulators, spans, guys or other
 * equipment under that pole. Attachments are placed by their integer location: power items go from
 * low to high location, stepping down from the pole top, and comm spans go from high to low,
 * stepping up from the bottom comm height, while shared fields hold the running heights, the
 * current crossarm and the last guy height. FindPoleInCatalog filters cached catalog poles by
 * code, class, length and a Levenshtein species match, while CreatePole builds a pole from class,
 * species and tip tables. The static StringTo helpers parse text fields, and both nested classes
 * write plain-text note lines that end up in an RTF Notes element.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using PPL_Lib;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data;
using System.IO;

namespace GalvoLio
{
    public partial class PoleModelBuilder
    {
        #region Pole Definition Class
        /// <summary>
        /// Plain data holder for one pole, read by BuildPoleModel, CreatePole and
        /// FindPoleInCatalog. Lengths are in feet, or in metres and millimetres when the code is
        /// AS7000 and unit conversion is requested, because those paths then multiply by 39.3701
        /// and 0.0393701 instead of 12.
        /// </summary>
        public class PoleDefinition
        {
            public enum CODE { GO95, NESC, NESC_ALTERNATE, OTHER, AS7000, ENGINEERING_DISTRIBUTION_ALL }
            /// <summary>
            /// Converted to inches before matching, so 40 becomes 480. A catalog pole may differ by
            /// up to 24 inches, and a class-table row by up to 12 inches.
            /// </summary>
            public double cPoleLength = 40;
            /// <summary>
            /// Compared after Trim with catalog and table classes; "*" accepts any class in
            /// FindPoleInCatalog but gets no special treatment in CreatePole.
            /// </summary>
            public string cPoleClass = "4";
            /// <summary>
            /// Trimmed and uppercased, then matched by a Levenshtein distance under 3, so small
            /// spelling differences such as a missing letter still find a species.
            /// </summary>
            public string cSpecies = "SOUTHERN PINE";
            public string cGrade = "C";
            /// <summary>
            /// Decides which species codes a catalog pole or species row may carry, and whether the
            /// AS7000 unit conversion in BuildPoleModel, CreatePole and FindPoleInCatalog applies.
            /// </summary>
            public CODE cCode = CODE.NESC;
            /// <summary>
            /// Owner, pole number and the six aux fields are written to the built pole unchanged,
            /// so the "Unset" defaults reach the model when the caller does not fill them.
            /// </summary>
            public string cOwner = "Unset";
            public string cPoleNumber = "Unset";
            /// <summary>
            /// Only written to the note; no shown code uses it for pole geometry.
            /// </summary>
            public double cLengthAboveGround = double.NaN;
            /// <summary>
            /// Zero or negative makes BuildPoleModel throw, while NaN passes that check and leaves
            /// a catalog pole's own groundline values, since the measured-radius step is skipped
            /// for NaN. Values at or below 19 after conversion are treated as calliper diameters
            /// and multiplied by pi.
            /// </summary>
            public double cGroundlineCircumference = double.NaN;
            /// <summary>
            /// Latitude and longitude are applied to the groundline element only when both are
            /// numbers; one NaN leaves the location untouched.
            /// </summary>
            public double cLatitude = double.NaN;
            public double cLongitude = double.NaN;
            /// <summary>
            /// Empty aux strings are left out of the note, but they are still written to the pole
            /// as empty values.
            /// </summary>
            public string cAuxData1 = "";
            public string cAuxData2 = "";
            public string cAuxData3 = "";
            public string cAuxData4 = "";
            public string cAuxData5 = "";
            public string cAuxData6 = "";
            /// <summary>
            /// When true, BuildPoleModel adds the mapped Pole Extension crossarm and moves the
            /// first primary height above the pole top.
            /// </summary>
            public bool cPoleExtension = false;
            /// <summary>
            /// Handed to SetPoleImagesWithoutLoad when it holds any path, and each path gets its
            /// own line in the note.
            /// </summary>
            public StringCollection cImagePaths = new StringCollection();

            /// <summary>
            /// Spaces are removed and the text is uppercased, then the first matching test wins:
            /// "GO 95" becomes "GO95" and maps to GO95, and "NESC Alternate" maps to
            /// NESC_ALTERNATE. Any unmatched text falls back to NESC, and
            /// ENGINEERING_DISTRIBUTION_ALL is never returned here.
            /// </summary>
            static public CODE StringToCode(string pCodeName)
            {
                pCodeName = pCodeName.ToUpper().Replace(" ", "").Trim();
                if (pCodeName.Contains("95")) return CODE.GO95;
                if (pCodeName.Contains("ALTER")) return CODE.NESC_ALTERNATE;
                if (pCodeName.Contains("OTHER")) return CODE.OTHER;
                if (pCodeName.Contains("7000")) return CODE.AS7000;
                return CODE.NESC;
            }

            /// <summary>
            /// Appends one "Label: value" line per field to the caller's builder, in a fixed order,
            /// so BuildPoleModel can add each attachment's block after these lines. Unset numbers
            /// and empty strings are dropped by AppendLineToNote.
            /// </summary>
            public void BuildNote(StringBuilder pSb)
            {
                AppendLineToNote(pSb, "Pole Length", cPoleLength);
                AppendLineToNote(pSb, "Pole Class", cPoleClass);
                AppendLineToNote(pSb, "Species", cSpecies);
                AppendLineToNote(pSb, "Grade", cGrade);
                AppendLineToNote(pSb, "Code", cCode);
                AppendLineToNote(pSb, "Owner", cOwner);
                AppendLineToNote(pSb, "Pole Number", cPoleNumber);
                AppendLineToNote(pSb, "Length Above Ground", cLengthAboveGround);
                AppendLineToNote(pSb, "Groundline Circumference", cGroundlineCircumference);
                AppendLineToNote(pSb, "Latitude", cLatitude);
                AppendLineToNote(pSb, "Longitude", cLongitude);
                AppendLineToNote(pSb, "Aux Data 1", cAuxData1);
                AppendLineToNote(pSb, "Aux Data 2", cAuxData2);
                AppendLineToNote(pSb, "Aux Data 3", cAuxData3);
                AppendLineToNote(pSb, "Aux Data 4", cAuxData4);
                AppendLineToNote(pSb, "Aux Data 5", cAuxData5);
                AppendLineToNote(pSb, "Aux Data 6", cAuxData6);
                foreach (string path in cImagePaths)
                {
                    AppendLineToNote(pSb, "Image Path", path);
                }
            }

            private void AppendLineToNote(StringBuilder pSb, string pLabel, object pValue)
            {
                // These two tests are the only filter. For example, a NaN latitude writes no line,
                // while a pole class of "4" writes "Pole Class: 4". Enum values and the "Unset"
                // strings are always written.
                if (pValue is double && double.IsNaN((double)pValue)) return;
                if (pValue is string && (string)pValue == string.Empty) return;
                pSb.AppendLine(pLabel + ": " + pValue.ToString());
            }
        }
        #endregion

        #region Pole Attachment Class
        public partial class PoleAttachment
        {
            /// <summary>
            /// ON_POLE mounts span insulators directly on the pole face. Every other value sends a
            /// span through the crossarm path in CreateAttachment, where DUMMY and RIGID fall to
            /// the default Cross Arm mapping.
            /// </summary>
            public enum CONSTRUCTION
            {
                ON_POLE, CROSSARM_1X, CROSSARM_2X, ALLEY_ARM_1X, ALLEY_ARM_2X, COMM_ARM_1X, COMM_ARM_2X, DUMMY, RIGID
            }

            /// <summary>
            /// Chooses which running height (primary, secondary or comms) a guy starts from and
            /// which spacing it steps down by on a collision. UNSET is replaced from nearby spans
            /// in BuildPoleModel before any element is built.
            /// </summary>
            public enum GUY_ZONE
            {
                UNSET, PRIMARY, SECONDARY, COMMS
            }

            /// <summary>
            /// Every value except AUTOMATIC picks one interstitial key of the same name. AUTOMATIC
            /// lets CreateAttachment choose from the span's zone and construction.
            /// </summary>
            public enum INSULATOR
            {
                PIN_INSULATOR, POST_INSULATOR, DEADEND_INSULATOR, UNDERHUNG_INSULATOR, DAVIT_INSULATOR,
                SPOOL_INSULATOR, BOLT, J_HOOK, AUTOMATIC
            }

            /// <summary>
            /// SLACK gives the span a "Slack" tension type and NORMAL gives "Static", unless the
            /// span template's own tension type contains "Sag", which takes precedence.
            /// </summary>
            public enum TENSION_TYPE
            {
                NORMAL, SLACK
            }

            /// <summary>
            /// Copied for every element created from this attachment and never added itself. Its
            /// runtime type selects the branch in CreateAttachment, and a null template makes
            /// BuildPoleModel throw.
            /// </summary>
            public PPLElement cElementTemplate;
            /// <summary>
            /// For spans, any value other than ON_POLE puts the insulators on a crossarm that is
            /// shared by spans built one after another at the same location.
            /// </summary>
            public CONSTRUCTION cConstruction = CONSTRUCTION.ON_POLE; // Span Only
            /// <summary>
            /// Passed to FindOrCreateAnchor. NaN acts as a wildcard when matching an existing
            /// anchor and leaves the template's rod values on a new anchor. The AS7000 conversion
            /// multiplies the diameter by 0.03937 and the length by 3.28084.
            /// </summary>
            public double cAnchorRodDiameter = double.NaN;
            public double cAnchorRodLength = double.NaN;
            /// <summary>
            /// Span/head is checked before sidewalk, so a guy with both flags set gets the
            /// Span/Head type.
            /// </summary>
            public bool cSidewalkGuy = false;
            public bool cSpanHeadGuy = false;
            /// <summary>
            /// Lower numbers end up higher on the pole. Power items are built from the lowest
            /// location while the primary height steps down from the top, and comm spans are built
            /// from the highest location while the comm height steps up.
            /// </summary>
            public int cLocation = 1;
            /// <summary>
            /// Feet above ground. A value above 1 overrides the computed height with feet × 12 plus
            /// the pole's setting depth; values of 1 or less and NaN are ignored for placement.
            /// </summary>
            public double cHeightAboveGround = double.NaN;
            public GUY_ZONE cGuyZone = GUY_ZONE.UNSET;
            /// <summary>
            /// When true, the guy takes the height of the last guy placed in this build without a
            /// collision check. If no guy has been placed yet, that height is NaN and the
            /// template's height stays.
            /// </summary>
            public bool cUsePreviousGuyHeight = false;
            /// <summary>
            /// For spans, the number of insulators created, each carrying its own copies of the
            /// fore and back spans; for transformers, the Qty value.
            /// </summary>
            public int cQuantity = 1;
            /// <summary>
            /// Degrees, converted to radians for anchors, guys and other equipment.
            /// </summary>
            public double cOrientation = double.NaN;
            public string cOwner = "Unset";
            /// <summary>
            /// Feet. For guys and standalone anchors it is the anchor's horizontal distance,
            /// multiplied by 12 to give inches.
            /// </summary>
            public double cLength = double.NaN;
            /// <summary>
            /// Strut height is feet above ground and gets the setting depth added. When strut
            /// length is NaN, the anchor's CoordinateX distance is used instead.
            /// </summary>
            public double cSidewalkGuyStrutHeight = double.NaN;
            public double cSidewalkGuyStrutLength = double.NaN;
            /// <summary>
            /// Applied to the guy only when it is a number greater than zero.
            /// </summary>
            public double cMeasuredGuyDiameter = double.NaN;
            public INSULATOR cInsulatorType = INSULATOR.AUTOMATIC;
            /// <summary>
            /// Angles are in degrees and lengths in feet. CreateAttachment skips a span side
            /// shorter than 0.5 ft and moves the back side into the fore side when only the back
            /// angle is known. For span-type guys, the two sides give the two anchor directions and
            /// distances.
            /// </summary>
            public double cForeSpanAngle = double.NaN;
            public double cForeSpanLength = double.NaN;
            /// <summary>
            /// When this is a PPLSpan, back spans copy it instead of cElementTemplate. Their
            /// tension type and sag values are still read from cElementTemplate.
            /// </summary>
            public PPLElement cBackSpanElementTemplate = null;
            public TENSION_TYPE cForeSpanTension = TENSION_TYPE.NORMAL;
            public double cBackSpanAngle = double.NaN;
            public double cBackSpanLength = double.NaN;
            public TENSION_TYPE cBackSpanTension = TENSION_TYPE.NORMAL;
            /// <summary>
            /// Written under NOTE in the attachment's note block when not empty.
            /// </summary>
            public string cNote = "";

            /// <summary>
            /// The text is uppercased and "POL" is tested first, so any text containing it is
            /// ON_POLE. A "2" or "DOUB" then selects the double variants: "Double Alley Arm" gives
            /// ALLEY_ARM_2X, while "Crossarm" gives CROSSARM_1X. Unmatched text throws, and DUMMY
            /// and RIGID are never returned.
            /// </summary>
            static public CONSTRUCTION StringToConstruction(string pString)
            {
                string lString = pString.ToUpper();
                if (lString.Contains("POL")) return CONSTRUCTION.ON_POLE;
                if (lString.Contains("2") || lString.Contains("DOUB"))
                {
                    if (lString.Contains("CRO")) return CONSTRUCTION.CROSSARM_2X;
                    if (lString.Contains("ALL")) return CONSTRUCTION.ALLEY_ARM_2X;
                    if (lString.Contains("COM")) return CONSTRUCTION.COMM_ARM_2X;
                }
                else
                {
                    if (lString.Contains("CRO")) return CONSTRUCTION.CROSSARM_1X;
                    if (lString.Contains("ALL")) return CONSTRUCTION.ALLEY_ARM_1X;
                    if (lString.Contains("COM")) return CONSTRUCTION.COMM_ARM_1X;
                }
                throw new Exception("Unknown construction " + pString);
            }

            /// <summary>
            /// The first matching fragment wins: neutral is grouped with primary, service with
            /// secondary, and telco, CATV, fiber, comm and other with comms. Unmatched text returns
            /// UNSET, which BuildPoleModel later replaces using the spans around the attachment.
            /// </summary>
            static public GUY_ZONE StringToGuyZone(string pString)
            {
                string lString = pString.ToUpper();
                if (lString.Contains("PRI")) return GUY_ZONE.PRIMARY;
                if (lString.Contains("NEU")) return GUY_ZONE.PRIMARY;
                if (lString.Contains("SEC")) return GUY_ZONE.SECONDARY;
                if (lString.Contains("SER")) return GUY_ZONE.SECONDARY;
                if (lString.Contains("TEL")) return GUY_ZONE.COMMS;
                if (lString.Contains("CAT")) return GUY_ZONE.COMMS;
                if (lString.Contains("FIB")) return GUY_ZONE.COMMS;
                if (lString.Contains("COM")) return GUY_ZONE.COMMS;
                if (lString.Contains("OTH")) return GUY_ZONE.COMMS;
                return GUY_ZONE.UNSET;
            }

            /// <summary>
            /// Fragments are tested in this order, and "J" comes last, so any text containing a J
            /// that no earlier test caught, such as "J-Hook", becomes J_HOOK. AUTOMATIC is never
            /// returned here, and unmatched text throws.
            /// </summary>
            static public INSULATOR StringToInsulator(string pString)
            {
                string lString = pString.ToUpper();
                if (lString.Contains("PIN")) return INSULATOR.PIN_INSULATOR;
                if (lString.Contains("POS")) return INSULATOR.POST_INSULATOR;
                if (lString.Contains("DEA")) return INSULATOR.DEADEND_INSULATOR;
                if (lString.Contains("UND")) return INSULATOR.UNDERHUNG_INSULATOR;
                if (lString.Contains("DAV")) return INSULATOR.DAVIT_INSULATOR;
                if (lString.Contains("SPO")) return INSULATOR.SPOOL_INSULATOR;
                if (lString.Contains("BOL")) return INSULATOR.BOLT;
                if (lString.Contains("J")) return INSULATOR.J_HOOK;
                throw new Exception("Unknown insulator " + pString);
            }

            /// <summary>
            /// "NOR" is tested before "SL", so text containing both is NORMAL; anything else
            /// throws.
            /// </summary>
            static public TENSION_TYPE StringToTension(string pString)
            {
                string lString = pString.ToUpper();
                if (lString.Contains("NOR")) return TENSION_TYPE.NORMAL;
                if (lString.Contains("SL")) return TENSION_TYPE.SLACK;
                throw new Exception("Unknown tension " + pString);
            }

            /// <summary>
            /// Uppercases, removes spaces and shortens the size words. For example, "Extra Large"
            /// becomes "EXTRALARGE", then "XLARGE", then "XL". Any other text passes through
            /// uppercased.
            /// </summary>
            public static string StringToSizeCode(string pSizeName)
            {
                pSizeName = pSizeName.ToUpper().Replace(" ", "").Trim();
                pSizeName = pSizeName.Replace("EXTRA", "X");
                pSizeName = pSizeName.Replace("LARGE", "L");
                pSizeName = pSizeName.Replace("MEDIUM", "M");
                pSizeName = pSizeName.Replace("SMALL", "S");
                return pSizeName;
            }

            /// <summary>
            /// Span tests look only at the runtime type of the template element.
            /// </summary>
            public bool IsSpan()
            {
                return (cElementTemplate is PPLSpan);
            }

            public bool IsSpanBundle()
            {
                return (cElementTemplate is PPLSpanBundle);
            }

            public bool IsNotSpan()
            {
                return !IsSpan();
            }

            /// <summary>
            /// True only for a span that IsPrimary and IsSecServ both reject. Non-span attachments
            /// return false, so BuildPoleModel builds them in the power pass rather than the comms
            /// pass.
            /// </summary>
            public bool IsCommSpan()
            {
                if (IsSpan())
                {
                    if (IsPrimary()) return false;
                    if (IsSecServ()) return false;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Writes a header with the element's display name between dashes, then indented lines.
            /// Spans list insulator and both span sides, while other elements list orientation and
            /// length. Location, construction and quantity are always written because ints and
            /// enums are never filtered.
            /// </summary>
            public void BuildNote(StringBuilder pSb)
            {
                pSb.AppendLine("--------" + cElementTemplate.DisplayedName(PPLElement.DISPLAY_NAME_MODE.NODETEXT) + "--------");
                AppendLineToNote(pSb, "Location", cLocation);
                AppendLineToNote(pSb, "Height Above Ground", cHeightAboveGround);
                AppendLineToNote(pSb, "Construction", cConstruction);
                AppendLineToNote(pSb, "Quantity", cQuantity);
                if (cElementTemplate is PPLSpan)
                {
                    AppendLineToNote(pSb, "Insulator Type", cInsulatorType.ToString());
                    AppendLineToNote(pSb, "Fore Span Angle", cForeSpanAngle);
                    AppendLineToNote(pSb, "Fore Span Length", cForeSpanLength);
                    AppendLineToNote(pSb, "Fore Span Tension", cForeSpanTension.ToString());
                    AppendLineToNote(pSb, "Back Span Angle", cBackSpanAngle);
                    AppendLineToNote(pSb, "Back Span Length", cBackSpanLength);
                    AppendLineToNote(pSb, "Back Span Tension", cBackSpanTension.ToString());
                }
                else
                {
                    AppendLineToNote(pSb, "Orientation", cOrientation);
                    AppendLineToNote(pSb, "Length", cLength);
                }
                if (cNote != string.Empty)
                {
                    AppendLineToNote(pSb, "NOTE", cNote);
                }
            }

            /// <summary>
            /// Same NaN and empty-string filter as the pole note, but indented five spaces so the
            /// lines sit under the attachment header.
            /// </summary>
            private void AppendLineToNote(StringBuilder pSb, string pLabel, object pValue)
            {
                if (pValue is double && double.IsNaN((double)pValue)) return;
                if (pValue is string && (string)pValue == string.Empty) return;
                pSb.AppendLine("     " + pLabel + ": " + pValue.ToString());
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Spacings are in inches and the bottom comm height in feet. Steps run in order: normalise
        /// attachments, reset shared state, validate the mapping and load cases, pick a pole, then
        /// build anchors, power items and comm spans, then add the note, load case, height sort and
        /// capacity update. The caller's attachment objects are changed in place by the unit
        /// conversion, the span swap and the guy-zone assignment.
        /// </summary>
        public void BuildPoleModel(PPLMain pOCalcInstance, PoleDefinition pPoleDefinition, List<PoleAttachment> pPoleAttachments,
            Dictionary<string, PPLElement> pInterstitalElementList, double pPowerSpacingIn, double pServiceSpacingIn,
            double pBottomCommHeightFt, double pCommsSpacingIn, bool pIncludeNote, bool pCreateIfNotFound, bool pPerformUnitsConversionForAS7000)
        {
            // Zero or negative throws before any state changes, while NaN passes because the
            // comparison with NaN is false.
            if (pPoleDefinition.cGroundlineCircumference <= 0) throw new Exception("Illegal groundline circumference of " + pPoleDefinition.cGroundlineCircumference.ToString());

            #region AS7000 Unit Conversion (if necessary)
            // AS7000 values in metres become feet through 3.28084, and the rod diameter in
            // millimetres becomes inches through 0.03937. NaN fields stay NaN after multiplying.
            // This runs only when the caller asks for conversion.
            if (pPoleDefinition.cCode == PoleDefinition.CODE.AS7000 & pPerformUnitsConversionForAS7000)
            {
                foreach (PoleAttachment lPA in pPoleAttachments)
                {
                    if (!double.IsNaN(lPA.cHeightAboveGround)) try { lPA.cHeightAboveGround = lPA.cHeightAboveGround * 3.28084; } catch { }
                    try { lPA.cAnchorRodDiameter = lPA.cAnchorRodDiameter * 0.03937; } catch { }
                    try { lPA.cAnchorRodLength = lPA.cAnchorRodLength * 3.28084; } catch { }
                    try { lPA.cBackSpanLength = lPA.cBackSpanLength * 3.28084; } catch { }
                    try { lPA.cForeSpanLength = lPA.cForeSpanLength * 3.28084; } catch { }
                    try { lPA.cLength = lPA.cLength * 3.28084; } catch { }
                }
            }
            #endregion

            #region Correct Back-startup Only Spans
            // A span given only a back side (back length positive, fore length exactly 0) has its
            // length, angle and tension swapped into the fore side. For example, fore 0 with back
            // 120 ft at 90° becomes fore 120 ft at 90° with back 0. A NaN fore length does not
            // trigger the swap.
            foreach (PoleAttachment lPA in pPoleAttachments)
            {
                if (lPA.cBackSpanLength > 0 && lPA.cForeSpanLength == 0)
                {
                    double lT = lPA.cBackSpanLength;
                    lPA.cBackSpanLength = lPA.cForeSpanLength;
                    lPA.cForeSpanLength = lT;

                    lT = lPA.cBackSpanAngle;
                    lPA.cBackSpanAngle = lPA.cForeSpanAngle;
                    lPA.cForeSpanAngle = lT;

                    PoleAttachment.TENSION_TYPE lTT = lPA.cBackSpanTension;
                    lPA.cBackSpanTension = lPA.cForeSpanTension;
                    lPA.cForeSpanTension = lTT;
                }
            }
            #endregion

            // Shared fields are reset for every build so guy heights and errors from an earlier
            // pole don't carry over.
            cPreviousGuyHeight = double.NaN;
            cInterstitialElementList = pInterstitalElementList;
            cPPLMain = pOCalcInstance;
            cErrors = new StringCollection();

            int lLoadCaseCount = 0;

            // Checked before cPPLMain is first used. DoClosePole then closes whatever pole the
            // instance currently holds.
            if (pOCalcInstance == null) throw new Exception("O-Calc instance must be set");
            cPPLMain.DoClosePole();

            // Must follow the assignment of cInterstitialElementList, which VerifyConfig reads and
            // throws on if null.
            VerifyConfig();

            // At least one load case must exist, either the optional "Default LoadCase" mapping,
            // which must be a PPLEnvironment, or an environment among the attachments.
            if (cInterstitialElementList.ContainsKey("Default LoadCase"))
            {
                if (cInterstitialElementList["Default LoadCase"] is PPLEnvironment == false) throw new Exception("Optional \"Default LoadCase\" is not a LoadCase PPLEnvironment");
                lLoadCaseCount++;
            }

            foreach (PoleAttachment lPA in pPoleAttachments)
            {
                // Rejects null templates for every attachment before any later loop reads their
                // types.
                if (lPA.cElementTemplate == null) throw new Exception("Pole attachment is not an element");
                if (lPA.cElementTemplate is PPLEnvironment) lLoadCaseCount++;
            }
            if (lLoadCaseCount < 1) throw new Exception("No LoadCase PPLEnvironment specified, unable to create pole.");
            // START OF AUTOMATIC GUY ZONE DETERIMINATION
            foreach (PoleAttachment lPA in pPoleAttachments)
            {
                // Each UNSET attachment takes the zone of the nearest span at or below its
                // location number, defaulting to PRIMARY when there is none. For example, with a
                // Primary span at 1 and a Telco span at 2, an attachment at 3 gets COMMS. Unknown
                // span types also give COMMS.
                if (lPA.cGuyZone == PoleAttachment.GUY_ZONE.UNSET)
                {
                    PoleAttachment.GUY_ZONE lNewZone = PoleAttachment.GUY_ZONE.PRIMARY;
                    int lClosestSpanLocation = -99;

                    // The attachment itself is included in this scan, so an UNSET span takes the
                    // zone of its own span type unless another span shares a higher qualifying
                    // location.
                    foreach (PoleAttachment lPA2 in pPoleAttachments)
                    {
                        // Keeps the span with the largest cLocation not above this attachment.
                        if ((lPA2.cElementTemplate is PPLSpan) && lPA2.cLocation <= lPA.cLocation && lPA2.cLocation > lClosestSpanLocation)
                        {
                            lClosestSpanLocation = lPA2.cLocation;
                            switch (lPA2.cElementTemplate.GetValueAndConvertToString("SpanType"))
                            {
                                case "Primary":
                                case "Neutral":
                                    lNewZone = PoleAttachment.GUY_ZONE.PRIMARY; break;
                                case "Secondary":
                                case "Service":
                                case "Span Bundle":
                                    lNewZone = PoleAttachment.GUY_ZONE.SECONDARY; break;
                                case "Telco":
                                case "CATV":
                                case "Fiber":
                                case "Other":
                                    lNewZone = PoleAttachment.GUY_ZONE.COMMS; break;
                                default:
                                    lNewZone = PoleAttachment.GUY_ZONE.COMMS; break;
                            }
                        }
                    }
                    lPA.cGuyZone = lNewZone;
                }
            }
            // END OF AUTOMATIC GUY ZONE DETERIMINATION

            cCurrentPole = null;

            PPLWoodPole lNewPole = null;

            string lNoPoleReason = string.Empty;

            // When cDefaultPolesOnly is set, the catalog is skipped and the pole is built from the
            // class and species tables, with no failure reason.
            if (cDefaultPolesOnly)
            {
                lNewPole = CreatePole(pPoleDefinition, pPerformUnitsConversionForAS7000);
            }
            else
            {
                lNewPole = FindPoleInCatalog(pPoleDefinition, out lNoPoleReason, pPerformUnitsConversionForAS7000, pCreateIfNotFound);
            }

            // With no pole found, forced creation makes a bare wood pole with only class, length,
            // bury depth and species. Otherwise the reason from FindPoleInCatalog is recorded and
            // thrown.
            if (lNewPole == null)
            {
                #region Catch if no pole found and force pole creation is allowed
                if (cForcePoleCreation == true)
                {
                    lNewPole = new PPLWoodPole(cPPLMain.cSchema);
                    lNewPole.SetValue("Class", pPoleDefinition.cPoleClass);
                    // Length becomes inches, ×39.3701 for converted AS7000 metres or ×12 for feet.
                    // A 40 ft pole gives 480 in and a bury depth of 480 × 0.1 + 24 = 72 in.
                    double lHP = pPoleDefinition.cPoleLength * (pPoleDefinition.cCode == PoleDefinition.CODE.AS7000 & pPerformUnitsConversionForAS7000 ? 39.3701 : 12.0);
                    lNewPole.SetValue("LengthInInches", lHP);
                    lNewPole.SetValue("BuryDepthInInches", lHP * .1 + 24.0);
                    lNewPole.SetValue("Species", pPoleDefinition.cSpecies);
                }
                else
                {
                    string lN = "Pole not in catalog, ";
                    if (lNoPoleReason != string.Empty) lN = lN + lNoPoleReason;
                    else lN = lN + "unable to create pole.";
                    cErrors.Add(lN);
                    throw new Exception(lN);
                }
                #endregion
            }

            cNumPrimaries = 0;

            // After this, every element is added to the pole returned by GetPole, held in
            // cCurrentPole, not to lNewPole.
            cPPLMain.NewPoleFromTemplate(lNewPole, false);

            cCurrentPole = cPPLMain.GetPole();

            #region Remove any default branch loadcase
            // When a default load case is mapped, environments carried by the template pole are
            // removed, so only attachment environments or the default copy remain. They are
            // collected first so Children isn't modified while it is being enumerated.
            if (cInterstitialElementList.ContainsKey("Default LoadCase"))
            {
                List<PPLElement> lDestroy = new List<PPLElement>();
                foreach (PPLElement lE in cCurrentPole.Children)
                {
                    if (lE is PPLEnvironment) lDestroy.Add(lE);
                }
                foreach (PPLElement lE in lDestroy)
                {
                    cCurrentPole.Children.Remove(lE);
                    lE.Parent = null;
                }
            }
            #endregion

            #region Skip if lat long is not valid
            if (double.IsNaN(pPoleDefinition.cLatitude) == false && double.IsNaN(pPoleDefinition.cLongitude) == false)
            {
                cPPLMain.cCurrentGroundlineElement.cPoleLocation.Latitude = pPoleDefinition.cLatitude;
                cPPLMain.cCurrentGroundlineElement.cPoleLocation.Longitude = pPoleDefinition.cLongitude;
            }
            #endregion

            cCurrentPole.SetValue("Owner", pPoleDefinition.cOwner);
            cCurrentPole.SetValue("Pole Number", pPoleDefinition.cPoleNumber);
            cCurrentPole.SetValue("Aux Data 1", pPoleDefinition.cAuxData1);
            cCurrentPole.SetValue("Aux Data 2", pPoleDefinition.cAuxData2);
            cCurrentPole.SetValue("Aux Data 3", pPoleDefinition.cAuxData3);
            cCurrentPole.SetValue("Aux Data 4", pPoleDefinition.cAuxData4);
            cCurrentPole.SetValue("Aux Data 5", pPoleDefinition.cAuxData5);
            cCurrentPole.SetValue("Aux Data 6", pPoleDefinition.cAuxData6);

            #region Determine highest attachment location number
            // The location range covers only attachments that are neither environments nor
            // anchors. If there are none, both values stay -1 and each pass visits only location
            // -1.
            int lHiestLocation = -1;
            int lLoLocation = -1;
            foreach (PoleAttachment lPA in pPoleAttachments)
            {
                if ((lPA.cElementTemplate is PPLEnvironment) == false && (lPA.cElementTemplate is PPLAnchor) == false)
                {
                    if (lHiestLocation == -1)
                    {
                        lHiestLocation = lPA.cLocation;
                        lLoLocation = lPA.cLocation;
                    }
                    if (lPA.cLocation > lHiestLocation) lHiestLocation = lPA.cLocation;
                    if (lPA.cLocation < lLoLocation) lLoLocation = lPA.cLocation;
                }
            }
            #endregion

            // Heights here are inches measured from the pole butt, since above-ground values are
            // always converted with the setting depth added. The first primary position is 12 in
            // below the top.
            double lPoleHeight = cCurrentPole.GetValueDouble("LengthInInches");
            cBuryDepth = cCurrentPole.SettingDepth;
            cCurrentZoneHeight = lPoleHeight - cBuryDepth;
            cCurrZone = -1;
            cCurrPrimaryHeight = lPoleHeight - (1 * 12.0);

            // Throws when the mapped element isn't a crossarm. The first primary then moves to
            // pole length plus three quarters of the arm height, less 6 in; for example, 480 + 48
            // × 0.75 − 6 = 510.
            if (pPoleDefinition.cPoleExtension == true)
            {
                PPLElement lPE = GetElement("Pole Extension");
                if (lPE is PPLCrossArm == false) throw new Exception("Unable to create Pole Extension");
                lPE.SetValue("Type", "Pole Extension");
                cCurrentPole.AddChild(lPE);
                double lPWH = lNewPole.GetValueDouble("LengthInInches");
                double lCAH = lPE.GetValueDouble("HeightInInches");
                cCurrPrimaryHeight = lPWH + (lCAH * (3.0 / 4.0)) - (6.0);
            }

            cPrimaryHeightDelta = pPowerSpacingIn;
            cSecondaryHeightDelta = pServiceSpacingIn;
            // The bottom comm height is converted from feet above ground to inches from the butt,
            // and secondaries start midway between primary and comms. For a 480 in pole with a 72
            // in setting depth and comms at 18 ft: primary 468, comms 216 + 72 = 288, secondary
            // (468 + 288) / 2 = 378.
            cCurrCommsHeight = pBottomCommHeightFt * 12.0 + cBuryDepth;
            cCommsHeightDelta = pCommsSpacingIn;
            cCurrSecondaryHeight = (cCurrPrimaryHeight + cCurrCommsHeight) / 2.0;
            cPriorSecondaryHeight = cCurrSecondaryHeight;
            // Clearing the current arm means the first crossarm span of this build always gets a
            // new arm.
            cCurrCrossarm = null;
            cCurrCrossarmZone = -1;

            #region Create Anchors

            // Standalone anchors are built before any guy. Guys later look them up by geometry
            // alone, so a guy with the same orientation and distance hangs on the same anchor
            // instead of a new one.
            foreach (PoleAttachment lPA in pPoleAttachments)
            {
                if (lPA.cElementTemplate is PPLAnchor)
                {
                    double lHGL = lPA.cHeightAboveGround;
                    double lDist = lPA.cLength;
                    double lOr = lPA.cOrientation;
                    double lRodLength = lPA.cAnchorRodLength;
                    double lRodDia = lPA.cAnchorRodDiameter;
                    FindOrCreateAnchor(lOr, lDist, lHGL, lRodLength, lRodDia, (lPA.cElementTemplate as PPLAnchor), false);
                }
            }

            #endregion

            #region POWER ZONE ONLY - LOW TO HIGH
            // Builds every attachment that is neither an anchor nor a comm span, including power
            // spans, guys, transformers and environments, in increasing location and then list
            // order. Guys are made here, so a COMMS-zone guy reads the comm height before any comm
            // span has raised it.
            for (int lZone = lLoLocation; lZone <= lHiestLocation; lZone++)
            {
                foreach (PoleAttachment lPA in pPoleAttachments)
                {
                    if ((lPA.cElementTemplate is PPLAnchor) == false && lZone == lPA.cLocation)
                    {
                        if (lPA.IsCommSpan() == false)
                        {
                            // Set before each call so CreateAttachment can tell whether the
                            // current crossarm belongs to this location.
                            cCurrZone = lZone;
                            CreateAttachment(lPA, null);
                        }
                    }
                }
            }
            #endregion
            #region COMMS ONLY - HIGH TO LOW
            // Comm spans go from the highest location number to the lowest. The highest number
            // therefore gets the bottom comm height, and each step raises the height for the next
            // location up the pole.
            for (int lZone = lHiestLocation; lZone >= lLoLocation; lZone--)
            {
                foreach (PoleAttachment lPA in pPoleAttachments)
                {
                    if ((lPA.cElementTemplate is PPLAnchor) == false && lZone == lPA.cLocation)
                    {
                        if (lPA.IsCommSpan() == true)
                        {
                            cCurrZone = lZone;
                            // The next attachment is the following list entry, not the next one at
                            // the same location, and IndexOf finds the first occurrence.
                            // CreateAttachment uses it only to decide whether to raise the comm
                            // height.
                            int lI = pPoleAttachments.IndexOf(lPA);
                            PoleAttachment lNextPA = null;
                            lI++;
                            if (pPoleAttachments.Count > lI) lNextPA = pPoleAttachments[lI];
                            CreateAttachment(lPA, lNextPA);
                        }
                    }
                }
            }
            #endregion

            if (pPoleDefinition.cImagePaths.Count > 0)
            {
                cPPLMain.SetPoleImagesWithoutLoad(pPoleDefinition.cImagePaths);
            }

            // The note holds the pole lines followed by a block for each non-anchor attachment. A
            // RichTextBox turns the plain text into RTF for Contents, and the box is disposed
            // after use.
            if (pIncludeNote == true)
            {
                PPLNotes lN = PPLElement.ClassFactory(PPLNotes.SchemaKey, cPPLMain.cSchema) as PPLNotes;
                StringBuilder lSB = new StringBuilder();
                pPoleDefinition.BuildNote(lSB);
                foreach (PoleAttachment lPA in pPoleAttachments)
                {
                    if ((lPA.cElementTemplate is PPLAnchor) == false) lPA.BuildNote(lSB);
                }

                using (RichTextBox box = new RichTextBox())
                {
                    box.Text = lSB.ToString();
                    lN.SetValue("Contents", box.Rtf);
                    lN.SetValue("Description", "Pole Data");
                    lN.SetValue("Author", "PoleScreeningTool");
                    lN.SetValue("Date", DateTime.Now.ToShortDateString());
                }
                cCurrentPole.AddChild(lN);
                lSB = null;
            }

            // Environments created from attachments count here. Only when none exists is a copy of
            // the mapped default load case added.
            bool lFoundLoadCase = false;
            foreach (PPLElement lCE in cCurrentPole.Children)
            {
                if (lCE is PPLEnvironment)
                {
                    lFoundLoadCase = true;
                    break;
                }
            }

            if (lFoundLoadCase == false && cInterstitialElementList.ContainsKey("Default LoadCase"))
            {
                if (cInterstitialElementList["Default LoadCase"] is PPLEnvironment)
                {
                    PPLEnvironment lPE = cInterstitialElementList["Default LoadCase"].CopyElement() as PPLEnvironment;
                    cCurrentPole.AddChild(lPE);
                    lFoundLoadCase = true;
                }
            }

            // Without any environment the pole cannot be loaded, so the build fails after the pole
            // has already been populated.
            if (lFoundLoadCase == false)
            {
                throw new Exception("No LoadCase PPLEnvironment created, unable to calculate pole load.");
            }
            else
            {
                // SortChildrenByHeight is repeated until it reports no further change.
                while(cCurrentPole.SortChildrenByHeight()==true){}
            

                // Capacity is recalculated synchronously only when cUpdateCapacity is set, which
                // is the default.
                if (cUpdateCapacity == true)
                {
                    cPPLMain.UpdateCapacitySummaryBlocking();
                }
            }
        }

        /// <summary>
        /// Every required key must exist and map to a non-null element whose exact type matches,
        /// since GetType equality rejects subclasses. The first failure throws. "Default LoadCase"
        /// is optional and not checked here.
        /// </summary>
        public void VerifyConfig()
        {
            if (cInterstitialElementList == null) throw new Exception("Interstital list not populated");
            VerifyInterstitial("Cross Arm", typeof(PPLCrossArm));
            VerifyInterstitial("Alley Arm", typeof(PPLCrossArm));
            VerifyInterstitial("Comm Arm", typeof(PPLCrossArm));
            VerifyInterstitial("Pole Extension", typeof(PPLCrossArm));
            VerifyInterstitial("Pin Insulator", typeof(PPLInsulator));
            VerifyInterstitial("Post Insulator", typeof(PPLInsulator));
            VerifyInterstitial("Deadend Insulator", typeof(PPLInsulator));
            VerifyInterstitial("Underhung Insulator", typeof(PPLInsulator));
            VerifyInterstitial("Davit Insulator", typeof(PPLInsulator));
            VerifyInterstitial("Spool Insulator", typeof(PPLInsulator));
            VerifyInterstitial("Bolt", typeof(PPLInsulator));
            VerifyInterstitial("J-Hook", typeof(PPLInsulator));
            VerifyInterstitial("Guy Anchor", typeof(PPLAnchor));
        }

        /// <summary>
        /// A new collection is returned on each read, so callers may change it freely. It lists the
        /// keys VerifyConfig requires plus the optional "Default LoadCase".
        /// </summary>
        public System.Collections.Specialized.StringCollection InterstitialKeysList
        {
            get
            {
                return new StringCollection()
                {
                    "Cross Arm", "Alley Arm", "Comm Arm", "Pole Extension", "Pin Insulator", "Post Insulator", 
                    "Deadend Insulator", "Underhung Insulator", "Davit Insulator", "Spool Insulator", "Bolt", 
                    "J-Hook", "Guy Anchor", "Default LoadCase"
                };
            }
        }

        private void VerifyInterstitial(string pKey, System.Type pType)
        {
            if (cInterstitialElementList.ContainsKey(pKey) == false)
                throw new Exception("No mapping for interstitial key " + pKey);
            if (cInterstitialElementList[pKey] == null)
                throw new Exception("Interstitial key " + pKey + " is not mapped to an element");
            if (cInterstitialElementList[pKey].GetType() != pType)
                throw new Exception("Interstitial key " + pKey + " is not mapped to proper element type " + pType.ToString());
        }

        /// <summary>
        /// Returns a copy so the mapped templates stay unchanged across repeated use; a missing key
        /// throws.
        /// </summary>
        private PPLElement GetElement(string pKey)
        {
            if (cInterstitialElementList.ContainsKey(pKey) == true)
            {
                return cInterstitialElementList[pKey].CopyElement();
            }
            throw new Exception("Mapping does not include required key:" + pKey);
        }

        /// <summary>
        /// Converts degrees to radians and feet to inches for height and distance, for example 90°
        /// and 20 ft give 1.5708 rad and 240 in; rod values are used as given. It returns the first
        /// anchor child of the current pole that matches, and NaN angle or distance can never match
        /// because the comparison is exact equality.
        /// </summary>
        private PPLAnchor FindOrCreateAnchor(double pAnchorAngleDeg, double pAnchorDistFeet, double pAnchorHeightFeet, double pRodLength, double pRodDiameter, PPLAnchor pAnchElemTemplate, bool pMatchMappedAttrsOnly)
        {
            double lAnchoA = pAnchorAngleDeg * (Math.PI / 180.0);
            double lAnchDH = pAnchorHeightFeet * 12.0;
            double lAnchCX = pAnchorDistFeet * 12.0;
            double lRodDia = pRodDiameter;
            double lRodLen = pRodLength;
            foreach (PPLElement lAnchor in cCurrentPole.Children)
            {
                if (lAnchor is PPLAnchor)
                {
                    PPLAnchor lA = lAnchor as PPLAnchor;
                    if (lAnchoA == lA.GetValueDouble("CoordinateA"))
                    {
                        if (lAnchCX == lA.GetValueDouble("CoordinateX"))
                        {
                            // NaN height and rod values act as wildcards, so any existing anchor
                            // with the same angle and distance passes these tests.
                            if (lAnchDH == lA.GetValueDouble("DeltaHeight") || double.IsNaN(lAnchDH))
                            {
                                if (lRodDia == lA.GetValueDouble("RodDiameterInInches") || double.IsNaN(lRodDia))
                                {
                                    if (lRodLen == lA.GetValueDouble("RodLengthAboveGLInInches") || double.IsNaN(lRodLen))
                                    {
                                        // Guy lookups pass true and match on geometry only.
                                        // Standalone anchors pass false and also need Description,
                                        // RodDescription and RodStrength equal to the template's
                                        // values.
                                        if (pMatchMappedAttrsOnly == true)
                                        {
                                            return lA;
                                        }
                                        else
                                        {
                                            string lStr1 = pAnchElemTemplate.GetValueString("Description");
                                            string lStr2 = pAnchElemTemplate.GetValueString("RodDescription");
                                            double lD = pAnchElemTemplate.GetValueDouble("RodStrength");
                                            if (lStr1 == lA.GetValueString("Description") && lStr2 == lA.GetValueString("RodDescription")
                                                    && lD == lA.GetValueDouble("RodStrength"))
                                            {
                                                return lA;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // A new anchor copies the template and sets only the non-NaN values; CoordinateZ is
            // zeroed only when a delta height is given. It is added to the pole before
            // ConstrainCoordinates runs.
            PPLAnchor lNewAnch = pAnchElemTemplate.CopyElement() as PPLAnchor;
            if (!double.IsNaN(lAnchoA)) lNewAnch.SetValue("CoordinateA", lAnchoA);
            if (!double.IsNaN(lAnchDH)) lNewAnch.SetValue("CoordinateZ", 0.0);
            if (!double.IsNaN(lAnchDH)) lNewAnch.SetValue("DeltaHeight", lAnchDH);
            if (!double.IsNaN(lAnchCX)) lNewAnch.SetValue("CoordinateX", lAnchCX);
            if (!double.IsNaN(pRodDiameter)) lNewAnch.SetValue("RodDiameterInInches", pRodDiameter);
            if (!double.IsNaN(pRodLength)) lNewAnch.SetValue("RodLengthAboveGLInInches", pRodLength);
            cCurrentPole.AddChild(lNewAnch);
            lNewAnch.ConstrainCoordinates(string.Empty);
            return lNewAnch;
        }

        /// <summary>
        /// Dispatches on the template type: spans go onto a crossarm or the pole face, guy braces
        /// become span guys or single guys, and anything else is added if the pole accepts it. It
        /// reads and advances the shared running heights, so call order decides placement.
        /// </summary>
        private void CreateAttachment(PoleAttachment pPoleAttachment, PoleAttachment pNextPoleAttachment)
        {
            #region Anchors not yet supported
            if (pPoleAttachment.cElementTemplate is PPLAnchor) return;
            #endregion

            #region Determine Zone
            // cCurrentZone records the zone of the last span or transformer built, and span-type
            // guys later take it as their own zone.
            if (pPoleAttachment.IsSpan())
            {
                if (pPoleAttachment.IsPrimary()) cCurrentZone = PoleAttachment.GUY_ZONE.PRIMARY;
                else if (pPoleAttachment.IsSecServ()) cCurrentZone = PoleAttachment.GUY_ZONE.SECONDARY;
                else cCurrentZone = PoleAttachment.GUY_ZONE.COMMS;
            }
            else if (pPoleAttachment.cElementTemplate is PPLTransformer)
            {
                cCurrentZone = PoleAttachment.GUY_ZONE.PRIMARY;
            }
            #endregion

            if (pPoleAttachment.cElementTemplate is PPLSpan)
            {
                double lForeSpanAngle = pPoleAttachment.cForeSpanAngle;
                double lBackSpanAngle = pPoleAttachment.cBackSpanAngle;
                double lForeSpanLength = pPoleAttachment.cForeSpanLength;
                double lBackSpanLength = pPoleAttachment.cBackSpanLength;
                // When only the back angle is known, the back side moves to the fore side. For
                // example, fore NaN with back 90° at 150 ft becomes fore 90° at 150 ft, and the
                // emptied back side then reads as 0.
                if (double.IsNaN(lForeSpanAngle) && !double.IsNaN(lBackSpanAngle))
                {
                    lForeSpanAngle = lBackSpanAngle;
                    lForeSpanLength = lBackSpanLength;
                    lBackSpanAngle = double.NaN;
                    lBackSpanLength = double.NaN;
                }
                // Nothing is built for a span with no fore length or one under 0.5 ft. Missing
                // angles and back length default to 0.
                if (double.IsNaN(lForeSpanLength)) return;
                if (double.IsNaN(lForeSpanAngle)) lForeSpanAngle = 0;
                if (double.IsNaN(lBackSpanLength)) lBackSpanLength = 0;
                if (double.IsNaN(lBackSpanAngle)) lBackSpanAngle = 0;
                if (lForeSpanLength < .5) return;
                int lQty = pPoleAttachment.cQuantity;
                double lDefaultInOrientation = 0;
                if(pPoleAttachment.cConstruction != PoleAttachment.CONSTRUCTION.ON_POLE)
                {
                    // Primaries on arms are counted once per attachment here, but once per
                    // insulator on the pole face.
                    if (pPoleAttachment.IsPrimary()) cNumPrimaries++;
                    #region Create Crossarm
                    PPLElement lCa = cCurrCrossarm;
                    bool lNewArm = false;
                    // A new arm is made only when there is no current arm or the location differs.
                    // Two spans in a row at location 1 share one arm, and a later attachment's
                    // construction is ignored when the arm is reused.
                    if (lCa is PPLCrossArm == false || cCurrZone != cCurrCrossarmZone)
                    {
                        lNewArm = true;
                        switch (pPoleAttachment.cConstruction)
                        {
                            case PoleAttachment.CONSTRUCTION.CROSSARM_1X:
                                lCa = GetElement("Cross Arm");
                                lCa.SetValue("Type", "Normal");
                                lCa.SetValue("Count", 1);
                                break;
                            case PoleAttachment.CONSTRUCTION.CROSSARM_2X:
                                lCa = GetElement("Cross Arm");
                                lCa.SetValue("Type", "Normal");
                                lCa.SetValue("Count", 2);
                                break;
                            case PoleAttachment.CONSTRUCTION.ALLEY_ARM_1X:
                                lCa = GetElement("Alley Arm");
                                lCa.SetValue("Type", "Offset");
                                lCa.SetValue("Count", 1);
                                break;
                            case PoleAttachment.CONSTRUCTION.ALLEY_ARM_2X:
                                lCa = GetElement("Alley Arm");
                                lCa.SetValue("Type", "Offset");
                                lCa.SetValue("Count", 2);
                                break;
                            case PoleAttachment.CONSTRUCTION.COMM_ARM_1X:
                                lCa = GetElement("Comm Arm");
                                lCa.SetValue("Count", 1);
                                break;
                            case PoleAttachment.CONSTRUCTION.COMM_ARM_2X:
                                lCa = GetElement("Comm Arm");
                                lCa.SetValue("Count", 2);
                                break;
                            default:
                                lCa = GetElement("Cross Arm");
                                break;
                        }
                    }
                    #endregion
                    cCurrCrossarm = lCa;
                    cCurrCrossarmZone = cCurrZone;
                    if (lCa is PPLCrossArm)
                    {
                        // The arm runs perpendicular to the bisector of the two span angles: fore
                        // 30° and back 210° give (120 − 90)° = 0.5236 rad. A new arm with no back
                        // span follows the fore angle instead, and a reused arm keeps its angle
                        // while this value still sets insulator angles.
                        double lCrossA = ((lForeSpanAngle + lBackSpanAngle) / 2 - 90) * (Math.PI / 180.0);
                        if (lNewArm == true)
                        {
                            if(lBackSpanLength < .5) lCrossA = lForeSpanAngle * (Math.PI / 180.0);
                            // A new arm takes its zone's running height, which then moves: primary
                            // and secondary step down, and comms step up.
                            if (pPoleAttachment.IsPrimary())
                            {
                                lCa.SetValue("CoordinateZ", cCurrPrimaryHeight);
                                cCurrPrimaryHeight -= cPrimaryHeightDelta;
                            }
                            else if (pPoleAttachment.IsSecServ())
                            {
                                lCa.SetValue("CoordinateZ", cCurrSecondaryHeight);
                                cCurrSecondaryHeight -= cSecondaryHeightDelta;
                            }
                            else
                            {
                                lCa.SetValue("CoordinateZ", cCurrCommsHeight);
                                cCurrCommsHeight += cCommsHeightDelta;
                            }
                            lCa.SetValue("CoordinateA", lCrossA);
                            cCurrentPole.AddChild(lCa);
                            lCa.ConstrainCoordinates(string.Empty);
                        }
                        // Create an insulator for this crossarm for each "quantity"
                        for (int lQtyIdx = 0; lQtyIdx < lQty; lQtyIdx++)
                        {
                            #region Determine pin hole location on crossarm - position is out from crossarm center +X
                            // The pin position depends on how many insulators are already on the
                            // arm. Alley arms use 60, 50, 40 and so on. Other arms use −30, then
                            // 30, then −8 − int(1.5n), giving −11 for n=2, −12 for n=3 and −14 for
                            // n=4.
                            int lInsCnt = 0;
                            foreach (PPLElement lIns in lCa.Children)
                            {
                                if (lIns is PPLInsulator) lInsCnt++;
                            }
                            double lInsX;
                            if (pPoleAttachment.cConstruction == PoleAttachment.CONSTRUCTION.ALLEY_ARM_1X ||
                                    pPoleAttachment.cConstruction == PoleAttachment.CONSTRUCTION.ALLEY_ARM_2X)
                            {
                                lInsX = 60 - (lInsCnt * 10);
                            }
                            else
                            {
                                lInsX = -30;
                                if (lInsCnt == 1) lInsX = 30;
                                if (lInsCnt > 1) lInsX = -8 - (int)((double)lInsCnt * 1.5);
                            }
                            #endregion
                            #region Create insulator for this crossarm
                            PPLElement lInsul = null;
                            bool lZeroAngle = false;
                            string lIns1;
                            // AUTOMATIC uses a pin insulator here. Post, deadend and the default
                            // case keep insulator angle 0, while the others take the negative of
                            // the arm angle.
                            switch (pPoleAttachment.cInsulatorType)
                            {
                                case PoleAttachment.INSULATOR.AUTOMATIC:
                                    lIns1 = "Pin Insulator"; break;
                                case PoleAttachment.INSULATOR.PIN_INSULATOR:
                                    lIns1 = "Pin Insulator"; break;
                                case PoleAttachment.INSULATOR.POST_INSULATOR:
                                    lZeroAngle = true;
                                    lIns1 = "Post Insulator"; break;
                                case PoleAttachment.INSULATOR.DEADEND_INSULATOR:
                                    lZeroAngle = true;
                                    lIns1 = "Deadend Insulator"; break;
                                case PoleAttachment.INSULATOR.UNDERHUNG_INSULATOR:
                                    lIns1 = "Underhung Insulator"; break;
                                case PoleAttachment.INSULATOR.DAVIT_INSULATOR:
                                    lIns1 = "Davit Insulator"; break;
                                case PoleAttachment.INSULATOR.SPOOL_INSULATOR:
                                    lIns1 = "Spool Insulator"; break;
                                case PoleAttachment.INSULATOR.BOLT:
                                    lIns1 = "Bolt"; break;
                                case PoleAttachment.INSULATOR.J_HOOK:
                                    lIns1 = "J-Hook"; break;
                                default:
                                    lZeroAngle = true; lIns1 = "Post Insulator";
                                    break;
                            }
                            lInsul = GetElement(lIns1);
                            // VerifyConfig ensures these keys map to insulators, and only then are
                            // spans attached.
                            if (lInsul is PPLInsulator)
                            {
                                lCa.AddChild(lInsul);
                                lInsul.SetValue("CoordinateX", lInsX);
                                if (lZeroAngle == true) lInsul.SetValue("CoordinateA", 0.0);
                                else lInsul.SetValue("CoordinateA", -lCrossA);
                                lInsul.SetValue("Side", "Street");
                                lInsul.ConstrainCoordinates(string.Empty);
                            }
                            #endregion
                            if (lInsul is PPLInsulator)
                            {
                                #region Add Fore-startup Span To Insulator
                                // The fore span copies the template, gets its distance in inches,
                                // a default 6 in midspan deflection and the owner, then its
                                // tension. Its angle is stored relative to the insulator by
                                // subtracting the insulator's real-world angle.
                                if (lForeSpanLength > .5)
                                {
                                    double lA = lForeSpanAngle * (Math.PI / 180.0);
                                    PPLElement lSpan = pPoleAttachment.cElementTemplate.CopyElement();
                                    lInsul.AddChild(lSpan);
                                    lSpan.SetValue("SpanDistanceInInches", lForeSpanLength * 12.0);
                                    lSpan.SetValue("MidspanDeflection", 6.0);
                                    lSpan.SetValue("Owner", pPoleAttachment.cOwner);
                                    string lTensionType = pPoleAttachment.cElementTemplate.GetValueString("Tension Type");
                                    // Sag spans scale the template's deflection by length. A 1200
                                    // in template span with 12 in deflection, at 150 ft (1800 in),
                                    // gives 12 / 1200 × 1800 = 18 in.
                                    if (lTensionType.Contains("Sag"))
                                    {
                                        double lTemplateSpanIn = pPoleAttachment.cElementTemplate.GetValueDouble("SpanDistanceInInches");
                                        double lUseMSdefaultIn = pPoleAttachment.cElementTemplate.GetValueDouble("MidspanDeflection");
                                        double lForeLenIn = lForeSpanLength * 12.0;
                                        double lNewMSin = lUseMSdefaultIn / lTemplateSpanIn * lForeLenIn;
                                        lSpan.SetValue("Tension Type", lTensionType);
                                        lSpan.SetValue("MidspanDeflection", lNewMSin);
                                    }
                                    else if (pPoleAttachment.cForeSpanTension == PoleAttachment.TENSION_TYPE.SLACK)
                                        lSpan.SetValue("Tension Type", "Slack");
                                    else
                                        lSpan.SetValue("Tension Type", "Static");
                                    lSpan.ConstrainCoordinates(string.Empty);
                                    double lInsA = lInsul.GetRealWorldCoordinateA();
                                    lSpan.SetValue("CoordinateA", lA - lInsA);
                                }
                                #endregion
                                #region Add Back-startup Span To Insulator
                                // The back span uses the back template when it is a PPLSpan.
                                // Tension type and sag are still taken from the main template.
                                if (lBackSpanLength > .5)
                                {
                                    double lA = lBackSpanAngle * (Math.PI / 180.0);
                                    PPLElement lSpan = null;
                                    if (pPoleAttachment.cBackSpanElementTemplate is PPLSpan)
                                    {
                                        lSpan = pPoleAttachment.cBackSpanElementTemplate.CopyElement();
                                        lSpan.SetValue("Owner", pPoleAttachment.cOwner);
                                    }
                                    else
                                    {
                                        lSpan = pPoleAttachment.cElementTemplate.CopyElement();
                                        lSpan.SetValue("Owner", pPoleAttachment.cOwner);
                                    }
                                    lInsul.AddChild(lSpan);
                                    lSpan.SetValue("SpanDistanceInInches", lBackSpanLength * 12.0);
                                    lSpan.SetValue("MidspanDeflection", 6.0);
                                    string lTensionType = pPoleAttachment.cElementTemplate.GetValueString("Tension Type");
                                    if (lTensionType.Contains("Sag"))
                                    {
                                        double lTemplateSpanIn = pPoleAttachment.cElementTemplate.GetValueDouble("SpanDistanceInInches");
                                        double lUseMSdefaultIn = pPoleAttachment.cElementTemplate.GetValueDouble("MidspanDeflection");
                                        double lBackLenIn = lBackSpanLength * 12.0;
                                        double lNewMSin = lUseMSdefaultIn / lTemplateSpanIn * lBackLenIn;
                                        lSpan.SetValue("Tension Type", lTensionType);
                                        lSpan.SetValue("MidspanDeflection", lNewMSin);
                                    }
                                    else if (pPoleAttachment.cBackSpanTension == PoleAttachment.TENSION_TYPE.SLACK)
                                        lSpan.SetValue("Tension Type", "Slack");
                                    else
                                        lSpan.SetValue("Tension Type", "Static");
                                    double lInsA = lInsul.GetRealWorldCoordinateA();
                                    lSpan.ConstrainCoordinates(string.Empty);
                                    lSpan.SetValue("CoordinateA", lA - lInsA);
                                }
                                #endregion
                            }
                        }
                        // All quantities have been placed on the arm, so the span branch ends
                        // here.
                        return;
                    }
                    else
                    {
                        // The message is added to cErrors once, however many spans hit it.
                        string lN = "No mapping for Crossarm";
                        if (!cErrors.Contains(lN))
                        {
                            cErrors.Add(lN);
                            return;
                        }
                    }
                }
                else
                {
                    #region Create an insulator for each "quantity" on pole face
                    // Each quantity gets its own insulator on the pole face, with its own fore and
                    // back spans.
                    for (int lQtyIdx = 0; lQtyIdx < lQty; lQtyIdx++)
                    {
                        PPLElement lIns = null;
                        string lElName = string.Empty;
                        double lHeight = 0;
                        // The starting height comes from the running height of the span's zone:
                        // secondary, primary, or comms for anything else.
                        if (pPoleAttachment.IsSecServ())
                        {
                            lHeight = cCurrSecondaryHeight;
                        }
                        else if (pPoleAttachment.IsPrimary())
                        {
                            lHeight = cCurrPrimaryHeight;
                            cNumPrimaries++;
                        }
                        else
                        {
                            lHeight = cCurrCommsHeight;
                        }
                        switch (pPoleAttachment.cInsulatorType)
                        {
                            case PoleAttachment.INSULATOR.AUTOMATIC:
                                if (pPoleAttachment.IsSecServ())
                                {
                                    lElName = "Spool Insulator";
                                }
                                else if (pPoleAttachment.IsPrimary())
                                {
                                    lElName = "Pin Insulator";
                                    // Automatic primary: pin only at location 1 with quantity 1,
                                    // otherwise post. The on-pole automatic check below then
                                    // overrides this to a pin at the pole top.
                                    if (pPoleAttachment.cLocation != 1 || pPoleAttachment.cQuantity != 1) lElName = "Post Insulator";
                                }
                                else
                                {
                                    lElName = "Bolt";
                                }
                                break;
                            case PoleAttachment.INSULATOR.PIN_INSULATOR:
                                lElName = "Pin Insulator"; break;
                            case PoleAttachment.INSULATOR.POST_INSULATOR:
                                lElName = "Post Insulator"; break;
                            case PoleAttachment.INSULATOR.DAVIT_INSULATOR:
                                lElName = "Davit Insulator"; break;
                            case PoleAttachment.INSULATOR.DEADEND_INSULATOR:
                                lElName = "Deadend Insulator"; break;
                            case PoleAttachment.INSULATOR.UNDERHUNG_INSULATOR:
                                lElName = "Underhung Insulator"; break;
                            case PoleAttachment.INSULATOR.SPOOL_INSULATOR:
                                lElName = "Spool Insulator"; break;
                            case PoleAttachment.INSULATOR.BOLT:
                                lElName = "Bolt"; break;
                            case PoleAttachment.INSULATOR.J_HOOK:
                                lElName = "J-Hook"; break;
                            default:
                                lElName = "Post Insulator"; break;
                        }
                        // This branch runs only for ON_POLE, so the test reduces to an AUTOMATIC
                        // insulator, which is moved to the pole's full length.
                        if (pPoleAttachment.cConstruction == PoleAttachment.CONSTRUCTION.ON_POLE && pPoleAttachment.cInsulatorType == PoleAttachment.INSULATOR.AUTOMATIC)
                        {
                            lElName = "Pin Insulator";
                            lHeight = cCurrentPole.GetValueDouble("LengthInInches");
                        }
                        bool lForeSpanOnly = false;
                        lIns = GetElement(lElName);
                        if (lIns is PPLInsulator)
                        {
                            cCurrentPole.AddChild(lIns);
                            lIns.SetValue("CoordinateZ", lHeight);
                            // A height above ground greater than 1 ft replaces the computed height
                            // with feet × 12 plus the setting depth.
                            if (!double.IsNaN(pPoleAttachment.cHeightAboveGround) && pPoleAttachment.cHeightAboveGround > 1)
                            {
                                lIns.SetValue("CoordinateZ", pPoleAttachment.cHeightAboveGround * 12.0 + cCurrentPole.SettingDepth);
                            }
                            lIns.SetValue("CoordinateA", lDefaultInOrientation);
                            // Davit insulators alternate sides by quantity index: with quantity 3,
                            // they go street, field, street.
                            if (pPoleAttachment.cInsulatorType == PoleAttachment.INSULATOR.DAVIT_INSULATOR && lQtyIdx % 2 != 0)
                            {
                                lIns.SetValue("Side", "Field");
                            }
                            else
                            {
                                lIns.SetValue("Side", "Street");
                            }
                            lIns.ConstrainCoordinates(string.Empty);
                            PPLElement lSpan = null;
                            #region Add Fore Span To Insulator
                            // The insulator's angle is lDefaultInOrientation (0), so the span
                            // angle is set directly in radians.
                            if (lForeSpanLength > .5)
                            {
                                double lA = lForeSpanAngle * (Math.PI / 180.0);
                                lSpan = pPoleAttachment.cElementTemplate.CopyElement();
                                lIns.AddChild(lSpan);
                                lSpan.SetValue("SpanDistanceInInches", lForeSpanLength * 12.0);
                                lSpan.SetValue("MidspanDeflection", 6.0);
                                lSpan.SetValue("Owner", pPoleAttachment.cOwner);
                                string lTensionType = pPoleAttachment.cElementTemplate.GetValueString("Tension Type");
                                if (lTensionType.Contains("Sag"))
                                {
                                    double lTemplateSpanIn = pPoleAttachment.cElementTemplate.GetValueDouble("SpanDistanceInInches");
                                    double lUseMSdefaultIn = pPoleAttachment.cElementTemplate.GetValueDouble("MidspanDeflection");
                                    double lForeLenIn = lForeSpanLength * 12.0;
                                    double lNewMSin = lUseMSdefaultIn / lTemplateSpanIn * lForeLenIn;
                                    lSpan.SetValue("Tension Type", lTensionType);
                                    lSpan.SetValue("MidspanDeflection", lNewMSin);
                                }
                                else if (pPoleAttachment.cForeSpanTension == PoleAttachment.TENSION_TYPE.SLACK)
                                    lSpan.SetValue("Tension Type", "Slack");
                                else
                                    lSpan.SetValue("Tension Type", "Static");
                                lSpan.SetValue("CoordinateA", lA);
                                lSpan.ConstrainCoordinates(string.Empty);
                            }
                            #endregion
                            #region Add Back-startup Span To Insulator
                            // The back span follows the same template, tension and sag rules as on
                            // the crossarm path.
                            PPLElement lSpan2 = null;
                            if (lBackSpanLength > .5)
                            {
                                double lA = lBackSpanAngle * (Math.PI / 180.0);
                                lSpan2 = null;
                                if (pPoleAttachment.cBackSpanElementTemplate is PPLSpan)
                                {
                                    lSpan2 = pPoleAttachment.cBackSpanElementTemplate.CopyElement();
                                    lSpan2.SetValue("Owner", pPoleAttachment.cOwner);
                                }
                                else
                                {
                                    lSpan2 = pPoleAttachment.cElementTemplate.CopyElement();
                                    lSpan2.SetValue("Owner", pPoleAttachment.cOwner);
                                }
                                lIns.AddChild(lSpan2);
                                lSpan2.SetValue("SpanDistanceInInches", lBackSpanLength * 12.0);
                                lSpan2.SetValue("MidspanDeflection", 6.0);
                                string lTensionType = pPoleAttachment.cElementTemplate.GetValueString("Tension Type");
                                if (lTensionType.Contains("Sag"))
                                {
                                    double lTemplateSpanIn = pPoleAttachment.cElementTemplate.GetValueDouble("SpanDistanceInInches");
                                    double lUseMSdefaultIn = pPoleAttachment.cElementTemplate.GetValueDouble("MidspanDeflection");
                                    double lBackLenIn = lBackSpanLength * 12.0;
                                    double lNewMSin = lUseMSdefaultIn / lTemplateSpanIn * lBackLenIn;
                                    lSpan2.SetValue("Tension Type", lTensionType);
                                    lSpan2.SetValue("MidspanDeflection", lNewMSin);
                                }
                                else if (pPoleAttachment.cBackSpanTension == PoleAttachment.TENSION_TYPE.SLACK)
                                    lSpan2.SetValue("Tension Type", "Slack");
                                else
                                    lSpan2.SetValue("Tension Type", "Static");
                                lSpan2.SetValue("CoordinateA", lA);
                                lSpan2.ConstrainCoordinates(string.Empty);
                            }
                            else if (lSpan != null)
                            {
                                // Set only when the insulator got a fore span and no back span;
                                // the secondary height step below uses it.
                                lForeSpanOnly = true;
                            }
                            #endregion
                            // Called after both spans are attached, so both are present when the
                            // insulator bisects its span angles.
                            if (lIns is PPLInsulator)
                            {
                                (lIns as PPLInsulator).BisectSpanAngles();
                            }
                        }
                        else
                        {
                            string lN = lElName + " : Element not set";
                            if (!cErrors.Contains(lN))
                            {
                                cErrors.Add(lN);
                            }
                        }
                        // A two-span secondary steps the height down and remembers the height it
                        // used. A fore-only secondary goes back to that remembered height without
                        // stepping. Starting at 378 with 12 in spacing, the first two-span
                        // secondary sits at 378 and the next fore-only one also at 378.
                        if (pPoleAttachment.IsSecServ())
                        {
                            if (lForeSpanOnly == true)
                            {
                                lIns.SetValue("CoordinateZ", cPriorSecondaryHeight);
                            }
                            else
                            {
                                cPriorSecondaryHeight = cCurrSecondaryHeight;
                                cCurrSecondaryHeight -= cSecondaryHeightDelta;
                            }
                        }
                        else if (pPoleAttachment.IsPrimary()) cCurrPrimaryHeight -= cPrimaryHeightDelta;
                        else
                        {
                            // Comm insulators are reset to the comm height, undoing the pole-top
                            // position from the AUTOMATIC rule, and then to any given height above
                            // ground. The height rises only when no attachment follows, the next
                            // one has another location, or the next one differs in span versus
                            // non-span, so consecutive comm spans at one location share a height.
                            lIns.SetValue("CoordinateZ", cCurrCommsHeight);
                            if (!double.IsNaN(pPoleAttachment.cHeightAboveGround) && pPoleAttachment.cHeightAboveGround > 1)
                            {
                                lIns.SetValue("CoordinateZ", pPoleAttachment.cHeightAboveGround * 12.0 + cCurrentPole.SettingDepth);
                            }
                            if (pNextPoleAttachment == null)
                            {
                                cCurrCommsHeight += cCommsHeightDelta;
                            }
                            else if (pPoleAttachment.cLocation != pNextPoleAttachment.cLocation)
                            {
                                cCurrCommsHeight += cCommsHeightDelta;
                            }
                            else if (pPoleAttachment.IsNotSpan() != pNextPoleAttachment.IsNotSpan())
                            {
                                cCurrCommsHeight += cCommsHeightDelta;
                            }
                        }
                    }
                    #endregion
                    return;
                }
            }
            else if (pPoleAttachment.cElementTemplate is PPLGuyBrace)
            {
                // A guy brace whose Type contains "SPAN" and that has a span side longer than 1 ft
                // becomes span guys. Its zone is overwritten with the last span or transformer
                // zone, and one guy is made for each side of at least 2 ft.
                if (pPoleAttachment.cElementTemplate.GetValueString("Type").ToUpper().Contains("SPAN"))
                {
                    if (pPoleAttachment.cForeSpanLength > 1 || pPoleAttachment.cBackSpanLength > 1)
                    {
                        pPoleAttachment.cGuyZone = cCurrentZone;
                        for (int lSide = 0; lSide < 2; lSide++)
                        {
                            PPLElement lNew = pPoleAttachment.cElementTemplate.CopyElement();
                            lNew.SetValue("Owner", pPoleAttachment.cOwner);
                            double lOr = pPoleAttachment.cForeSpanAngle;
                            double lDist = pPoleAttachment.cForeSpanLength;
                            if (lSide == 1)
                            {
                                lOr = pPoleAttachment.cBackSpanAngle;
                                lDist = pPoleAttachment.cBackSpanLength;
                            }
                            if (lDist < 2) continue;
                            double lHGL = pPoleAttachment.cHeightAboveGround;
                            double lRCX = lDist;
                            double lOA = lOr;
                            double lRodLength = pPoleAttachment.cAnchorRodLength;
                            double lRodDia = pPoleAttachment.cAnchorRodDiameter;
                            // Each side uses the span angle and length as anchor orientation and
                            // distance, reusing any anchor with the same geometry.
                            PPLElement lAnchor = FindOrCreateAnchor(lOA, lRCX, lHGL, lRodLength, lRodDia, GetElement("Guy Anchor") as PPLAnchor, true);
                            if (lAnchor is PPLAnchor)
                            {
                                lAnchor.AddChild(lNew);
                                double lGuyZ = 0;
                                // The guy starts at the running height of its zone, and UNSET uses
                                // the secondary height.
                                if (pPoleAttachment.cGuyZone == PoleAttachment.GUY_ZONE.PRIMARY) lGuyZ = cCurrPrimaryHeight;
                                else if (pPoleAttachment.cGuyZone == PoleAttachment.GUY_ZONE.SECONDARY) lGuyZ = cCurrSecondaryHeight;
                                else if (pPoleAttachment.cGuyZone == PoleAttachment.GUY_ZONE.COMMS) lGuyZ = cCurrCommsHeight;
                                else lGuyZ = cCurrSecondaryHeight;

                                // Without reuse, the height drops by the zone spacing while any
                                // existing guy sits within 2 in. For example, a guy at 455 forces
                                // 456 down to 444, which is then checked again. The final height
                                // becomes the reuse value for later guys.
                                if (pPoleAttachment.cUsePreviousGuyHeight == true)
                                {
                                    lGuyZ = cPreviousGuyHeight;
                                    if (!double.IsNaN(lGuyZ)) lNew.SetValue("CoordinateZ", lGuyZ);
                                }
                                else
                                {
                                    while (GuyCollision(lGuyZ) == true) lGuyZ -= GuyDelta(pPoleAttachment.cGuyZone);
                                    lNew.SetValue("CoordinateZ", lGuyZ);
                                    cPreviousGuyHeight = lGuyZ;
                                }
                                if (!double.IsNaN(pPoleAttachment.cMeasuredGuyDiameter) && pPoleAttachment.cMeasuredGuyDiameter > 0)
                                    lNew.SetValue("Diameter", pPoleAttachment.cMeasuredGuyDiameter);
                                lAnchor.ConstrainCoordinates(string.Empty);
                                lNew.ConstrainCoordinates(string.Empty);
                            }
                            else
                            {
                                string lN = "Could not locate Anchor";
                                if (!cErrors.Contains(lN))
                                {
                                    cErrors.Add(lN);
                                }
                            }
                        }
                        return;
                    }
                }
                // A single guy hangs on an anchor found or made at the attachment's orientation
                // and length.
                PPLElement lGuy = pPoleAttachment.cElementTemplate.CopyElement();
                lGuy.SetValue("Owner", pPoleAttachment.cOwner);
                double lOrIn = pPoleAttachment.cOrientation;
                double lDist1 = pPoleAttachment.cLength;
                double lHGL1 = pPoleAttachment.cHeightAboveGround;
                double lRCX1 = pPoleAttachment.cLength;
                double lOA1 = pPoleAttachment.cOrientation;
                double lRodLength1 = pPoleAttachment.cAnchorRodLength;
                double lRodDia1 = pPoleAttachment.cAnchorRodDiameter;
                PPLElement lAnchor1 = FindOrCreateAnchor(lOA1, lRCX1, lHGL1, lRodLength1, lRodDia1, GetElement("Guy Anchor") as PPLAnchor, true);
                if (lAnchor1 is PPLAnchor)
                {
                    // Only when the returned anchor isn't already among the pole's children is it
                    // added and given angle, zero height, distance and rod values.
                    if (cCurrentPole.Children.Contains(lAnchor1) == false)
                    {
                        cCurrentPole.AddChild(lAnchor1);
                        double lAnchA = lOrIn * (Math.PI / 180.0);
                        lAnchor1.SetValue("CoordinateA", lAnchA);
                        lAnchor1.SetValue("CoordinateZ", 0.0);
                        lRCX1 = lDist1 * 12.0;
                        lAnchor1.SetValue("CoordinateX", lRCX1);
                        lAnchor1.SetValue("RodLengthAboveGLInInches", lRodLength1);
                        lAnchor1.SetValue("RodDiameterInInches", lRodDia1);
                        lAnchor1.ConstrainCoordinates(string.Empty);
                    }
                    lAnchor1.AddChild(lGuy);
                    double lGuyZ = 0;
                    if (pPoleAttachment.cGuyZone == PoleAttachment.GUY_ZONE.PRIMARY) lGuyZ = cCurrPrimaryHeight;
                    else if (pPoleAttachment.cGuyZone == PoleAttachment.GUY_ZONE.SECONDARY) lGuyZ = cCurrSecondaryHeight;
                    else if (pPoleAttachment.cGuyZone == PoleAttachment.GUY_ZONE.COMMS) lGuyZ = cCurrCommsHeight;
                    else lGuyZ = cCurrSecondaryHeight;

                    if (pPoleAttachment.cUsePreviousGuyHeight == true)
                    {
                        lGuyZ = cPreviousGuyHeight;
                        if (!double.IsNaN(lGuyZ)) lGuy.SetValue("CoordinateZ", lGuyZ);
                    }
                    else
                    {
                        while (GuyCollision(lGuyZ) == true) lGuyZ -= GuyDelta(pPoleAttachment.cGuyZone);
                        lGuy.SetValue("CoordinateZ", lGuyZ);
                        cPreviousGuyHeight = lGuyZ;
                    }
                    if (!double.IsNaN(pPoleAttachment.cMeasuredGuyDiameter) && pPoleAttachment.cMeasuredGuyDiameter > 0)
                        lGuy.SetValue("Diameter", pPoleAttachment.cMeasuredGuyDiameter);

                    // Span/head takes precedence over sidewalk. A sidewalk guy gets its strut
                    // height above ground plus setting depth, and its strut length in inches or
                    // the anchor's distance. A template already typed Sidewalk but not flagged
                    // becomes a Down guy.
                    if (pPoleAttachment.cSpanHeadGuy)
                    {
                        lGuy.SetValue("Type", "Span/Head");
                    }
                    else if (pPoleAttachment.cSidewalkGuy)
                    {
                        if (!double.IsNaN(pPoleAttachment.cSidewalkGuyStrutHeight))
                            lGuy.SetValue("StrutHeightInInches", pPoleAttachment.cSidewalkGuyStrutHeight * 12.0 +
                                cCurrentPole.SettingDepth);
                        if (!double.IsNaN(pPoleAttachment.cSidewalkGuyStrutLength))
                            lGuy.SetValue("StrutLengthInInches", pPoleAttachment.cSidewalkGuyStrutLength * 12.0);
                        else
                            lGuy.SetValue("StrutLengthInInches", lAnchor1.GetValueDouble("CoordinateX"));
                        lGuy.SetValue("Type", "Sidewalk");
                    }
                    else if (lGuy.GetValueString("Type") == "Sidewalk")
                    {
                        lGuy.SetValue("StrutLengthInInches", lAnchor1.GetValueDouble("CoordinateX"));
                        lGuy.SetValue("Type", "Down");
                    }
                    lAnchor1.ConstrainCoordinates(string.Empty);
                    lGuy.ConstrainCoordinates(string.Empty);
                    return;
                }
                else
                {
                    // The message is recorded once in cErrors.
                    string lN = "No mapping for Anchor";
                    if (!cErrors.Contains(lN))
                    {
                        cErrors.Add(lN);
                        return;
                    }
                }
            }
            else
            {
                // Other elements are copied, given the owner, and added only if the pole lists
                // their type as a legal child; otherwise the method throws.
                PPLElement lNewEl = pPoleAttachment.cElementTemplate.CopyElement();
                lNewEl.SetValue("Owner", pPoleAttachment.cOwner);
                if (cCurrentPole.LegalChildren_Contains(lNewEl.GetType()) == true)
                {
                    cCurrentPole.AddChild(lNewEl);
                    // Environments get no angle or height. Everything else gets its orientation in
                    // radians.
                    if (!(lNewEl is PPLEnvironment))
                    {
                        double lOrIn = pPoleAttachment.cOrientation * (Math.PI / 180.0);
                        lNewEl.SetValue("CoordinateA", lOrIn);
                        if (lNewEl is PPLTransformer)
                        {
                            int lQty = pPoleAttachment.cQuantity;
                            lNewEl.SetValue("Qty", lQty);
                        }
                        if (lNewEl is PPLStreetlight)
                        {
                            // Streetlights default to 300 in above the setting depth, 25 ft above
                            // ground, unless a height above 1 ft is given.
                            double lST = cCurrentPole.SettingDepth + 300;
                            lNewEl.SetValue("CoordinateZ", lST);
                            if (!double.IsNaN(pPoleAttachment.cHeightAboveGround) && pPoleAttachment.cHeightAboveGround > 1)
                            {
                                lNewEl.SetValue("CoordinateZ", pPoleAttachment.cHeightAboveGround * 12.0 + cCurrentPole.SettingDepth);
                            }
                        }
                        else if (lNewEl is PPLTransformer)
                        {
                            string lTypeName = lNewEl.GetValueString("Type");
                            // Switches and fuses go at the current primary height, and boxes at
                            // 120 in (10 ft) above ground. Other transformers go 72 in below the
                            // top, so 408 on a 480 in pole. A height above ground greater than 1
                            // ft overrides each of these.
                            if (lTypeName == "Switch" || lTypeName == "Fuse")
                            {
                                lNewEl.SetValue("CoordinateZ", cCurrPrimaryHeight);
                                if (!double.IsNaN(pPoleAttachment.cHeightAboveGround) && pPoleAttachment.cHeightAboveGround > 1)
                                {
                                    lNewEl.SetValue("CoordinateZ", pPoleAttachment.cHeightAboveGround * 12.0 + cCurrentPole.SettingDepth);
                                }
                            }
                            else if (lTypeName == "Box")
                            {
                                lNewEl.SetValue("CoordinateZ", cCurrentPole.SettingDepth + 120.0);
                                if (!double.IsNaN(pPoleAttachment.cHeightAboveGround) && pPoleAttachment.cHeightAboveGround > 1)
                                {
                                    lNewEl.SetValue("CoordinateZ", pPoleAttachment.cHeightAboveGround * 12.0 + cCurrentPole.SettingDepth);
                                }
                            }
                            else
                            {
                                double lTH = cCurrentPole.GetValueDouble("LengthInInches") - (6.0 * 12.0);
                                lNewEl.SetValue("CoordinateZ", lTH);
                                if (!double.IsNaN(pPoleAttachment.cHeightAboveGround) && pPoleAttachment.cHeightAboveGround > 1)
                                {
                                    lNewEl.SetValue("CoordinateZ", pPoleAttachment.cHeightAboveGround * 12.0 + cCurrentPole.SettingDepth);
                                }
                            }
                        }
                        else if (lNewEl is PPLRiser)
                        {
                        }
                        else
                        {
                            // Remaining equipment defaults to half the pole length, unless a
                            // height above 1 ft is given; risers get no height.
                            double lAH = cCurrentPole.GetValueDouble("LengthInInches") / 2.0;
                            lNewEl.SetValue("CoordinateZ", lAH);
                            if (!double.IsNaN(pPoleAttachment.cHeightAboveGround) && pPoleAttachment.cHeightAboveGround > 1)
                            {
                                lNewEl.SetValue("CoordinateZ", pPoleAttachment.cHeightAboveGround * 12.0 + cCurrentPole.SettingDepth);
                            }
                        }
                    }
                    lNewEl.ConstrainCoordinates(string.Empty);
                }
                else
                {
                    throw new Exception(lNewEl.GetType().ToString() + " is not a valid child of a pole");
                }
            }
        }

        /// <summary>
        /// Returns true when any guy under any anchor of the current pole lies strictly within 2 in
        /// of the height. For example, 456 against 455 collides, while 456 against 454 does not.
        /// </summary>
        public bool GuyCollision(double pHeight)
        {
            foreach (PPLElement lE1 in cCurrentPole.Children)
            {
                if (lE1 is PPLAnchor)
                {
                    foreach (PPLElement lE2 in lE1.Children)
                    {
                        if (lE2 is PPLGuyBrace)
                        {
                            double lHeight2 = lE2.GetValueDouble("CoordinateZ");
                            if (Math.Abs(pHeight - lHeight2) < 2) return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The step a colliding guy moves down by is its zone's attachment spacing, with UNSET and
        /// COMMS using the comm spacing.
        /// </summary>
        public double GuyDelta(PoleAttachment.GUY_ZONE pGuyZone)
        {
            switch (pGuyZone)
            {
                case PoleAttachment.GUY_ZONE.PRIMARY: return cPrimaryHeightDelta;
                case PoleAttachment.GUY_ZONE.SECONDARY: return cSecondaryHeightDelta;
                default: return cCommsHeightDelta;
            }
        }

        /// <summary>
        /// Builds a pole from three lookup tables: the first class row within 12 in of the length,
        /// then the first species row with an allowed code and a close name, then the first tip row
        /// of the same class. Returns null when no combination fits.
        /// </summary>
        private PPLWoodPole CreatePole(PoleDefinition pPole, bool pPerformUnitsConversionForAS7000)
        {
            // The tables are created on the first call and kept on the instance.
            if (cPoleClassData == null)
            {
                cPoleClassData = new PPLPoleClassDataTable();
                cSpeciesData = new PPLSpeciesDataTable();
                cTipCircumData = new PPLTopCircumferenceTable();
            }
            double lHP = pPole.cPoleLength * 12.0;
            string lTPC = pPole.cPoleClass.Trim();
            double lGLC = pPole.cGroundlineCircumference;
            // AS7000 input in metres and millimetres is converted to inches, as for the catalog.
            if (pPole.cCode == PoleDefinition.CODE.AS7000 & pPerformUnitsConversionForAS7000)
            {
                lHP = pPole.cPoleLength * 39.3701;
                lGLC = pPole.cGroundlineCircumference * 0.0393701;
            }
            string lST = pPole.cSpecies.Trim().ToUpper();
            foreach (DataRow lR in cPoleClassData.Rows)
            {
                string lC = lR["Class"].ToString().Trim().ToUpper();
                if (lC == lTPC)
                {
                    double lL = Convert.ToDouble(lR["Class_Length"]) * 12.0;
                    if (Math.Abs(lL - lHP) <= 12.0)
                    {
                        foreach (DataRow lR2 in cSpeciesData.Rows)
                        {
                            string lSC = lR2["Code"].ToString().Trim();
                            // OTHER, NESC_ALTERNATE and GO95 need the exact species code text,
                            // while NESC and AS7000 accept any row.
                            if (pPole.cCode == PoleDefinition.CODE.OTHER && lSC != "Other") continue;
                            if (pPole.cCode == PoleDefinition.CODE.NESC_ALTERNATE && lSC != "NESC Alternate") continue;
                            if (pPole.cCode == PoleDefinition.CODE.GO95 && lSC != "GO 95") continue;

                            string lTS = lR2["Type"].ToString().Trim().ToUpper();
                            // A second distance with " RED " removed lets "WESTERN RED CEDAR"
                            // match "WESTERN CEDAR". The smaller distance must be under 3.
                            int lMatch = LevenshteinDistance(lTS, lST);
                            int lMatchRed = 99999;
                            if (lTS.Contains(" RED "))
                            {
                                lMatchRed = LevenshteinDistance(lTS.Replace(" RED ", " "), lST);
                            }

                            if (Math.Min(lMatch, lMatchRed) < 3)
                            {
                                foreach (DataRow lR3 in cTipCircumData.Rows)
                                {
                                    if (lR3["Class"].ToString().Trim().ToUpper() == lTPC)
                                    {
                                        PPLWoodPole lNew = new PPLWoodPole(cPPLMain.cSchema);
                                        PPLGridModel.Object lModelObject = null;
                                        // Each mapped value is set using the model attribute's
                                        // type: CHAR as text, DOUBLE and INTEGER parsed as
                                        // numbers. Attributes the model lacks are skipped, as is
                                        // the whole mapping when the model has no entry for the
                                        // pole.
                                        if (lNew.Schema.Model.cObjects.TryGetValue(lNew.GetSchemaKey(), out lModelObject))
                                        {
                                            Dictionary<string, string> lMapping = new Dictionary<string, string>();
                                            lMapping.Add("Species Code", lSC);
                                            lMapping.Add("Modulus of Rupture", lR2["Modulus"].ToString().Trim());
                                            lMapping.Add("Modulus of Elasticity", lR2["Elasticity"].ToString().Trim());
                                            // The table density is divided by 1728, which is 12³.
                                            double lD = Convert.ToDouble(lR2["Density"]) / 1728.0;
                                            lMapping.Add("Density", lD.ToString().Trim());
                                            lMapping.Add("Table No", lR2["Table_No"].ToString().Trim());
                                            lMapping.Add("LengthInInches", lHP.ToString());
                                            lMapping.Add("Class", lTPC);
                                            lMapping.Add("Circum6ft", lR["Pole6FtCirc"].ToString().Trim());
                                            // The tip radius is the tip circumference over 2π, so
                                            // 21 in gives about 3.342 in.
                                            double lRadius = Convert.ToDouble(lR3["Circ_At_Top"]);
                                            lRadius = lRadius / (Math.PI * 2);
                                            lMapping.Add("RadiusAtTipInInches", lRadius.ToString().Trim());
                                            foreach (KeyValuePair<string, string> lAP in lMapping)
                                            {
                                                PPLGridModel.Attribute lMA = lModelObject.GetAttrByName(lAP.Key);
                                                if (lMA != null)
                                                {
                                                    switch (lMA.cAttrType)
                                                    {
                                                        case PPLGridModel.Attribute.ATTR_TYPE.CHAR:
                                                            lNew.SetValue(lAP.Key, lAP.Value); break;
                                                        case PPLGridModel.Attribute.ATTR_TYPE.DOUBLE:
                                                        case PPLGridModel.Attribute.ATTR_TYPE.INTEGER:
                                                            lNew.SetValue(lAP.Key, Convert.ToDouble(lAP.Value)); break;
                                                    }
                                                }
                                            }
                                        }
                                        lNew.SetValue("Species", lST);
                                        lNew.SetValue("GLCircumMethod", "Measured");
                                        // The measured groundline radius is circumference over 2π,
                                        // and bury depth is 10% of the length plus 24 in.
                                        lNew.SetValue("MeasuredRadiusGL", lGLC / (Math.PI * 2));
                                        lNew.SetValue("BuryDepthInInches", (lHP * .1) + 24.0);
                                        return lNew;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a copy of the first catalog pole that passes code, class, length and species in
        /// order. Each flag records whether any pole got past that stage, which builds the failure
        /// reason; CreatePole is tried as a fallback when allowed.
        /// </summary>
        private PPLWoodPole FindPoleInCatalog(PoleDefinition pPole, out string noPoleReason, bool pPerformUnitsConversionForAS7000, bool pCreateIfNotFound)
        {
            bool lCodeMatches = false;
            bool lClassMatches = false;
            bool lLengthMatches = false;
            bool lSpeciesMatches = false;
            double lHP = pPole.cPoleLength * 12.0;
            string lTPC = pPole.cPoleClass.Trim();
            double lGLC = pPole.cGroundlineCircumference;
            #region Convert to inches for AS7000 if necessary
            if (pPole.cCode == PoleDefinition.CODE.AS7000 & pPerformUnitsConversionForAS7000)
            {
                lHP = pPole.cPoleLength * 39.3701;
                lGLC = pPole.cGroundlineCircumference * 0.0393701;
            }
            #endregion
            #region Default Circumference at groundline if missing or NESC
            // A value this small is taken as a calliper diameter, recorded in cErrors and turned
            // into a circumference, so 12 becomes about 37.70.
            if (lGLC <= 19)
            {
                cErrors.Add("Circum too small, assuming callipers");
                lGLC = lGLC * Math.PI;
            }
            #endregion
            string lST = pPole.cSpecies.Trim().ToUpper();
            // Catalog poles are loaded once and reused while the cache is non-null.
            if (cCandidatePoles == null)
            {
                cCandidatePoles = GetMasterCatalogPoles();
            }
            foreach (PPLWoodPole lNew in cCandidatePoles)
            {
                #region Code Filter
                // GO95 needs "95" in the species code, both NESC codes need "NESC", and AS7000
                // needs "7000". OTHER accepts every code.
                string lThisPoleSpeciesCode = lNew.GetValueString("Species Code").ToUpper();
                if (pPole.cCode == PoleDefinition.CODE.GO95 && !lThisPoleSpeciesCode.Contains("95")) continue;
                if ((pPole.cCode == PoleDefinition.CODE.NESC || pPole.cCode == PoleDefinition.CODE.NESC_ALTERNATE) && !lThisPoleSpeciesCode.Contains("NESC")) continue;
                if (pPole.cCode == PoleDefinition.CODE.AS7000 && !lThisPoleSpeciesCode.Contains("7000")) continue;
                #endregion
                lCodeMatches = true;
                string lPC = lNew.GetValueString("Class").Trim().ToUpper();
                #region Compare Class
                // A class of "*" accepts any catalog class.
                if (lTPC == "*" || lPC == lTPC)
                {
                    lClassMatches = true;
                    #region Compare Length
                    // Compared against the manufactured length with a 24 in tolerance, so 480 in
                    // accepts poles from 456 to 504 in.
                    if (Math.Abs(lNew.GetValueDouble("PoleMfgLength") - lHP) <= 24)
                    {
                        lLengthMatches = true;
                        string lSS = lNew.GetValueString("Species");
                        #region Compare Species
                        {
                            // A catalog pole may list several species separated by commas, and any
                            // one close enough selects the pole.
                            string[] lSS1 = lSS.Split(',');
                            foreach (string lS2 in lSS1)
                            {
                                string lSS2 = lS2.Trim().ToUpper();
                                int lMatch = LevenshteinDistance(lSS2, lST);
                                int lMatchRed = 99999;
                                if (lSS2.Contains(" RED "))
                                {
                                    lMatchRed = LevenshteinDistance(lSS2.Replace(" RED ", " "), lST);
                                }
                                if (Math.Min(lMatch, lMatchRed) < 3)
                                {
                                    lSpeciesMatches = true;
                                    // The measured groundline is set on a copy, so the cached
                                    // candidate keeps the catalog's values for later poles.
                                    PPLWoodPole lMatchedPole = lNew.CopyElement() as PPLWoodPole;
                                    if (!double.IsNaN(lGLC))
                                    {
                                        lMatchedPole.SetValue("GLCircumMethod", "Measured");
                                        lMatchedPole.SetValue("MeasuredRadiusGL", lGLC / (Math.PI * 2));
                                    }
                                    noPoleReason = string.Empty;
                                    return lMatchedPole;
                                }
                            }
                        }
                        #endregion
                    }
                    #endregion
                }
                #endregion
            }
            // A created pole returns with a reason that BuildPoleModel ignores because the pole
            // isn't null. Any exception from CreatePole is swallowed and the reason is built
            // instead.
            if (pCreateIfNotFound == true)
            {
                try
                {
                    PPLWoodPole lTempPole = CreatePole(pPole, pPerformUnitsConversionForAS7000);
                    if (lTempPole != null)
                    {
                        noPoleReason = "Created but not matched";
                        return lTempPole;
                    }
                }
                catch { }
            }
            // The reason names every stage no pole passed. A list where code and class matched but
            // no length did gives "Length no match. Species no match. ".
            noPoleReason = string.Empty;
            if (lCodeMatches == false) noPoleReason = noPoleReason + "Code no match. ";
            if (lClassMatches == false) noPoleReason = noPoleReason + "Class no match. ";
            if (lLengthMatches == false) noPoleReason = noPoleReason + "Length no match. ";
            if (lSpeciesMatches == false) noPoleReason = noPoleReason + "Species no match. ";
            return null;
        }

        // LevenshteinDistance
        public int LevenshteinDistance(string s, string t)
        {
            // Classic edit-distance table in which d[i,j] is the fewest insertions, deletions and
            // substitutions turning the first i characters of s into the first j of t. "PINE" to
            // "PINES" gives 1. The comparison is case-sensitive, so callers uppercase both
            // strings.
            int n = s.Length;
            int m = t.Length;
            int[,] d = new int[n + 1, m + 1];

            // An empty string is as far from the other as the other's length.
            if (n == 0) return m;
            if (m == 0) return n;
            // The first row and column hold the cost of building a prefix from nothing.
            for (int i = 0; i <= n; d[i, 0] = i++) ;
            for (int j = 0; j <= m; d[0, j] = j++) ;

            for (int i = 1; i <= n; i++)
            {
                for (int j = 1; j <= m; j++)
                {
                    int cost = (t[j - 1] == s[i - 1]) ? 0 : 1;
                    d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1),
                         d[i - 1, j - 1] + cost);
                }
            }
            return d[n, m];
        }

        /// <summary>
        /// Returns null when there is no instance or no catalogs. Otherwise it copies every wood
        /// pole from each wood-pole catalog and clears their children, so catalog attachments never
        /// come along with a matched pole.
        /// </summary>
        private List<PPLWoodPole> GetMasterCatalogPoles()
        {
            if (cPPLMain == null)
            {
                return null;
            }
            if (cPPLMain.cCatalogManager.cCatalogs.Count <= 0)
            {
                return null;
            }
            List<PPLWoodPole> poleList = new List<PPLWoodPole>();
            foreach (PPLCatalogManager.CatalogDefinition thisCatalogDef in cPPLMain.cCatalogManager.cCatalogs)
            {
                if (thisCatalogDef.cCatalog.cCatalogType == PPLCatalogForm.CATALOG_TYPE.WOOD_POLE)
                {
                    GetCatalogPoles(thisCatalogDef.cCatalog.pplTreeBase1.Nodes, ref poleList);
                }
            }
            foreach (PPLWoodPole pole in poleList)
            {
                pole.Children.Clear();
            }
            return poleList;
        }

        /// <summary>
        /// Walks the tree depth first, adding a node's pole copy before those of its descendants,
        /// which sets the match order in FindPoleInCatalog.
        /// </summary>
        private void GetCatalogPoles(TreeNodeCollection catalogNodeCollection, ref List<PPLWoodPole> poles)
        {
            foreach (TreeNode tn in catalogNodeCollection)
            {
                if (tn.Tag is PPLWoodPole)
                {
                    poles.Add((tn.Tag as PPLElement).CopyElement() as PPLWoodPole);
                }
                GetCatalogPoles(tn.Nodes, ref poles);
            }
        }
        #endregion

        #region Members

        /// <summary>
        /// The three public switches skip the catalog, allow a bare pole when none is found, and
        /// run the capacity update after a build.
        /// </summary>
        public bool cDefaultPolesOnly = false;
        public bool cForcePoleCreation = false;
        public bool cUpdateCapacity = true;
        /// <summary>
        /// Location number of the attachment being built. It is compared with cCurrCrossarmZone to
        /// decide crossarm reuse.
        /// </summary>
        private int cCurrZone = -1;
        private PPLPole cCurrentPole = null;
        private double cCurrentZoneHeight = 999;
        /// <summary>
        /// Running heights in inches from the pole butt. Primary and secondary move down after each
        /// placement, while comms move up.
        /// </summary>
        private double cCurrPrimaryHeight = 0;
        private double cCurrSecondaryHeight = 0;
        private double cPrimaryHeightDelta = 12.0;
        private double cSecondaryHeightDelta = 12.0;
        private double cCurrCommsHeight = 0;
        /// <summary>
        /// Height of the last two-span secondary, reused for fore-only secondaries.
        /// </summary>
        private double cPriorSecondaryHeight = 0;
        private double cCommsHeightDelta = 6.0;

        /// <summary>
        /// Arm that later spans at the same location hang their insulators on; cleared at the start
        /// of each build.
        /// </summary>
        private PPLElement cCurrCrossarm = null;
        private double cBuryDepth = 72.0;
        private int cCurrCrossarmZone = -1;
        /// <summary>
        /// Height of the last guy placed without reuse, NaN until the first guy in a build.
        /// </summary>
        private double cPreviousGuyHeight = double.NaN;
        /// <summary>
        /// Counts primaries placed, once per arm attachment or once per pole-face insulator.
        /// </summary>
        private int cNumPrimaries = 0;
        private PPLMain cPPLMain = null;
        /// <summary>
        /// Messages collected during a build, each added once; recreated by BuildPoleModel.
        /// </summary>
        private StringCollection cErrors = null;
        /// <summary>
        /// Built with InterstitialKeysList property
        /// </summary>
        Dictionary<string, PPLElement> cInterstitialElementList = null;
        /// <summary>
        /// Zone of the last span or transformer built; span-type guys copy it.
        /// </summary>
        private PoleAttachment.GUY_ZONE cCurrentZone = PoleAttachment.GUY_ZONE.PRIMARY;

        /// <summary>
        /// Species and class tables used by CreatePole, created on its first call.
        /// </summary>
        private PPLPoleClassDataTable cPoleClassData = null;
        private DataTable cSpeciesData = null;
        private DataTable cTipCircumData = null;

        /// <summary>
        /// Catalog poles with children cleared, loaded on the first catalog lookup.
        /// </summary>
        private List<PPLWoodPole> cCandidatePoles = null;
        #endregion
    }
}
