/*
 * Builds a landscape MigraDoc header page that summarises one pole's structural and clearance
 * analysis. CreateReport must run first: it creates the document, the standard header section and
 * a location line. AddPole then appends a pole-information table, a loading/clearance results
 * table and one bordered table per summary note. All tables go through the same three steps:
 * CreateTable sets the shared cCurrentTable, AddRow fills it from CellDefinition values built by
 * Cell, and FinalizeTable clears it. Load case results are also written to the pole's working data
 * store, so a pole with exactly two environment children can show the stored result of the other
 * case next to the current one.
 */
using PPL_Lib;
using System;
using System.Collections.Generic;
using System.IO;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using DrataTix;
using System.Text;
using System.Linq;
using System.Drawing;
using Color = MigraDocCore.DocumentObjectModel.Color;
using Font = MigraDocCore.DocumentObjectModel.Font;

namespace OCalcProReporting {
    public partial class Report : ReportTemplate {

        /////////                                              SUBREPORT DEFINTIONS                      /////////////

        #region internal Classes

        private class CellDefinition {
            #region Public Members

            /// <summary>
            /// Defaults used when Cell receives no argument of the matching type: empty text, one
            /// column wide, the report font at 10 points, black text on a white background.
            /// </summary>
            public String cText          = String.Empty;
            public Int32 cWidthInCells   = 1;
            public Font cFont            = new Font(ReportFont.cFontName, Unit.FromPoint(10));
            public Color cTextColor      = Colors.Black;
            public Color cBackgroundColor= Colors.White;
            public bool cFontBold;
            public bool cFontUnderline;
            public bool cFontItalic;
            public ParagraphAlignment cAllignment;

            #endregion

            #region Constructors

            /// <summary>
            /// Only the width is set here; every other field keeps its initializer, and cAllignment
            /// keeps the enum's zero value.
            /// </summary>
            public CellDefinition(Int32 pWidthInCells) {
                this.cWidthInCells = pWidthInCells;
            }

            #endregion

        }

        /// <summary>
        /// Carries the three style flags as one object so Cell can recognise them by type, since
        /// Cell ignores plain bool arguments.
        /// </summary>
        private class FontModifier {

            #region Public Members

            public bool cFontBold;
            public bool cFontUnderline;
            public bool cFontItalic;

            #endregion

            #region Constructors

            /// <summary>
            /// Cell copies all three flags at once, so passing Bold also turns underline and italic
            /// off for that cell.
            /// </summary>
            public FontModifier(bool pFontBold, bool pFontUnderline, bool pFontItalic) {
                this.cFontBold      = pFontBold;
                this.cFontUnderline = pFontUnderline;
                this.cFontItalic    = pFontItalic;
            }


            #endregion

        }

        #endregion

        #region Private Members

        ///// Colors
        private Color Green    = Colors.DarkGreen;
        /// <summary>
        /// These are passed to Cell as background colours. AddRow bolds any cell whose background
        /// is not White, so every Yellow value cell is drawn bold. Green and Red are also returned
        /// by GetColor for stored results.
        /// </summary>
        private Color Red      = Colors.Red;
        private Color Yellow   = Colors.LightYellow;
        private Color White    = Colors.White;

        ///// Alignment
        private ParagraphAlignment JustifyLeft;
        /// <summary>
        /// JustifyLeft above has no initializer, so it holds the enum's zero value.
        /// </summary>
        private ParagraphAlignment JustifyRight  = ParagraphAlignment.Right;
        private ParagraphAlignment JustifyCenter = ParagraphAlignment.Center;

        /// Fonts
        private Font SmallFont    = new Font(ReportFont.cFontName, ReportFont.cFontSizeSmall);
        /// <summary>
        /// Bold is the FontModifier passed to Cell to make a cell bold without underline or italic.
        /// </summary>
        private Font StandardFont = new Font(ReportFont.cFontName, ReportFont.cFontSizeLarge);
        private FontModifier Bold = new FontModifier(true, false, false);

        ///// Document
        private Document cDocument;
        /// <summary>
        /// Set by CreateReport and read by AddPole, PoleImage and GetUserName; Reset sets it back
        /// to null.
        /// </summary>
        private PPLMain cPPLMain;
        /// <summary>
        /// The table that AddRow writes to. CreateTable sets it and FinalizeTable clears it, so
        /// rows can only be added between those two calls.
        /// </summary>
        private Table cCurrentTable;
        /// <summary>
        /// The row most recently added, by AddRow or directly by the summary-note code in AddPole.
        /// </summary>
        private Row cCurrentRow;
        private Unit cMaxRowHeight = Unit.Zero;      
        /// <summary>
        /// The header section returned by BuildStandardReportHeader; CreateReport appends the
        /// location line to it and switches it to landscape.
        /// </summary>
        private Section section;

        #endregion

        #region Private Functions

        /// <summary>
        /// Walk the PPLDocument data tree, copying all PPLNotes data for later use.
        /// </summary>
        /// <param name="pElem"></param>
        /// <param name="pNotes"></param>
        private void GetNotes(PPLElement pElem, List<PPLNotes> pNotes) {
       
            // Visits the element before its children, so notes come out in depth-first document
            // order. The list must not be null, and nothing stops a note from being added twice if
            // it appears twice in the tree.
            if (pElem is PPLNotes) {
                pNotes.Add(pElem as PPLNotes);
            }
            foreach (PPLElement child in pElem.Children) {
                GetNotes(child, pNotes);
            }
        }

        /// <summary>
        /// Turn spaces and underscores into spaces and put a space before
        /// each capital letter that does not already start a word
        /// </summary>
        /// <param name="pLabel"></param>
        /// <returns></returns>

        private string ScrubLabel(string pLabel) {

            // WordStart stays true after a capital, so runs of capitals stay together. For example
            // "poleHeightAGL" becomes "pole Height AGL" and "Pole_ID" becomes "Pole ID". Only the
            // ASCII letters A to Z count as capitals.
            bool WordStart = true;
            StringBuilder lSB = new StringBuilder();
            foreach (char C in pLabel) {
                if ((C == ' ') || (C == '_')) {
                    lSB.Append(' ');
                    WordStart = true;
                    continue;
                }

                // A space goes before a capital only when the previous character was a lower-case
                // letter, digit or other non-separator character.
                if ((C >= 'A') && (C <= 'Z')) {
                    if (!WordStart) {
                        lSB.Append(' ');
                    }
                    lSB.Append(C);
                    WordStart = true;
                    continue;
                }

                lSB.Append(C);
                WordStart = false;
            }

            return lSB.ToString();
        }

        private string PoleImage() {

            // The temp file name is fixed, so each call overwrites the previous image. The delete
            // comes first so the File.Exists check at the end normally finds only a file written
            // by this call; a failed delete is ignored.
            string Path = System.IO.Path.GetTempPath() + "OCalc_Pole_Image.jpg";
            try {

                PPLMain.FileDelete(Path);

            } catch { }

            // Only the first image in the pole's image set is used.
            int lPoleImage = 0;

            // The image is drawn stretched into a 480 by 480 bitmap, whatever its original aspect
            // ratio.
            int ImageScale = 480;
            int ImageWidth = ImageScale;
            int ImageHeight = ImageScale;
            RectangleF rect = new RectangleF(0, 0, ImageScale, ImageScale);

            PPLPole Pole = cPPLMain.GetPole();
            // Without a pole the method skips straight to the final File.Exists check.
            if (Pole != null) {

                // A pole that has no images returns an empty string.
                if (Pole.cImages.cImages.Count > lPoleImage) {

                    PPLPole.PoleImageSet.PoleImage PoleImage = Pole.cImages.cImages[lPoleImage];

                    using (Image img = DrataTix.CorvusBitmap.FromFile(PoleImage.cImagePath)) {

                        // Check if there's an IMCL file for rotation
                        Int32 Ptr = PoleImage.cImagePath.LastIndexOf('.');
                        // The sidecar file shares the image's path, with the text after the last
                        // dot replaced by "imcl".
                        String IMCLName = PoleImage.cImagePath.Substring(0, Ptr) + ".imcl";
                        if (System.IO.File.Exists(IMCLName)) {
                            try {
                                using (System.IO.StreamReader SR = new System.IO.StreamReader(IMCLName)) {

                                    // Read the file to see which corner is where
                                    String[] Fields = SR.ReadLine().Split(',');
                                    // Only the first line is read. Six or eight comma-separated
                                    // numbers are accepted, but only the first six are used, as
                                    // three corner points.
                                    if ((Fields.Length == 6) || (Fields.Length == 8)) {

                                        // Decipher the contents of the IMCL file
                                        PointF TL = new PointF();
                                        PointF BL = new PointF();
                                        PointF BR = new PointF();

                                        TL.X = (Single)Convert.ToDouble(Fields[0]);
                                        TL.Y = (Single)Convert.ToDouble(Fields[1]);
                                        BL.X = (Single)Convert.ToDouble(Fields[2]);
                                        BL.Y = (Single)Convert.ToDouble(Fields[3]);
                                        BR.X = (Single)Convert.ToDouble(Fields[4]);
                                        BR.Y = (Single)Convert.ToDouble(Fields[5]);

                                        // Define how much the image is rotated in the file
                                        Int32 Rotation = 0;
                                        if (TL.X < 0.0) {
                                            Rotation = 90;
                                        } else if (TL.Y < 0.0) {
                                            Rotation = 180;
                                        } else if (BR.X < 0.0) {
                                            Rotation = 270;
                                        }

                                        // Rotate the image accordingly
                                        switch (Rotation) {

                                            case 90:
                                                // RotateFlip turns the loaded image clockwise in
                                                // place before it is drawn. A parse or read error
                                                // inside this block is swallowed, and the image is
                                                // then used unrotated.
                                                img.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                                break;

                                            case 180:
                                                img.RotateFlip(RotateFlipType.Rotate180FlipNone);
                                                break;

                                            case 270:
                                                img.RotateFlip(RotateFlipType.Rotate270FlipNone);
                                                break;
                                        }
                                    }
                                }

                            } catch { }
                        }

                        // The bitmap is disposed after saving; only the JPEG written to the temp
                        // path outlives this block.
                        using (Bitmap bmp = new Bitmap((int)rect.Width, (int)rect.Height)) {

                            try {

                                using (Graphics gfx = Graphics.FromImage(bmp)) {

                                    if (img != null) {

                                        // Setup the graphics object to print the bitmap
                                        gfx.DrawImage(img, 0, 0, ImageWidth, ImageHeight);
                                        // The JPEG is written only when an image was loaded. Any
                                        // drawing or save failure returns an empty string.
                                        bmp.Save(Path, System.Drawing.Imaging.ImageFormat.Jpeg);
                                    }
                                }
                            } catch {
                                return String.Empty;

                            }
                        }
                    }
                } else {
                    return String.Empty;
                }
            }
            // The path is returned only when the file really exists; callers get an empty string
            // in every other case.
            if (File.Exists(Path)) {
                return Path;
            }

            return String.Empty;
        }

        /// <summary>
        /// Arguments are read by runtime type, so their order does not matter. A later argument of
        /// the same type overwrites an earlier one, and null or unrecognised types such as bool or
        /// double are ignored. For example, Cell("Structure ID: ", 2, JustifyRight) gives a
        /// two-column, right-aligned label. A null string argument leaves the text empty.
        /// </summary>
        private CellDefinition Cell(params Object[] pParams) {

                   
            CellDefinition NewCell = new CellDefinition(1);
            foreach (object O in pParams) {
                if (O is Int32) {
                    // The width counts equal table columns, which AddRow turns into MergeRight.
                    NewCell.cWidthInCells = (Int32)O;

                } else if (O is String) {

                    Double value = 0.0;
                    String ToParse = (String)O;
                    // Quoted strings have their surrounding quotes stripped. Longer strings
                    // (over 8 characters) that are not quoted but parse as numbers are shown in
                    // scientific notation. For example, "123456789" becomes "1.23e+8", and
                    // "-123456789" becomes "-1.2e+8". This is why some header values are wrapped
                    // in quotes.
                    if (ToParse.Length > 1 && ToParse.StartsWith("\"") && ToParse.EndsWith("\"")) {
                        // The length check above stops a lone quote character from reaching
                        // Substring with a negative length. Quoting is tested first, so a quoted
                        // long number such as "\"123456789\"" shows as 123456789.
                        ToParse = ToParse.Substring(1, ToParse.Length - 2);
                    } else if (ToParse.Length > 8) {
                        // Strings of eight characters or fewer, and long strings that do not parse
                        // as numbers, such as labels, keep their text unchanged.
                        if (Double.TryParse(ToParse, out value)) {
                            if (value < 0) {
                                ToParse = value.ToString("0.0e+0");
                            } else {
                                ToParse = value.ToString("0.00e+0");
                            }
                        }

                    }

                    NewCell.cText = ToParse;


                } else if (O is Color) {
                    // A bare Color sets the background; text colour has to be wrapped in TextColor
                    // so the two can be told apart.
                    NewCell.cBackgroundColor = (Color)O;

                } else if (O is ParagraphAlignment) {
                    NewCell.cAllignment = (ParagraphAlignment)O;
                } else if (O is Font) {
                    NewCell.cFont = (Font)O;
                } else if (O is FontModifier) {
                    // All three flags are copied, so a FontModifier replaces any style set earlier
                    // in the argument list.
                    FontModifier FM = (FontModifier)O;
                    NewCell.cFontBold      = FM.cFontBold;
                    NewCell.cFontUnderline = FM.cFontUnderline;
                    NewCell.cFontItalic    = FM.cFontItalic;
                } else if (O is TextColor) {
                    // TextColor wraps a Color only so that Cell can tell a text colour from a
                    // background colour.
                    NewCell.cTextColor = ((TextColor)O).cColor;
                }
            }
            return NewCell;

        }
        /// <summary>
        /// </summary>
        /// <param name="pWidth">Full page width in inches</param>
        /// <param name="pColumns">Number of data columns</param>
        private void CreateTable(Double pWidth, Int32 pColumns) {


            // The table is added to the document's last section, so CreateReport must already have
            // built cDocument.
            cCurrentTable = cDocument.LastSection.AddTable();

            for (int lIdx = 0; lIdx < pColumns; lIdx++) {

                // Every column gets the same width, pWidth / pColumns inches. For example, 11
                // columns over the page width each get one eleventh of it, and Cell widths merge
                // whole numbers of these columns.
                cCurrentTable.AddColumn(new Unit(pWidth / pColumns, UnitType.Inch));

            }

        }
        private void FinalizeTable(int pKeepWith = 20) {

            // KeepWith keeps the first row on the same page as that many following rows. It is
            // capped at Rows.Count - 1, so with 9 rows the default 20 becomes 8 and the whole
            // table stays together. The table needs at least one row, because Rows[0] is read.
            cCurrentTable.Rows[0].KeepWith = Math.Min(pKeepWith, cCurrentTable.Rows.Count - 1);

            cCurrentTable = null;
        }

        private Table AddRow(params CellDefinition[] pItems) {
            int TotalWidth = 0;
            int RowIdx;

            foreach (CellDefinition CD in pItems) {
                TotalWidth += CD.cWidthInCells;
            }


            // A new row is added to cCurrentTable for each call; cells are then filled left to
            // right.
            cCurrentRow = cCurrentTable.AddRow();

            RowIdx = 0;
            // RowIdx is the column index of the cell being filled and moves on by each cell's
            // width, skipping merged columns. Widths 2, 2, 1, 6 place cells at columns 0, 2, 4 and
            // 5, with MergeRight 1 on column 0 and MergeRight 5 on column 5. The widths must not
            // add up to more than the table's column count.
            foreach (CellDefinition CD in pItems) {

                if (CD.cWidthInCells > 1) {
                    cCurrentRow[RowIdx].MergeRight = CD.cWidthInCells - 1;
                }

                // Only the font's name and size are taken from cFont. Bold, italic and underline
                // come from the separate flags.
                FormattedText TextCell = cCurrentRow[RowIdx].AddParagraph().AddFormattedText(CD.cText);
                TextCell.Bold = CD.cFontBold;
                TextCell.Italic = CD.cFontItalic;

                if (CD.cFontUnderline) {
                    TextCell.Underline = Underline.Single;
                }
                TextCell.Font.Size = CD.cFont.Size;
                TextCell.Font.Name = CD.cFont.Name;

                // A non-white background forces bold regardless of cFontBold.
                if (CD.cBackgroundColor != Colors.White) {
                    cCurrentRow[RowIdx].Shading.Color = CD.cBackgroundColor;
                    TextCell.Bold = true;
                }

                if (CD.cFontUnderline) {
                    TextCell.Underline = Underline.Single;
                } else {
                    TextCell.Underline = Underline.None;
                }

                // Text colour comes from a TextColor argument given to Cell, otherwise black.
                TextCell.Color = CD.cTextColor;

                // Alignment is set on the cell's format, so it applies to the whole merged cell.
                cCurrentRow[RowIdx].Format.Alignment = CD.cAllignment;

                RowIdx += CD.cWidthInCells;
            }

            // Callers in this class ignore the returned table and keep using cCurrentTable.
            return cCurrentTable;
        }

        /// <summary>
        /// Retrieve the color for the cell
        /// </summary>
        /// <param name="pValue"></param>
        /// <param name="pToleranceGreen"></param>
        /// <param name="pToleranceYellow"></param>
        /// <param name="pToleranceOrange"></param>
        /// <returns></returns>
        private TextColor GetColorFromValueAndTolerance(double pValue, double pToleranceGreen, double pToleranceYellow, double pToleranceOrange) {

            // Thresholds are checked in order with strict less-than, so they should rise from
            // green to orange. With 80, 90 and 100, a value of 85 gives Goldenrod and exactly 100
            // gives DarkRed.
            if (pValue < pToleranceGreen) {
                return new TextColor(Colors.DarkGreen);
            } else if (pValue < pToleranceYellow) {
                return new TextColor(Colors.Goldenrod);
            } else if (pValue < pToleranceOrange) {
                return new TextColor(Colors.DarkOrange);
            } else {
                return new TextColor(Colors.DarkRed);
            }

        }

        /// <summary>
        /// Uses the same bands as GetColorFromValueAndTolerance, so the same thresholds give a
        /// matching name and colour.
        /// </summary>
        private string GetNameFromValueAndTolerance(double pValue, double pToleranceGreen, double pToleranceYellow, double pToleranceOrange) {

            if (pValue < pToleranceGreen) {
                return "Adequate";
            } else if (pValue < pToleranceYellow) {
                return "Near Capacity";
            } else if (pValue < pToleranceOrange) {
                return "At Capacity";
            } else {
                return "Inadequate";
            }

        }

        private Color GetGuyColorFromStatus(string pGuyStatus) {

            Color GuyColor;
            Color Magenta = Colors.Magenta;

            // Matching ignores case through ToUpper but otherwise needs exact text: "Near Cap" is
            // orange, while "Near Capacity" falls to the default black. The status must not be
            // null.
            switch (pGuyStatus.ToUpper()) {

                case "ADEQUATE":
                    GuyColor = Colors.Green;
                    break;

                case "INADEQUATE":
                    GuyColor = Colors.Red;
                    break;

                case "NEAR CAP":
                    GuyColor = Colors.Orange;
                    break;

                case "AT CAPACITY":
                    GuyColor = Magenta;
                    break;

                default:
                    GuyColor = Colors.Black;
                    break;
            }

            return GuyColor;
        }

        private String AddEllipses(String sInputString, Font textFont, double cellWidth) {

            String sOutputString;

            // The 2000 by 2000 point context is used only to measure text; nothing is drawn on it.
            TextMeasurement textMeasurement = new TextMeasurement(PdfSharpCore.Drawing.XGraphics.CreateMeasureContext(new PdfSharpCore.Drawing.XSize(2000, 2000), PdfSharpCore.Drawing.XGraphicsUnit.Point, PdfSharpCore.Drawing.XPageDirection.Downwards), textFont);

            sOutputString = String.Empty;

            // Width is measured in inches, so cellWidth must be given in inches.
            var sizeF = textMeasurement.MeasureString(sInputString, UnitType.Inch);

            // Text narrower than the cell is returned unchanged; text whose width equals the cell
            // width is treated as too long.
            if (cellWidth <= (sizeF.Width)) {

                // Characters are dropped from the end one at a time, and three "•" are appended,
                // until the result plus a 0.15 inch margin fits. If nothing fits, the last try (i
                // = 0) leaves "•••", which is what gets returned.
                for (int i = sInputString.Length; i >= 0; i--) {

                    sOutputString = sInputString.Substring(0, i);

                    for (int j = 0; j < 3; j++) {
                        sOutputString += "•";
                    }

                    sizeF = textMeasurement.MeasureString(sOutputString, UnitType.Inch);

                    if ((sizeF.Width + (0.15)) < cellWidth) {
                        return sOutputString;
                    }

                }

            }
            if (sOutputString != String.Empty) {
                return sOutputString;
            }
            return sInputString;

        }

        private void SetDocumentStyles() {

            // Get the predefined style Normal.

            Style style = cDocument.Styles["Normal"];

            // Because all styles are derived from Normal, the next line changes the 
            // font of the whole document. Or, more exactly, it changes the font of
            // all styles and paragraphs that do not redefine the font.

            style.Font.Name = ReportFont.cFontName;
            // 10 points matches the default size in CellDefinition.
            style.Font.Size = new Unit(10, UnitType.Point);
        }

        /// <summary>
        /// Blanks placeholder values written in angle brackets that contain "UND", ignoring case
        /// and surrounding spaces; for example " &lt;und&gt; " gives an empty string. Other values
        /// come back unchanged and untrimmed. The input must not be null.
        /// </summary>
        private string ScrubOwner(String pInput) {
            // Check for UND
            string I = pInput.ToUpper().Trim();

            if (I.StartsWith("<") && I.EndsWith(">") && I.Contains("UND")) {
                return string.Empty;
            }
            return pInput;
        }


        #endregion

        #region Properties

        /// <summary>
        /// Indicates how many subtypes this report has.
        /// </summary>
        public override int SubtypesCount { get { return 0; } }

        #endregion

        #region Public Functions

        public override ReportTemplate.REPORT_TYPE Type {
            // PASS_FAIL reports are built through CreateReport, AddPole and GetReport; ShowReport
            // below rejects standalone use.
            get { return ReportTemplate.REPORT_TYPE.PASS_FAIL; }
        }

        public override string Name {
            get {
                // SubtypesCount is 0, so only index 0 yields the real title; any other index shows
                // "Error".
                int lType = this.SubtypeIndex;
                if (lType == 0) {
                    return "SDG&E Header Page";
                }
                return "Error";
            }
        }

        public override string Description {
            get {
                return this.Name;
            }
        }

        public override string ToString() {
            return this.Name;
        }

        public override Boolean IsApplicable(PPLMain pPPLMain, PPLPole pPole) {
            // Lattice structures and filtered reports are excluded; pPPLMain is not consulted.
            return !this.Filtered && !(pPole is PPLLatticeStructure);
        }

        public override Boolean IsApplicableForType(PPLMain.POLE_TYPE pType) {
            return !this.Filtered && !(pType == PPLMain.POLE_TYPE.POLE_LATTICE_STRUCTURE);
        }

        /// <summary>
        /// Define what happens before any poles are added to the report
        /// </summary>
        /// <param name="pPPLMain"></param>
        /// <param name="pSelectedFiles"></param>
        /// 
        public override void CreateReport(PPLMain pPPLMain, List<FileInfo> pSelectedFiles) {
            // This call must come before AddPole, which uses cPPLMain and cDocument.
            cPPLMain = pPPLMain;
            cDocument = new Document();
            section = cPPLMain.BuildStandardReportHeader(cDocument, "SDG&E Header Page", true);

            // Elevation is converted from meters to feet and rounded to two decimals; for example
            // 100 m becomes 328.08. Latitude and longitude use their default ToString.
            double lElevationFt = Math.Round(PPLGridModel.Attribute.MetersToFeet(cPPLMain.cCurrentGroundlineElement.cPoleLocation.Elevation),2);
            string lHeader = "Latitude:" + cPPLMain.cCurrentGroundlineElement.cPoleLocation.Latitude.ToString();
            lHeader += "  Longitude:" + cPPLMain.cCurrentGroundlineElement.cPoleLocation.Longitude.ToString();
            lHeader += "  Elevation:" + lElevationFt.ToString();
            section.LastParagraph.AddFormattedText(lHeader);
            section.PageSetup.Orientation = Orientation.Landscape;

            // An empty paragraph with a 0.025 inch blue top border draws a horizontal rule under
            // the header.
            Paragraph paragraphLine = section.AddParagraph("\n");
            paragraphLine.Format.Borders.Top.Color = Colors.Blue;
            paragraphLine.Format.Borders.Top.Width = new Unit(.025, UnitType.Inch);

        }

        public override void AddPole(PPLPole pPole, string pPoleName) {

            // Only the file name is passed to ReportItems; if GetFileName throws, the full path is
            // kept.
            string CurrentPolePath = cPPLMain.ReportingLoadedPolePath;
            try {
                CurrentPolePath = Path.GetFileName(CurrentPolePath);
            } catch { }

            ReportItems.ReportParameters LclRptItems = new ReportItems(cPPLMain.CurrentPoleLoadInfo, this.cPPLMain, CurrentPolePath).cReportParameters;

            #region Old Header
            // The header table has 2 + 2 + 1 + 3 + 3 = 11 equal columns: a label/value block in
            // columns 0 to 3, a spacer in column 4, and a second block in columns 5 to 10.
            int LabelCells = 2;
            int ValueCells = 2;
            int SpaceCells = 1;
            int Label2Cells = 3;
            int Value2Cells = 3;

            // A Pole_Code of "N/A" is replaced by a fixed code name.
            String PoleExam = LclRptItems.Pole_Code;
            if (PoleExam == "N/A")
                PoleExam = "SDG&E";
            String Environment = this.cPPLMain.CurrentPoleLoadInfo.cLAC.cEnvironment.GetValueAndConvertToString("Name");
            String District = this.cPPLMain.CurrentPoleLoadInfo.cLAC.cEnvironment.GetValueAndConvertToString("District");
            String PoleGrade = LclRptItems.Pole_Construction_Grade.ToString();
            // The environment's name can override the district and the code. An "Extra Heavy
            // Loading" name sets both, and local wind names set the district and possibly the
            // grade.
            if (Environment.Contains("Extra Heavy Loading")) {
                District = "Extra Heavy";
                PoleExam = "SDG&E";
            }
            else if (Environment.Contains("Known Local Wind")) {
                String Range = "";
                if (Environment.Contains(">3000"))
                    Range = ">3000ft";
                if (Environment.Contains("<=3000"))
                  Range = "<=3000ft";
                    // This line runs for every local wind name, whether or not a range marker
                    // matched. A name containing "<=3000" with wind speed 65 gives "Known Local
                    // Wind <=3000ft 65 MPH"; with no marker the range is empty.
                    District = "Known Local Wind " + Range + " " + this.cPPLMain.CurrentPoleLoadInfo.cLAC.cEnvironment.GetValueAndConvertToString("Wind Speed") + " MPH";
                // These override the grade from ReportItems. If both markers appear, "Grade B"
                // wins because it is checked last.
                if (Environment.Contains("Grade A"))
                    PoleGrade = "A";
                if (Environment.Contains("Grade B"))
                    PoleGrade = "B";
            }

            // Heading Row

            CreateTable(ReportFont.cPageWidth, LabelCells + ValueCells + SpaceCells + Label2Cells + Value2Cells);
            // Each table gets its own copy of SmallFont as its default, but the text from AddRow
            // carries CellDefinition's own font name and size.
            cCurrentTable.Format.Font = SmallFont.Clone();

            // 2 + 2 + 1 + 6 = 11 columns; "Analysis Performed" spans the whole right block as its
            // heading.
            AddRow(Cell("Structure ID: ", LabelCells, JustifyRight), Cell(LclRptItems.Pole_ID, ValueCells, Yellow, JustifyCenter), Cell(String.Empty, SpaceCells, JustifyLeft),
                Cell("Analysis Performed", Label2Cells + Value2Cells, JustifyCenter));

            // Data Rows
            AddRow(Cell(LclRptItems.Pole_Aux_Data_1_Label + ": ", LabelCells, JustifyRight), Cell("\"" + LclRptItems.Pole_Aux_Data_1 + "\"", ValueCells, Yellow, JustifyCenter), Cell(String.Empty, SpaceCells, JustifyLeft),
                Cell("Governing Code/Standard: ", Label2Cells, JustifyRight), Cell(PoleExam, Value2Cells, Yellow, JustifyCenter));

            AddRow(Cell(LclRptItems.Pole_Aux_Data_2_Label + ": ", LabelCells, JustifyRight), Cell(LclRptItems.Pole_Aux_Data_2, ValueCells, Yellow, JustifyCenter) , Cell(String.Empty, SpaceCells, JustifyLeft),
                Cell("Governing Loading District: ", Label2Cells, JustifyRight), Cell(District, Value2Cells, Yellow, JustifyCenter));

            AddRow(Cell(LclRptItems.Pole_Aux_Data_3_Label + ": ", LabelCells, JustifyRight), Cell(LclRptItems.Pole_Aux_Data_3, ValueCells, Yellow, JustifyCenter), Cell(String.Empty, SpaceCells, JustifyLeft),
                                 Cell("Construction Grade: ", Label2Cells, JustifyRight), Cell(PoleGrade, Value2Cells, Yellow, JustifyCenter));
                                                                                                                                            

            AddRow(Cell(LclRptItems.Pole_Aux_Data_4_Label + ": ", LabelCells, JustifyRight), Cell(LclRptItems.Pole_Aux_Data_4, ValueCells, Yellow, JustifyCenter), Cell(String.Empty, SpaceCells, JustifyLeft),
                                      Cell("Load Analysis: ", Label2Cells, JustifyRight), Cell("Detailed", Value2Cells, Yellow, JustifyCenter));

            // Rows follow the order 1, 2, 3, 4, 7, then 6, 5 and 8, not numeric order.
            AddRow(Cell(LclRptItems.Pole_Aux_Data_7_Label + ": ", LabelCells, JustifyRight), Cell(LclRptItems.Pole_Aux_Data_7, ValueCells, Yellow, JustifyCenter), Cell(String.Empty, SpaceCells, JustifyLeft),
                                      Cell("Clearance Analysis: ", Label2Cells, JustifyRight), Cell("Simple", Value2Cells, Yellow, JustifyCenter));

            /// Pole 6 Data Requires Special
            String DisplayLabel = "U = Unknown";
            // Only the first letter after trimming and upper-casing matters, so "existing" shows
            // "E = Existing Construction"; empty or other values show "U = Unknown".
            String Pole6Data = LclRptItems.Pole_Aux_Data_6.Trim().ToUpper();
            if (Pole6Data.StartsWith("D")) {
                DisplayLabel = "D = Design Prelimary";
            } else if (Pole6Data.StartsWith("E")) {
                DisplayLabel = "E = Existing Construction";
            } else if (Pole6Data.StartsWith("N")) {
                DisplayLabel = "N = New Construction/As-Built";
            }
            AddRow(Cell("Calcs Performed by: ", LabelCells, JustifyRight), Cell(GetUserName(), ValueCells, Yellow, JustifyCenter), Cell(String.Empty, SpaceCells, JustifyLeft),
                                      Cell(LclRptItems.Pole_Aux_Data_6_Label + ": ", Label2Cells, JustifyRight), Cell(DisplayLabel, Value2Cells, Yellow, JustifyCenter));

            // The blank cell spans 1 + 3 + 3 = 7 columns, so the row still adds up to 11, with the
            // right side empty.
            AddRow(Cell(LclRptItems.Pole_Aux_Data_5_Label + ": ", LabelCells, JustifyRight), Cell("\"" + LclRptItems.Pole_Aux_Data_5 + "\"", ValueCells, Yellow, JustifyCenter), Cell(String.Empty, SpaceCells + Value2Cells + Value2Cells, JustifyLeft));

            AddRow(Cell(LclRptItems.Pole_Aux_Data_8_Label + ": ", LabelCells, JustifyRight), Cell("\"" + LclRptItems.Pole_Aux_Data_8 + "\"", ValueCells, Yellow, JustifyCenter), Cell(String.Empty, SpaceCells + Value2Cells + Value2Cells, JustifyLeft));

            // After hiding all borders, three boxes are drawn. The left box covers columns 0 to 3
            // in all nine rows. The right box covers columns 5 to 10 in rows 0 to 6, leaving out
            // the last two rows. The third box frames the "Analysis Performed" heading row alone.
            cCurrentTable.Borders.Visible = false;
            cCurrentTable.SetEdge(0, 0, LabelCells + ValueCells, cCurrentTable.Rows.Count, Edge.Box, BorderStyle.Single, 1, Colors.Black);
            cCurrentTable.SetEdge(LabelCells + ValueCells + SpaceCells, 0, Label2Cells + Value2Cells, cCurrentTable.Rows.Count - 2, Edge.Box, BorderStyle.Single, 1, Colors.Black);
            cCurrentTable.SetEdge(LabelCells + ValueCells + SpaceCells, 0, Label2Cells + Value2Cells, 1, Edge.Box, BorderStyle.Single, 1, Colors.Black);

            cCurrentTable.BottomPadding = Unit.FromInch(.03);
            cCurrentTable.TopPadding = Unit.FromInch(.03);

            // With nine rows, the default KeepWith becomes 8, so the header table is never split
            // across pages.
            FinalizeTable();
            #endregion

            cDocument.LastSection.AddParagraph("\n");

            // Sum_MCU is a percentage. Values of 100 or more fail: 99.9 passes and 100 fails.
            double s = LclRptItems.Sum_MCU;

            string loadCaseName = this.cPPLMain.CurrentPoleLoadInfo.cLAC.cEnvironment.GetValueAndConvertToString("Name");
            PPLEnvironment lCase = this.cPPLMain.CurrentPoleLoadInfo.cLAC.cEnvironment;
            string result = "Pass";
            string result2 = "Pass";
            Color color = Green;
            string uniColor = "Green";
            Color uniColor1 = Green;

            double lcumax = s;
            if (lcumax >= 100) {
                result = "Fail";
                uniColor = "Red";
                uniColor1 = Red;
            }

 

            // The raw environment name read above is replaced by the normalised name from
            // GetCaseName, which is also used in the data store keys.
            loadCaseName = GetCaseName(lCase);
            
            foreach (PPLElement Child in pPole.Children) {
                if (Child is PPLNotes) {
                    

                    // Only direct children are checked. Clearance fails if any note whose class
                    // name contains "CLEARANCE ANALYSIS" has a Grid value containing "Fail", which
                    // is case-sensitive; otherwise it stays "Pass".
                    if ((Child.DisplayedName(PPLElement.DISPLAY_NAME_MODE.ClassName)).ToUpper().Contains("CLEARANCE ANALYSIS")) {
                        string result3 = ((PPLNotes)Child).GetValueString("Grid");
                        if (result3.Contains("Fail")) {
                            result2 = "Fail";
                            color = Red;
                        }
 
                    }
                }
            }


            #region Analysis Total Results

            // The results table has 4 + 1 + 1 = 6 load columns, 1 spacer and 2 + 1 clearance
            // columns, 10 in all. ResultScoreCells and MCUScoreCells are both 1, so the header and
            // data rows line up.
            int LoadLabelCells = 4;
            int LoadValueCells = 1;
            int MCUScoreCells = 1;
            int ResultScoreCells = 1;
            int ClearanceLabelCells = 2;
            int ClearanceResultCells = 1;
            int LoadTotalCells = LoadLabelCells + LoadValueCells + MCUScoreCells;
            int nOfLoadCases = 0;

            CreateTable(ReportFont.cPageWidth, LoadTotalCells + SpaceCells + ClearanceLabelCells + ClearanceResultCells);
            cCurrentTable.Format.Font = SmallFont.Clone();

            // Only direct PPLEnvironment children count as load cases.
            foreach (PPLElement Child in pPole.Children) {
                if (Child is PPLEnvironment)
                    nOfLoadCases++;
            }
            // The count is of PPLEnvironment children. With none, 1, or more than 2, the previous
            // results are cleared and only the current case is shown. Exactly 2 uses the stored
            // results so that both cases can appear.
            if (nOfLoadCases != 2) {
                // Stored names are replaced by placeholders, so a later two-case run does not pick
                // up results from this configuration.
                ResetDataStore(pPole);

                AddRow(Cell("Loading Results", LoadTotalCells, JustifyCenter), Cell("", SpaceCells, JustifyLeft),
                              Cell("Clearance Results", ClearanceLabelCells + ClearanceResultCells, JustifyCenter));

                AddRow(Cell("Load Case", LoadLabelCells, JustifyCenter), Cell("MCU%", LoadValueCells, JustifyCenter),
                              Cell("Result", ResultScoreCells, JustifyCenter), Cell("", SpaceCells, JustifyCenter),
                              Cell("Location", ClearanceLabelCells, JustifyCenter), Cell("Result", ClearanceResultCells, JustifyCenter));

                // The row shows the current case's MCU and result and the "At Pole" clearance
                // result. Cell ignores argument order, so White can come before the width.
                AddRow(Cell(loadCaseName, LoadLabelCells, JustifyCenter), Cell(MCUToString(s), LoadValueCells, Bold, JustifyCenter),
                    Cell(result, MCUScoreCells, White, JustifyCenter, Bold, new TextColor(uniColor1)), Cell("", SpaceCells, JustifyCenter),
                             Cell("At Pole", ClearanceLabelCells, JustifyCenter), Cell(result2, White, ClearanceResultCells, JustifyCenter, Bold, new TextColor(color)));

                cCurrentTable.Borders.Visible = false;

                // Boxes are drawn around the whole load block, its title row and its column-header
                // row. Right edges after the case-name and MCU columns cover rows 1 and 2.
                cCurrentTable.SetEdge(0, 0, LoadTotalCells, cCurrentTable.Rows.Count, Edge.Box, BorderStyle.Single, 1, Colors.Black);
                cCurrentTable.SetEdge(0, 0, LoadTotalCells, 1, Edge.Box, BorderStyle.Single, 1, Colors.Black);
                cCurrentTable.SetEdge(0, 1, LoadTotalCells, 1, Edge.Box, BorderStyle.Single, 1, Colors.Black);
                cCurrentTable.SetEdge(0, 1, LoadLabelCells, 2, Edge.Right, BorderStyle.Single, 1, Colors.Black);
                cCurrentTable.SetEdge(0, 1, LoadLabelCells + LoadValueCells, 2, Edge.Right, BorderStyle.Single, 1, Colors.Black);

                // Results are stored under keys built from the case name; for example "GO 95
                // Heavy" writes "GO 95 Heavy MCU", "GO 95 Heavy result" and "GO 95 Heavy color".
                // The colour is stored as the text "Green" or "Red", which GetColor reads back.
                pPole.WriteWorkingDataStore(loadCaseName + " MCU", MCUToString(s));
                pPole.WriteWorkingDataStore(loadCaseName + " result", result);
                pPole.WriteWorkingDataStore(loadCaseName + " color", uniColor);


                // The normalised names from GetCaseName match these tests for the GO 95 and extra
                // heavy cases and for the local wind case; "Unexpected Load Case" matches neither,
                // so no name key is written for it.
                if ((loadCaseName.Contains("GO 95")) || (loadCaseName.Contains("Extra Heavy"))) {
                    pPole.WriteWorkingDataStore("GO 95 Name", loadCaseName);
                }
                else if (loadCaseName.Contains("Known Local Wind")) {
                    pPole.WriteWorkingDataStore("Wind Name", loadCaseName);
                }
                
            }
            // With two cases, each environment child is classified by its normalised name. If a
            // child's name matches neither the stored name for its type nor the current case, that
            // type's stored slot is reset.
            if (nOfLoadCases == 2) {
                
                int nOfWind = 0;
                int nOfGO95Cases = 0;

                foreach (PPLElement Child in pPole.Children) {

                    if (Child is PPLEnvironment) { //found that there is a LAC within this pole

                        PPLEnvironment lAC = Child as PPLEnvironment;

                        String LoadType = GetCaseName(lAC);

                        // "Wind" is tested first. "Heavy" catches both "GO 95 Heavy" and the extra
                        // heavy case, and "GO 95 Light" matches through "GO 95".
                        if (LoadType.Contains("Wind")) {
                            nOfWind++;
                            if ((!LoadType.Equals(pPole.ReadWorkingDataStore("Wind Name"))) && (!(LoadType.Equals(loadCaseName)))) {
                                ForceResetDataStore(pPole, "Wind Name");
                            }

                        }
                        else if ((LoadType.Contains("GO 95")) || (LoadType.Contains("Heavy"))) {
                            nOfGO95Cases++; //count the number of go95s available (one or two)
                            if ((!LoadType.Equals(pPole.ReadWorkingDataStore("GO 95 Name"))) && (!(LoadType.Equals(loadCaseName)))) {
                                ForceResetDataStore(pPole, "GO 95 Name");
                            }
                        }

                    }
                }

                // The current case is written after any resets, so its own values are always
                // present when the rows are read.
                pPole.WriteWorkingDataStore(loadCaseName + " MCU", MCUToString(s));
                pPole.WriteWorkingDataStore(loadCaseName + " result", result);
                pPole.WriteWorkingDataStore(loadCaseName + " color", uniColor);

                if ((loadCaseName.Contains("GO 95")) || (loadCaseName.Contains("Extra Heavy"))) {
                    pPole.WriteWorkingDataStore("GO 95 Name", loadCaseName);
                } else if (loadCaseName.Contains("Known Local Wind")) {
                    pPole.WriteWorkingDataStore("Wind Name", loadCaseName);
                }

                AddRow(Cell("Loading Results", LoadTotalCells, JustifyCenter), Cell("", SpaceCells, JustifyLeft),
                              Cell("Clearance Results", ClearanceLabelCells + ClearanceResultCells, JustifyCenter));

                AddRow(Cell("Load Case", LoadLabelCells, JustifyCenter), Cell("MCU%", LoadValueCells, JustifyCenter),
                              Cell("Result", ResultScoreCells, JustifyCenter), Cell("", SpaceCells, JustifyCenter),
                              Cell("Location", ClearanceLabelCells, JustifyCenter), Cell("Result", ClearanceResultCells, JustifyCenter));

                Double w; //temp numbers to hold workingDataStore values
                Double g;
                Color color2;

                // Each value takes two lookups: the stored case name, then "<name> MCU". A reset
                // slot holds "Select to implement", which does not parse, so the matching flag is
                // false.
                bool windParsed = Double.TryParse(pPole.ReadWorkingDataStore(pPole.ReadWorkingDataStore("Wind Name") + " MCU"), out w);
                bool go95Parsed = Double.TryParse(pPole.ReadWorkingDataStore(pPole.ReadWorkingDataStore("GO 95 Name") + " MCU"), out g);

                // The wind row comes first when both values parse and wind is higher, or when only
                // wind parses; for example wind 72.5 against GO 95 60.1 puts wind first, while
                // equal values put GO 95 first. The second row is added only when its type was
                // counted exactly once, and only the first row carries the clearance result.
                if ((windParsed && go95Parsed && (w > g)) || (windParsed && !go95Parsed)) {
                    color2 = GetColor("Wind Name", pPole);

                    AddRow(Cell(pPole.ReadWorkingDataStore("Wind Name"), LoadLabelCells, JustifyCenter), Cell(pPole.ReadWorkingDataStore(pPole.ReadWorkingDataStore("Wind Name") + " MCU"), LoadValueCells, Bold, JustifyCenter),
                        Cell(pPole.ReadWorkingDataStore(pPole.ReadWorkingDataStore("Wind Name") + " result"), MCUScoreCells, White, JustifyCenter, Bold, new TextColor(color2)), Cell("", SpaceCells, JustifyCenter),
                            Cell("At Pole", ClearanceLabelCells, JustifyCenter), Cell(result2, ClearanceResultCells, White, JustifyCenter, Bold, new TextColor(color)));
                    if (nOfGO95Cases == 1) {
                        color2 = GetColor("GO 95 Name", pPole);

                        AddRow(Cell(pPole.ReadWorkingDataStore("GO 95 Name"), LoadLabelCells, JustifyCenter), Cell(pPole.ReadWorkingDataStore(pPole.ReadWorkingDataStore("GO 95 Name") + " MCU"), LoadValueCells, Bold, JustifyCenter),
                            Cell(pPole.ReadWorkingDataStore(pPole.ReadWorkingDataStore("GO 95 Name") + " result"), MCUScoreCells, White, JustifyCenter, Bold, new TextColor(color2)), Cell("", SpaceCells, JustifyCenter),
                                Cell("", ClearanceLabelCells, JustifyCenter), Cell("", ClearanceResultCells, JustifyCenter));
                    }
                } else {

                    color2 = GetColor("GO 95 Name", pPole);
                    AddRow(Cell(pPole.ReadWorkingDataStore("GO 95 Name"), LoadLabelCells, JustifyCenter), Cell(pPole.ReadWorkingDataStore(pPole.ReadWorkingDataStore("GO 95 Name") + " MCU"), LoadValueCells, Bold, JustifyCenter),
                        Cell(pPole.ReadWorkingDataStore(pPole.ReadWorkingDataStore("GO 95 Name") + " result"), MCUScoreCells, White, JustifyCenter, Bold, new TextColor(color2)), Cell("", SpaceCells, JustifyCenter),
                            Cell("At Pole", ClearanceLabelCells, JustifyCenter), Cell(result2, ClearanceResultCells, White, JustifyCenter, Bold, new TextColor(color)));

                    if (nOfWind == 1) {
                        color2 = GetColor("Wind Name", pPole);

                        AddRow(Cell(pPole.ReadWorkingDataStore("Wind Name"), LoadLabelCells, JustifyCenter), Cell(pPole.ReadWorkingDataStore(pPole.ReadWorkingDataStore("Wind Name") + " MCU"), LoadValueCells, Bold, JustifyCenter),
                             Cell(pPole.ReadWorkingDataStore(pPole.ReadWorkingDataStore("Wind Name") + " result"), MCUScoreCells, White, JustifyCenter, Bold, new TextColor(color2)), Cell("", SpaceCells, JustifyCenter),
                                 Cell("", ClearanceLabelCells, JustifyCenter), Cell("", ClearanceResultCells, JustifyCenter));
                    }
                }
                cCurrentTable.Borders.Visible = false;

                cCurrentTable.SetEdge(0, 0, LoadTotalCells, cCurrentTable.Rows.Count, Edge.Box, BorderStyle.Single, 1, Colors.Black);
                cCurrentTable.SetEdge(0, 0, LoadTotalCells, 1, Edge.Box, BorderStyle.Single, 1, Colors.Black);
                cCurrentTable.SetEdge(0, 1, LoadTotalCells, 1, Edge.Box, BorderStyle.Single, 1, Colors.Black);

                // With two data rows the column dividers span 3 rows (header plus both cases);
                // otherwise they span 2.
                if ((nOfGO95Cases == 1) && (nOfWind == 1)) {
                    cCurrentTable.SetEdge(0, 1, LoadLabelCells, 3, Edge.Right, BorderStyle.Single, 1, Colors.Black);
                    cCurrentTable.SetEdge(0, 1, LoadLabelCells + LoadValueCells, 3, Edge.Right, BorderStyle.Single, 1, Colors.Black);
                }
                else {
                    cCurrentTable.SetEdge(0, 1, LoadLabelCells, 2, Edge.Right, BorderStyle.Single, 1, Colors.Black);
                    cCurrentTable.SetEdge(0, 1, LoadLabelCells + LoadValueCells, 2, Edge.Right, BorderStyle.Single, 1, Colors.Black);
                }
            }

            // These clearance block borders are drawn in both branches: a box around its header
            // row, a divider before the result column for rows 1 and 2, and an outer box over rows
            // 0 to 2.
            cCurrentTable.SetEdge(LoadTotalCells + SpaceCells, 1, ClearanceLabelCells + ClearanceResultCells, 1, Edge.Box, BorderStyle.Single, 1, Colors.Black);
            cCurrentTable.SetEdge(LoadTotalCells + SpaceCells + ClearanceLabelCells, 1, ClearanceResultCells, 2, Edge.Left, BorderStyle.Single, 1, Colors.Black);
            cCurrentTable.SetEdge(LoadTotalCells + SpaceCells, 0, ClearanceLabelCells + ClearanceResultCells, 3, Edge.Box, BorderStyle.Single, 1, Colors.Black);

            cCurrentTable.BottomPadding = Unit.FromInch(.03);
            cCurrentTable.TopPadding = Unit.FromInch(.03);

            // The default KeepWith keeps the results table on one page.
            FinalizeTable();


            #endregion   

            cDocument.LastSection.AddParagraph("\n");

            #region clearance
            // Each direct child note whose class name contains "SUMMARY" gets its own one-column
            // bordered table. The note renders itself into the first row, and an empty second row
            // adds space.
            foreach (PPLElement Elem in pPole.Children) {

                if (Elem is PPLNotes) {
                    if ((Elem.DisplayedName(PPLElement.DISPLAY_NAME_MODE.ClassName)).ToUpper().Contains("SUMMARY")) {

                        int LargeCells = 1;
                        CreateTable(ReportFont.cPageWidth, LargeCells);
                        cCurrentTable.Format.Font = SmallFont.Clone();

                        cCurrentRow = cCurrentTable.AddRow();
                        Paragraph A = cCurrentRow.Cells[0].AddParagraph();
                        ((PPLNotes)Elem).ToMigradoc(A);
                        cCurrentRow = cCurrentTable.AddRow();
                        A = cCurrentRow.Cells[0].AddParagraph("\n");                                                                                                                              

                        cCurrentTable.Borders.Visible = false;
                        cCurrentTable.SetEdge(0, 0, cCurrentTable.Columns.Count, cCurrentTable.Rows.Count, Edge.Box, BorderStyle.Single, 1, Colors.Black);

                        // KeepWith 0 lets a long summary note break across pages.
                        FinalizeTable(0);
                        
                    }                  

                }
            }
  

            #endregion


        }

        /// <summary>
        /// A "Loader" value stored on the current pole is preferred, and the operating-system user
        /// name is the fallback. Any exception, including a null pole from GetPole, yields
        /// "UserNameNA".
        /// </summary>
        private string GetUserName() {
            try {
                if (cPPLMain.GetPole().ReadWorkingDataStore("Loader") != null) {
                    return cPPLMain.GetPole().ReadWorkingDataStore("Loader");
                } else {
                    return Environment.UserName;
                }
            } catch {
                return "UserNameNA";
            }
        }

        public override Document GetReport() {
            // Null before CreateReport runs and after Reset.
            return cDocument;
        }

        /////////

        public override void ShowReport(PPLMain pPPLMain, PPLPole pPole) {
            // This report only contributes pages to a combined PASS_FAIL document and cannot be
            // shown on its own.
            throw new NotImplementedException("Report is not REPORT_TYPE.STANDALONE");
        }

        public override void Reset() {
            // Only the main object and the document are cleared; the table, row and section fields
            // keep their last values until the next build.
            cPPLMain = null;
            cDocument = null;
        }

        private string MCUToString(double aDouble) {
            // Adds ".0" when the default text has no decimal point, so 45 becomes "45.0" and 45.25
            // stays "45.25".
            if (aDouble.ToString().Contains(".")) {
                return aDouble.ToString();
            } else {
                return aDouble.ToString() + ".0";
            }
        }

        private string GetCaseName(PPLEnvironment lCase) {

            // Order matters. Light loading is tested before "Extra Heavy", and "Extra Heavy"
            // before GO 95 heavy loading. The wind case needs both markers tested on its line, and
            // windRange stays null when neither altitude marker is present, which leaves an empty
            // range in the name.
            string CaseStr = lCase.GetValueAndConvertToString("Name");
            string LoadCase = "";
            string WindSpeed = lCase.GetValueAndConvertToString("Wind Speed");
            string windRange = null;
            if (lCase.GetValueAndConvertToString("Name").Contains("<=3000")) {
                windRange = "<=3000ft";
            } else if (lCase.GetValueAndConvertToString("Name").Contains(">3000")) {
                windRange = ">3000ft";
            }

            if ((CaseStr.Contains("GO 95")) && (CaseStr.Contains("Light Loading"))) {
                LoadCase = "GO 95 Light";
            } else if (CaseStr.Contains("Extra Heavy")) {
                LoadCase = "SDG&E Extra Heavy";
            } else if ((CaseStr.Contains("GO 95")) && (CaseStr.Contains("Heavy Loading"))) {
                LoadCase = "GO 95 Heavy";
            } else if ((CaseStr.Contains("SDG&E")) && (CaseStr.Contains("Local Wind"))) {
                LoadCase = "SDG&E Known Local Wind " + windRange + " " + WindSpeed + " MPH";
            } else
                LoadCase = "Unexpected Load Case";
            return LoadCase;
        }

        // Reset Data Store at Pole if not available

        public void ResetDataStore(PPLPole pPole) {

            // For each case type with a stored name, the name key is pointed at a placeholder and
            // the old case's MCU, result and colour are overwritten. Entries are also written
            // under the placeholder name, so later two-step lookups find "Select to implement"
            // with colour "Green". Types with no stored name are left alone.
            if (pPole.ReadWorkingDataStore("Wind Name") != null) { //if one of the winds has been implemented
                string windName = pPole.ReadWorkingDataStore("Wind Name");
                pPole.WriteWorkingDataStore("Wind Name", "Select wind case to implement");
                pPole.WriteWorkingDataStore(windName + " MCU", "Select to implement");
                pPole.WriteWorkingDataStore(windName + " result", "Select to implement");
                pPole.WriteWorkingDataStore(windName + " color", "Green");
                pPole.WriteWorkingDataStore("Select wind case to implement MCU", "Select to implement");
                pPole.WriteWorkingDataStore("Select wind case to implement result", "Select to implement");
                pPole.WriteWorkingDataStore("Select wind case to implement color", "Green");

            }

            if (pPole.ReadWorkingDataStore("GO 95 Name") != null) {
                string GOName = pPole.ReadWorkingDataStore("GO 95 Name");
                pPole.WriteWorkingDataStore("GO 95 Name", "Select to implement");
                pPole.WriteWorkingDataStore(GOName + " MCU", "Select to implement");
                pPole.WriteWorkingDataStore(GOName + " result", "Select to implement");
                pPole.WriteWorkingDataStore(GOName + " color", "Green");
                pPole.WriteWorkingDataStore("Select to implement MCU", "Select to implement");
                pPole.WriteWorkingDataStore("Select to implement result", "Select to implement");
                pPole.WriteWorkingDataStore("Select to implement color", "Green");
            }
        }
        
        public void ForceResetDataStore(PPLPole pPole, string caseType) {
            // Resets one type the same way as ResetDataStore, but without checking that a name is
            // stored; any other caseType string changes nothing.
            if (caseType == "Wind Name") {
                string windName = pPole.ReadWorkingDataStore("Wind Name");
                pPole.WriteWorkingDataStore("Wind Name", "Select wind case to implement");
                pPole.WriteWorkingDataStore(windName + " MCU", "Select to implement");
                pPole.WriteWorkingDataStore(windName + " result", "Select to implement");
                pPole.WriteWorkingDataStore(windName + " color", "Green");
                pPole.WriteWorkingDataStore("Select wind case to implement MCU", "Select to implement");
                pPole.WriteWorkingDataStore("Select wind case to implement result", "Select to implement");
                pPole.WriteWorkingDataStore("Select wind case to implement color", "Green");
            }

            if (caseType == "GO 95 Name") {
                string GOName = pPole.ReadWorkingDataStore("GO 95 Name");
                pPole.WriteWorkingDataStore("GO 95 Name", "Select to implement");
                pPole.WriteWorkingDataStore(GOName + " MCU", "Select to implement");
                pPole.WriteWorkingDataStore(GOName + " result", "Select to implement");
                pPole.WriteWorkingDataStore(GOName + " color", "Green");
                pPole.WriteWorkingDataStore("Select to implement MCU", "Select to implement");
                pPole.WriteWorkingDataStore("Select to implement result", "Select to implement");
                pPole.WriteWorkingDataStore("Select to implement color", "Green");
            }
        }

        private Color GetColor(String windOrGO95Name, PPLPole pPole) {

            // Two-step lookup: the name stored under the key, then "<name> color". Only the exact
            // text "Green" gives Green; anything else, including a missing value, gives Red.
            if (pPole.ReadWorkingDataStore(pPole.ReadWorkingDataStore(windOrGO95Name) + " color") == "Green") {
                return Green;
            }
            return Red;        
        }

        #endregion

    }
} 
