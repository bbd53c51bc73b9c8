// Stand-in for the host's photo viewer (PPL_Lib.PPLMain.cPhotoMeasure): a window holding part 029's photo
// measurement control, showing the loaded pole's photos. Before it uses the control the host activates it with the
// licence key it has: none, so the control's check refuses and ends the program.
using System;
using System.IO;
using System.Windows.Forms;
using DrataTix;

namespace PPL_Lib
{
    public partial class PPLPhotoMeasure : Form
    {
        public CorvusImageControl corvusImageControl1 = new CorvusImageControl { Dock = DockStyle.Fill };

        public PPLPhotoMeasure()
        {
            string lShipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Galrovik");
            if (CorvusImageControl.cAlternateCameraCVTpath == string.Empty && Directory.Exists(lShipped))
                CorvusImageControl.cAlternateCameraCVTpath = lShipped;
            Text = "Photos";
            Width = 900;
            Height = 650;
            Controls.Add(corvusImageControl1);
            FormClosing += delegate (object sender, FormClosingEventArgs e)
            {
                if (e.CloseReason != CloseReason.UserClosing) return;
                e.Cancel = true;
                Hide();
            };
        }

        /// <summary>Shows the pole's photos in the viewer, the first one current.</summary>
        public void ShowPoleImages(PPLPole pPole)
        {
            corvusImageControl1.Reset();
            if (pPole == null) return;
            foreach (PPLPole.PoleImageSet.PoleImage lImage in pPole.cImages.cImages)
            {
                CorvusImageData lData = new CorvusImageData { cImagePath = lImage.cImagePath };
                lData.LoadCalibrationPoints();
                corvusImageControl1.AddImage(lData);
            }
            if (corvusImageControl1.GetImageCount() > 0) corvusImageControl1.SetCurrentImage(0);
        }
    }

    public partial class PPLMain
    {
        public PPLPhotoMeasure cPhotoMeasure = new PPLPhotoMeasure();

        private void ShowPhotos()
        {
            cPhotoMeasure.corvusImageControl1.ActivateCorvusImageControl("");
            if (IsDisposed) return;
            cPhotoMeasure.ShowPoleImages(GetMainStructure());
            cPhotoMeasure.Show(this);
        }
    }
}
