extern alias P026;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using DrataTix;
using PPL_Lib;
using Xunit;

namespace Tests
{
    public class PhotoEditTests
    {
        /// <summary>The host's View > Photos behind its licence check (which refuses: the host has no key): the pole's
        /// photos in the viewer, as that menu entry shows them.</summary>
        static void ShowPhotos(PPLMain pMain)
        {
            pMain.cPhotoMeasure.ShowPoleImages(pMain.GetMainStructure());
            pMain.cPhotoMeasure.Show(pMain);
        }

        /// <summary>Photo Edit is offered only while the viewer has a photo. Under Mono no program is registered for a
        /// photo: starting one fails and the plug-in shows that message, and the host goes on.</summary>
        [Fact]
        public void OffersPhotoEditOnlyWithAPhotoAndReportsAFailedStart()
        {
            string lPhoto = Path.Combine(Path.GetTempPath(), "photoedit.jpg");
            using (Bitmap lBitmap = new Bitmap(64, 48)) lBitmap.Save(lPhoto, ImageFormat.Jpeg);
            string lPoleFile = Path.Combine(Path.GetTempPath(), "photoedit.pplx");
            File.WriteAllText(lPoleFile, File.ReadAllText(ReportDocument.Data("sample.pplx"))
                .Replace("<VALUE NAME=\"Owner\"", "<VALUE NAME=\"Image 1\" TYPE=\"String\">" + lPhoto + "</VALUE><VALUE NAME=\"Owner\""));
            CorvusImage_MessageBox.cSuppressMessageBoxes = true;
            try
            {
                using (PPLMain lMain = new PPLMain())
                {
                    lMain.AddPlugin(new P026::RenneRix.Plugin());
                    lMain.Show();
                    CorvusImageControl lViewer = lMain.cPhotoMeasure.corvusImageControl1;
                    ToolStripDropDownButton lImageMenu = (ToolStripDropDownButton)lViewer.toolStrip1.Items[0];
                    ToolStripItem lPhotoEdit = HostDriver.FindItem(lViewer.toolStrip1, "Photo Edit");

                    lMain.LoadPoleFromFile(ReportDocument.Data("sample.pplx"));
                    ShowPhotos(lMain);
                    Assert.False(HostDriver.Offered(lPhotoEdit, lImageMenu));

                    lMain.LoadPoleFromFile(lPoleFile);
                    ShowPhotos(lMain);
                    Assert.Equal(lPhoto, lViewer.GetCurrentImageData().cImagePath);
                    Assert.True(HostDriver.Offered(lPhotoEdit, lImageMenu));

                    Assert.Single(HostDriver.Answer(lMain, lPhotoEdit.PerformClick));
                    Assert.True(lMain.cPhotoMeasure.Visible);
                }
            }
            finally { CorvusImage_MessageBox.cSuppressMessageBoxes = false; }
        }
    }
}
