/*
 * Builds a make-ready report for a pole that holds two versions by walking both element trees side
 * by side and writing each difference as an indented paragraph in a MigraDoc document.
 * CreateReport must run first: it creates the document and stores the PPLMain from which AddPole
 * later reads the current groundline. AddPole takes the two pole children of that groundline and
 * passes them to ShowDifferences, which recurses through ProcessChildren. ProcessChildren pairs
 * children with FindMatch and BestMatch, both built on the Same comparison. The cIndent counter is
 * shared across the recursion and sets the leading spaces of every line, so each increment is
 * paired with a decrement.
 */
using MigraDocCore.DocumentObjectModel;
using PPL_Lib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using static PPL_Lib.PPLElement;

namespace OCalcProReporting
{
    /// <summary>
    /// http://www.migradoc.com/documentation/v1_5/?page=_sampleformatted
    /// </summary>
    public class Report : ReportTemplate
    {
        /// <summary>
        /// Created by CreateReport and cleared by Reset; every difference paragraph is appended to
        /// its last section.
        /// </summary>
        Document cDocument = null;
        /// <summary>
        /// Set in CreateReport and read by AddPole, so CreateReport has to run before any pole is
        /// added.
        /// </summary>
        PPLMain cPPLMain = null;
        /// <summary>
        /// Backing store for cIndent, the current nesting depth of report lines.
        /// </summary>
        int cIndentStore = 0;

        public override int SubtypesCount { get { return 0; } }
        public override REPORT_TYPE Type { get { return REPORT_TYPE.PER_POLE; } }
        public override string Name { get { return "Make-Ready Report"; } }
        public override string Description { get { return Name; } }
        public override string ToString() { return Name; }

        /// <summary>
        /// Only a pole carrying exactly two versions can be compared; a filtered report or a null
        /// pole is never applicable.
        /// </summary>
        public override bool IsApplicable(PPLMain pPPLMain, PPLPole pPole)
        {
            if (Filtered) { return false; }
            if (pPole == null) { return false; }
            return (pPole.VersionsCount == 2);
        }

        /// <summary>
        /// Every pole type except IGNORED and NOTES qualifies, unless the report is filtered.
        /// </summary>
        public override bool IsApplicableForType(PPLMain.POLE_TYPE pType)
        {
            if (Filtered) { return false; }
            if (pType == PPLMain.POLE_TYPE.IGNORED) { return false; }
            if (pType == PPLMain.POLE_TYPE.NOTES) { return false; }
            return true;
        }

        /// <summary>
        /// Must run before AddPole, which reads cPPLMain and writes into cDocument.
        /// </summary>
        public override void CreateReport(PPLMain pPPLMain, List<FileInfo> pSelectedFiles)
        {
            cPPLMain = pPPLMain;

            //--
            cDocument = new Document();
            Section aDoc_Section = cPPLMain.BuildStandardReportHeader(cDocument, Name, true);

            //--
            cDocument.DefaultPageSetup.Orientation = MigraDocCore.DocumentObjectModel.Orientation.Portrait;
            // Sets the section already created by the header as well as the document default.
            cDocument.LastSection.PageSetup.Orientation = MigraDocCore.DocumentObjectModel.Orientation.Portrait;

            //--

            Paragraph aHeader2 = aDoc_Section.AddParagraph("\n");
            // An empty paragraph with a blue 0.025-inch top border draws a rule between the header
            // and the difference lines.
            aHeader2.Format.Borders.Top.Color = Colors.Blue;
            aHeader2.Format.Borders.Top.Width = new Unit(0.025, UnitType.Inch);
        }

        /// <summary>
        /// The pole argument is not read. The two versions are taken from the pole children of the
        /// current groundline element, and nothing is written unless there are exactly two. The
        /// first child supplies the "from" values and the second the "to" values.
        /// </summary>
        public override void AddPole(PPLPole pPole, string pPoleName)
        {
            PPLGroundLine aGroundLine = cPPLMain.cCurrentGroundlineElement;
            if (aGroundLine == null) { return; }

            List<PPLPole> aPoles = new List<PPLPole>();
            foreach (PPLElement aElement in aGroundLine.Children)
            {
                if (aElement is PPLPole)
                {
                    aPoles.Add(aElement as PPLPole);
                }
            }

            if (aPoles.Count != 2) { return; }
            ShowDifferences(aPoles[0], aPoles[1]);
        }

        //--

        int cIndent
        {
            get { return cIndentStore; }
            // Clamped at zero so that an extra decrement cannot give Indent a negative count.
            set { cIndentStore = Math.Max(0, value); }
        }

        String Indent()
        {
            // Three non-breaking spaces per level, so depth 2 yields a six-character prefix.
            return new String('\u00A0' , (cIndentStore * 3));
        }

        /// <summary>
        /// Excludes the FCLRs, relief, relief-transition, relief-sorted, proforma-box,
        /// ignored-from-all and import-info attribute types; any other attribute is shown only if
        /// its visibility flag is set.
        /// </summary>
        bool DisplayAttr(PPLGridModel.Attribute pAttr)
        {
            if (pAttr.cAttrType == PPLGridModel.Attribute.ATTR_TYPE.FCLRs) { return false; }
            if (pAttr.cAttrType == PPLGridModel.Attribute.ATTR_TYPE.RELIEF) { return false; }
            if (pAttr.cAttrType == PPLGridModel.Attribute.ATTR_TYPE.RELIEF_TRANSITIONS) { return false; }
            if (pAttr.cAttrType == PPLGridModel.Attribute.ATTR_TYPE.RELIEF_SORTED) { return false; }
            if (pAttr.cAttrType == PPLGridModel.Attribute.ATTR_TYPE.PROFORMA_BOXES) { return false; }
            if (pAttr.cAttrType == PPLGridModel.Attribute.ATTR_TYPE.IGNORED_FROM_ALL) { return false; }
            if (pAttr.cAttrType == PPLGridModel.Attribute.ATTR_TYPE.IMPORT_INFO) { return false; }
            return pAttr.cVisible;
        }

        /// <summary>
        /// Recursive diff of two matched elements, where null on either side means the element
        /// exists in only one version. A notes element on either side is skipped together with its
        /// whole subtree, and two nulls write nothing.
        /// </summary>
        void ShowDifferences(PPLElement pElem1, PPLElement pElem2)
        {
            if (pElem1 is PPLNotes) { return; }
            if (pElem2 is PPLNotes) { return; }

            if (pElem1 != null && pElem2 != null)
            {
                // Present in both structures
                if (!Same(pElem1, pElem2, true))
                {
                    // Different so report 
                    StringBuilder aDiff = new StringBuilder();

                    // Same in exact mode also compares hidden attributes, so this header can be
                    // written with no attribute lines under it when only hidden or
                    // display-modified attributes differ.
                    aDiff.Append(Indent());
                    aDiff.Append("Change Element : ");
                    aDiff.AppendLine(pElem1.DisplayedName(DISPLAY_NAME_MODE.CONCISE));

                    // Attribute lines and the children's lines nest one level under the header;
                    // the matching decrement follows ProcessChildren.
                    cIndent++;
                    foreach (PPLGridModel.Attribute aAttribute in pElem1.Object.cAttributes)
                    {
                        if (!DisplayAttr(aAttribute)) { continue; }
                        // An insulator placed directly on the pole does not report CoordinateX
                        // changes.
                        if (pElem1 is PPLInsulator && pElem1.Parent is PPLPole && aAttribute.cAttrName == "CoordinateX") { continue; }

                        if (!aAttribute.cVisible) { continue; }// only compare what the client sees

                        // Attributes whose display is overridden on either side are left out of
                        // the comparison.
                        if (pElem1.ModifyAttributeDisplay(aAttribute) != null) { continue; }
                        if (pElem2.ModifyAttributeDisplay(aAttribute) != null) { continue; }

                        // Compared by displayed text rather than by the raw strings Same uses, so
                        // a raw difference that displays identically produces no line.
                        String aVal1 = pElem1.DisplayedValue(aAttribute);
                        String aVal2 = pElem2.DisplayedValue(aAttribute);
                        if (aVal1 == aVal2) { continue; }

                        aDiff.Append(Indent());
                        aDiff.Append("Change : ");
                        aDiff.Append(aAttribute.DisplayedName);
                        aDiff.Append(" from \"");
                        aDiff.Append(aVal1);
                        aDiff.Append("\" to \"");
                        aDiff.Append(aVal2);
                        aDiff.AppendLine("\"");
                    }

                    // The whole block becomes one paragraph, with line breaks from AppendLine
                    // separating its lines.
                    cDocument.LastSection.AddParagraph(aDiff.ToString());

                    ProcessChildren(pElem1, pElem2);
                    cIndent--;
                }
                else
                {
                    // Identical elements write nothing and keep the current depth, so their
                    // changed descendants appear at this level.
                    ProcessChildren(pElem1, pElem2); // just look for added or removed children
                }
            }
            else if (pElem1 != null && pElem2 == null)
            {
                // The removed element's subtree is listed as removed too, each level one deeper.
                StringBuilder aRemove = new StringBuilder();
                aRemove.Append(Indent());
                aRemove.Append("Remove Element : ");
                aRemove.AppendLine(pElem1.DisplayedName(DISPLAY_NAME_MODE.CONCISE));
                cDocument.LastSection.AddParagraph(aRemove.ToString());

                cIndent++;
                foreach (PPLElement aChild1 in pElem1.Children)
                {
                    ShowDifferences(aChild1, null);
                }
                cIndent--;
            }
            else if (pElem1 == null && pElem2 != null)
            {
                // An added element lists only its visible Standard-group attributes with their
                // values, with nothing to compare against.
                StringBuilder aAdd = new StringBuilder();
                aAdd.Append(Indent());
                aAdd.Append("Add Element : ");
                aAdd.AppendLine(pElem2.DisplayedName(DISPLAY_NAME_MODE.CONCISE));

                cIndent++;

                // display attributes
                foreach (PPLGridModel.Attribute aAttribute in pElem2.Object.cAttributes)
                {
                    if (aAttribute.cGroup != "Standard") { continue; }
                    if (!aAttribute.cVisible) { continue; }
                    if (!DisplayAttr(aAttribute)) { continue; }

                    String aVal2 = pElem2.DisplayedValue(aAttribute);
                    if (pElem2.ModifyAttributeDisplay(aAttribute) == null)
                    {
                        aAdd.Append(Indent());
                        aAdd.Append(aAttribute.DisplayedName);
                        aAdd.Append(" = \"");
                        aAdd.Append(aVal2);
                        aAdd.AppendLine("\"");
                    }
                }

                cDocument.LastSection.AddParagraph(aAdd.ToString());

                // special case - ignore changes to insulator when SPAN also added
                bool aSkip = DescribeAddedSpans(pElem2);
                // When the added element is an insulator whose two spans differ only in geometry,
                // the spans are summarised as a front/back pair instead of being reported as
                // separate added elements.
                if (!aSkip)
                {
                    foreach (PPLElement aChild2 in pElem2.Children)
                    {
                        ShowDifferences(null, aChild2);
                    }
                }
                cIndent--;
            }
        }

        //--

        bool DescribeAddedSpans(PPLElement pElem)
        {
            // Returns true only after writing the pair, which tells ShowDifferences to skip the
            // insulator's children. Any other element type, a span count other than two, or spans
            // that differ return false.
            if (pElem is PPLInsulator)
            {
                List<PPLSpan> aSpans = new List<PPLSpan>();

                foreach (PPLElement aElement in pElem.Children)
                {
                    if (aElement is PPLSpan)
                    {
                        aSpans.Add(aElement as PPLSpan);
                    }
                }

                if (aSpans.Count == 2)
                {
                    if (SpansSameExceptForGeometry(aSpans[0], aSpans[1]))
                    {
                        ShowSpanPair(aSpans[0], aSpans[1]); // describe what's missing
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Writes one paragraph. Each attribute whose name contains Coord or SpanDistance gives a
        /// Front line from the first span and a Back line from the second. The remaining visible
        /// Standard attributes follow, taken from the first span only.
        /// </summary>
        void ShowSpanPair(PPLSpan pSpan1, PPLSpan pSpan2)
        {
            StringBuilder aDiff = new StringBuilder();
            // Nested one level deeper than the Add Element lines the caller is writing.
            cIndent++;

            // display coords
            foreach (PPLGridModel.Attribute aAttribute in pSpan1.Object.cAttributes)
            {
                if (aAttribute.cAttrName.Contains("Coord") ||
                    aAttribute.cAttrName.Contains("SpanDistance"))
                {
                    // Only the first span's display override is checked before both values are
                    // written.
                    if (pSpan1.ModifyAttributeDisplay(aAttribute) != null) { continue; }

                    aDiff.Append(Indent());
                    aDiff.Append(aAttribute.DisplayedName);
                    aDiff.Append(" Front");
                    aDiff.Append(" = \"");
                    String aVal1 = pSpan1.DisplayedValue(aAttribute);
                    aDiff.Append(aVal1);
                    aDiff.AppendLine("\"");

                    aDiff.Append(Indent());
                    aDiff.Append(aAttribute.DisplayedName);
                    aDiff.Append(" Back");
                    aDiff.Append(" = \"");
                    String aVal2 = pSpan2.DisplayedValue(aAttribute);
                    aDiff.Append(aVal2);
                    aDiff.AppendLine("\"");
                }
            }

            // display attributes
            foreach (PPLGridModel.Attribute aAttribute in pSpan1.Object.cAttributes)
            {
                if (aAttribute.cAttrName.Contains("Coord") ||
                    aAttribute.cAttrName.Contains("SpanDistance")) { continue; }

                if (aAttribute.cGroup != "Standard") { continue; }
                if (!aAttribute.cVisible) { continue; }
                if (!DisplayAttr(aAttribute)) { continue; }

                String aVal = pSpan1.DisplayedValue(aAttribute);
                if (pSpan1.ModifyAttributeDisplay(aAttribute) == null)
                {
                    aDiff.Append(Indent());
                    aDiff.Append(aAttribute.DisplayedName);
                    aDiff.Append(" = \"");
                    aDiff.Append(aVal);
                    aDiff.AppendLine("\"");
                }
            }

            cDocument.LastSection.AddParagraph(aDiff.ToString());
            cIndent--;
        }

        /// <summary>
        /// Compares the displayed values of every attribute except those whose names contain Coord
        /// or Len. Returns true when all the others match, including when the first span has no
        /// attributes.
        /// </summary>
        bool SpansSameExceptForGeometry(PPLSpan pSpan1, PPLSpan pSpan2)
        {
            foreach (PPLGridModel.Attribute aAttribute in pSpan1.Object.cAttributes)
            {
                if (aAttribute.cAttrName.Contains("Coord") ||
                    aAttribute.cAttrName.Contains("Len")) { continue; }

                String aVal1 = pSpan1.DisplayedValue(aAttribute);
                String aVal2 = pSpan2.DisplayedValue(aAttribute);
                if (aVal1 != aVal2)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Pairs each first-version child with an unmatched second-version child and diffs them; a
        /// null match reports the child as removed. Second-version children left unmatched are then
        /// reported as added. Matching is greedy in child order, so an earlier child can take a
        /// candidate that a later child fits better.
        /// </summary>
        void ProcessChildren(PPLElement pElem1, PPLElement pElem2)
        {
            // Holds the second-version children already matched; GUIDs can be shared between
            // versions (a version copied from the other), so first-version GUIDs are not held.
            HashSet<Guid> aAlreadyMatched = new HashSet<Guid>();

            foreach (PPLElement aChild1 in pElem1.Children)
            {
                PPLElement aChild2 = FindMatch(pElem2, aChild1, aAlreadyMatched);
                ShowDifferences(aChild1, aChild2);
                if (aChild2 != null)
                {
                    aAlreadyMatched.Add(aChild2.Guid);
                }
            }
            foreach (PPLElement aChild2 in pElem2.Children)
            {
                if (!aAlreadyMatched.Contains(aChild2.Guid))
                {
                    ShowDifferences(null, aChild2);
                }
            }
        }

        /// <summary>
        /// Tries an exact match first, then a lenient one where Coord attributes may differ,
        /// considering only children not yet matched. A single candidate is returned directly,
        /// several go to BestMatch, and none gives null. For example, a child whose only change is
        /// in Coord attributes fails pass 0 and is found in pass 1.
        /// </summary>
        PPLElement FindMatch(PPLElement pParent, PPLElement pElementToMatch, HashSet<Guid> pAlreadyMatched)
        {
            for (int aLevel = 0; aLevel < 2; aLevel++)
            {
                bool aIdentical = (aLevel == 0);

                List<PPLElement> aByName = new List<PPLElement>();
                foreach (PPLElement aElement in pParent.Children)
                {
                    if (pAlreadyMatched.Contains(aElement.Guid)) { continue; };
                    if (!Same(pElementToMatch, aElement, aIdentical)) { continue; }

                    aByName.Add(aElement);
                }
                if (aByName.Count > 0)
                {
                    if (aByName.Count == 1) { return aByName[0]; }

                    return BestMatch(aByName, pElementToMatch);
                }
            }
            return null;
        }

        /// <summary>
        /// Picks the first candidate whose children equal the target's children position by
        /// position, trying an exact comparison and then a lenient one. If none fits, the first
        /// candidate is returned. Differing child counts never match, so a candidate with 2
        /// children against a target with 3 falls through to the fallback.
        /// </summary>
        PPLElement BestMatch(List<PPLElement> pCandidates, PPLElement pElementToMatch)
        {
            for (int aLevel = 0; aLevel < 2; aLevel++)
            {
                bool aIdentical = (aLevel == 0);

                foreach (PPLElement aElement in pCandidates)
                {
                    bool aAllMatch = false;
                    if (aElement.Children.Count == pElementToMatch.Children.Count)
                    {
                        aAllMatch = true;
                        for (int aIndex = 0; aIndex < aElement.Children.Count; aIndex++)
                        {
                            if (!Same(aElement.Children[aIndex], pElementToMatch.Children[aIndex], aIdentical))
                            {
                                aAllMatch = false;
                            }
                        }
                        if (aAllMatch)
                        {
                            return aElement;
                        }
                    }
                }
            }
            return pCandidates[0];
        }

        /// <summary>
        /// The elements must share a schema key, and then every attribute of the first element is
        /// compared as a raw string. Exact mode fails on any difference; lenient mode tolerates
        /// differences only in attributes whose names start with Coord. Values are read by the
        /// first element's attribute names, so attributes only the second element has are not
        /// checked.
        /// </summary>
        bool Same(PPLElement pElem1, PPLElement pElem2, bool pIdentical)
        {
            if (pElem1.GetSchemaKey() != pElem2.GetSchemaKey()) { return false; }

            foreach (PPLGridModel.Attribute aAttribute in pElem1.Object.cAttributes)
            {
                String aVal1 = pElem1.GetValueAndConvertToString(aAttribute.cAttrName);
                String aVal2 = pElem2.GetValueAndConvertToString(aAttribute.cAttrName);

                bool aSame = (aVal1 == aVal2);
                if (!aSame)
                {
                    if (pIdentical) { return false; } // must be absolutely identical

                    if (!aAttribute.cAttrName.StartsWith("Coord")) // coordinates can differ
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Null until CreateReport runs and again after Reset.
        /// </summary>
        public override Document GetReport()
        {
            return cDocument;
        }

        public override void ShowReport(PPLMain pPPLMain, PPLPole pPole)
        {
            // A per-pole report is built through CreateReport and AddPole, so this standalone
            // entry point always throws.
            throw new NotImplementedException("Report is not REPORT_TYPE.STANDALONE");
        }

        public override void Reset()
        {
            // After both references are dropped, CreateReport must run again before AddPole.
            cPPLMain = null;
            cDocument = null;
        }
    }
}
