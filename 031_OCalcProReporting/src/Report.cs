/*
 * Builds a document in which each added pole gets a report section whose last paragraph holds a
 * centred QR code image of the loaded pole path. CreateReport must run first, because AddPole
 * reads the main object and the document that it stores. GetReport hands back that document, and
 * Reset clears both fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using PPL_Lib;
using System.IO;
using ZXing.Common;
using ZXing.Rendering;
using ZXing.QrCode;

namespace OCalcProReporting
{
    public class Report : ReportTemplate
    {
        private PPLMain cPPLMain;

        private Document cDocument;                                    // The document that we will build (this gets returned by GetReport()).

        public override REPORT_TYPE Type { get { return REPORT_TYPE.STANDARD; } }

        public override string Name { get { return "QR Code"; } }
        public override string Description { get { return Name; } }

        public override string ToString() { return Name; }

        /// <summary>
        /// Returns false only when Filtered is set; the pole itself is not examined.
        /// </summary>
        public override bool IsApplicable(PPLMain pPPLMain, PPLPole pPole)
        {
            if (Filtered) return false;
            return true;
        }
        public override bool IsApplicableForType(PPLMain.POLE_TYPE pType)
        {
            if (Filtered) return false;
            return true;
        }

        /// <summary>
        /// Each call replaces any earlier document with an empty one.
        /// </summary>
        public override void CreateReport(PPLMain pPPLMain, List<FileInfo> pSelectedFiles)
        {
            cPPLMain = pPPLMain;
            // Basic initialization
            cDocument = new Document();
        }


        /// <summary>
        /// The pole and its name are not used here; the QR content comes from
        /// cPPLMain.LoadedPolePath.
        /// </summary>
        public override void AddPole(PPLPole pPole, string pPoleName)
        {

            // Start page setup
            Section s = cPPLMain.BuildStandardReportHeader(cDocument, "QR Code", true);
            s.PageSetup.Orientation = Orientation.Portrait;

            // Add linebreak after header.
            Paragraph par = s.LastParagraph;
            par.AddLineBreak();

            // QR code generation
            try
            {
                // Encodes the path as a 256 by 256 module matrix, and the renderer then turns it
                // into a bitmap.
                BitMatrix bitMatrix = new QRCodeWriter().encode(cPPLMain.LoadedPolePath, ZXing.BarcodeFormat.QR_CODE, 256, 256);
                Bitmap bMap = new BitmapRenderer().Render(bitMatrix, ZXing.BarcodeFormat.QR_CODE, cPPLMain.LoadedPolePath);
                // The bitmap goes to a temporary file because ImageSource.FromFile loads images
                // from a path.
                String lStr = System.IO.Path.GetTempFileName() + ".png";
                bMap.Save(lStr);
                par.AddImage(ImageSource.FromFile(lStr));
                par.Format.Alignment = ParagraphAlignment.Center;
            }
            catch {
                // oh well
            }
        }

        /// <summary>
        /// Returns null before CreateReport or after Reset.
        /// </summary>
        public override Document GetReport()
        {
            return cDocument;
        }

        public override void ShowReport(PPLMain pPPLMain, PPLPole pPole)
        {
            throw new NotImplementedException("Report is not REPORT_TYPE.STANDALONE");
        }

        /// <summary>
        /// After this, CreateReport must run again before AddPole.
        /// </summary>
        public override void Reset()
        {
            cPPLMain = null;
            cDocument = null;
        }
    }
}
