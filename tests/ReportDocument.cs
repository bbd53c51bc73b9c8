using System.Collections.Generic;
using System.IO;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.IO;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using PPL_Lib;

namespace Tests
{
    /// <summary>Runs a report on a sample pole as the host's Reports menu does, and reads the document it built.</summary>
    public static class ReportDocument
    {
        public static string Data(string pName) { return Path.GetFullPath(Path.Combine("..", "..", "..", "data", pName)); }

        public static PPLMain Host(string pSample)
        {
            PPLMain lMain = new PPLMain();
            lMain.LoadPoleFromFile(Data(pSample));
            return lMain;
        }

        /// <summary>True when the host's Reports menu offers the report on the loaded pole.</summary>
        public static bool Offered(PPLMain pMain, ReportTemplate pReport)
        {
            pMain.cReports.Add(pReport);
            return pMain.GetApplicableReports().Contains(pReport);
        }

        /// <summary>Every paragraph's text, a line each (table cells in order).</summary>
        public static string Text(Document pDocument)
        {
            return DdlWriter.WriteToString(pDocument);
        }

        /// <summary>The images in the document's paragraphs and table cells.</summary>
        public static List<Image> Images(Document pDocument)
        {
            List<Image> lImages = new List<Image>();
            foreach (Section lSection in pDocument.Sections)
                foreach (DocumentObject lElement in lSection.Elements)
                {
                    if (lElement is Paragraph) AddImages((Paragraph)lElement, lImages);
                    if (lElement is Table)
                        foreach (Row lRow in ((Table)lElement).Rows)
                            foreach (Cell lCell in lRow.Cells)
                                foreach (DocumentObject lInCell in lCell.Elements)
                                    if (lInCell is Paragraph) AddImages((Paragraph)lInCell, lImages);
                }
            return lImages;
        }

        private static void AddImages(Paragraph pParagraph, List<Image> pImages)
        {
            foreach (DocumentObject lElement in pParagraph.Elements)
                if (lElement is Image && File.Exists(((Image)lElement).Source.Name)) pImages.Add((Image)lElement);
        }
    }

    /// <summary>Reads back what a report's document holds.</summary>
    public static class DocumentText
    {
        /// <summary>Every text of the document (cells and paragraphs), and the file of every image in it.</summary>
        public static List<string> Texts(DocumentObject pObject, List<string> pImages = null)
        {
            List<string> lTexts = new List<string>();
            Walk(pObject, lTexts, pImages ?? new List<string>());
            return lTexts;
        }

        private static void Walk(DocumentObject pObject, List<string> pTexts, List<string> pImages)
        {
            if (pObject is Text) pTexts.Add(((Text)pObject).Content);
            else if (pObject is Image) pImages.Add(((Image)pObject).Source.Name);
            else if (pObject is Document) foreach (Section s in ((Document)pObject).Sections) Walk(s, pTexts, pImages);
            else if (pObject is Section) Walk(((Section)pObject).Elements, pTexts, pImages);
            else if (pObject is Paragraph) Walk(((Paragraph)pObject).Elements, pTexts, pImages);
            else if (pObject is FormattedText) Walk(((FormattedText)pObject).Elements, pTexts, pImages);
            else if (pObject is Table) foreach (Row r in ((Table)pObject).Rows) foreach (Cell c in r.Cells) Walk(c.Elements, pTexts, pImages);
            else if (pObject is DocumentObjectCollection) foreach (DocumentObject o in (DocumentObjectCollection)pObject) Walk(o, pTexts, pImages);
        }
    }
}
