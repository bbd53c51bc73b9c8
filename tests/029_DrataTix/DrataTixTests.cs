/*
 * Tests the image library's parts one at a time: the licence gate, the EXIF reader, the .imcl
 * calibration file round trip, the camera scene solver and the bitmap filters. The round trip runs
 * under a culture with decimal commas, for both range-pole and three-target calibrations. The
 * solver test builds a scene at 2 px per inch and traces pixel rows to heights in inches.
 */
using System;
using System.Drawing;
using System.IO;
using DrataTix;
using FenlaTix;
using Xunit;
using CP = DrataTix.CorvusImageControl.CalibrationPoint;

namespace Tests.DrataTixTests
{
    [Collection("WinForms")]
    public class DrataTixTests
    {
        [Fact]
        public void LicenceCheckStaysInForce()
        {
            // A refused key would otherwise show a message box and block the test.
            CorvusImage_MessageBox.cSuppressMessageBoxes = true;
            using (CorvusImageControl c = new CorvusImageControl())
            {
                // The key is refused, so setup never runs and the zoom list stays empty.
                c.ActivateCorvusImageControl("any other key");
                // Behind the check the control is never set up: no zoom steps.
                Assert.Empty(c.listBoxZoom.Items);
            }
        }

        [Fact]
        public void ExifReaderReadsTheTagsOfAPhoto()
        {
            // exif.jpg carries the EXIF tags Make "Canon" and Model "PowerShot A1".
            ExifReader r = new ExifReader(ReportDocument.Data("exif.jpg"));
            Assert.Equal("Canon", r.GetMake());
            Assert.Equal("PowerShot A1", r.GetModel());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CalibrationFileRoundTrip(bool pRangePole)
        {
            // Under a culture with a decimal comma, which the file also uses between fields
            System.Globalization.CultureInfo lCulture = System.Globalization.CultureInfo.CurrentCulture;
            // In de-DE, 860.5 is written "860,5", so any field separator in the file must survive
            // a comma inside a number.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            // The old culture is restored in the finally block so that later tests keep their own.
            try { RoundTrip(pRangePole); }
            finally { System.Globalization.CultureInfo.CurrentCulture = lCulture; }
        }

        static void RoundTrip(bool pRangePole)
        {
            // Each run gets its own folder, which is deleted at the end.
            string dir = Path.Combine(Path.GetTempPath(), "imcl" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            CorvusImageData d = new CorvusImageData();
            d.cImagePath = Path.Combine(dir, "pole.jpg");
            d.cHasBeenCalibrated = true;
            if (pRangePole)
            {
                d.cCVT_Used = "8 ft Range Pole";
                // Three range-pole points. The middle one is estimated and has a fractional Y, so
                // both the flag and the decimal must survive.
                d.cRangePoleCalibrationPoints = new System.Collections.Generic.List<CP> { new CP(10, 100, CP.ActualOrEstimated.ACTUAL), new CP(11, 200.5, CP.ActualOrEstimated.ESTIMATED), new CP(12, 300, CP.ActualOrEstimated.ACTUAL) };
            }
            else
            {
                d.cCVT_Used = "White 13 Foot";
                // X values 800, 801 and 802 tell the three points apart after loading. The middle
                // point is estimated with Y 860.5.
                d.SetUpperCalibrationPoint(new CP(800, 788, CP.ActualOrEstimated.ACTUAL));
                d.SetMiddleCalibrationPoint(new CP(801, 860.5, CP.ActualOrEstimated.ESTIMATED));
                d.SetLowerCalibrationPoint(new CP(802, 932, CP.ActualOrEstimated.ACTUAL));
                d.SetAuxCalibrationPoint(new CP());
                d.SetAux2CalibrationPoint(new CP());
            }
            // The rotation is saved together with the points.
            d.SetRotation(90);
            d.SaveCalibrationPoints(true);
            // The calibration file takes the photo's name with the extension .imcl.
            Assert.True(File.Exists(Path.Combine(dir, "pole.imcl")));

            // A new data object knows only the image path, so everything it holds afterwards comes
            // from the file.
            CorvusImageData r = new CorvusImageData();
            r.cImagePath = d.cImagePath;
            r.LoadCalibrationPoints();
            Assert.True(r.cHasBeenCalibrated);
            Assert.Equal(d.cCVT_Used, r.cCVT_Used);
            Assert.Equal(90, r.GetRotation());
            if (pRangePole)
            {
                Assert.Equal(3, r.cRangePoleCalibrationPoints.Count);
                Assert.Equal(200.5, r.cRangePoleCalibrationPoints[1].Y, 2);
                Assert.Equal(CP.ActualOrEstimated.ESTIMATED, r.cRangePoleCalibrationPoints[1].AorE);
                // A turn alone is saved too
                d.SetRotation(180);
                // Saving with false after a rotation change must still rewrite the rotation.
                d.SaveCalibrationPoints(false);
                r.LoadCalibrationPoints();
                Assert.Equal(180, r.GetRotation());
            }
            else
            {
                Assert.Equal(860.5, r.GetMiddleCalibrationPoint().Y, 2);
                Assert.Equal(CP.ActualOrEstimated.ESTIMATED, r.GetMiddleCalibrationPoint().AorE);
                Assert.Equal(CP.ActualOrEstimated.ACTUAL, r.GetLowerCalibrationPoint().AorE);
                // X 802 shows the lower point was not swapped with the others.
                Assert.Equal(802, r.GetLowerCalibrationPoint().X, 2);
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void SolverTurnsPointsIntoHeights()
        {
            // Targets 2 px per inch apart, ground at row 1100.
            CamScene s = new CamScene();
            // Upper and lower targets are each 36 in from the middle. Rows 788 to 860 and 860 to
            // 932 are 72 px each, which gives 2 px per inch.
            s.cTargetDistMiddleToUpper = 36;
            s.cTargetDistMiddleToLower = 36;
            // 84 in matches the lower target: 932 + 84 × 2 = 1100, the ground row.
            s.cTargetHeight = 84;
            s.cCalibrationUpperBC = new FPOINT(800, 788);
            s.cCalibrationMiddleBC = new FPOINT(800, 860);
            s.cCalibrationLowerBC = new FPOINT(800, 932);
            s.cCalibrationAuxBC = new FPOINT(0, 0);
            s.cCalibrationAux2BC = new FPOINT(0, 0);
            s.cImageOriginBC = new FPOINT(0, 0);
            s.cImageExtentsBC = new FPOINT(1600, 1200);
            // Points picked on their targets are the ones fitted.
            s.cCalibrationUpperBC.AorE = s.cCalibrationMiddleBC.AorE = s.cCalibrationLowerBC.AorE = CP.ActualOrEstimated.ACTUAL;
            s.cImage_Width = 1600;
            s.cImage_Height = 1200;
            // Heights and distances are read only after the scene is solved.
            s.SolveScene();
            // Worked numbers: (1100 − 284) / 2 = 408 in, row 1100 gives 0, and a 200 px horizontal
            // gap at 2 px per inch gives 100 in.
            Assert.Equal(408, s.GetHeight(new FPOINT(800, 284)), 0);
            Assert.Equal(0, s.GetHeight(new FPOINT(800, 1100)), 0);
            Assert.Equal(100, s.GetDistanceStandardCamera(new FPOINT(700, 600), new FPOINT(900, 600), 0), 0);
            // A placeholder target scales by the pole length between upper and lower instead.
            s.cCalibrationUpperBC = new FPOINT(800, 284);
            s.cCalibrationLowerBC = new FPOINT(800, 1100);
            // (1100 − 692) / 2 = 204 in; row 1202 lies below the ground, giving (1100 − 1202) / 2
            // = −51.
            Assert.Equal(204, s.GetHeightByRule(new FPOINT(800, 692), 408), 0);
            Assert.Equal(-51, s.GetHeightByRule(new FPOINT(800, 1202), 408), 0);
        }

        [Fact]
        public void FiltersChangePixelsInPlace()
        {
            // Two pixels: the first tests invert and brightness, the second grayscale.
            using (Bitmap b = new Bitmap(2, 1))
            {
                b.SetPixel(0, 0, Color.FromArgb(255, 200, 100, 0));
                b.SetPixel(1, 0, Color.FromArgb(255, 10, 20, 30));
                // Invert maps each channel to 255 minus its value: 200, 100, 0 becomes 55, 155,
                // 255, with a little tolerance.
                BitmapFilter.Invert(b);
                Color i = b.GetPixel(0, 0);
                Assert.InRange(i.R, 53, 57);
                Assert.InRange(i.G, 153, 157);
                Assert.InRange(i.B, 253, 255);
                // The second pixel was inverted to 245, 235, 225, so its grey value stays above
                // 200 whatever channel weights are used.
                BitmapFilter.Grayscale(b);
                Color g = b.GetPixel(1, 0);
                Assert.True(g.R == g.G && g.G == g.B && g.R > 200);
                int before = b.GetPixel(0, 0).R;
                // A brightness of 20 should add about 20 to each channel; the first pixel's red
                // starts at 55, so it cannot clip at 255.
                BitmapFilter.Brightness(b, 20);
                Assert.InRange(b.GetPixel(0, 0).R, before + 18, before + 22);
            }
        }
    }
}
