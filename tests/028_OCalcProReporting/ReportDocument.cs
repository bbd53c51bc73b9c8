using System.Collections.Generic;
using System.IO;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using PPL_Lib;

namespace Tests
{
    /// <summary>Runs a report as the host does and reads back what its document holds.</summary>
    public static class DocumentText
    {
        public static string Data(string pName) { return Path.GetFullPath(Path.Combine("..", "..", "..", "data", pName)); }

        public static PPLMain Host(string pSample)
        {
            PPLMain lMain = new PPLMain();
            lMain.LoadPoleFromFile(Data(pSample));
            return lMain;
        }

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
