// Stand-in for the host's Reports menu and report page header (PPL_Lib.PPLMain): lists every ReportTemplate
// found beside the host, offers those applicable to the loaded pole, runs the chosen one and saves its PDF.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using MigraDocCore.Rendering;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;

namespace PPL_Lib
{
    public partial class PPLMain
    {
        public enum POLE_TYPE
        {
            POLE,
            POLE_LATTICE_STRUCTURE,
            NOTES,
            IGNORED
        }

        public readonly List<ReportTemplate> cReports = new List<ReportTemplate>();
        private ToolStripDropDownButton cReportsMenu;

        /// <summary>The path of the pole a report is made for: the loaded file.</summary>
        public string ReportingLoadedPolePath
        {
            get { return LoadedPolePath; }
        }

        /// <summary>Keeps one report object for each form (SubtypeIndex) of a report class.</summary>
        private void AddReportClass(Type pType)
        {
            ReportTemplate lReport = (ReportTemplate)Activator.CreateInstance(pType);
            for (int lIndex = 0; lIndex <= lReport.SubtypesCount; lIndex++)
            {
                if (lIndex > 0) lReport = (ReportTemplate)Activator.CreateInstance(pType);
                lReport.SubtypeIndex = lIndex;
                cReports.Add(lReport);
            }
        }

        public static POLE_TYPE GetPoleType(PPLPole pPole)
        {
            return pPole is PPLLatticeStructure ? POLE_TYPE.POLE_LATTICE_STRUCTURE : POLE_TYPE.POLE;
        }

        /// <summary>The reports offered for the loaded pole.</summary>
        public List<ReportTemplate> GetApplicableReports()
        {
            List<ReportTemplate> lReports = new List<ReportTemplate>();
            PPLPole lPole = GetMainStructure();
            if (lPole == null) return lReports;
            foreach (ReportTemplate lReport in cReports)
            {
                try
                {
                    if (lReport.IsApplicableForType(GetPoleType(lPole)) && lReport.IsApplicable(this, lPole)) lReports.Add(lReport);
                }
                catch (Exception ex) { Console.Error.WriteLine("Report " + lReport.Name + ": " + ex.Message); }
            }
            return lReports;
        }

        /// <summary>Runs a report on the loaded pole and returns the document it built. Images reports add from files
        /// are read through the package's image source.</summary>
        public Document RunReport(ReportTemplate pReport)
        {
            if (ImageSource.ImageSourceImpl == null) ImageSource.ImageSourceImpl = new ImageSharpImageSource<Rgba32>();
            PPLPole lPole = GetMainStructure();
            List<FileInfo> lFiles = new List<FileInfo>();
            if (LoadedPolePath != "") lFiles.Add(new FileInfo(LoadedPolePath));
            pReport.CreateReport(this, lFiles);
            pReport.AddPole(lPole, lPole.GetValueString("Pole Number"));
            Document lDocument = pReport.GetReport();
            pReport.Reset();
            return lDocument;
        }

        public static void SaveReportPdf(Document pDocument, string pPath)
        {
            PdfDocumentRenderer lRenderer = new PdfDocumentRenderer(true) { Document = pDocument };
            lRenderer.RenderDocument();
            lRenderer.PdfDocument.Save(pPath);
        }

        private void BuildReportsMenu()
        {
            cReportsMenu = AddMenu("Reports");
            cReportsMenu.DropDownItems.Add("(no pole loaded)").Enabled = false;
            cReportsMenu.DropDownOpening += delegate
            {
                cReportsMenu.DropDownItems.Clear();
                foreach (ReportTemplate lReport in GetApplicableReports())
                {
                    ReportTemplate lChosen = lReport;
                    cReportsMenu.DropDownItems.Add(lReport.Name.Replace("&", "&&"), null, delegate { RunReportToFile(lChosen); });
                }
                if (cReportsMenu.DropDownItems.Count == 0) cReportsMenu.DropDownItems.Add("(no report applies)").Enabled = false;
            };
        }

        private void RunReportToFile(ReportTemplate pReport)
        {
            try
            {
                Document lDocument = RunReport(pReport);
                if (IsDisposed) return; // the report ended the program (Application.Exit)
                using (SaveFileDialog lDialog = new SaveFileDialog { Filter = "PDF (.pdf)|*.pdf", FileName = pReport.Name + ".pdf" })
                {
                    if (lDialog.ShowDialog(this) != DialogResult.OK) return;
                    SaveReportPdf(lDocument, lDialog.FileName);
                }
            }
            catch (Exception ex) { PPLMessageBox.Show(ex, "Error in " + pReport.Name); }
        }

        /// <summary>Adds the standard first section of a report: its title, the pole and the file it comes from, and an
        /// empty last paragraph that a report may write its own header line into.</summary>
        public Section BuildStandardReportHeader(Document pDocument, string pTitle, bool pNewSection)
        {
            Section lSection = pNewSection || pDocument.LastSection == null ? pDocument.AddSection() : pDocument.LastSection;
            Paragraph lTitle = lSection.AddParagraph(pTitle);
            lTitle.Format.Font.Size = 16;
            lTitle.Format.Font.Bold = true;
            PPLPole lPole = GetMainStructure();
            if (lPole != null) lSection.AddParagraph("Pole: " + lPole.GetValueString("Pole Number"));
            if (LoadedPolePath != "") lSection.AddParagraph("File: " + Path.GetFileName(LoadedPolePath));
            lSection.AddParagraph("Date: " + DateTime.Now.ToString("yyyy-MM-dd"));
            lSection.AddParagraph();
            return lSection;
        }
    }
}
