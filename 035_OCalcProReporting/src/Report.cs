/*
 * Builds a MigraDoc document holding one page per span, each page showing an image of a
 * sag-tension form rendered for that span. The host first calls IsApplicable to check whether
 * there are spans, then CreateReport to start an empty document. It then calls AddPole once per
 * pole and finally GetReport. AddPole and ImageToDocument share cDocument and cPPLMain, so
 * CreateReport must run before AddPole. If it has not, adding a section fails and the error is
 * swallowed, so no pages appear. SubtypeIndex chooses the spans: 0 takes the current inventory
 * selection, and any other value takes every span under the pole.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using DrataTix;
using PPL_Lib;
using PPLSagTension;

namespace OCalcProReporting
{
    public class Report : ReportTemplate
    {
        /// <summary>
        /// The document being built: CreateReport creates it, ImageToDocument adds a section per
        /// span, GetReport hands it out and Reset clears it.
        /// </summary>
        private Document                cDocument       = null;
        /// <summary>
        /// The host object: IsApplicable and CreateReport store it, and AddPole reads its inventory
        /// selection and CurrentPoleLoadInfo.
        /// </summary>
        private PPLMain                 cPPLMain        = null;

        public override int SubtypesCount
        {
            get
            {
                return 1;
            }
        }

        public override REPORT_TYPE Type
        {
            get
            {
                //Return ReportTemplate.REPORT_TYPE.PER_POLE if reports are created per each pole using the AddPole function.
                //Return ReportTemplate.REPORT_TYPE.STANDALONE if reports are created using the ShowReport function.
                return REPORT_TYPE.PER_POLE;
            }
        }

        public override string Name
        {
            get
            {
                string lName = "Selected Spans";
                // Indexes 0 and 1 get their own names; any other index keeps the "Selected Spans"
                // default.
                switch (SubtypeIndex)
                {
                    case 0:
                        lName = "Span Info (Selected Spans)";
                        break;
                    case 1:
                        lName = "Span Info (All Spans on Pole)";
                        break;
                }
                return lName;
            }
        }

        //The description in the UI.
        public override string Description
        {
            get
            {
                return Name;
            }
        }

        public override string ToString()
        {
            return Name;
        }

        //Return true if there are spans to report on.
        //Return false if there are none.
        public override bool IsApplicable(PPLMain pPPLMain, PPLPole pPole)
        {
            // When Filtered is set, the report is offered for no pole at all.
            if (Filtered == true) return false;

            cPPLMain = pPPLMain;
            if (cPPLMain == null) return false;

            // Subtype 0 ignores pPole and looks only at the selection, skipping spans whose parent
            // is a PPLSpanBundle, the same filter AddPole applies.
            if (SubtypeIndex == 0)
            {
                List<PPLElement> lElements = pPPLMain.cInventory.GetSelectedElements();
                foreach (var lElem in lElements)
                {
                    if (lElem is PPLSpan && !(lElem.Parent is PPLSpanBundle))
                    {
                        return true;
                    }
                }
                return false;
            }

            return HasSpans(pPole);
        }

        /// <summary>
        /// Searches depth-first and stops at the first PPLSpan it finds; a null element or a tree
        /// with no spans gives false.
        /// </summary>
        private bool HasSpans(PPLElement pElem)
        {
            if (pElem == null) return false;
            if (pElem is PPLSpan) return true;
            foreach (var lChild in pElem.Children)
            {
                if (HasSpans(lChild)) return true;
            }
            return false;
        }

        /// <summary>
        /// Collects the tree in pre-order: each element is added before its children, so pElem
        /// itself comes first in the list.
        /// </summary>
        private void GetAllElems(PPLElement pElem, ref List<PPLElement> pElems)
        {
            if (pElem == null) return;
            pElems.Add(pElem);
            foreach (var pChild in pElem.Children)
            {
                GetAllElems(pChild, ref pElems);
            }
        }

        //Return true if the report is applicable for the given pole's type.  
        //Otherwise return false.
        public override bool IsApplicableForType(PPLMain.POLE_TYPE pType)
        {
            if (Filtered == true) return false;
            return true;
        }

        public override void CreateReport(PPLMain pPPLMain, List<FileInfo> pSelectedFiles)
        {
            cPPLMain = pPPLMain;
            cDocument = new Document();
        }

        public override void AddPole(PPLPole pPole, string pPoleName)
        {
            List<PPLElement> lElems = null;
            // With subtype 0, every AddPole call reads the same current selection whatever pPole
            // is passed.
            if (SubtypeIndex == 0)
            {
                lElems = cPPLMain.cInventory.GetSelectedElements();
            }
            else
            {
                lElems = new List<PPLElement>();
                GetAllElems(pPole, ref lElems);
            }

            List<PPLElement> lSpans = new List<PPLElement>();
            foreach (var lElem in lElems)
            {
                // Spans that belong to a PPLSpanBundle are left out, so only spans outside bundles
                // get a page.
                if (lElem is PPLSpan && !(lElem.Parent is PPLSpanBundle))
                {
                    lSpans.Add(lElem);
                }
            }

            foreach (var lElem in lSpans)
            {
                PPLSpan lSpan = (PPLSpan)lElem;

                // Builds a temp file path with exactly one separator before the name, and adds a
                // GUID so that each span's image gets a distinct file.
                String lImagePath = Path.GetTempPath();
                if (!lImagePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    lImagePath += System.IO.Path.DirectorySeparatorChar;
                }
                lImagePath += "PPLTempImage" + Guid.NewGuid().ToString("N") + ".png";
                try
                {
                    // Removes any file already at that path before saving; a failed delete is
                    // ignored.
                    PPLMain.FileDelete(lImagePath);
                }
                catch
                {
                    //Ignore the error.
                }

                // If rendering or saving fails for one span, the error is swallowed, that span
                // gets no page and the loop moves on to the next span.
                try
                {
                    using (var lFRM = new PPLSagTensionForm(lSpan, cPPLMain.CurrentPoleLoadInfo.cLAC, cPPLMain, false))
                    {
                        lFRM.Size = new Size(950, 600);
                        // Showing the form and then hiding it creates its window and controls at
                        // the 950 by 600 size before SaveToImage draws it.
                        lFRM.Show();
                        lFRM.Hide();
                        lFRM.SaveToImage(lImagePath);
                        ImageToDocument(lImagePath);
                    }
                }
                catch
                {
                    //Ignore the error.
                }
            }
        }

        /// <summary>
        /// Reads the image's pixel size, adds a new section with one centred image paragraph, and
        /// picks the page orientation and the scaled dimension from that size.
        /// </summary>
        private void ImageToDocument(string pImagePath)
        {
            try
            {
                int lWidth = 0;
                int lHeight = 0;

                using (var lImage = CorvusBitmap.FromFile(pImagePath))
                {
                    lWidth = lImage.Width;
                    lHeight = lImage.Height;
                    lImage.Dispose();
                }

                var lSection = cDocument.AddSection();
                var lP = lSection.AddParagraph();
                // Page extents in inches, used as Unit values below.
                var lPageWidth = 9.00 + 0.75;
                var lPageHeight = 6.76;

                // An image wider than tall gets a landscape page; a square or taller image goes to
                // portrait.
                if (lWidth > lHeight)
                {
                    lSection.PageSetup.Orientation = MigraDocCore.DocumentObjectModel.Orientation.Landscape;
                    var lImg = lP.AddImage(ImageSource.FromFile(pImagePath));
                    lP.Format.Alignment = ParagraphAlignment.Center;
                    // Example: for a 950 by 600 image, 9.75/950 ≈ 0.01026 is smaller than 6.76/600
                    // ≈ 0.01127, so the width is set to 9.75 inches.
                    var lWidthRatio = lPageWidth / lWidth;
                    var lHeightRatio = lPageHeight / lHeight;
                    if (lWidthRatio < lHeightRatio)
                    {
                        lImg.Width = new Unit(lPageWidth, UnitType.Inch);
                    }
                    else
                    {
                        lImg.Height = new Unit(lPageHeight, UnitType.Inch);
                    }
                }
                else
                {
                    lSection.PageSetup.Orientation = MigraDocCore.DocumentObjectModel.Orientation.Portrait;
                    var lImg = lP.AddImage(ImageSource.FromFile(pImagePath));
                    lP.Format.Alignment = ParagraphAlignment.Center;
                    // Example: for a 600 by 950 image, 6.76/600 ≈ 0.01127 is not smaller than
                    // 9.75/950 ≈ 0.01026, so the height is set to 9.75 inches.
                    var lWidthRatio = lPageHeight / lWidth;
                    var lHeightRatio = lPageWidth / lHeight;
                    if (lWidthRatio < lHeightRatio)
                    {
                        lImg.Width = new Unit(lPageHeight, UnitType.Inch);
                    }
                    else
                    {
                        lImg.Height = new Unit(lPageWidth, UnitType.Inch);
                    }
                }
            }
            catch
            {
                // Ignore the error.
            }
        }

        //Return the MigraDoc document to the caller.
        public override Document GetReport()
        {
            // Gives null before CreateReport has run or after Reset.
            return cDocument;
        }

        //This method is used for REPORT_TYPE.STANDALONE reports only.
        public override void ShowReport(PPLMain pPPLMain, PPLPole pPole)
        {
            throw new NotImplementedException("Report is not REPORT_TYPE.STANDALONE");
        }

        /// <summary>
        /// Drops both references, so CreateReport must run again before the next AddPole.
        /// </summary>
        public override void Reset()
        {
            cPPLMain = null;
            cDocument = null;
        }
    }
}
