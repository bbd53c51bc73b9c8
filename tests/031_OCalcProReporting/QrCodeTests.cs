/*
 * Runs the P031 reporting plug-in's report on a host loaded from sample.pplx. It checks that the
 * document has a "QR Code" text and exactly one image, and that this image decodes to the host's
 * loaded pole path.
 */
extern alias P031;
using System.Drawing;
using PPL_Lib;
using Xunit;
using static Tests.ReportDocument;

namespace Tests
{
    public class QrCodeTests
    {
        [Fact]
        public void QrCodeUnderTheHeaderHoldsTheLoadedPolesPath()
        {
            using (PPLMain lMain = Host("sample.pplx"))
            {
                P031::OCalcProReporting.Report lReport = new P031::OCalcProReporting.Report();
                Assert.True(Offered(lMain, lReport));
                MigraDocCore.DocumentObjectModel.Document lDocument = lMain.RunReport(lReport);
                Assert.Contains("QR Code", Text(lDocument));
                // Assert.Single fails unless the document holds exactly one image; its Source.Name
                // is opened as an image file and handed to ZXing.
                using (Bitmap lBitmap = new Bitmap(Assert.Single(Images(lDocument)).Source.Name))
                    Assert.Equal(lMain.LoadedPolePath, new ZXing.BarcodeReader().Decode(lBitmap).Text);
            }
        }
    }
}
