extern alias P024;
using System.IO;
using System.Windows.Forms;
using PPL_Lib;
using Xunit;

namespace Tests
{
    public class OpenFromQrCodeTests
    {
        /// <summary>The QR code copied for the loaded pole opens that pole again from the clipboard (where the clipboard
        /// holds images); copying without a pole is refused.</summary>
        [Fact]
        public void CopiesTheQrCodeOfThePoleAndOpensThePoleFromIt()
        {
            string lSample = Path.GetFullPath(ReportDocument.Data("sample.pplx"));
            using (PPLMain lMain = new PPLMain())
            {
                lMain.AddPlugin(new P024::RenneRix.Plugin());
                lMain.Show();
                ToolStripMenuItem lMenu = (ToolStripMenuItem)HostDriver.FindItem(lMain.cToolStrip, "Open from QR code");
                Assert.Single(HostDriver.Answer(lMain, lMenu.DropDownItems[1].PerformClick));
                lMain.LoadPoleFromFile(lSample);
                Assert.Empty(HostDriver.Answer(lMain, lMenu.DropDownItems[1].PerformClick));
                string lOther = Path.GetFullPath(ReportDocument.Data("versions.pplx"));
                lMain.LoadPoleFromFile(lOther);
                // Mono's X11 clipboard hands no image back to the program that put it there: then the plug-in says so.
                bool lImage = Clipboard.GetImage() != null;
                Assert.Equal(lImage ? 0 : 1, HostDriver.Answer(lMain, lMenu.DropDownItems[0].PerformClick).Count);
                Assert.Equal(lImage ? lSample : lOther, lMain.LoadedPolePath);
            }
        }
    }
}
