/*
 * Writes a grey 800×600 JPEG and its calibration file, then points the pole's Image 1 at it with
 * one decoration. The pole-images report then runs once per subtype. The centre pixel of each
 * saved image tells the plain layout (still grey) from the annotated one (blue).
 */
extern alias P028;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Document = MigraDocCore.DocumentObjectModel.Document;
using Orientation = MigraDocCore.DocumentObjectModel.Orientation;
using PPL_Lib;
using Xunit;
using CP = DrataTix.CorvusImageControl.CalibrationPoint;

namespace Tests
{
    [Collection("WinForms")]
    public class PoleImagesReportTests
    {
        /// <summary>The licence check with the report's placeholder key fails as written (its message suppressed here);
        /// behind it the report lays out each photo on its own page, plain or with its decorations drawn.</summary>
        [Fact]
        public void LaysOutPhotosPlainAndAnnotated()
        {
            // Keeps the licence message from blocking the run with a dialog.
            DrataTix.CorvusImage_MessageBox.cSuppressMessageBoxes = true;
            string lPhoto = Path.Combine(Path.GetTempPath(), "pole028.jpg");
            using (Bitmap lBitmap = new Bitmap(800, 600))
            {
                // Light grey has equal red, green and blue, so the plain image's blue minus red
                // stays near zero.
                using (Graphics g = Graphics.FromImage(lBitmap)) g.Clear(Color.LightGray);
                lBitmap.Save(lPhoto, ImageFormat.Jpeg);
            }
            // A calibrated photo (its .imcl beside it) shows its decorations.
            DrataTix.CorvusImageData lCalibration = new DrataTix.CorvusImageData { cImagePath = lPhoto, cHasBeenCalibrated = true, cCVT_Used = "White 13 Foot" };
            // Upper, middle and lower points at rows 100, 200 and 500 on column 400; both aux
            // points are left empty.
            lCalibration.SetUpperCalibrationPoint(new CP(400, 100, CP.ActualOrEstimated.ACTUAL));
            lCalibration.SetMiddleCalibrationPoint(new CP(400, 200, CP.ActualOrEstimated.ACTUAL));
            lCalibration.SetLowerCalibrationPoint(new CP(400, 500, CP.ActualOrEstimated.ACTUAL));
            lCalibration.SetAuxCalibrationPoint(new CP());
            lCalibration.SetAux2CalibrationPoint(new CP());
            // Writes the .imcl file next to the photo.
            lCalibration.SaveCalibrationPoints(true);
            using (PPLMain lMain = ReportDocument.Host("sample.pplx"))
            {
                PPLPole lPole = lMain.GetMainStructure();
                lPole.SetValue("Image 1", lPhoto);
                // The decoration's colour is #0000FF; only the annotated subtype must draw it.
                lPole.SetValue("Image 1 Decoration 1", "Line;100;300;700;300;#0000FF;10;h1;Attach 30 ft");
                Color[] lMid = new Color[2];
                for (int lSubtype = 0; lSubtype < 2; lSubtype++)
                {
                    // Subtype 0 lays out the plain photo, subtype 1 the annotated one.
                    P028::OCalcProReporting.Report lReport = new P028::OCalcProReporting.Report { SubtypeIndex = lSubtype };
                    Assert.True(lReport.IsApplicable(lMain, lPole));
                    Document lDocument = lMain.RunReport(lReport);
                    List<string> lImages = new List<string>();
                    DocumentText.Texts(lDocument, lImages);
                    // One photo gives exactly one image.
                    Assert.Single(lImages);
                    Assert.Equal(Orientation.Landscape, lDocument.Sections[0].PageSetup.Orientation);
                    // The centre pixel is read from the image file the report saved.
                    using (Bitmap lSaved = new Bitmap(lImages[0])) lMid[lSubtype] = lSaved.GetPixel(lSaved.Width / 2, lSaved.Height / 2);
                }
                // The limits of 30 and 60 leave room for JPEG colour noise: grey must stay close
                // to neutral, while the annotated centre must lean clearly to blue.
                Assert.True(lMid[0].B - lMid[0].R < 30);
                Assert.True(lMid[1].B - lMid[1].R > 60);
            }
        }
    }
}
