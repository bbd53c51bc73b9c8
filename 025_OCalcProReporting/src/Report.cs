/*
 * Builds a MigraDoc document that reports loading and capacity results per pole, as bordered
 * tables with embedded images. CreateReport starts the document with one landscape section and a
 * title box. Each AddPole call then appends a property grid, a capacity block beside a 3D render,
 * a side-view schematic with a table of spans, crossarms and equipment, a page break, a guy and
 * anchor table, and a load summary by owner beside an overhead render; some parts are skipped when
 * there is no data or an image cannot be saved. Every table goes through one builder: CreateTable
 * sets cCurrentTable, AddRow places CellDefinition cells into it from left to right, and
 * FinalizeTable sets the first row's KeepWith and clears cCurrentTable, so these must be called in
 * that order for each table. CreateReport must run before AddPole because it sets cPPLMain,
 * cDocument and section, which AddPole and its helpers read; GetReport hands back the built
 * document and Reset drops it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;

using PPL_Lib;
using PPLAttribute = PPL_Lib.PPLGridModel.Attribute;

using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using DrataTix;

namespace OCalcProReporting
{
    public partial class Report : ReportTemplate
    {
        private const int typeWidthCols = 2;

        /// <summary>
        /// The document being built. CreateReport creates it, every helper appends to its
        /// LastSection, GetReport returns it and Reset sets it to null.
        /// </summary>
        private Document cDocument;
        /// <summary>
        /// Analysis context captured in CreateReport. AddPole and its helpers read the current pole
        /// load info, the loaded file paths, the 3D view and the current groundline element through
        /// it.
        /// </summary>
        private PPLMain cPPLMain;
        /// <summary>
        /// Table that AddRow writes into. CreateTable, or CapacityAndImages directly, sets it and
        /// FinalizeTable clears it to null, so an AddRow call outside that window has no table to
        /// write to.
        /// </summary>
        private Table cCurrentTable;
        /// <summary>
        /// Row most recently added, either by AddRow or by the hand-built title row in
        /// CreateReport; it only means something while a table is being filled.
        /// </summary>
        private Row cCurrentRow;
        /// <summary>
        /// The single section created in CreateReport. AddPole replaces its primary footer on every
        /// call, and every later table, paragraph and page break lands in this same section.
        /// </summary>
        private Section section;

        /// <summary>
        /// No subtypes are offered, and Name maps only SubtypeIndex 0 to the report title.
        /// </summary>
        public override int SubtypesCount
        {
            get { return 0; }
        }

        public override REPORT_TYPE Type
        {
            // Marks the report as per-pole, so content arrives through AddPole calls; ShowReport
            // throws for this type.
            get { return REPORT_TYPE.PER_POLE; }
        }

        public override string Name
        {
            get
            {
                // Index 0 gives the report title and any other index gives "Error"; Description
                // and ToString reuse Name, so they show the same text.
                switch (SubtypeIndex)
                {
                    case 0:
                        return "ADE Review Report";
                    default:
                        return "Error";
                }
            }
        }

        public override string Description
        {
            get { return Name; }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Rejects every pole while the report is filtered, and rejects lattice structures in any
        /// case because, as a pole, they lack the data this report reads; any other pole is
        /// accepted.
        /// </summary>
        public override bool IsApplicable(PPLMain pPPLMain, PPLPole pPole)
        {
            if (Filtered == true)
                return false;
            //...as a Pole, a LatticeStructure doesn't have what we need
            if (pPole is PPLLatticeStructure)
                return false;
            return true;
        }

        /// <summary>
        /// Type-level counterpart of IsApplicable with the same two rules: a filtered report and
        /// the lattice structure type both give false, every other type gives true.
        /// </summary>
        public override bool IsApplicableForType(PPLMain.POLE_TYPE pType)
        {
            if (Filtered == true)
                return false;
            if (pType == PPLMain.POLE_TYPE.POLE_LATTICE_STRUCTURE)
                return false;
            return true;
        }




        /// <summary>
        /// Starts a fresh document with one section, its page setup and a one-column title box.
        /// pSelectedFiles is not read here; pole content is appended afterwards through AddPole,
        /// which relies on cPPLMain and section being set in this method.
        /// </summary>
        public override void CreateReport(PPLMain pPPLMain, List<FileInfo> pSelectedFiles)
        {
            cPPLMain = pPPLMain;

            //Create document
            cDocument = new Document();

            section = cDocument.AddSection();

            // Width and height are given in portrait terms and the orientation is then set to
            // landscape, so the laid-out page is 11 by 8.5 inches.
            section.PageSetup.PageWidth = Unit.FromInch(8.5);
            section.PageSetup.PageHeight = Unit.FromInch(11);
            section.PageSetup.Orientation = Orientation.Landscape;
            // Margins are 0.6 in at the top, 0.5 in at the bottom and 0.25 in on each side. Table
            // widths below come from ReportFont.cPageWidth, not from these margins, so a margin
            // change needs that width checked too.
            section.PageSetup.TopMargin = new Unit(0.6, UnitType.Inch);
            section.PageSetup.LeftMargin = new Unit(0.25, UnitType.Inch);
            section.PageSetup.RightMargin = new Unit(0.25, UnitType.Inch);
            section.PageSetup.BottomMargin = Unit.FromInch(0.5);
            section.PageSetup.Orientation = Orientation.Landscape;
            //Create table

            CreateTable(ReportFont.cPageWidth, 1);

            // The title row is built by hand rather than through AddRow so it can carry a 16 point
            // bold font, larger than the CellDefinition default.
            cCurrentRow = cCurrentTable.AddRow();
            cCurrentRow[0].Format.Alignment = ParagraphAlignment.Center;
            Paragraph paragraph = cCurrentRow[0].AddParagraph();
            FormattedText formattedText = paragraph.AddFormattedText("O-Calc® Pro - ADE Review Report");
            formattedText.Bold = true;
            formattedText.Font.Size = Unit.FromPoint(16);
            formattedText.Font.Name = ReportFont.cFontName;

            // Inner borders are turned off and a single black box is drawn around the whole table,
            // from column 0 to Columns.Count and row 0 to Rows.Count, which frames the title.
            cCurrentTable.Borders.Visible = false;
            cCurrentTable.SetEdge(0, 0, cCurrentTable.Columns.Count, cCurrentTable.Rows.Count, Edge.Box, BorderStyle.Single, 1, Colors.Black);
            // Top and bottom padding of 0.075 in give the title line some breathing room inside
            // its box.
            cCurrentTable.BottomPadding = Unit.FromInch(0.075);
            cCurrentTable.TopPadding = Unit.FromInch(0.075);
            // For this one-row table FinalizeTable sets KeepWith to 0 and releases cCurrentTable.
            FinalizeTable();

            // A paragraph holding only a newline acts as vertical spacing; the same pattern
            // follows most tables in this file.
            cDocument.LastSection.AddParagraph("\n");
        }

        /// <summary>
        /// Shorthand values handed to CellDefinition. Yellow marks value cells, and AddRow makes
        /// the text of any cell with a non-white background bold.
        /// </summary>
        MigraDocCore.DocumentObjectModel.Color Green = Colors.DarkGreen;
        MigraDocCore.DocumentObjectModel.Color Red = Colors.Red;      
        Color Yellow = Colors.LightYellow;
        Color White = Colors.White;
        ParagraphAlignment JustifyRight = ParagraphAlignment.Right;
        ParagraphAlignment JustifyCenter = ParagraphAlignment.Center;
        ParagraphAlignment JustifyLeft = ParagraphAlignment.Left;
        /// <summary>
        /// Fonts built from the shared report font settings. Tables receive clones through
        /// Format.Font, so a table's font can be changed without touching these templates.
        /// </summary>
        Font SmallFont = new Font(ReportFont.cFontName, ReportFont.cFontSizeSmall);
        Font StandardFont = new Font(ReportFont.cFontName, ReportFont.cFontSizeLarge);
        /// <summary>
        /// Bold-only modifier meant for the Cell helper, which copies its three flags into a
        /// CellDefinition.
        /// </summary>
        FontModifier Bold = new FontModifier(true, false, false);

        /// <summary>
        /// Appends one pole's full block to the report. It replaces the section footer, builds
        /// ReportItems for the current load info, fills the property grid from its ReportParameters
        /// and then calls the block builders; the order of the calls below fixes the order of the
        /// blocks on the page.
        /// </summary>
        public override void AddPole(PPLPole pPole, string pPoleName)
        {
            Column column;

            // Create footer
            MigraDocCore.DocumentObjectModel.HeaderFooter footer = new MigraDocCore.DocumentObjectModel.HeaderFooter();
            // The footer is a three-column table of 3.5 in columns, 10.5 in in all, holding the
            // date, the file name and the user name aligned left, centre and right.
            MigraDocCore.DocumentObjectModel.Tables.Table table = footer.AddTable();
            column = table.Columns.AddColumn();
            column.Width = Unit.FromInch(3.5);
            column.Format.Alignment = ParagraphAlignment.Left;
            column = table.Columns.AddColumn();
            column.Width = Unit.FromInch(3.5);
            column.Format.Alignment = ParagraphAlignment.Center;
            column = table.Columns.AddColumn();
            column.Width = Unit.FromInch(3.5);
            column.Format.Alignment = ParagraphAlignment.Right;

            Row row = table.AddRow();
            row.Height = Unit.FromInch(0.125);

            // The file name stays empty when no pole path is loaded, or when GetFileName throws on
            // the path, so the footer still renders.
            string lFileNameNoPath = string.Empty;
            if (cPPLMain.LoadedPolePath != string.Empty) 
                try { lFileNameNoPath = System.IO.Path.GetFileName(cPPLMain.LoadedPolePath); } catch {}

            // ToShortDateString follows the current culture, so the footer date format depends on
            // the machine's regional settings.
            row[0].AddParagraph(DateTime.Now.ToShortDateString());
            row[1].AddParagraph(lFileNameNoPath);
            row[2].AddParagraph(Environment.UserName);

            // Assigning Primary replaces the footer for the whole section; with
            // DifferentFirstPageHeaderFooter off it is printed on every page, the first included.
            section.Footers.Primary = footer;
            section.PageSetup.DifferentFirstPageHeaderFooter = false;
            section.PageSetup.FooterDistance = Unit.FromInch(0.25);

            // If GetFileName throws, the full reporting path is kept; otherwise only the file name
            // part is handed to ReportItems.
            string lPoleName = cPPLMain.ReportingLoadedPolePath;
            try
            {
                lPoleName = System.IO.Path.GetFileName(lPoleName);
            }
            catch
            {

            }
            PoleLoadInfo lPoleLoadInfo = cPPLMain.CurrentPoleLoadInfo;
            // ReportItems gathers the per-pole values: its cReportParameters supplies the scalar
            // fields used in this method, and its cDataSet supplies the Anchor, Guy, Strut and
            // Element tables used further down.
            ReportItems lReportItems = new ReportItems(lPoleLoadInfo, cPPLMain, lPoleName);
            ReportItems.ReportParameters lRP = lReportItems.cReportParameters;

            //Information table
            int w1 = 3;
            // Eighteen equal columns with every cell spanning w1 = 3 columns, so each row holds
            // exactly six cells: three label and value pairs.
            CreateTable(ReportFont.cPageWidth, w1 * 6);
            // Small font as the table default; each AddRow cell still sets its own size and font
            // name from its CellDefinition.
            cCurrentTable.Format.Font = SmallFont.Clone();

            // Each row alternates a right-aligned label with a yellow, centred value; the yellow
            // background makes AddRow bold the value. The length uses "0.#", so 40.0 prints as
            // "40" and with class 3 the cell reads "40/3".
            AddRow(new CellDefinition(1) { cText = "SAP Asset ID", cWidthInCells = w1, cAllignment = JustifyRight }
                    , new CellDefinition(1) { cText = lRP.Pole_ID, cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter }
                    , new CellDefinition(1) { cText = "Pole Length/Class", cWidthInCells = w1, cAllignment = JustifyRight }
                    , new CellDefinition(1) { cText = lRP.Pole_Mfg_Length.ToString("0.#") + "/" + lRP.Pole_Class, cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter }
                    , new CellDefinition(1) { cText = "Code", cWidthInCells = w1, cAllignment = JustifyRight }
                    , new CellDefinition(1) { cText = "GO 95", cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter });

            // The Pole_Aux_Data values are written as plain text, without any formatting, under
            // the labels given here.
            AddRow(new CellDefinition(1) { cText = "PM Number", cWidthInCells = w1, cAllignment = JustifyRight },
                    new CellDefinition(1) { cText = lRP.Pole_Aux_Data_1, cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter },
                    new CellDefinition(1) { cText = "Species", cWidthInCells = w1, cAllignment = JustifyRight },
                    new CellDefinition(1) { cText = lRP.Pole_Species, cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter },
                    new CellDefinition(1) { cText = "GO 95 Rule", cWidthInCells = w1, cAllignment = JustifyRight },
                    new CellDefinition(1) { cText = lRP.Pole_Installation_Or_Replacement, cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter });

            // Remaining groundline strength is shown only for wood poles with an effective
            // groundline radius applied; otherwise the cell is left blank.
            string lGLRemainingStrength = string.Empty;
            // Both checks must pass: a wood pole and ApplyEffectiveRadiusGL set.
            // StrengthRemainingGL is a fraction, so 0.856 becomes 85.6 after the multiply and
            // prints as "85.6%"; in every other case the value cell is blank.
            if (pPole is PPLWoodPole && (bool)pPole.GetValueBoolean("ApplyEffectiveRadiusGL") == true)
                lGLRemainingStrength = (pPole.GetValueDouble("StrengthRemainingGL") * 100d).ToString("0.##") + "%";
            AddRow(new CellDefinition(1) { cText = "Sketch Location", cWidthInCells = w1, cAllignment = JustifyRight },
                    new CellDefinition(1) { cText = lRP.Pole_Aux_Data_3, cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter },
                    new CellDefinition(1) { cText = "G/L Remaining Strength", cWidthInCells = w1, cAllignment = JustifyRight },
                    new CellDefinition(1) { cText = lGLRemainingStrength, cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter },
                    new CellDefinition(1) { cText = "Construction Grade", cWidthInCells = w1, cAllignment = JustifyRight },
                    new CellDefinition(1) { cText = lRP.Pole_Construction_Grade, cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter });

            // Groundline circumference prints with up to three decimals, so 31.4159 shows as
            // "31.416" and 30 as "30".
            AddRow(new CellDefinition(1) { cText = "LAN ID", cWidthInCells = w1, cAllignment = JustifyRight },
                    new CellDefinition(1) { cText = lRP.Pole_Aux_Data_2, cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter },
                    new CellDefinition(1) { cText = "G/L Circumference", cWidthInCells = w1, cAllignment = JustifyRight },
                    new CellDefinition(1) { cText = lRP.Pole_Circum_GL_Applied.ToString("0.###"), cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter },
                    new CellDefinition(1) { cText = "Loading District", cWidthInCells = w1, cAllignment = JustifyRight },
                    new CellDefinition(1) { cText = lRP.Pole_Loading_District, cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter });

            // The required safety factor is the reciprocal of Pole_Strength_Factor: a factor of
            // 0.25 prints as "4" and 0.3 prints as "3.33".
            AddRow(new CellDefinition(1) { cText = "Notification #", cWidthInCells = w1, cAllignment = JustifyRight },
                    new CellDefinition(1) { cText = lRP.Pole_Aux_Data_5, cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter },
                    new CellDefinition(1) { cText = "JP Number", cWidthInCells = w1, cAllignment = JustifyRight },
                    new CellDefinition(1) { cText = lRP.Pole_Aux_Data_4, cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter },
                    new CellDefinition(1) { cText = "Req Pole Safety Factor", cWidthInCells = w1, cAllignment = JustifyRight },
                    new CellDefinition(1) { cText = (1d / lRP.Pole_Strength_Factor).ToString("0.##"), cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter });

            // Latitude and longitude use ToString with no format, so they keep their full
            // precision and the current culture's decimal separator.
            AddRow(new CellDefinition(1) { cText = "Latitude", cWidthInCells = w1, cAllignment = JustifyRight },
                    new CellDefinition(1) { cText = lRP.Pole_Latitude.ToString(), cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter },
                    new CellDefinition(1) { cText = "Elevation", cWidthInCells = w1, cAllignment = JustifyRight },
                    new CellDefinition(1) { cText = lRP.Pole_Elevation.ToString("0.###"), cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter },
                    new CellDefinition(1) { cText = "Bending Safety Factor", cWidthInCells = w1, cAllignment = JustifyRight },
                    new CellDefinition(1) { cText = lRP.Pole_Bending_Factor_Of_Safety.ToString("0.##"), cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter });

            // Single-space texts fill the middle pair so the row still has six cells across 18
            // columns; the value cell is still shaded yellow.
            AddRow(new CellDefinition(1) { cText = "Longitude", cWidthInCells = w1, cAllignment = JustifyRight },
                    new CellDefinition(1) { cText = lRP.Pole_Longitude.ToString(), cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter },
                    new CellDefinition(1) { cText = " ", cWidthInCells = w1, cAllignment = JustifyRight },
                    new CellDefinition(1) { cText = " ", cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter },
                    new CellDefinition(1) { cText = "Vertical Safety Factor", cWidthInCells = w1, cAllignment = JustifyRight },
                    new CellDefinition(1) { cText = lRP.Pole_Vertical_Factor_Of_Safety.ToString("0.##"), cWidthInCells = w1, cBackgroundColor = Yellow, cAllignment = JustifyCenter });


            // Inner borders are hidden and the outer box is drawn, then Visible is switched back
            // on, which leaves the grid borders showing as well.
            cCurrentTable.Borders.Visible = false;
            cCurrentTable.SetEdge(0, 0, cCurrentTable.Columns.Count, cCurrentTable.Rows.Count, Edge.Box, BorderStyle.Single, 1, Colors.Black);
            cCurrentTable.BottomPadding = Unit.FromInch(0.03);
            cCurrentTable.TopPadding = Unit.FromInch(0.03);

            cCurrentTable.Borders.Visible = true;
            // Releases the grid so the next block can start its own table.
            FinalizeTable();
            cDocument.LastSection.AddParagraph("\n");

            // Capacity figures with the 3D render come first, then the side-view schematic and
            // element table; the page break puts the guy, anchor and owner tables on a new page.
            CapacityAndImages(pPole, lRP);

            SchematicViewAndElementInfo(lRP, pPole, lReportItems, lPoleLoadInfo);

            cDocument.LastSection.AddPageBreak();
            
            //Guys and anchors tables
            GuysAndAnchors(pPole, lReportItems.cDataSet.Tables["Anchor"], lReportItems.cDataSet.Tables["Guy"], lReportItems.cDataSet.Tables["Strut"],  lRP);

            // Element rows from ReportItems feed the per-owner totals, which close this pole's
            // block.
            AddLoadSummaryByOwner(
                lReportItems.cDataSet.Tables["Element"]
                , lRP
                , pPole
                );

        }

        /// <summary>
        /// Lists each anchor, then the guys under it, then any struts on those guys, with
        /// allowable, applied and maximum loads and colour-coded utilisation percentages. Nothing
        /// at all is written when both the anchor and the guy tables are empty.
        /// </summary>
        private void GuysAndAnchors(PPLPole pPole, DataTable pAnchors, DataTable pGuys, DataTable pStruts, ReportItems.ReportParameters RP)
        {

            // Environment thresholds become cutoffs by subtracting them from 100. With inadequate
            // 0, at-capacity 10 and near-capacity 20 the cutoffs are 100, 90 and 80, so 85% prints
            // Goldenrod, 95% DarkOrange and 100% DarkRed.
            double lInadequateCutoff = 100d - cPPLMain.CurrentPoleLoadInfo.cLAC.cEnvironment.GetValueDouble("Guy Inadequate Thresh");
            double lAtCapCutoff = 100d - cPPLMain.CurrentPoleLoadInfo.cLAC.cEnvironment.GetValueDouble("Guy At Cap Thresh");
            double lNearCapCutoff = 100d - cPPLMain.CurrentPoleLoadInfo.cLAC.cEnvironment.GetValueDouble("Guy Near Cap Thresh");


            // Guys and struts are only reached through the anchor loop, so when there are no
            // anchors and no guys the whole table, key row included, is skipped.
            if (pAnchors.Rows.Count == 0 && pGuys.Rows.Count == 0)
                return;

            //Create table
            int lColumns = 18;
            // Eighteen columns; the header and every data row use widths 5, 3, 2, 2, 2, 1, 2, 1,
            // which add up to exactly 18.
            CreateTable(ReportFont.cPageWidth, lColumns);
            cCurrentTable.Borders.Visible = true;

   

            // Header row. The load columns are shaded yellow, which AddRow also renders bold.
            AddRow(new CellDefinition(1) { cText = "Description", cWidthInCells = 5, cBackgroundColor = Colors.White, cAllignment = JustifyLeft, cFontBold = true }
                    , new CellDefinition(1) { cText = "Owner", cWidthInCells = 3, cBackgroundColor = Colors.White, cAllignment = JustifyCenter, cFontBold = true }
                    , new CellDefinition(1) { cText = "Geometry", cWidthInCells = 2, cBackgroundColor = Colors.White, cAllignment = JustifyCenter, cFontBold = true }
                    , new CellDefinition(1) { cText = "Allowable Load", cWidthInCells = 2, cBackgroundColor = Yellow, cAllignment = JustifyCenter, cFontBold = true }
                    , new CellDefinition(1) { cText = "Applied Load", cWidthInCells = 2, cBackgroundColor = Yellow, cAllignment = JustifyCenter, cFontBold = true }
                    , new CellDefinition(1) { cText = "%", cWidthInCells = 1, cBackgroundColor = Yellow, cAllignment = JustifyCenter, cFontBold = true }
                    , new CellDefinition(1) { cText = "Max Load", cWidthInCells = 2, cBackgroundColor = Yellow, cAllignment = JustifyCenter, cFontBold = true }
                    , new CellDefinition(1) { cText = "%", cWidthInCells = 1, cBackgroundColor = Yellow, cAllignment = JustifyCenter, cFontBold = true });

 

            double lRatioMax = 0, lMaxRatioMax = 0, lGuyRatioMax = 0, lGuyMaxRatioMax = 0, lStrutRatioMax = 0, lStrutMaxRatioMax = 0;
            // Indent markers: five non-breaking spaces per level plus a glyph, so anchors start
            // with an arrow, guys sit one level in with a filled dot and struts two levels in with
            // a hollow dot.
            string lLead1 = new string('\u00A0', 5);
            string lLead2 = "▶ ";
            string lLead3 = "● ";
            string lLead4 = "○ ";

            // One anchor row is written per anchor, each followed by the guys, and struts, that
            // belong to it.
            foreach (DataRow row in pAnchors.Rows)
            {
                double lConsumed = (double)row["Capacity_Consumed"];
                double lMaxCapacity = (double)row["Capacity_Consumed_Max"];
                double lAllowable = (double)row["Capacity_Allowable"];
                // Utilisation is a percentage of allowable capacity: 4,500 consumed against 9,000
                // allowable gives 50. This is double arithmetic, so a zero allowable yields an
                // infinite or NaN value rather than an exception.
                double lRatio = lConsumed / lAllowable * 100d;
                double lMaxRatio = lMaxCapacity / lAllowable * 100d;
                lRatioMax = Math.Max(lRatio, lRatioMax);
                lMaxRatioMax = Math.Max(lMaxRatio, lMaxRatioMax);

                string lGuidAnchor = row["Guid"].ToString();
                int lGuyCount = 0;
                double lGuyAngleTotal = 0;

                foreach (DataRow lGuyRow in pGuys.Rows)
                {
                    if (lGuyRow["GuidOfAnchor"].ToString() == lGuidAnchor)
                    {
                        lGuyAngleTotal += (double)lGuyRow["Wind_Angle"];
                        lGuyCount++;
                    }
                }
                lGuyCount = Math.Max(1, lGuyCount);

                string lOwnerString = row["Owner"].ToString();

                    // Geometry shows lead length and angle: an offset of 25.456 rounds to 25.46
                    // and prints as "L:25.5'", an angle of 90 as "A:90°". Both percentage cells
                    // use the larger font and take their text colour from the guy cutoffs.
                    AddRow(new CellDefinition(1) { cText = lLead2 + row["Description"].ToString(), cWidthInCells = 5, cBackgroundColor = Colors.White, cAllignment = JustifyLeft, cFontBold = false }
                            , new CellDefinition(1) { cText = lOwnerString, cWidthInCells = 3, cBackgroundColor = Colors.White, cAllignment = JustifyCenter, cFontBold = false }
                            , new CellDefinition(1) { cText = "L:" + Math.Round((double)row["Offset"], 2).ToString("0.#") + "' A:" + Convert.ToDouble(row["Angle"]).ToString("0.#") + "°", cWidthInCells = 2, cBackgroundColor = Colors.White, cAllignment = JustifyRight, cFontBold = false }
                            , new CellDefinition(1) { cText = Math.Round(lAllowable).ToString(), cWidthInCells = 2, cBackgroundColor = Colors.White, cAllignment = JustifyCenter, cFontBold = false }
                            , new CellDefinition(1) { cText = Math.Round(lConsumed).ToString(), cWidthInCells = 2, cBackgroundColor = Colors.White, cAllignment = JustifyCenter, cFontBold = false }
                            , new CellDefinition(1) { cText = Math.Round(lRatio, 2).ToString("0.#") + "%", cWidthInCells = 1, cBackgroundColor = Yellow, cAllignment = JustifyRight, cFont = StandardFont, cFontBold = true, cTextColor = GetColorFromValueAndTolerance(lRatio, lNearCapCutoff, lAtCapCutoff, lInadequateCutoff) }
                            , new CellDefinition(1) { cText = Math.Round(lMaxCapacity).ToString(), cWidthInCells = 2, cBackgroundColor = Colors.White, cAllignment = JustifyCenter, cFontBold = false }
                            , new CellDefinition(1) { cText = Math.Round(lMaxRatio, 2).ToString("0.#") + "%", cWidthInCells = 1, cBackgroundColor = Yellow, cAllignment = JustifyRight, cFont = StandardFont, cFontBold = true, cTextColor = GetColorFromValueAndTolerance(lMaxRatio, lNearCapCutoff, lAtCapCutoff, lInadequateCutoff) }

                );

           



                //Get the anchor from the pole to check mergings
                PPLAnchor lAnchor = cPPLMain.FindElementByGuid(new Guid(row["Guid"].ToString()), cPPLMain.cCurrentGroundlineElement) as PPLAnchor;

                // Every guy row is tested against each anchor, so a guy appears under its own
                // anchor and also under any anchor for which its parent's MergedWithAnchor returns
                // true.
                foreach (DataRow lGuyRow in pGuys.Rows)
                {
                    // The guy's Guid is resolved to the live element under the current groundline
                    // element, and its parent, cast to an anchor, is compared with the anchor
                    // found above.
                    PPLAnchor lGuyParent = cPPLMain.FindElementByGuid(new Guid(lGuyRow["Guid"].ToString()), cPPLMain.cCurrentGroundlineElement).Parent as PPLAnchor;

                    if (lGuyParent == lAnchor || lGuyParent.MergedWithAnchor(lAnchor))
                    {
                        // Guy utilisation takes TensionAppliedTotal as the applied load, for
                        // example 3,000 against 6,000 allowable gives 50%.
                        double lLoad = (double)lGuyRow["TensionAppliedTotal"];
                        double lMaxLoad = (double)lGuyRow["Capacity_Consumed_Max"];
                        double lLoadAllowable = (double)lGuyRow["Capacity_Allowable"];
                        double lLoadRatio = lLoad / lLoadAllowable * 100d;
                        double lMaxLoadRatio = lMaxLoad / lLoadAllowable * 100d;
                        lGuyRatioMax = Math.Max(lGuyRatioMax, lLoadRatio);
                        lGuyMaxRatioMax = Math.Max(lGuyMaxRatioMax, lMaxLoadRatio);

                        string lGuyOwnerString = lGuyRow["Owner"].ToString();

                        // The guy type is appended in parentheses. Height is rounded to two places
                        // and then shown to one, so 28.456 prints as "H:28.5'".
                        AddRow(
                            new CellDefinition(1) { cText = lLead1 + lLead3 + lGuyRow["Description"].ToString() + " (" + lGuyRow["Type"].ToString() + ")", cWidthInCells = 5, cBackgroundColor = Colors.White, cAllignment = JustifyLeft, cFontBold = false }
                            , new CellDefinition(1) { cText = lGuyOwnerString, cWidthInCells = 3, cBackgroundColor = Colors.White, cAllignment = JustifyCenter, cFontBold = false }
                            , new CellDefinition(1) { cText = "H:" + Math.Round((double)lGuyRow["Height"], 2).ToString("0.0") + "'", cWidthInCells = 2, cBackgroundColor = Colors.White, cAllignment = JustifyRight, cFontBold = false }
                            , new CellDefinition(1) { cText = Math.Round(lLoadAllowable).ToString(), cWidthInCells = 2, cBackgroundColor = Colors.White, cAllignment = JustifyCenter, cFontBold = false }
                            , new CellDefinition(1) { cText = Math.Round(lLoad).ToString(), cWidthInCells = 2, cBackgroundColor = Colors.White, cAllignment = JustifyCenter, cFontBold = false }
                            , new CellDefinition(1) { cText = Math.Round(lLoadRatio, 2).ToString("0.#") + "%", cWidthInCells = 1, cBackgroundColor = Yellow, cAllignment = JustifyRight, cFont = StandardFont, cFontBold = true, cTextColor = GetColorFromValueAndTolerance(lLoadRatio, lNearCapCutoff, lAtCapCutoff, lInadequateCutoff) }
                            , new CellDefinition(1) { cText = Math.Round(lMaxLoad).ToString(), cWidthInCells = 2, cBackgroundColor = Colors.White, cAllignment = JustifyCenter, cFontBold = false }
                            , new CellDefinition(1) { cText = Math.Round(lMaxLoadRatio, 2).ToString("0.#") + "%", cWidthInCells = 1, cBackgroundColor = Yellow, cAllignment = JustifyRight, cFont = StandardFont, cFontBold = true, cTextColor = GetColorFromValueAndTolerance(lMaxLoadRatio, lNearCapCutoff, lAtCapCutoff, lInadequateCutoff) }
                            );



                        //Show struts on the same line as Guys
                        string lGuyGuid = lGuyRow["Guid"].ToString();
                        // Struts are matched on GuidOfGuy and written directly after their guy's
                        // row, one level deeper; their owner cell is left blank.
                        foreach (DataRow lStrutRow in pStruts.Rows)
                        {
                            if (lStrutRow["GuidOfGuy"].ToString() != lGuyGuid)
                                continue;

                            double lStrutLoad = (double)lStrutRow["StrutTotalAppliedLoad"];
                            double lStrutMaxLoad = (double)lStrutRow["StrutMaxAppliedLoad"];
                            double lStrutAllowable = (double)lStrutRow["StrutCapacity"];
                            // Same ratio rule as anchors and guys: 1,200 applied against 4,000
                            // capacity gives 30%.
                            double lStrutRatio = (lStrutLoad / lStrutAllowable) * 100d;
                            double lMaxStrutRatio = (lStrutMaxLoad / lStrutAllowable) * 100d;

                            lStrutRatioMax = Math.Max(lStrutRatioMax, lStrutRatio);
                            lStrutMaxRatioMax = Math.Max(lStrutMaxRatioMax, lMaxStrutRatio);

                            // Geometry lists strut length then install height, both with one
                            // decimal, for example "8.0 H:2.5'".
                            AddRow(
                                new CellDefinition(1) { cText = lLead1 + lLead1 + lLead4 + "Sidewalk Strut", cWidthInCells = 5, cBackgroundColor = Colors.White, cAllignment = JustifyLeft, cFontBold = false }
                                , new CellDefinition(1) { cText = "", cWidthInCells = 3, cBackgroundColor = Colors.White, cAllignment = JustifyCenter, cFontBold = false }
                                , new CellDefinition(1) { cText = Math.Round((double)lStrutRow["StrutLength"], 2).ToString("0.0") + " H:" + Math.Round((double)lStrutRow["StrutHeight"], 2).ToString("0.0") + "'", cWidthInCells = 2, cBackgroundColor = Colors.White, cAllignment = JustifyRight, cFontBold = false }
                                , new CellDefinition(1) { cText = Math.Round(lStrutAllowable).ToString(), cWidthInCells = 2, cBackgroundColor = Colors.White, cAllignment = JustifyCenter, cFontBold = false }
                                , new CellDefinition(1) { cText = Math.Round(lStrutLoad).ToString(), cWidthInCells = 2, cBackgroundColor = Colors.White, cAllignment = JustifyCenter, cFontBold = false }
                                , new CellDefinition(1) { cText = Math.Round(lStrutRatio, 2).ToString("0.#") + "%", cWidthInCells = 1, cBackgroundColor = Yellow, cAllignment = JustifyRight, cFont = StandardFont, cFontBold = true, cTextColor = GetColorFromValueAndTolerance(lStrutRatio, lNearCapCutoff, lAtCapCutoff, lInadequateCutoff) }
                                , new CellDefinition(1) { cText = Math.Round(lStrutMaxLoad).ToString().ToString(), cWidthInCells = 2, cBackgroundColor = Colors.White, cAllignment = JustifyCenter, cFontBold = false }
                                , new CellDefinition(1) { cText = Math.Round(lMaxStrutRatio, 2).ToString("0.#") + "%", cWidthInCells = 1, cBackgroundColor = Yellow, cAllignment = JustifyRight, cFont = StandardFont, cFontBold = true, cTextColor = GetColorFromValueAndTolerance(lMaxStrutRatio, lNearCapCutoff, lAtCapCutoff, lInadequateCutoff) }
                                );
                        }
                    }
                    

                    
                }
            }




            // Cell padding of 0.03 in keeps this dense table compact.
            cCurrentTable.BottomPadding = Unit.FromInch(0.03);
            cCurrentTable.TopPadding = Unit.FromInch(0.03);

            //Key

 
            AddRow(new CellDefinition(1) { cText = "Key:  L = Length,   A = Lead Angle,  H = Install Height", cWidthInCells = lColumns, cBackgroundColor = Colors.White, cAllignment = JustifyCenter });
            

            // KeepWith of 20, capped at the row count minus one, asks MigraDoc to keep the header
            // row on the same page as up to 20 following rows.
            FinalizeTable(20);
            cDocument.LastSection.AddParagraph("\n");
        }

        private Unit cMaxRowHeight = 0;

        /// <summary>
        /// Builds a six-column block: four columns of capacity and moment figures on the left, a
        /// thin spacer column, and a right column holding a 3D render of the pole merged down
        /// across every row.
        /// </summary>
        private void CapacityAndImages(PPLPole pPole, ReportItems.ReportParameters RP)
        {
            //Create table
            cCurrentTable = cDocument.LastSection.AddTable();
            // Cell padding starts at zero while rows are added; right padding is raised before the
            // data rows and top and bottom padding are set again at the end.
            cCurrentTable.LeftPadding = 0;
            cCurrentTable.RightPadding = 0;
            cCurrentTable.TopPadding = 0;
            cCurrentTable.LeftPadding = 0;

            // Fixed widths in inches for the image column, the stub and the spacer column.
            double lMomentsWidth = 2.75;
            double lStubWidth = 0.0625;
            double lDollWidth = 0.125;
            // The remainder after the three fixed widths is split evenly over four capacity
            // columns: with a page width of 10.5 in, 10.5 − 2.9375 = 7.5625 and each column is
            // about 1.89 in.
            double lRemainderWidth = (ReportFont.cPageWidth - (lMomentsWidth + lStubWidth + lDollWidth));
            double lCapacityWidth = lRemainderWidth / 4d;
            // Column order matters: indexes 0 to 3 hold figures, 4 is the spacer and 5 the image;
            // the merge loop and AddImage below rely on these indexes.
            cCurrentTable.AddColumn(new Unit(lCapacityWidth, UnitType.Inch));
            cCurrentTable.AddColumn(new Unit(lCapacityWidth, UnitType.Inch));
            cCurrentTable.AddColumn(new Unit(lCapacityWidth, UnitType.Inch));
            cCurrentTable.AddColumn(new Unit(lCapacityWidth, UnitType.Inch));
            cCurrentTable.AddColumn(new Unit(lDollWidth, UnitType.Inch));
            cCurrentTable.AddColumn(new Unit(lMomentsWidth, UnitType.Inch));

            // Borders are on for the whole block, so every figure sits in a ruled cell.
            cCurrentTable.Borders.Visible = true;
            cCurrentTable.Format.Font = StandardFont.Clone();

            //Need to get the GO95 shear
            double lGO95ShearDeduction = cPPLMain.CurrentPoleLoadInfo.TotalVerticalLoadAtHeight(0);
            // The figure labelled Total Vert Load is the total vertical load at height 0 plus,
            // when the crossarm deduction is enabled, that deduction; it is summed in pounds and
            // converted afterwards.
            if (cPPLMain.CurrentPoleLoadInfo.cLAC.cApplyGO95ArmDeduction)
                lGO95ShearDeduction += cPPLMain.CurrentPoleLoadInfo.cLAC.cGO95ArmVerticalDeduction;

            string lGO95String = string.Empty;

            // For metric units the pounds total is converted to kilograms; the label's unit comes
            // from RP.Units_Load_Abrev.
            if (PPLAttribute.UnitsConvention == PPLAttribute.UNITS_CONVENTION.METRIC)
                lGO95ShearDeduction = PPLAttribute.PoundsToKilograms(lGO95ShearDeduction);

            string lShearDeductionStr;

            // The crossarm allowance text is built only when the deduction applies, and is added
            // on a new line to both block headers below; 150 lbs in imperial units reads "Crossarm
            // allowance 150 lbs".
            if (cPPLMain.CurrentPoleLoadInfo.cLAC.cApplyGO95ArmDeduction)
            {
                if (PPLAttribute.UnitsConvention == PPLAttribute.UNITS_CONVENTION.METRIC)
                    lShearDeductionStr = PPLAttribute.PoundsToKilograms(cPPLMain.CurrentPoleLoadInfo.cLAC.cGO95ArmVerticalDeduction).ToString("0.##") + " Kg";
                else
                    lShearDeductionStr = cPPLMain.CurrentPoleLoadInfo.cLAC.cGO95ArmVerticalDeduction.ToString("0.##") + " lbs";

                lGO95String = "\nCrossarm allowance " + lShearDeductionStr;
            }


            // Header row: the title spans columns 0 and 1, then the Height and Wind Angle headers,
            // then two empty cells for the spacer and image columns, so every row covers all six
            // columns.
            AddRow(new CellDefinition(1) { cText = "Pole Capacity Utilization (%)" + lGO95String, cWidthInCells = 2, cBackgroundColor = Colors.White, cAllignment = JustifyLeft, cFont = StandardFont, cFontBold = true }
                    , new CellDefinition(1) { cText = "Height\n(" + RP.Units_Len_Large_Abrev + ")", cBackgroundColor = Colors.White, cAllignment = JustifyRight, cFont = StandardFont, cFontBold = true }
                    , new CellDefinition(1) { cText = "Wind Angle\n(deg)", cBackgroundColor = Colors.White, cAllignment = JustifyRight, cFont = StandardFont, cFontBold = true }
                    , new CellDefinition(1) { cText = string.Empty }
                    , new CellDefinition(1) { cText = string.Empty }
                    );
            
            // Right padding of 0.125 in keeps right-aligned numbers off the cell borders for the
            // rows that follow.
            cCurrentTable.RightPadding = Unit.FromInch(0.125);
            // Utilisation values use fixed cutoffs 80, 90 and 99.5: 79.9 prints DarkGreen, 85
            // Goldenrod, 95 DarkOrange and 99.5 or above DarkRed. Values are rounded to one place
            // before formatting.
            AddRow(new CellDefinition(1) { cText = "Vertical", cAllignment = JustifyLeft }
                    , new CellDefinition(1) { cText = Math.Round(RP.Sum_Vertical_Buckling_CU, 1).ToString("0.0"), cBackgroundColor = Yellow, cAllignment = JustifyRight, cFont = StandardFont, cFontBold = true, cTextColor = GetColorFromValueAndTolerance(RP.Sum_Vertical_Buckling_CU, 80.0, 90.0, 99.5) }
                    , new CellDefinition(1) { cText = Math.Round(RP.Sum_Vertical_Buckling_Column_Height, 1).ToString("0.0"), cAllignment = JustifyRight }
                    , new CellDefinition(1) { cText = Math.Round(RP.Sum_Vertical_Buckling_Wind_Angle, 1).ToString("0.0"), cAllignment = JustifyRight }
                    , new CellDefinition(1) { cText = string.Empty }
                    , new CellDefinition(1) { cText = string.Empty }
                );

            // Maximum utilisation row, with the height and wind angle where it occurs; same
            // cutoffs as the vertical row.
            AddRow(new CellDefinition(1) { cText = "Maximum", cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Math.Round(RP.Sum_MCU, 1).ToString("0.0"), cBackgroundColor = Yellow, cAllignment = JustifyRight, cFont = StandardFont, cFontBold = true, cTextColor = GetColorFromValueAndTolerance(RP.Sum_MCU, 80.0, 90.0, 99.5) }
                , new CellDefinition(1) { cText = Math.Round(RP.Sum_MCU_Height, 1).ToString("0.0"), cAllignment = JustifyRight }
                , new CellDefinition(1) { cText = Math.Round(RP.Sum_MCU_Wind_Angle, 1).ToString("0.0"), cAllignment = JustifyRight }
                , new CellDefinition(1) { cText = string.Empty }
                , new CellDefinition(1) { cText = string.Empty }
                );

            // Groundline utilisation row, built the same way as the two rows above.
            AddRow(new CellDefinition(1) { cText = "Groundline", cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Math.Round(RP.Sum_GLCU, 1).ToString("0.0"), cBackgroundColor = Yellow, cAllignment = JustifyRight, cFont = StandardFont, cFontBold = true, cTextColor = GetColorFromValueAndTolerance(RP.Sum_GLCU, 80.0, 90.0, 99.5) }
                , new CellDefinition(1) { cText = Math.Round(RP.Sum_GLCU_Height, 1).ToString("0.0"), cAllignment = JustifyRight }
                , new CellDefinition(1) { cText = Math.Round(RP.Sum_GLCU_Wind_Angle, 1).ToString("0.0"), cAllignment = JustifyRight }
                , new CellDefinition(1) { cText = string.Empty }
                , new CellDefinition(1) { cText = string.Empty }
                );

            //empty row
            cCurrentTable.AddRow().Height = new Unit(0.25, UnitType.Inch);

            // CellDefinition(2) sets a width of 2 through the constructor, so the title spans
            // columns 0 and 1 like the first header.
            AddRow(new CellDefinition(2) { cText = "Pole Moments (" + RP.Units_Moment_Abrev + ")" + lGO95String, cBackgroundColor = Colors.White, cAllignment = JustifyLeft, cFont = StandardFont, cFontBold = true }
                , new CellDefinition(1) { cText = "Load Angle\n(deg)", cBackgroundColor = Colors.White, cAllignment = JustifyRight, cFont = StandardFont, cFontBold= true }
                , new CellDefinition(1) { cText = "Wind Angle\n(deg)", cBackgroundColor = Colors.White, cAllignment = JustifyRight, cFont = StandardFont, cFontBold = true }
                , new CellDefinition(1) { cText = string.Empty }
                , new CellDefinition(1) { cText = string.Empty }
                );

            // Rounded to whole units with default formatting, so no group separator; the width-2
            // blank cell keeps the row at six columns.
            AddRow(new CellDefinition(1) { cText = "Total Vert Load (" + RP.Units_Load_Abrev + ")", cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Math.Round(lGO95ShearDeduction, 0).ToString(), cBackgroundColor = Yellow, cAllignment = JustifyRight, cFont = StandardFont, cFontBold = true }
                , new CellDefinition(1) { cText = string.Empty, cWidthInCells = 2 }
                , new CellDefinition(1) { cText = string.Empty }
                , new CellDefinition(1) { cText = string.Empty }
                );

            // N0 formats with group separators and no decimals, so 123456.7 prints as "123,457" in
            // an en-US culture.
            AddRow(new CellDefinition(1) { cText = "Total Max BM", cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = RP.Sum_Bending_Moment_Max.ToString("N0"), cBackgroundColor = Yellow, cAllignment = JustifyRight }
                , new CellDefinition(1) { cText = Math.Round(RP.Sum_MCU_Load_Angle, 1).ToString("0.0"), cAllignment = JustifyRight }
                , new CellDefinition(1) { cText = Math.Round(RP.Sum_MCU_Wind_Angle, 1).ToString("0.0"), cAllignment = JustifyRight }
                , new CellDefinition(1) { cText = string.Empty }
                , new CellDefinition(1) { cText = string.Empty }
                );

            AddRow(new CellDefinition(1) { cText = "Groundline BM", cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = RP.Sum_Bending_Moment_GL.ToString("N0"), cBackgroundColor = Yellow, cAllignment = JustifyRight }
                , new CellDefinition(1) { cText = Math.Round(RP.Sum_GLCU_Load_Angle, 1).ToString("0.0"), cAllignment = JustifyRight }
                , new CellDefinition(1) { cText = Math.Round(RP.Sum_GLCU_Wind_Angle, 1).ToString("0.0"), cAllignment = JustifyRight }
                , new CellDefinition(1) { cText = string.Empty }
                , new CellDefinition(1) { cText = string.Empty }
                );

            // Remaining groundline strength is shown beside the allowable moment only for wood
            // poles with ApplyEffectiveRadiusGL set; otherwise the cell stays empty.
            string lRemainingString = string.Empty;
            if (pPole is PPLWoodPole)
            {
                if ((bool)pPole.GetValueBoolean("ApplyEffectiveRadiusGL") == true)
                {
                    double lStrengthRemaining = pPole.GetValueDouble("StrengthRemainingGL");
                    lRemainingString = "GL Remaining Strength " + (lStrengthRemaining * 100d).ToString("0.##") + "%";

                }
            }

            // The allowable moment is rounded to two places and then formatted with N0, so the
            // shown value is a whole number.
            AddRow(new CellDefinition(1) { cText = "GL Allowable", cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Math.Round(RP.Pole_Allowable_Moment_GL, 2).ToString("N0"), cBackgroundColor = Yellow, cAllignment = JustifyRight }
                , new CellDefinition(1) { cText = lRemainingString, cWidthInCells = 2, cAllignment = JustifyCenter }
                , new CellDefinition(1) { cText = string.Empty }
                , new CellDefinition(1) { cText = string.Empty }
                );

 
            // Flagged only when an overturn moment exists and the groundline bending moment
            // reaches it: 52,000 against 50,000 gives the pink "Pole Overturned" cell, while an
            // overturn moment of 0 always leaves the cell blank.
            CellDefinition lOverturnCell = null;
            if (RP.Pole_Overturn_Moment > 0 && RP.Sum_Bending_Moment_GL >= RP.Pole_Overturn_Moment)
                lOverturnCell = new CellDefinition(1) { cText = "Pole Overturned", cBackgroundColor = Colors.Pink, cWidthInCells = 2, cAllignment = JustifyCenter };
            else
                lOverturnCell = new CellDefinition(1) { cText = string.Empty, cWidthInCells = 2 };

            AddRow(new CellDefinition(1) { cText = "Overturn", cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Math.Round(RP.Pole_Overturn_Moment, 2).ToString("N0"), cBackgroundColor = Yellow, cAllignment = JustifyRight, }
                , lOverturnCell
                , new CellDefinition(1) { cText = string.Empty }
                , new CellDefinition(1) { cText = string.Empty }
                );

            // Setting depth keeps two decimals through N2, unlike the whole-number moment rows.
            AddRow(new CellDefinition(1) { cText = "Setting Depth", cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Math.Round(RP.Pole_SettingDepth, 2).ToString("N2"), cBackgroundColor = Yellow, cAllignment = JustifyRight }
                , new CellDefinition(1) { cText = string.Empty, cWidthInCells = 2 }
                , new CellDefinition(1) { cText = string.Empty }
                , new CellDefinition(1) { cText = string.Empty }
                );

            // Image path is the temp folder, then the batch file name and "_", then "Pole3D.png";
            // a separator is added when the temp path lacks one.
            string lFullPath = Path.GetTempPath();
            if (!lFullPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                lFullPath += System.IO.Path.DirectorySeparatorChar;

            // If GetFileNameWithoutExtension throws, the name stays empty and neither it nor the
            // underscore is added.
            string lFileNameNoPathOrExtension = string.Empty;
            try
            {
                lFileNameNoPathOrExtension = Path.GetFileNameWithoutExtension(cPPLMain.LoadedPolePathBatch);
            }
            catch
            { }

            lFullPath += lFileNameNoPathOrExtension;
            if (lFileNameNoPathOrExtension != string.Empty)
                lFullPath += "_";
            lFullPath += "Pole3D.png";
            // The old file is deleted first so an image left by an earlier pole with the same name
            // is not embedded if rendering fails.
            try
            {
                PPLMain.FileDelete(lFullPath);
            }
            catch
            {
                //May fail if file is missing...it's a delete so we don't care.
            }

            try
            {
                // Renders the pole at 480 by 500 pixels; the overhead render in
                // AddLoadSummaryByOwner passes true as the first flag where this one passes false.
                cPPLMain.c3DView.SaveToFileForPrinting(pPole, lFullPath, "", new System.Drawing.Size(480, 500), false, false);
            }
            catch
            {
                //usually an OGL failure, which we can't reasonably escape from...so we continue on.
            }

            // Cells 4 and 5 of the first row are merged down over every row added so far, turning
            // the spacer and image columns into two tall cells; MergeDown counts extra rows, hence
            // Rows.Count − 1.
            for (int i = 4; i < 6; i++)
            {
                // Top alignment puts the image at the top of its tall merged cell.
                cCurrentTable.Rows[0].Cells[i].MergeDown = cCurrentTable.Rows.Count - 1;
                cCurrentTable.Rows[0].Cells[i].VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Top;
            }
            
            // The image fills the 2.75 in column width at 3.03 in tall, and the negative top
            // distance pulls it up by 0.2 in.
            Image image = cCurrentTable.Rows[0].Cells[5].AddImage(ImageSource.FromFile(lFullPath));
            image.Width = new Unit(lMomentsWidth, UnitType.Inch);
            image.Height = new Unit(3.03, UnitType.Inch);
            image.WrapFormat.DistanceTop = Unit.FromInch(-0.2);
        
            // Padding is set to 0.03 in once every row exists, with a small left inset for the
            // spacer column.
            cCurrentTable.BottomPadding = Unit.FromInch(0.03);
            cCurrentTable.TopPadding = Unit.FromInch(0.03);
            cCurrentTable.Columns[4].LeftPadding = Unit.FromInch(0.03);
            // Releases the block table; the following paragraph adds spacing before the schematic.
            FinalizeTable();
            cDocument.LastSection.AddParagraph("\n");
        }

        //Collect all notes below the given element
        private void GetNotes(PPLElement pElem, List<PPLNotes> pNotes)
        {
            // Depth-first walk that adds pElem itself when it is a notes element and then recurses
            // into each child, so notes are collected in pre-order; the caller owns the list and
            // nothing is de-duplicated.
            if (pElem is PPLNotes)
                pNotes.Add(pElem as PPLNotes);

            foreach (PPLElement lChild in pElem.Children)
                GetNotes(lChild, pNotes);
        }

        //Split a label into words on spaces, underscores and capital letters
        private string ScrubLabel(string pLabel)
        {
            // Starts as if after a break so a leading capital gets no space in front of it.
            bool lAfterBreak = true;
            StringBuilder lResult = new StringBuilder();

            foreach (char lChar in pLabel)
            {
                // Spaces and underscores both become a single space and count as a break.
                if (lChar == ' ' || lChar == '_')
                {
                    lResult.Append(' ');
                    lAfterBreak = true;
                }
                else if (lChar >= 'A' && lChar <= 'Z')
                {
                    // A capital gets a space in front unless it follows a break: "SpanType"
                    // becomes "Span Type" and "my_label" becomes "my label", while consecutive
                    // capitals such as "ABC" stay together because each capital counts as a break.
                    if (!lAfterBreak)
                        lResult.Append(' ');
                    lResult.Append(lChar);
                    lAfterBreak = true;
                }
                else
                {
                    lResult.Append(lChar);
                    lAfterBreak = false;
                }
            }
            // Other characters, lowercase letters and digits included, are copied unchanged.
            return lResult.ToString();
        }

        /// <summary>
        /// Maps a value to a text colour by three ascending cutoffs with strict less-than tests:
        /// with 80, 90, 99.5, the value 80 is Goldenrod, 90 DarkOrange and anything from 99.5 up
        /// DarkRed. Below the first cutoff it is DarkGreen.
        /// </summary>
        private Color GetColorFromValueAndTolerance(double pValue, double pToleranceGreen, double pToleranceYellow, double pToleranceOrange)
        {
            if (pValue < pToleranceGreen)
                return new TextColor(Colors.DarkGreen).cColor;
            else if (pValue < pToleranceYellow)
                return new TextColor(Colors.Goldenrod).cColor;
            else if (pValue < pToleranceOrange)
                return new TextColor(Colors.DarkOrange).cColor;
            else
                return new TextColor(Colors.DarkRed).cColor;
        }

        /// <summary>
        /// Names the band with the same cutoff rules as GetColorFromValueAndTolerance, so with 80,
        /// 90, 99.5 the value 85 gives "Near Capacity" and 100 gives "Inadequate".
        /// </summary>
        private string GetNameFromValueAndTolerance(double pValue, double pToleranceGreen, double pToleranceYellow, double pToleranceOrange)
        {
            if (pValue < pToleranceGreen)
                return "Adequate";
            else if (pValue < pToleranceYellow)
                return "Near Capacity";
            else if (pValue < pToleranceOrange)
                return "At Capacity";
            else
                return "Inadequate";
        }

        /// <summary>
        /// Maps a guy status word to a colour, comparing upper-cased text so case does not matter.
        /// </summary>
        private Color GetGuyColorFromStatus(string pGuyStatus)
        {
            
            Color Green = Colors.Green;
            Color Red = Colors.Red;
            Color Orange = Colors.Orange;
            Color Magenta = Colors.Magenta;

            // Only the four exact upper-case strings match; "near cap" gives Orange while "Near
            // Capacity" falls to the default.
            switch (pGuyStatus.ToUpper())
            {
                case "ADEQUATE":
                    return Green;
                case "INADEQUATE":
                    return Red;
                case "NEAR CAP":
                    return Orange;
                case "AT CAPACITY":
                    return Magenta;
                default:
                    // Any unlisted status prints in black.
                    return Colors.Black;
            }
        }

        /// <summary>
        /// Shortens text that would not fit a cell width given in inches by cutting characters from
        /// the end and appending three bullets, measuring each candidate with the given font.
        /// </summary>
        private string AddEllipses(string sInputString, MigraDocCore.DocumentObjectModel.Font textFont, double cellWidth)
        {
            string truncatedString = string.Empty;
            // The measuring context is a 2000 by 2000 point surface, used only for measuring.
            var m_textMeasure = new MigraDocCore.DocumentObjectModel.TextMeasurement(PdfSharpCore.Drawing.XGraphics.CreateMeasureContext(new PdfSharpCore.Drawing.XSize(2000, 2000), PdfSharpCore.Drawing.XGraphicsUnit.Point, PdfSharpCore.Drawing.XPageDirection.Downwards), textFont);
            var textsize = m_textMeasure.MeasureString(sInputString, UnitType.Inch);

            // Truncation happens only when the text is at least as wide as cellWidth; narrower
            // text falls through and comes back unchanged.
            if (cellWidth <= textsize.Width)
            {
                int nflagLength = sInputString.Length;

                // Tries every prefix from the full string down to the empty one. For
                // "Distribution" in a 1 in cell, the first prefix whose bulleted form plus 0.15 in
                // is narrower than 1 in is returned.
                for (int i = nflagLength; i >= 0; i--)
                {
                    truncatedString = sInputString.Substring(0, i);
                    // Three bullet characters serve as the ellipsis.
                    for (int j = 0; j < 3; j++) truncatedString += '•';

                        textsize = m_textMeasure.MeasureString(truncatedString, UnitType.Inch);

                    // The 0.15 in margin keeps the result clear of the cell edges and padding.
                    if (textsize.Width + 0.15 < cellWidth)
                    {
                        return truncatedString;
                    }
                }
            }

            // If no prefix fits, truncatedString holds the last try, the three bullets alone from
            // the empty prefix, and that is returned.
            if (truncatedString != string.Empty)
                return truncatedString;

            return sInputString;
        }

        /// <summary>
        /// Sets the document's Normal style to the report font at 10 point; cDocument must already
        /// exist.
        /// </summary>
        void SetDocumentStyles()
        {
            MigraDocCore.DocumentObjectModel.Style style = cDocument.Styles["Normal"];
            style.Font.Name = ReportFont.cFontName;
            style.Font.Size = new Unit(10, UnitType.Point);
        }

        /// <summary>
        /// Blanks owner names of the form "&lt;...&gt;" that contain "UND", tested after
        /// upper-casing and trimming, so "&lt;und&gt;" also gives an empty string.
        /// </summary>
        string ScrubOwner(string pInput)
        {
            string lReturn = pInput.ToUpper().Trim();

            if (lReturn.StartsWith("<") && lReturn.EndsWith(">") && lReturn.Contains("UND"))
                return string.Empty;

            // Any other input comes back exactly as passed, not trimmed or upper-cased.
            return pInput;
        }

        /// <summary>
        /// Function to convert Load data from 1 DataTable into 2 DataTables
        /// </summary>
        /// <param name="pElement"> Source Data Table with raw Load data </param>
        /// <param name="RP"> Report parameters of the pole </param>
        /// <returns> Data set with the Load Summary by Owner table and its Totals table </returns>

        private DataSet MakeLoadSummaryByOwnerDatasets(DataTable pElement, ReportItems.ReportParameters RP)
        {
            // Returns a DataSet holding one row per owner in LoadSummaryByOwner and a single row
            // of totals in LoadSummaryByOwnerTotals; the column names set here are the ones
            // AddLoadSummaryByOwner reads.
            DataSet lReturn = new DataSet();

            var lLoadSummaryByOwner = lReturn.Tables.Add("LoadSummaryByOwner");
            lLoadSummaryByOwner.Columns.Add("ElementOwner", typeof(string));
            lLoadSummaryByOwner.Columns.Add("ShearLoadSum", typeof(double));
            lLoadSummaryByOwner.Columns.Add("PercentAppliedLoadSum", typeof(double));
            lLoadSummaryByOwner.Columns.Add("BendingMomentSum", typeof(double));
            lLoadSummaryByOwner.Columns.Add("PercentAppliedMomentSum", typeof(double));
            lLoadSummaryByOwner.Columns.Add("PercentOfPoleMomentCapacitySum", typeof(double));
            lLoadSummaryByOwner.Columns.Add("BendingStressSum", typeof(double));
            lLoadSummaryByOwner.Columns.Add("VerticalLoadSum", typeof(double));
            lLoadSummaryByOwner.Columns.Add("VerticalStressSum", typeof(double));
            lLoadSummaryByOwner.Columns.Add("TotalStressSum", typeof(double));
            lLoadSummaryByOwner.Columns.Add("PercentOfPoleStressCapacitySum", typeof(double));

            // The totals table always receives exactly one row, even when there are no element
            // rows, in which case all sums are 0.
            var lLoadSummaryByOwnerTotals = lReturn.Tables.Add("LoadSummaryByOwnerTotals");
            lLoadSummaryByOwnerTotals.Columns.Add("ShearLoadTotal", typeof(double));
            lLoadSummaryByOwnerTotals.Columns.Add("PercentAppliedLoadTotal", typeof(double));
            lLoadSummaryByOwnerTotals.Columns.Add("BendingMomentTotal", typeof(double));
            lLoadSummaryByOwnerTotals.Columns.Add("PercentOfAppliedMomentTotal", typeof(double));
            lLoadSummaryByOwnerTotals.Columns.Add("PercentOfPoleMomentCapacityTotal", typeof(double));
            lLoadSummaryByOwnerTotals.Columns.Add("BendingStressTotal", typeof(double));
            lLoadSummaryByOwnerTotals.Columns.Add("VerticalLoadTotal", typeof(double));
            lLoadSummaryByOwnerTotals.Columns.Add("VerticalStressTotal", typeof(double));
            lLoadSummaryByOwnerTotals.Columns.Add("TotalStressTotal", typeof(double));
            lLoadSummaryByOwnerTotals.Columns.Add("PercentOfPoleStressCapacityTotal", typeof(double));

            // Element rows whose Type is "Unset" are dropped, the rest grouped by Owner, and each
            // numeric column is summed per group; rows with the same owner text land in one group.
            var lGroupByOwnerName = from element in pElement.AsEnumerable()
                                    let lShearLoad = element.Field<double>("ShearLoad")
                                    where element.Field<string>("Type") != "Unset"
                                    group element by element.Field<string>("Owner") into g
                                    select new
                                    {
                                        Owner = g.Key,
                                        ShearLoadSum = g.Sum(element => element.Field<double>("ShearLoad")),
                                        BendingMomentSum = g.Sum(element => element.Field<double>("MomentSumAtGL")),   
                                        PercentOfPoleMomentCapacitySum = g.Sum(element => element.Field<double>("PercentPoleMomentCapacity")),
                                        BendingStressSum = g.Sum(element => element.Field<double>("BendingStress")),
                                        VerticalLoadSum = g.Sum(element => element.Field<double>("VerticalLoad")),
                                        VerticalStressSum = g.Sum(element => element.Field<double>("VerticalStress")),
                                        TotalStressSum = g.Sum(element => element.Field<double>("TotalStress")),
                                        PercentOfPoleStressCapacitySum = g.Sum(element => element.Field<double>("PercentPoleStressCapacity"))
                                    };

            // The grouping is a deferred LINQ query, so each Select and Sum here, and the loop
            // below, runs the grouping again over the element rows.
            double PoleShearLoadTotal = lGroupByOwnerName.Select(sum => sum.ShearLoadSum).Sum();
            // Adds up each owner's share of the total shear, so for any nonzero total the result
            // is 1, a fraction rather than a percentage.
            double PercentAppliedLoadTotal = lGroupByOwnerName.Select(sum => sum.ShearLoadSum / PoleShearLoadTotal).Sum();
            double BendingMomentTotal = lGroupByOwnerName.Select(sum => sum.BendingMomentSum).Sum();
            // Same sum as BendingMomentTotal, used as the denominator for the moment percentages.
            double AppliedMomentTotal = lGroupByOwnerName.Select(sum => sum.BendingMomentSum).Sum();
            double PercentOfPoleMomentCapacityTotal = lGroupByOwnerName.Select(sum => sum.PercentOfPoleMomentCapacitySum).Sum();
            double BendingStressTotal = lGroupByOwnerName.Select(sum => sum.BendingStressSum).Sum();
            double VerticalLoadTotal = lGroupByOwnerName.Select(sum => sum.VerticalLoadSum).Sum(); 
            double VerticalStressTotal = lGroupByOwnerName.Select(sum => sum.VerticalStressSum).Sum();
            double TotalStressTotal = lGroupByOwnerName.Select(sum => sum.TotalStressSum).Sum();
            double PercentOfPoleStressCapacityTotal = lGroupByOwnerName.Select(sum => sum.PercentOfPoleStressCapacitySum).Sum();

            DataRow lTotsRow = lLoadSummaryByOwnerTotals.Rows.Add();
            lTotsRow["ShearLoadTotal"] = PoleShearLoadTotal;
            lTotsRow["PercentAppliedLoadTotal"] = PercentAppliedLoadTotal;
            lTotsRow["BendingMomentTotal"] = BendingMomentTotal;
            // Both operands are the same sum, so this is 100 for any nonzero total and NaN when
            // the total is 0.
            lTotsRow["PercentOfAppliedMomentTotal"] = ( BendingMomentTotal / AppliedMomentTotal * 100);
            lTotsRow["PercentOfPoleMomentCapacityTotal"] = PercentOfPoleMomentCapacityTotal;
            lTotsRow["BendingStressTotal"] = BendingStressTotal;
            lTotsRow["VerticalLoadTotal"] = VerticalLoadTotal;
            lTotsRow["VerticalStressTotal"] = VerticalStressTotal;
            lTotsRow["TotalStressTotal"] = TotalStressTotal;
            lTotsRow["PercentOfPoleStressCapacityTotal"] = PercentOfPoleStressCapacityTotal;


            // One summary row per owner group, in the order the groups come out of the query.
            foreach (var eOwnerName in lGroupByOwnerName)
            {
                DataRow lNewRow = lLoadSummaryByOwner.Rows.Add();
                lNewRow["ElementOwner"] = eOwnerName.Owner;
                lNewRow["ShearLoadSum"] = eOwnerName.ShearLoadSum;
                // A fraction of the total shear, for example an owner with 300 of 1,200 gets 0.25.
                lNewRow["PercentAppliedLoadSum"] = eOwnerName.ShearLoadSum / PoleShearLoadTotal;
                lNewRow["BendingMomentSum"] = eOwnerName.BendingMomentSum;
                // A percentage of the total moment, for example 4,000 of 16,000 gets 25.
                lNewRow["PercentAppliedMomentSum"] = (eOwnerName.BendingMomentSum / AppliedMomentTotal * 100);
                lNewRow["PercentOfPoleMomentCapacitySum"] = eOwnerName.PercentOfPoleMomentCapacitySum;
                lNewRow["BendingStressSum"] = eOwnerName.BendingStressSum;
                lNewRow["VerticalLoadSum"] = eOwnerName.VerticalLoadSum;
                lNewRow["VerticalStressSum"] = eOwnerName.VerticalStressSum;
                lNewRow["TotalStressSum"] = eOwnerName.TotalStressSum;
                lNewRow["PercentOfPoleStressCapacitySum"] = eOwnerName.PercentOfPoleStressCapacitySum;
            }

            return lReturn;
        }

        /// <summary>
        /// Writes one nine-cell row for a span, matching the element table headers; the cell widths
        /// 1,1,2,1,1,1,1,1,1 add up to the table's 10 columns.
        /// </summary>
        void AddSpanToTable(PPLSpan span, ReportItems pReportItems, PoleLoadInfo pPoleLoadInfo)
        {
            string Height;
            string Description;
            string Type;
            string Weight;
            string Angle;
            double L;
            string Length;
            string Sag;
            string Tension;
            string Moment;

            // Height comes in inches and is shown in feet, so 360 becomes "30'".
            double lHeight = span.GetRealWorldHeightFromGL() / 12;
            Height = lHeight.ToString("0.##") + "'";
            Description = span.GetValueString("SpanType");
            Type = span.TypeString;

            // Weight in pounds under the current load case, shown to one decimal.
            double lWeight = span.ElementWeightInLbs(cPPLMain.CurrentPoleLoadInfo.cLAC, true);
            Weight = lWeight.ToString("0.#");
            // The angle is converted from radians to degrees, so π/2 prints as "90°".
            double lAngle = span.GetRealWorldCoordinateA() * 180 / Math.PI;
            Angle = lAngle.ToString("0.#") + "°";

            Moment = GetMoment( span, pReportItems, pPoleLoadInfo );

            // Length is the span distance, except for a span inside a bundle with StopAtTap set,
            // where the tap's offset is used whenever a tap is found.
            L = span.GetValueDouble("SpanDistanceInInches");
            if (span.Parent is PPLSpanBundle && span.GetValueBoolean("StopAtTap") == true)
            {
                PPLTap lTap = span.GetTap();
                if (lTap != null)
                    L = lTap.GetValueDouble("OffsetInches");
            }
            // Inches to feet, shown without a unit mark: 1,800 in prints as "150".
            L = L / 12; //Convert to feet
            Length = L.ToString("0.##");

            // Nominal catenary sag is given in feet and shown in inches: 1.25 ft prints as 15".
            double lSag = span.GetSagsForClearanceAnalysis(cPPLMain.CurrentPoleLoadInfo.cLAC).cNominalCatenary.SagInFeet * 12;
            Sag = lSag.ToString("0.##") + "\"";

            // Tension is the span's maximum applied tension, shown to one decimal.
            double lMaximumAppliedTension = span.MaxAppliedTension;
            Tension = lMaximumAppliedTension.ToString("0.#");


            // The span's SpanType text goes under the Type header and its TypeString into the
            // two-column Conductor cell.
            AddRow(
                new CellDefinition(1) { cText = Height, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Description, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Type, cWidthInCells = 2, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Weight, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Angle, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Length, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Sag, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Tension, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Moment, cWidthInCells = 1, cAllignment = JustifyLeft }
                
            );
        }

        /// <summary>
        /// Gets an element's groundline moment by filling a fresh ElementInfo for it under the
        /// given load info and rounding MomentSumAtGL.
        /// </summary>
        private string GetMoment(PPLElement pElement, ReportItems pReportItems, PoleLoadInfo pPoleLoadInfo)
        {
            ReportItems.ElementInfo lEIRow = new ReportItems.ElementInfo();
            pElement.FillElementInfo(lEIRow, pPoleLoadInfo);
            // Math.Round defaults to rounding halves to the even neighbour, so 2.5 gives "2" and
            // 3.5 gives "4".
            return Math.Round( lEIRow.MomentSumAtGL ).ToString();

        }

        /// <summary>
        /// Writes one row for a transformer or other equipment; span-only fields are shown as
        /// "N/A".
        /// </summary>
        void AddEquipmentToTable(PPLElement equipment, ReportItems pReportItems, PoleLoadInfo pPoleLoadInfo)
        {
            string Height;
            string Description;
            string Type;
            string Weight;
            string Angle;
            string Length;
            string Sag;
            string Tension;
            string Moment;

            double lHeight = equipment.GetRealWorldHeightFromGL() / 12;
            Height = lHeight.ToString("0.##") + "'";
            // Equipment is labelled generically unless it is a transformer, which uses its own
            // TypeString, or a streetlight.
            Type = "Equipment";
            if (equipment is PPLTransformer)
                Type = equipment.TypeString;
            else if (equipment is PPLStreetlight)
                Type = "Streetlight";

            // Equipment carries no conductor, so the wide Conductor cell reads "N/A".
            Description = "N/A";

            // Weight and angle are derived the same way as for spans: pounds under the current
            // load case, radians turned into degrees.
            double lWeight = equipment.ElementWeightInLbs(cPPLMain.CurrentPoleLoadInfo.cLAC, true);
            Weight = lWeight.ToString("0.#");
            double lAngle = equipment.GetRealWorldCoordinateA() * 180 / Math.PI;
            Angle = lAngle.ToString("0.#") + "°";

            Length = "N/A";
            Sag = "N/A";
            Tension = "N/A";
            // Moment is the only load figure given for equipment, taken from GetMoment like the
            // others.
            Moment = GetMoment(equipment, pReportItems, pPoleLoadInfo);

            // Unlike span rows, the type label fills the second cell and "N/A" the two-column
            // cell, matching the Type and Conductor headers.
            AddRow(
                new CellDefinition(1) { cText = Height, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Type, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Description, cWidthInCells = 2, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Weight, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Angle, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Length, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Sag, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Tension, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Moment, cWidthInCells = 1, cAllignment = JustifyLeft }
             );
        }

        /// <summary>
        /// Writes a row for the crossarm and then a row for every span hanging from an insulator
        /// directly on it, so spans follow their arm in the table.
        /// </summary>
        void AddCrossarmToTable(PPLCrossArm crossarm, ReportItems pReportItems, PoleLoadInfo pPoleLoadInfo)
        {
            string Height;
            string Description;
            string Type;
            string Weight;
            string Angle;
            string Length;
            string Sag;
            string Tension;
            string Moment;

            double lHeight = crossarm.GetRealWorldHeightFromGL() / 12;
            Height = lHeight.ToString("0.##") + "'";
            Type = crossarm.TypeString;
            // The crossarm's Conductor cell stays empty.
            Description = string.Empty;

            double lWeight = crossarm.ElementWeightInLbs(cPPLMain.CurrentPoleLoadInfo.cLAC, true);
            Weight = lWeight.ToString("0.#");

            double lAngle = crossarm.GetRealWorldCoordinateA() * 180 / Math.PI;
            Angle = lAngle.ToString("0.#") + "°";

            // Arm length in inches shown in feet, so 96 in prints as "8'".
            double lCrossarmLengthInFeet = (crossarm.LengthInInches / 12);
            Length = lCrossarmLengthInFeet.ToString("0.##") + "'";
            Sag = "N/A";
            Tension = "N/A";

            // The arm's moment comes from GetMoment like the span and equipment rows.
            Moment = GetMoment(crossarm, pReportItems, pPoleLoadInfo);
 
            AddRow(
                new CellDefinition(1) { cText = Height, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Type, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Description, cWidthInCells = 2, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Weight, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Angle, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Length, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Sag, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Tension, cWidthInCells = 1, cAllignment = JustifyLeft }
                , new CellDefinition(1) { cText = Moment, cWidthInCells = 1, cAllignment = JustifyLeft }
             );

            // Only spans one level below an insulator are listed; other children of the arm are
            // not written.
            foreach (PPLElement child in crossarm.Children)
            {
                // Each insulator's span children get their own rows through AddSpanToTable.
                if (child is PPLInsulator)
                {
                    foreach (PPLElement element in child.Children)
                    {
                        if (element is PPLSpan)
                            AddSpanToTable(element as PPLSpan, pReportItems, pPoleLoadInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Draws a side view of the pole to a bitmap and embeds it on a new page, then writes a
        /// ten-column table of the pole's spans, crossarms and equipment ordered from the highest
        /// attachment down.
        /// </summary>
        private void SchematicViewAndElementInfo(ReportItems.ReportParameters RP, PPLPole pPole, ReportItems pReportItems, PoleLoadInfo pPoleLoadInfo)
        {         
            // The side view draws with a pole break and legend numbers and without span buttons,
            // using the current groundline element as its scene.
            PoleSideView lPoleSideView = new PoleSideView(pPole, cPPLMain);
            lPoleSideView.cDraftWithPoleBreak = true;
            lPoleSideView.cDrawLegendNumbers = true;
            lPoleSideView.cDrawSpanButtons = false;
            lPoleSideView.SceneToRender = cPPLMain.cCurrentGroundlineElement;
            // The bitmap is 960 by 640 pixels, a 3:2 ratio set by lBmpFactor.
            double lBmpWidth = 960;
            double lBmpFactor = 1.5;
            System.Drawing.RectangleF lBmpRect = new System.Drawing.RectangleF(0, 0, (int)lBmpWidth, (int)(lBmpWidth / lBmpFactor));
            // Fits the drawing to the bitmap rectangle before it is drawn.
            lPoleSideView.ZoomToFitRect(lBmpRect);

            string lNameStub = "SideView";
            // A fixed temp file name, so each pole overwrites the previous side view.
            string lImagePath = Path.GetTempPath() + "OCalc_" + lNameStub + ".png";
            // The bitmap and graphics are disposed when the block ends, after the PNG has been
            // written.
            using (System.Drawing.Bitmap b = new System.Drawing.Bitmap((int)lBmpRect.Width, (int)lBmpRect.Height))
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b))
            {
                lPoleSideView.DrawAll(lBmpRect, g, false, true);
                try
                {
                    // The old file is removed first; a failed delete is ignored.
                    PPLMain.FileDelete(lImagePath);
                }
                catch
                {

                }
                try
                {
                    // Save, page break and image table share one try block, so when saving fails
                    // no page break or image table is added and the report carries on.
                    b.Save(lImagePath, System.Drawing.Imaging.ImageFormat.Png);

                    cDocument.LastSection.AddPageBreak();

                    //Create table
                    CreateTable(ReportFont.cPageWidth, 1);
                    
                    cCurrentTable.Borders.Visible = true;

                    // The row height is the page width divided by 1.5, the same 3:2 ratio as the
                    // bitmap; for a 10.5 in width the row is 7 in and the image 10.45 by 6.95 in.
                    cCurrentTable.AddRow().Height = new Unit(ReportFont.cPageWidth / lBmpFactor, UnitType.Inch);
                    Image image = cCurrentTable.Rows[0].Cells[0].AddImage(ImageSource.FromFile(lImagePath));
                    image.Width = new Unit(ReportFont.cPageWidth - 0.05, UnitType.Inch);
                    image.Height = new Unit(ReportFont.cPageWidth / lBmpFactor - 0.05, UnitType.Inch);

                    FinalizeTable();
                    cDocument.LastSection.AddParagraph("\n");
                }
                catch
                {

                }

            }
            // Releases the view object before the element table is built.
            lPoleSideView = null;


            // Ten columns: the header and every data row use widths 1,1,2,1,1,1,1,1,1.
            CreateTable(ReportFont.cPageWidth, 10);
            cCurrentTable.Borders.Visible = true;

            // The maximum temperature is read from the environment only to label the sag column
            // header.
            double TempMax = cPPLMain.CurrentPoleLoadInfo.cLAC.cEnvironment.GetValueDouble("TempMax");

            /* Titles */
            AddRow(
                new CellDefinition(1)
                {
                    cText = "Height\n(ft)" 
                    , cWidthInCells = 1
                    , cFontBold = true
                    , cAllignment = JustifyCenter
                }
                , new CellDefinition(1)
                {
                    cText = "Type" 
                    , cWidthInCells = 1
                    , cFontBold = true
                    , cAllignment = JustifyCenter
                }
                , new CellDefinition(1)
                {
                    cText = "Conductor" 
                    , cWidthInCells = 2
                    , cFontBold = true
                    , cAllignment = JustifyCenter
                }
                , new CellDefinition(1)
                {
                    cText = "Weight\n(lbs)" 
                    , cWidthInCells = 1
                    , cFontBold = true
                    , cAllignment = JustifyCenter
                }
                , new CellDefinition(1)
                {
                    cText = "Angle\n(deg)" 
                    , cWidthInCells = 1
                    , cFontBold = true
                    , cAllignment = JustifyCenter
                }
                , new CellDefinition(1)
                {
                    cText = "Length\n(ft)" 
                    , cWidthInCells = 1
                    , cFontBold = true
                    , cAllignment = JustifyCenter
                }
                , new CellDefinition(1)
                {
                    cText = "Sag at Max T\n(in @ " + TempMax.ToString() + " °f)" 
                    , cWidthInCells = 1
                    , cFontBold = true
                    , cAllignment = JustifyCenter
                }
                , new CellDefinition(1)
                {
                    cText = "Tension\n(lbs)" 
                    , cWidthInCells = 1
                    , cFontBold = true
                    , cAllignment = JustifyCenter
                }
                , new CellDefinition(1)
                {
                    cText = "Moment\n(ft-lbs)" 
                    , cWidthInCells = 1
                    , cFontBold = true
                    , cAllignment = JustifyCenter
                }
            );

            // Only direct children of the pole are considered here: insulators, crossarms,
            // transformers and generic equipment.
            List<PPLElement> lPoleChildren = new List<PPLElement>();

            //Data Rows
            foreach (PPLElement element in pPole.Children)
            {
                // Any other child type is not listed in this table.
                if (element is PPLInsulator || element is PPLCrossArm || element is PPLTransformer || element is PPLGenericEquipment)
                    lPoleChildren.Add(element);
            }

            // Sorts by height from the butt in descending order, because the comparison runs elem2
            // against elem1, so the highest attachment appears first.
            lPoleChildren.Sort(delegate(PPLElement elem1, PPLElement elem2) { return elem2.GetRealWorldHeightFromButt().CompareTo(elem1.GetRealWorldHeightFromButt()); });

            // Insulators contribute one row per child span, crossarms their own row plus their
            // spans, and equipment a single row.
            for(int i = 0; i < lPoleChildren.Count; i++)
            {
                if (lPoleChildren[i] is PPLInsulator)
                {
                    foreach (PPLElement element in lPoleChildren[i].Children)
                    {
                        if (element is PPLSpan)
                            AddSpanToTable(element as PPLSpan, pReportItems, pPoleLoadInfo);
                    }
                }else if (lPoleChildren[i] is PPLCrossArm)
                    AddCrossarmToTable( lPoleChildren[i] as PPLCrossArm, pReportItems, pPoleLoadInfo );
                else if(lPoleChildren[i] is PPLTransformer || lPoleChildren[i] is PPLGenericEquipment)
                    AddEquipmentToTable(lPoleChildren[i], pReportItems, pPoleLoadInfo);

            }

            FinalizeTable();
            cDocument.LastSection.AddParagraph("\n");


            
        }

        /// <summary>
        /// Builds a seven-column table whose left five columns list shear load, bending moment and
        /// vertical load per owner, and whose right two columns form one tall cell holding an
        /// overhead 3D render.
        /// </summary>
        void AddLoadSummaryByOwner(DataTable pElements, ReportItems.ReportParameters RP, PPLPole pPole)
        {
            
            // The per-owner rows come from MakeLoadSummaryByOwnerDatasets; its totals table is not
            // shown here.
            DataSet lLoadSummaryDataSet = MakeLoadSummaryByOwnerDatasets(pElements, RP);
            cDocument.LastSection.AddParagraph("\n");

            // The last two columns form the spacer that holds the image; every row below ends with
            // a cell of that width.
            int lColumns = 7;
            int lSpacerColumn = 2;
            CreateTable(ReportFont.cPageWidth, lColumns );

            cCurrentTable.Format.Font = StandardFont.Clone();
            cCurrentTable.Borders.Visible = true;

            // The title spans the five data columns, 7 − 2.
            AddRow(new CellDefinition(1) { cText = "Load Summary by Owner"
                        , cWidthInCells = lColumns - lSpacerColumn, cFontBold = true, cBackgroundColor = Yellow, cAllignment = JustifyCenter }
                        , new CellDefinition(1) { cText = "", cWidthInCells = lSpacerColumn });

            // The header cells 2, 1, 1, 1 plus the spacer add up to seven columns; units come from
            // the report parameters.
            AddRow(new CellDefinition(1) { cText = "Owner Name", cWidthInCells = 2, cFontBold = true, cBackgroundColor = Colors.White, cAllignment = JustifyCenter }
                            , new CellDefinition(1) { cText = "Shear Load (" + RP.Units_Load_Abrev + ")", cWidthInCells = 1, cFontBold = true, cBackgroundColor = Colors.White, cAllignment = JustifyCenter }
                            , new CellDefinition(1) { cText = "Bending Moment (" + RP.Units_Moment_Abrev + ")", cWidthInCells = 1, cFontBold = true, cBackgroundColor = Colors.White, cAllignment = JustifyCenter }
                            , new CellDefinition(1) { cText = "Vertical Load (" + RP.Units_Load_Abrev + ")", cWidthInCells = 1, cFontBold = true, cBackgroundColor = Colors.White, cAllignment = JustifyCenter }
                            , new CellDefinition(1) { cText = "", cWidthInCells = lSpacerColumn }
                            );



            // One row per owner, in the order the summary rows were added.
            foreach (DataRow lRow in lLoadSummaryDataSet.Tables["LoadSummaryByOwner"].Rows)
            {
                // Shear is rounded to one place and then formatted with N0, so 1234.56 prints as
                // "1,235" in an en-US culture; the moment cell is shaded yellow and therefore
                // bold.
                AddRow(new CellDefinition(1) { cText = lRow["ElementOwner"].ToString(), cWidthInCells = 2, cAllignment = JustifyLeft }
                            , new CellDefinition(1) { cText = Math.Round((double)lRow["ShearLoadSum"], 1).ToString("N0"), cWidthInCells = 1, cAllignment = JustifyRight }
                            , new CellDefinition(1) { cText = Math.Round((double)lRow["BendingMomentSum"], 0).ToString("N0"), cWidthInCells = 1, cBackgroundColor = Yellow, cAllignment = JustifyRight }
                            , new CellDefinition(1) { cText = Math.Round((double)lRow["VerticalLoadSum"], 0).ToString("N0"), cWidthInCells = 1, cAllignment = JustifyRight }
                            , new CellDefinition(1) { cText = "", cWidthInCells = lSpacerColumn }
                            );



            }

            // Pads the table with blank rows until it has 12, counting the title and header, so
            // the merged image cell is tall enough: with 3 owners, 5 rows exist and 7 blank rows
            // are added.
            if( cCurrentTable.Rows.Count < 12 )
            {
                while (cCurrentTable.Rows.Count < 12)
                {
                    AddRow(new CellDefinition(1) { cText = " ", cWidthInCells = lColumns - lSpacerColumn }
                            , new CellDefinition(1) { cText = string.Empty, cWidthInCells = lSpacerColumn }
                            );
                }
            }


            // Same path rule as the 3D render in CapacityAndImages, ending in
            // "PoleOverhead3D.png".
            string lFullPath = Path.GetTempPath();
            if (!lFullPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                lFullPath += System.IO.Path.DirectorySeparatorChar;

            string lFileNameNoPathOrExtension = string.Empty;
            try
            {
                lFileNameNoPathOrExtension = Path.GetFileNameWithoutExtension(cPPLMain.LoadedPolePathBatch);
            }
            catch
            { }

            lFullPath += lFileNameNoPathOrExtension;
            if (lFileNameNoPathOrExtension != string.Empty)
                lFullPath += "_";
            lFullPath += "PoleOverhead3D.png";
            try
            {
                PPLMain.FileDelete(lFullPath);
            }
            catch
            {
                //May fail if file is missing...it's a delete so we don't care.
            }

            try
            {
                // Renders at 490 by 480 pixels with the first flag true; a rendering failure is
                // ignored, leaving the image cell without a fresh render.
                cPPLMain.c3DView.SaveToFileForPrinting(pPole, lFullPath, "", new System.Drawing.Size(490, 480), true, false);
            }
            catch
            {
                //May fail...really an OGL issue which we can't address anyways...so just let it fail and don't show an image.
            }

            // The image column is 7 − 2 = 5; its row-0 cell already spans columns 5 and 6 through
            // MergeRight.
            int lImageColumn = cCurrentTable.Columns.Count - lSpacerColumn;
            // Merging down over all rows, padding included, makes one tall cell for the render.
            cCurrentTable.Rows[0].Cells[lImageColumn].MergeDown = cCurrentTable.Rows.Count - 1;
            cCurrentTable.Rows[0].Cells[lImageColumn].VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Top;

            // A 2.85 by 2.75 in image, pulled up 0.1 in by the negative top distance.
            Image image = cCurrentTable.Rows[0].Cells[lImageColumn].AddImage(ImageSource.FromFile(lFullPath));
            image.Width = new Unit(2.85, UnitType.Inch);
            image.Height = new Unit(2.75, UnitType.Inch);
            image.WrapFormat.DistanceTop = Unit.FromInch(-0.1);

            // Padding of 0.03 in is set once every row exists.
            cCurrentTable.BottomPadding = Unit.FromInch(0.03);
            cCurrentTable.TopPadding = Unit.FromInch(0.03);
            // Releases the table; this ends the blocks for one pole.
            FinalizeTable(20);            
            cDocument.LastSection.AddParagraph("\n");

        }

        #region Template

        /// <summary>
        /// This per-pole report has no standalone view, so calling this always throws.
        /// </summary>
        public override void ShowReport(PPLMain pPPLMain, PPLPole pPole)
        {
            throw new NotImplementedException("Report is not REPORT_TYPE.STANDALONE");
        }

        //This function is used to reset state in-between reports.  
        public override void Reset()
        {
            // Clears the analysis context and the document so the next report starts clean;
            // section and cCurrentTable keep their values until CreateReport runs again.
            cPPLMain = null;
            cDocument = null;
        }

        /// <summary>
        /// Returns the document built for the report
        /// </summary>
        /// <returns>the report document</returns>
        public override Document GetReport()
        {
            // Returns the document built so far, or null after Reset or before CreateReport.
            return cDocument;
        }

        #endregion
        #region Additional


        //This is an internal class for constructing report's cells
        private class CellDefinition
        {
            /// <summary>
            /// Describes one logical cell for AddRow: text, how many grid columns it spans, font
            /// flags, font, colours and alignment.
            /// </summary>
            public string cText = string.Empty;
            public int cWidthInCells = 1;
            public bool cFontBold = false;
            public bool cFontUnderline = false;
            public bool cFontItalic = false;
            /// <summary>
            /// Each definition gets its own 10 point font in the report font, unless an initializer
            /// supplies another; AddRow copies only its size and name.
            /// </summary>
            public Font cFont = new Font(ReportFont.cFontName, Unit.FromPoint(10));
            public Color cTextColor = Colors.Black;
            public Color cBackgroundColor = Colors.White;
            /// <summary>
            /// Alignment defaults to the enum's default value when not set.
            /// </summary>
            public ParagraphAlignment cAllignment;

            /// <summary>
            /// The width given here can still be overridden by an object initializer, as most
            /// callers do.
            /// </summary>
            public CellDefinition(int pWidthInCells)
            {
                cWidthInCells = pWidthInCells;
            }
        }

        //This class is used to allow shortened declaration of text modifier ie "Bold" or "Underline"
        private class FontModifier
        {
            /// <summary>
            /// Bold, underline and italic flags that the Cell helper copies into a CellDefinition
            /// in one step.
            /// </summary>
            public bool cFontBold = false;
            public bool cFontUnderline = false;
            public bool cFontItalic = false;

            /// <summary>
            /// Flags are taken in the order bold, underline, italic.
            /// </summary>
            public FontModifier(bool pFontBold, bool pFontUnderline, bool pFontItalic)
            {
                cFontBold = pFontBold;
                cFontUnderline = pFontUnderline;
                cFontItalic = pFontItalic;
            }
        }


        //Create a string representation of the pole's image
        private string PoleImage()
        {
            // Loads the first stored image of the current pole, rotates it according to a sidecar
            // corner file, scales it to 480 by 480 and saves it as a JPEG in the temp folder,
            // returning that path or an empty string.
            string lImageString = Path.GetTempPath() + "OCalc_Pole_Image.jpg";

            try
            {
                PPLMain.FileDelete(lImageString);
            }
            catch
            {

            }
            // Index 0 selects the first image in the pole's image set.
            int lSphSegmentImageIndex = 0;
            int lWidth = 480;
            int lHeight = 480;
            System.Drawing.RectangleF lImageRect = new System.Drawing.RectangleF(0, 0, lWidth, lHeight);
            // With no pole loaded, nothing is drawn and the result depends on the File.Exists
            // check at the end.
            PPLPole lPole = cPPLMain.GetPole();
            if (lPole != null)
            {
                // A pole with no stored images gives an empty string straight away.
                if (lPole.cImages.cImages.Count > lSphSegmentImageIndex)
                {
                    PPLPole.PoleImageSet.PoleImage lImage = lPole.cImages.cImages[lSphSegmentImageIndex] as PPLPole.PoleImageSet.PoleImage;
                    using (System.Drawing.Image lMasterImage = CorvusBitmap.FromFile(lImage.cImagePath))
                    {                        
                        // The corner file shares the image's path up to its last period and has
                        // the extension ".imcl".
                        int lPeriodLoc = lImage.cImagePath.LastIndexOf('.');
                        string lCornerFileName = lImage.cImagePath.Substring(0, lPeriodLoc) + ".imcl";
                        // Without a corner file the image is used in its stored orientation.
                        if (File.Exists(lCornerFileName))
                        {
                            try
                            {
                                using (StreamReader lCornerFile = new StreamReader(lCornerFileName ))
                                {
                                    string lCornerString = lCornerFile.ReadLine();
                                    string[] pCornerPointsSplit = lCornerString.Split( ',');
                                    // Only lines with 6 or 8 comma-separated values are used, and
                                    // only the first six are read, as three X,Y corner points.
                                    if (pCornerPointsSplit.Length == 6 || pCornerPointsSplit.Length == 8)
                                    {
                                        System.Drawing.PointF pCorner1 = new System.Drawing.PointF() ;
                                        System.Drawing.PointF pCorner2 = new System.Drawing.PointF(); 
                                        System.Drawing.PointF pCorner3 = new System.Drawing.PointF(); 
                                        pCorner1.X = (float)Convert.ToDouble(pCornerPointsSplit[0]);
                                        pCorner1.Y = (float)Convert.ToDouble(pCornerPointsSplit[1]);
                                        pCorner2.X = (float)Convert.ToDouble(pCornerPointsSplit[2]);
                                        pCorner2.Y = (float)Convert.ToDouble(pCornerPointsSplit[3]);
                                        pCorner3.X = (float)Convert.ToDouble(pCornerPointsSplit[4]);
                                        pCorner3.Y = (float)Convert.ToDouble(pCornerPointsSplit[5]);
                                        int lRotationAmt = 0;
                                        // The first negative coordinate chooses the rotation:
                                        // corner 1 X gives 90, corner 1 Y gives 180, corner 3 X
                                        // gives 270; for example a corner 1 of (−5, 10) rotates by
                                        // 90 degrees, and with none negative the image is left as
                                        // is.
                                        if (pCorner1.X < 0)
                                            lRotationAmt = 90;
                                        else if (pCorner1.Y < 0)
                                            lRotationAmt = 180;
                                        else if (pCorner3.X < 0)
                                            lRotationAmt = 270;

                                        // RotateFlip changes the loaded image in place before it
                                        // is drawn.
                                        switch (lRotationAmt)
                                        {
                                            case 90:
                                                lMasterImage.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                                break;
                                            case 180:
                                                lMasterImage.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
                                                break;
                                            case 270:
                                                lMasterImage.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
                                                break;
                                        }
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                        
                        // The canvas is a fixed 480 by 480, so the image is stretched to a square
                        // whatever its own proportions.
                        using (System.Drawing.Bitmap lCanvas = new System.Drawing.Bitmap((int)lImageRect.Width, (int)lImageRect.Height))
                        {
                            try
                            {
                                using (System.Drawing.Graphics lCombinedPoleDrawGraphic = System.Drawing.Graphics.FromImage(lCanvas))
                                {
                                    if (lMasterImage != null)
                                    {
                                        // The scaled image is saved as a JPEG over the file
                                        // deleted at the start; any drawing or saving error
                                        // returns an empty string.
                                        lCombinedPoleDrawGraphic.DrawImage(lMasterImage, 0, 0, lWidth, lHeight);
                                        //Save the Pole Image
                                        lCanvas.Save(lImageString, System.Drawing.Imaging.ImageFormat.Jpeg);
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
                {
                    return string.Empty;
                }
            }
            // Because the file was deleted at the start, its existence here means this call wrote
            // it.
            if (File.Exists(lImageString))
                return lImageString;
            else
                return string.Empty;
        }

        //function to create a cell filled with specific values
        private CellDefinition Cell(params object[] pParams)
        {
            // Builds a CellDefinition from loosely typed arguments, choosing the field by each
            // argument's runtime type: Cell(3, "Owner", JustifyCenter, Bold) gives a three-column,
            // centred, bold "Owner" cell.
            CellDefinition lReturn = new CellDefinition(1);

            foreach (object lItem in pParams)
            {
                // Arguments are applied in order, so a later argument of the same type overrides
                // an earlier one; a Color sets the background, a TextColor the text colour, and
                // arguments of any other type are ignored.
                if (lItem is int)
                    lReturn.cWidthInCells = (int)lItem;
                else if (lItem is string)
                    lReturn.cText = lItem as string;
                else if (lItem is Color)
                    lReturn.cBackgroundColor = (Color)lItem;
                else if (lItem is ParagraphAlignment)
                    lReturn.cAllignment = (ParagraphAlignment)lItem;
                else if (lItem is Font)
                    lReturn.cFont = (Font)lItem;
                else if (lItem is FontModifier)
                {
                    FontModifier lFM = (FontModifier)lItem;
                    lReturn.cFontBold = lFM.cFontBold;
                    lReturn.cFontUnderline = lFM.cFontUnderline;
                    lReturn.cFontItalic = lFM.cFontItalic;
                }
                else if (lItem is TextColor)
                    lReturn.cTextColor = ((TextColor)lItem).cColor;
            }
            return lReturn;
        }

        //Functions to handle row, column and table management functions ie create table, add row, close table
        private void CreateTable(double pWidth, int pColumns)
        {
            // Starts a new table in the last section and makes it the current one for AddRow.
            cCurrentTable = cDocument.LastSection.AddTable();
            for (int i = 0; i < pColumns; i++)
            {
                // All columns share the width equally: 10.5 in across 18 columns gives about 0.583
                // in each.
                cCurrentTable.AddColumn(new Unit(pWidth / pColumns, UnitType.Inch));
            }
        }

        /// <summary>
        /// Ends the current table. It needs at least one row, since it writes KeepWith on row 0.
        /// </summary>
        private void FinalizeTable(int pKeepWith = 20)
        {
            // KeepWith is capped at the row count minus one: a 7-row table with the default 20
            // gets 6, so the first row stays on the page with all the rows after it.
            cCurrentTable.Rows[0].KeepWith = Math.Min(pKeepWith, cCurrentTable.Rows.Count - 1);
            // Clearing the field means the next table must begin with CreateTable.
            cCurrentTable = null;
        }

        /// <summary>
        /// Appends a row to the current table and places each cell at a running column index,
        /// merging right when it spans more than one column. The caller must keep the widths within
        /// the column count: six cells of width 3 exactly fill an 18-column table.
        /// </summary>
        private Table AddRow(params CellDefinition[] pItems)
        {
            int lTotalWidth = 0;

            foreach (CellDefinition lItem in pItems)
            {
                lTotalWidth += lItem.cWidthInCells;
            }

            // The new row becomes cCurrentRow as well as being filled here.
            cCurrentRow = cCurrentTable.AddRow();

            int lColumn = 0;
            foreach (CellDefinition lItem in pItems)
            {
                // MergeRight counts extra columns, so a width of 3 merges the cell with the next
                // two.
                if (lItem.cWidthInCells > 1)
                    cCurrentRow[lColumn].MergeRight = lItem.cWidthInCells - 1;

                // Each cell receives one paragraph holding one formatted text run.
                Paragraph lParagraph = cCurrentRow[lColumn].AddParagraph();
                FormattedText lFormattedText = lParagraph.AddFormattedText(lItem.cText);
                lFormattedText.Bold = lItem.cFontBold;
                lFormattedText.Italic = lItem.cFontItalic;
                if (lItem.cFontUnderline == true)
                    lFormattedText.Underline = Underline.Single;

                // Only the size and name are taken from the cell's font; bold, italic and
                // underline come from the flags.
                lFormattedText.Font.Size = lItem.cFont.Size;
                lFormattedText.Font.Name = lItem.cFont.Name;
                // Any non-white background shades the cell and forces the text bold, whatever
                // cFontBold says.
                if (lItem.cBackgroundColor != Colors.White)
                {
                    cCurrentRow[lColumn].Shading.Color = lItem.cBackgroundColor;
                    lFormattedText.Bold = true;
                }
                if (lItem.cFontUnderline == true)
                    lFormattedText.Underline = Underline.Single;
                else
                    lFormattedText.Underline = Underline.None;

                // Text colour comes from cTextColor, black unless set, for example by
                // GetColorFromValueAndTolerance.
                lFormattedText.Color = lItem.cTextColor;
                // Alignment is set on the cell's format, so it applies to the whole cell.
                cCurrentRow[lColumn].Format.Alignment = lItem.cAllignment;

                // Advances past the columns this cell spans, so the next cell starts after a
                // merged block.
                lColumn += lItem.cWidthInCells;
            }
            // Returns the current table, letting a caller keep working on it.
            return cCurrentTable;
        }


        #endregion

        

        /// <summary>
        /// Empty constructor; all working state is set later by CreateReport.
        /// </summary>
        public Report()
           
        {

        }
    }
}
