/*
 * Builds a per-pole "Applied Loads Summary" document with MigraDoc. CreateReport must run first:
 * it stores the PPLMain and creates the document with a header section. AddPole then appends two
 * things to the last section for each pole. The first is a four-column table of the forces applied
 * under the current load case, built through CreateTable, Cell, AddRow and FinalizeTable, which
 * share cCurrentTable and cCurrentRow. The second is a ZedGraph chart of load heights, embedded as
 * an image. GetReport hands back the finished document, and Reset drops both references.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using PPL_Lib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Component = PPL_Lib.LoadComponent;
using Color = MigraDocCore.DocumentObjectModel.Color;
using Font = MigraDocCore.DocumentObjectModel.Font;

namespace OCalcProReporting
{
    public class Report : ReportTemplate
    {
        /// <summary>
        /// LightYellow marks the value cells of the load case, wind pressure and wind angle rows,
        /// and any non-white background also makes the cell text bold in AddRow.
        /// </summary>
        private Color Yellow = Colors.LightYellow;
        private Color White = Colors.White;

        private ParagraphAlignment JustifyLeft = ParagraphAlignment.Left;
        private ParagraphAlignment JustifyRight = ParagraphAlignment.Right;

        private Font SmallFont = new Font(ReportFont.cFontName, ReportFont.cFontSizeSmall);
        private MigraDocCore.DocumentObjectModel.Font
            StandardFont = new Font(ReportFont.cFontName, ReportFont.cFontSizeLarge);
        /// <summary>
        /// Passed to Cell to set bold only, with no underline or italic.
        /// </summary>
        private FontModifier Bold = new FontModifier(true, false, false);
        private MigraDocCore.DocumentObjectModel.Document cDocument;
        private PPLMain cPPLMain;
        /// <summary>
        /// Table that AddRow writes into; CreateTable sets it and FinalizeTable clears it, so
        /// AddRow is only valid between those two calls.
        /// </summary>
        private MigraDocCore.DocumentObjectModel.Tables.Table cCurrentTable;
        private MigraDocCore.DocumentObjectModel.Tables.Row cCurrentRow;
        private int cIndentStore;
        private Unit cMaxRowHeight = 0;

        /// <summary>
        /// Collects one cell's text, column span and formatting; Cell fills it from loose
        /// parameters and AddRow renders it.
        /// </summary>
        private class CellDefinition
        {
            public string cText = string.Empty;
            public int cWidthInCells = 1;
            public MigraDocCore.DocumentObjectModel.Font cFont = new MigraDocCore.DocumentObjectModel.Font(ReportFont.cFontName, Unit.FromPoint(10f));
            public bool cFontBold = false;
            public bool cFontUnderline = false;
	 public bool cFontItalic = false;
            public MigraDocCore.DocumentObjectModel.Color cTextColor = Colors.Black;
            public MigraDocCore.DocumentObjectModel.Color cBackgroundColor = Colors.White;
            public MigraDocCore.DocumentObjectModel.ParagraphAlignment cAllignment = ParagraphAlignment.Left;
            public CellDefinition(int pWidthInCells)
            {
                cWidthInCells = pWidthInCells;
            }
        }

        /// <summary>
        /// Bundles the bold, underline and italic flags so Cell can tell it apart from other
        /// parameter types and copy all three at once.
        /// </summary>
        private class FontModifier
        {
            public bool cFontBold = false;
            public bool cFontUnderline = false;
			public bool cFontItalic = false;
            public FontModifier(bool pFontBold, bool pFontUnderline, bool pFontItalic)
            {
                cFontBold = pFontBold;
                cFontUnderline = pFontUnderline;
				cFontItalic = pFontItalic;
            }
        }

        /// <summary>
        /// Wraps a text colour so Cell can tell it from a plain Color, which it treats as a
        /// background colour.
        /// </summary>
        private class TextColor
        {
            public MigraDocCore.DocumentObjectModel.Color cColor = Colors.Black;
            public TextColor(MigraDocCore.DocumentObjectModel.Color pColor)
            {
                cColor = pColor;
            }
        }

        public override int SubtypesCount
        {
            get { return 0; }
        }

        /// <summary>
        /// PER_POLE means the host calls CreateReport once and then AddPole for each pole, rather
        /// than ShowReport.
        /// </summary>
        public override REPORT_TYPE Type
        {
            get { return REPORT_TYPE.PER_POLE; }
        }

        public override string Name
        {
            get { return "Applied Loads Summary"; }
        }

        public override string Description
        {
            get { return this.Name; }
        }

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Applies to every pole unless the report has been filtered out; the pole and PPLMain
        /// arguments are not consulted.
        /// </summary>
        public override bool IsApplicable(PPLMain pPPLMain, PPLPole pPole)
        {
            if (this.Filtered == true)
                return false;
            return true;
        }

        public override bool IsApplicableForType(PPLMain.POLE_TYPE pType)
        {
            if (this.Filtered == true)
                return false;
            return true;
        }

        /// <summary>
        /// Must precede AddPole, which dereferences both cPPLMain and cDocument set here.
        /// </summary>
        public override void CreateReport(PPLMain pPPLMain, List<FileInfo> pSelectedFiles)
        {
            cPPLMain = pPPLMain;

            cDocument = new Document();

            // The header section becomes the document's last section, so the tables and charts
            // added by AddPole land after it.
            Section lHeaderSection = cPPLMain.BuildStandardReportHeader(cDocument, Name, true);
            cDocument.DefaultPageSetup.Orientation = Orientation.Portrait;
            cDocument.LastSection.PageSetup.Orientation = Orientation.Portrait;
            // The blue top border on this empty paragraph draws a 0.025 inch rule separating the
            // header from the pole content.
            var LastParagraph = lHeaderSection.AddParagraph("\n");
            LastParagraph.Format.Borders.Top.Color = Colors.Blue;
            LastParagraph.Format.Borders.Top.Width = new Unit(0.025, UnitType.Inch);
        }

        /// <summary>
        /// Returns the magnitude only, e.g. -12.5 becomes 12.5, so the table shows horizontal force
        /// sizes without direction.
        /// </summary>
        private double AdjustSign(double pVal)
        {
            pVal = Math.Abs(pVal);
            return pVal;
        }

        /// <summary>
        /// Reads the load case from cPPLMain.CurrentPoleLoadInfo, so that must already hold this
        /// pole's load analysis.
        /// </summary>
        public override void AddPole(PPLPole pPole, string pPoleName)
        {
            PoleLoadInfo lPoleLoadInfo = cPPLMain.CurrentPoleLoadInfo;

            CreateTable(ReportFont.cPageWidth, 4);
            cCurrentTable.Format.Font = SmallFont.Clone();
            cCurrentTable.Borders.Visible = true;
            List<ForceSummary> lSummaryList = new List<ForceSummary>();
            foreach (PPLElement lChild in pPole.Children)
            {
                // Each direct child's summary includes its descendants' forces, so every subtree
                // counts once under its top-level element.
                ForceSummary lFSummary = lChild.BuildForceSummaryIncludingChildren(lPoleLoadInfo.cLAC, PPLElement.FORCE_SUMMARY_MODE.TRANSFORMED);
                // Children with no horizontal force on either axis are dropped even if they carry
                // a vertical load.
                if (lFSummary.ForceAxisA != 0 || lFSummary.ForceAxisB != 0)
                    lSummaryList.Add(lFSummary);
            }
            // Comparing f2 against f1 sorts by height descending, so the highest load comes first
            // in both the table and the chart.
            lSummaryList.Sort(
            (ForceSummary f1, ForceSummary f2) =>
            {
                int lRetVal = f2.cHeightOfForceApplicationAboveGLinInches.CompareTo(f1.cHeightOfForceApplicationAboveGLinInches);
                return lRetVal;
            }
            );

            string lFileName = cPPLMain.ReportingLoadedPolePath;
            try
            {
                // If the path cannot be reduced to a file name, the full path is kept.
                lFileName = Path.GetFileName(lFileName);
            }
            catch
            {
            }
            ReportItems.ReportParameters lReportParameters = new ReportItems(cPPLMain.CurrentPoleLoadInfo, cPPLMain, lFileName).cReportParameters;
            // Label cells are right-aligned, and each value cell spans the remaining three columns
            // (width 3) on a yellow background.
            AddRow(new CellDefinition[] { Cell("LoadCase ",JustifyRight),
                                          Cell(cPPLMain.CurrentPoleLoadInfo.cLAC.cEnvironment.DisplayedName(PPLElement.DISPLAY_NAME_MODE.STANDARD),3,Yellow,JustifyLeft)});
            AddRow(new CellDefinition[] { Cell("Wind Pressure (" + lReportParameters.Units_Press_Large + ")  ",JustifyRight), Cell(lReportParameters.Pole_Wind_Pressure.ToString("0.00"),3,Yellow,JustifyLeft)} );
            double lWindAng = cPPLMain.CurrentPoleLoadInfo.cLAC.cWindAngle;
            // The load case stores the wind angle in radians, and it is shown in degrees, e.g. π/2
            // prints as 90.
            AddRow(new CellDefinition[] { Cell("Wind Angle (degrees) ",JustifyRight), Cell(PPLGridModel.Attribute.RadiansToDegrees(lWindAng).ToString("0.##"),3,Yellow,JustifyLeft)});
            // Units follow the global convention. Metric converts inches to metres and pounds to
            // newtons, while the other branch shows feet and pounds.
            if (PPLGridModel.Attribute.UnitsConvention == PPLGridModel.Attribute.UNITS_CONVENTION.METRIC)
            {
                AddRow(new CellDefinition[] { Cell("Load Height (M)",Colors.AliceBlue), Cell("Force Perpendicular to Wind (N)",Colors.AliceBlue), Cell("Force Parallel to Wind (N)",Colors.AliceBlue), Cell("Force Vertical (N)",Colors.AliceBlue)});
                foreach (ForceSummary pf in lSummaryList)
                {
                    // Loads the two horizontal axis forces into a component so they can be
                    // resolved relative to the wind direction.
                    Component lComponent = new Component();
                    lComponent.cForceAxisA = pf.ForceAxisA;
                    lComponent.cForceAxisB = pf.ForceAxisB;
                    // The perpendicular column resolves at the wind angle plus π/2 and the
                    // parallel column at the wind angle itself, with both passed through
                    // AdjustSign.
                    AddRow(new CellDefinition[] {
                        Cell(PPLGridModel.Attribute.InchesToMeters(pf.cHeightOfForceApplicationAboveGLinInches).ToString("0.##")),
                        Cell(PPLGridModel.Attribute.PoundsToNewtons(AdjustSign(lComponent.RelativeMagnitude(lWindAng+(System.Math.PI/2)))).ToString("0.##")),
                        Cell(PPLGridModel.Attribute.PoundsToNewtons(AdjustSign(lComponent.RelativeMagnitude(lWindAng))).ToString("0.##")),
                        // Vertical is AXIS C, hence should not have a sign associated with it, hence not written via AdjustSign function.
                        Cell(PPLGridModel.Attribute.PoundsToNewtons(pf.ForceVertical).ToString("0.##"))
                    });
                }
            }
            else
            {
                AddRow(new CellDefinition[] { Cell("Load Height (ft)",Colors.AliceBlue), Cell("Force Perpendicular to Wind (lbs)",Colors.AliceBlue), Cell("Force Parallel to Wind (lbs)",Colors.AliceBlue), Cell("Force Vertical (lbs)",Colors.AliceBlue)});
                foreach (ForceSummary pf in lSummaryList)
                {
                    Component lComponent = new Component();
                    lComponent.cForceAxisA = pf.ForceAxisA;
                    lComponent.cForceAxisB = pf.ForceAxisB;
                    AddRow(new CellDefinition[] {
                        Cell(PPLGridModel.Attribute.InchesToFeet(pf.cHeightOfForceApplicationAboveGLinInches).ToString("0.##")),
                        Cell(AdjustSign(lComponent.RelativeMagnitude(lWindAng+(System.Math.PI/2))).ToString("0.##")),
                        Cell(AdjustSign(lComponent.RelativeMagnitude(lWindAng)).ToString("0.##")),
                        // Vertical is AXIS C, hence should not have a sign associated with it, hence not written via AdjustSign function.
                        Cell((pf.ForceVertical).ToString("0.##"))
                    });
                }
            }
            // Padding is set after all rows are added; it is a table-level setting, so it still
            // applies to every row.
            cCurrentTable.BottomPadding = Unit.FromInch(0.03);
            cCurrentTable.TopPadding = Unit.FromInch(0.03);
            // The table always has at least four rows here (three parameter rows and the header),
            // so Rows[0] exists.
            FinalizeTable(20);
            // This empty paragraph is the document's last paragraph, and the chart image is
            // inserted into it below.
            cDocument.LastSection.AddParagraph("\n");
            using (ZedGraph.ZedGraphControl lZedGraphControl1 = new ZedGraph.ZedGraphControl())
            {
                ZedGraph.GraphPane lGraphPane = lZedGraphControl1.GraphPane;
                lGraphPane.CurveList.Clear();
                lGraphPane.Title.Text = "Load Heights";
                lGraphPane.XAxis.Title.Text = " ";
                if (PPLGridModel.Attribute.UnitsConvention == PPLGridModel.Attribute.UNITS_CONVENTION.METRIC)
                    lGraphPane.YAxis.Title.Text = "Height Meters";
                else
                    lGraphPane.YAxis.Title.Text = "Height Feet";
                // Restores the default scale before the axis settings below override it.
                lZedGraphControl1.RestoreScale(lGraphPane);
                lGraphPane.YAxis.Type = ZedGraph.AxisType.Linear;
                // Fixing the magnitude at zero and disabling ten-power labels keeps tick labels as
                // plain heights, without a ×10^n factor.
                lGraphPane.YAxis.Scale.Mag = 0;
                lGraphPane.YAxis.Scale.MagAuto = false;
                lGraphPane.YAxis.Scale.IsUseTenPower = false;
                lGraphPane.XAxis.Type = ZedGraph.AxisType.Linear;
                lGraphPane.XAxis.Scale.Mag = 0;
                lGraphPane.XAxis.Scale.MagAuto = false;
                lGraphPane.XAxis.Scale.IsUseTenPower = false;
                lGraphPane.XAxis.MinorGrid.IsVisible = false;
                lGraphPane.YAxis.MinorGrid.IsVisible = false;
                // Every point sits at x = 0, so the chart is a vertical line with a star at each
                // load height.
                ZedGraph.PointPairList lPointList = new ZedGraph.PointPairList();
                // Add my points

                foreach (ForceSummary pf in lSummaryList)
                {
                    ZedGraph.PointPair lPointPair = null;
                    if (PPLGridModel.Attribute.UnitsConvention == PPLGridModel.Attribute.UNITS_CONVENTION.METRIC)
                        lPointPair = new ZedGraph.PointPair(0, PPLGridModel.Attribute.InchesToMeters(pf.cHeightOfForceApplicationAboveGLinInches));
                    else
                        lPointPair = new ZedGraph.PointPair(0, PPLGridModel.Attribute.InchesToFeet(pf.cHeightOfForceApplicationAboveGLinInches));
                    lPointList.Add(lPointPair);
                }
                // Adding the ground point last continues the descending-height line down to 0.
                lPointList.Add(0, 0);
                ZedGraph.LineItem lMyCurve = lGraphPane.AddCurve("Attachment Points", lPointList, System.Drawing.Color.Blue, ZedGraph.SymbolType.Star);
                lMyCurve.Line.Width = 2;
                // Call Render:
                lZedGraphControl1.Width = 640;
                // Together with the width of 640, this fixes the rendered bitmap at 640×500 pixels
                // before AxisChange recomputes the scales for that size.
                lZedGraphControl1.Height = 500;
                lZedGraphControl1.AxisChange();
                System.Drawing.Image lImage = lZedGraphControl1.GetImage();
                {
                    // Get Temp File
                    string lTempPath = Path.GetTempFileName() + ".jpg";
                    // The image goes to a temp file because the MigraDoc image is created from a
                    // file path.
                    lImage.Save(lTempPath);
                    try
                    {
                        // Get the dimensions of the image:
                        int lWidth = 0;
                        int lHeight = 0;
                      using  (System.Drawing.Image lImageThumb = DrataTix.CorvusBitmap.FromFile(lTempPath.Trim().Trim(new char[] { '\"' })))
                        {
                            // Reads the saved file's pixel dimensions.
                            lWidth = lImageThumb.Width;
                            lHeight = lImageThumb.Height;
                            lImageThumb.Dispose();
                        }
                        // Calculate target size:
                        Paragraph lParagraph = cDocument.LastSection.LastParagraph;
                        double lTgtWidthInInches = ReportFont.cPageWidth;
                        // The target height is three quarters of the page width: 6.5 × 3 / 4 =
                        // 4.875 inches.
                        double lTgtHeightInInches = lTgtWidthInInches * 3 / 4;
                        // The image goes into the trailing paragraph added after the table, which
                        // is then centred. Any failure in this block is caught and the pole's
                        // section ends without a chart.
                        MigraDocCore.DocumentObjectModel.Shapes.Image lPictureObject = lParagraph.AddImage(MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource.FromFile(lTempPath));
                        lParagraph.Format.Alignment = ParagraphAlignment.Center;
                        // Calculate image size:
                        lPictureObject.Height = new Unit(lTgtHeightInInches, UnitType.Inch);
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Returns null if Reset ran after the last CreateReport.
        /// </summary>
        public override Document GetReport()
        {
            return cDocument;
        }

        // Should NOT be called for this class:
        public override void ShowReport(PPLMain pPPLMain, PPLPole pPole)
        {
            // This class reports itself as PER_POLE, so callers build it through CreateReport,
            // AddPole and GetReport rather than this method.
            throw new NotImplementedException("Report is not REPORT_TYPE.STANDALONE");
        }

        /// <summary>
        /// After this, CreateReport must run again before AddPole can be called.
        /// </summary>
        public override void Reset()
        {
            cPPLMain = null;
            cDocument = null;
        }

        /// <summary>
        /// The setter clamps at zero, so decrementing below zero leaves the indent at 0.
        /// </summary>
        private int cIndent
        {
            get { return cIndentStore; }
            set { cIndentStore = Math.Max(0, value); }
        }

        /// <summary>
        /// Three non-breaking spaces per level, e.g. level 2 gives six. They are used so the
        /// leading space is not collapsed.
        /// </summary>
        private string Indent()
        {
            return new string('\x00A0', cIndentStore * 3);
        }

        /// <summary>
        /// Depth-first pre-order walk: an element is added before its descendants, and notes nested
        /// under notes are included too.
        /// </summary>
        private void GetNotes(PPLElement pElem, List<PPLNotes> pNotes)
        {
            if (pElem is PPLNotes)
                pNotes.Add(pElem as PPLNotes);
            foreach (PPLElement lElem in pElem.Children)
                GetNotes(lElem, pNotes);
        }

        /// <summary>
        /// Splits a label into words. Underscores become spaces, and a space is inserted before a
        /// capital that follows a lower-case letter or digit, e.g. "PoleHeight_ft" gives "Pole
        /// Height ft". After a capital, lIsFirst stays true, so runs of capitals such as "ABC" stay
        /// together.
        /// </summary>
        private string ScrubLabel(string pLabel)
        {
            bool lIsFirst = true;
            StringBuilder lRetVal = new StringBuilder();
            foreach (char lChar in pLabel)
            {
                if (lChar == ' ' || lChar == '_')
                {
                    lRetVal.Append(' ');
                    lIsFirst = true;
                }
                else if (lChar >= 'A' && lChar <= 'Z')
                {
                    if (!lIsFirst)
                        lRetVal.Append(' ');
                    lRetVal.Append(lChar);
                    lIsFirst = true;
                }
                else
                {
                    lRetVal.Append(lChar);
                    lIsFirst = false;
                }
            }
            return lRetVal.ToString();
        }

        /// <summary>
        /// Writes the pole's first photo, rotated by its calibration data and scaled to 480×480, as
        /// a JPEG at a fixed temp path. It returns that path, or an empty string when the pole has
        /// no images or drawing fails.
        /// </summary>
        private string PoleImage()
        {
            // Any earlier file at this path is deleted first, so a stale image from a previous
            // pole is not returned.
            string lTempPath = System.IO.Path.GetTempPath() + (@"OCalc_Pole_Image.jpg");
            try
            {
                PPLMain.FileDelete(lTempPath);
            }
            catch
            {
            }
            // Index of the pole image to print; 0 selects the first image in the set.
            int lePoleImageToPrint = 0;
            int lWidth = 480;
            int lHeight = 480;
            RectangleF lNewPoleRect = new RectangleF(0f, 0f, lWidth, lHeight);

            PPLPole lPole = cPPLMain.GetPole();
            if (lPole != null)
            {
                if (lPole.cImages.cImages.Count > lePoleImageToPrint)
                {
                    PPLPole.PoleImageSet.PoleImage lImageToRead = lPole.cImages.cImages[lePoleImageToPrint];
                    using (System.Drawing.Image lImage = DrataTix.CorvusBitmap.FromFile(lImageToRead.cImagePath))
                    {
                        // The calibration file shares the image's path, with the extension
                        // replaced by ".imcl".
                        int lIndex = lImageToRead.cImagePath.LastIndexOf('.');
                        string lCalibrationFileName = lImageToRead.cImagePath.Substring(0, lIndex) + ".imcl";
                        if (System.IO.File.Exists(lCalibrationFileName))
                        {
                            try
                            {
                                using (StreamReader lCalibration = new System.IO.StreamReader(lCalibrationFileName))
                                {
                                    // Only the first line is read. It must hold 6 or 8
                                    // comma-separated numbers, of which the first six are three
                                    // x,y points.
                                    String[] substrings = lCalibration.ReadLine().Split(',');
                                    if (substrings.Length == 6 || substrings.Length == 8)
                                    {
                                        PointF lLocation1 = new PointF();
                                        PointF lLocation2 = new PointF();
                                        PointF lLocation3 = new PointF();
                                        lLocation1.X = (float)Convert.ToDouble(substrings[0]);
                                        lLocation1.Y = (float)Convert.ToDouble(substrings[1]);
                                        lLocation2.X = (float)Convert.ToDouble(substrings[2]);
                                        lLocation2.Y = (float)Convert.ToDouble(substrings[3]);
                                        lLocation3.X = (float)Convert.ToDouble(substrings[4]);
                                        lLocation3.Y = (float)Convert.ToDouble(substrings[5]);
                                        int lRotationAngle = 0;
                                        // The first negative coordinate found picks the rotation,
                                        // checked in this order: point 1 X gives 90°, point 1 Y
                                        // gives 180°, point 3 X gives 270°. If none is negative,
                                        // the image is not rotated.
                                        if (lLocation1.X < 0)
                                        {
                                            lRotationAngle = 90;
                                        }
                                        else if (lLocation1.Y < 0)
                                        {
                                            lRotationAngle = 180;
                                        }
                                        else if (lLocation3.X < 0)
                                        {
                                            lRotationAngle = 270;
                                        }
                                        switch (lRotationAngle)
                                        {
                                            case 90:
                                                lImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                                break;
                                            case 180:
                                                lImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
                                                break;
                                            case 270:
                                                lImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
                                                break;
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                        // The photo is stretched to the fixed 480×480 canvas regardless of its own
                        // aspect ratio.
                        using (Bitmap lBitmap = new Bitmap((int)lNewPoleRect.Width, (int)lNewPoleRect.Height))
                        {
                            try
                            {
                                using (Graphics lGraphic = Graphics.FromImage(lBitmap))
                                {
                                    if (lImage != null)
                                    {
                                        lGraphic.DrawImage(lImage, 0, 0, lWidth, lHeight);
                                        lBitmap.Save(lTempPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                                    }
                                }
                            }
                            catch
                            {
                                return string.Empty;
                            }
                        }
                    }
                }
                else
                    return string.Empty;
            }

            // The path is returned only if a file now exists there.
            if (System.IO.File.Exists(lTempPath))
                return lTempPath;
            else
                return string.Empty;
        }

        /// <summary>
        /// Parameters are classified by runtime type, in any order. An int sets the column span, a
        /// string the text, a Color the background, a ParagraphAlignment the alignment, a Font the
        /// font, a FontModifier the style flags, and a TextColor the text colour. A later parameter
        /// of the same type overrides an earlier one.
        /// </summary>
        private CellDefinition Cell(params object[] pParams)
        {
            CellDefinition lCellDefinition = new CellDefinition(1);
            foreach (object pParam in pParams)
            {
                if (pParam is int)
                    lCellDefinition.cWidthInCells = (int)pParam;
                else if (pParam is string)
                {
                    // Reformat value objects:
                    double val = 0;
                    string lStr = (string)pParam;
                    // Numeric strings longer than eight characters switch to scientific notation.
                    // For example, "123456.789" becomes "1.23e+5", and a negative value such as
                    // "-12345.678" becomes "-1.2e+4" with one decimal.
                    if (lStr.Length > 8 && double.TryParse(lStr, out val))
                    {
                        if (val < 0)
                            lStr = val.ToString("0.0e+0");
                        else
                        lStr = val.ToString("0.00e+0");
                    }
                    lCellDefinition.cText = lStr;
                }
                else if (pParam is Color)
                    lCellDefinition.cBackgroundColor = (Color)pParam;
                else if (pParam is ParagraphAlignment)
                    lCellDefinition.cAllignment = (ParagraphAlignment)pParam;
                else if (pParam is MigraDocCore.DocumentObjectModel.Font)
                    lCellDefinition.cFont = (MigraDocCore.DocumentObjectModel.Font)pParam;
                else if (pParam is FontModifier)
                {
                    // All three flags are copied, so a later FontModifier replaces earlier styling
                    // rather than adding to it.
                    FontModifier lFontModifier = (FontModifier)pParam;
                    lCellDefinition.cFontBold = lFontModifier.cFontBold;
                    lCellDefinition.cFontUnderline = lFontModifier.cFontUnderline;
					lCellDefinition.cFontItalic = lFontModifier.cFontItalic;
                }
                else if (pParam is TextColor)
                    lCellDefinition.cTextColor = ((TextColor)pParam).cColor;
            }
            return lCellDefinition;
        }

        /// <param name="pWidth">width in inches</param>
        private void CreateTable(double pWidth, int pColumns)
        {
            // Columns share the width equally, e.g. 6.5 inches over 4 columns gives 1.625 inches
            // each.
            cCurrentTable = cDocument.LastSection.AddTable();
            for (int lIndex = 0; lIndex < pColumns; lIndex++)
                cCurrentTable.AddColumn(new Unit(pWidth/pColumns, UnitType.Inch));
        }

        /// <summary>
        /// Sets how many following rows the first row keeps on its page, then clears the current
        /// table so stray AddRow calls cannot reach it.
        /// </summary>
        private void FinalizeTable(int pKeepWith = 20)
        {
            // Capped at rows minus one, e.g. a 9-row table keeps all 8 following rows with the
            // first, while a 30-row table keeps 20.
            cCurrentTable.Rows[0].KeepWith = Math.Min(pKeepWith, cCurrentTable.Rows.Count - 1);
            cCurrentTable = null;
        }
        /// <summary>
        /// Places each cell at a running column position that advances by its span. For example,
        /// widths 1 and 3 put the second cell at column 1, merged right by 2 to cover columns 1 to
        /// 3.
        /// </summary>
        private Table AddRow(params CellDefinition[] pItems)
        {
            cCurrentRow = cCurrentTable.AddRow();
            int lColPos = 0;
            foreach (CellDefinition lCellDef in pItems)
            {
                // MergeRight counts the extra columns joined to this cell, hence span minus one.
                if (lCellDef.cWidthInCells > 1)
                    cCurrentRow[lColPos].MergeRight = lCellDef.cWidthInCells - 1;
                FormattedText lText = cCurrentRow[lColPos].AddParagraph().AddFormattedText(lCellDef.cText);
                lText.Bold = lCellDef.cFontBold;
                lText.Italic = lCellDef.cFontItalic;
                if (lCellDef.cFontUnderline)
                    lText.Underline = Underline.Single;
                lText.Font.Size = lCellDef.cFont.Size;
                lText.Font.Name = lCellDef.cFont.Name;
                // A non-white background also forces bold, overriding the cell's own bold flag.
                if (lCellDef.cBackgroundColor != Colors.White)
                {
                    cCurrentRow[lColPos].Shading.Color = lCellDef.cBackgroundColor;
                    lText.Bold = true;
                }
                if (lCellDef.cFontUnderline)
                    lText.Underline = Underline.Single;
                else
                    lText.Underline = Underline.None;
                // The text colour defaults to black unless a TextColor was passed to Cell.
                lText.Color = lCellDef.cTextColor;
                cCurrentRow[lColPos].Format.Alignment = lCellDef.cAllignment;
                // Spans must add up to no more than the table's column count, or the indexing goes
                // past the last cell.
                lColPos += lCellDef.cWidthInCells;
            }
            return cCurrentTable;
        }

        /// <summary>
        /// Thresholds are checked in ascending order, and a value equal to a threshold falls into
        /// the next band. With 0.5, 0.75 and 1.0, for example, 0.5 gives Goldenrod, 0.8 gives
        /// DarkOrange and 1.0 gives DarkRed.
        /// </summary>
        private TextColor GetColorFromValueAndTolerance(double pValue, double pToleranceGreen, double pToleranceYellow, double pToleranceOrange)
        {
            if(pValue < pToleranceGreen)
                return new TextColor(Colors.DarkGreen);
            if (pValue < pToleranceYellow)
                return new TextColor(Colors.Goldenrod);
            if (pValue < pToleranceOrange)
                return new TextColor(Colors.DarkOrange);
            return new TextColor(Colors.DarkRed);
        }
        /// <summary>
        /// Measures in inches with the given font. If the string does not fit the cell, it shortens
        /// the text one character at a time, appending three "•" characters, until the result plus
        /// a 0.15 inch margin fits.
        /// </summary>
        private string AddEllipses(string sInputString, Font textFont, double cellWidth)
        {
            string sResultString = string.Empty;
            TextMeasurement textMeas = new TextMeasurement(PdfSharpCore.Drawing.XGraphics.CreateMeasureContext(new PdfSharpCore.Drawing.XSize(2000, 2000), PdfSharpCore.Drawing.XGraphicsUnit.Point, PdfSharpCore.Drawing.XPageDirection.Downwards), textFont);
            PdfSharpCore.Drawing.XSize stringSize = textMeas.MeasureString(sInputString, UnitType.Inch);
            if (cellWidth > stringSize.Width)
                return sInputString;

            // The search starts at the full length, so the first attempt is the whole text with
            // bullets added.
            for (Int32 stringLength = sInputString.Length; stringLength >= 0; stringLength--)
            {
                sResultString = sInputString.Substring(0, stringLength);
                for (int i = 0; i < 3; i++)
                    sResultString += "•";
                stringSize = textMeas.MeasureString(sResultString, UnitType.Inch);
                if ((stringSize.Width + 0.15) < cellWidth)
                    return sResultString;
            }
            // If no length fits, the last attempt is just the three bullets with no text.
            if (sResultString != string.Empty)
                return sResultString;
            else
                return sInputString;
        }
        /// <summary>
        /// Sets the document's "Normal" style to the report font at 10 points.
        /// </summary>
        private void SetDocumentStyles()
        {
            Style lStyle;
            lStyle = cDocument.Styles["Normal"];
            lStyle.Font.Name = ReportFont.cFontName;
            lStyle.Font.Size = new Unit(10, UnitType.Point);
        }

        /// <summary>
        /// Blanks owner values that are wrapped in angle brackets and contain "UND" in any case.
        /// For example, "&lt;Und&gt;" becomes empty, while other input is returned unchanged and
        /// untrimmed.
        /// </summary>
        private string ScrubOwner(string pInput)
        {
            string lTest = pInput.ToUpper().Trim();
            if (lTest.StartsWith("<")
                && lTest.EndsWith(">")
                && lTest.Contains("UND"))
                return string.Empty;
            return pInput;
        }
    }
}
