extern alias P023;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Oikonomos;
using PPL_Lib;
using Xunit;

namespace Tests
{
    /// <summary>The "Oikonomos" map as the host joins it, on a pole folder (the setting OIKONOMOS_PPLX) holding the CSV
    /// of three poles, a ground line without a pole and a row whose file is missing: the first start builds the index
    /// from the pole files, the second reads it (the CSV is gone by then).</summary>
    public class OikonomosTests
    {
        static string Pole(string pNumber, string pSpans)
        {
            return "<PPL><PPLScene><PPLGroundLine><PPLWoodPole><VALUE NAME=\"Pole Number\" TYPE=\"String\">" + pNumber
                + "</VALUE><VALUE NAME=\"ActiveVersion\" TYPE=\"Boolean\">True</VALUE>" + pSpans + "</PPLWoodPole></PPLGroundLine></PPLScene></PPL>";
        }

        static string Span(double pInches, double pAngle)
        {
            return "<PPLSpan><VALUE NAME=\"SpanDistanceInInches\" TYPE=\"Double\">" + pInches + "</VALUE><VALUE NAME=\"CoordinateA\" TYPE=\"Double\">" + pAngle + "</VALUE></PPLSpan>";
        }

        static void Mouse(Control pControl, string pEvent, int pX, int pY, int pDelta = 0)
        {
            typeof(Control).GetMethod("On" + pEvent, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(pControl, new object[] { new MouseEventArgs(MouseButtons.Left, 1, pX, pY, pDelta) });
        }

        /// <summary>Starts the host with the plug-in and checks the map: the poles' names and spans, each pole drawn where
        /// ViewportToLatLon puts its coordinates, each span drawn at its bearing to 90% of its length; after a drag and a
        /// wheel notch the point under the mouse stays and the drawing still agrees.</summary>
        static string[] StartAndCheck()
        {
            using (PPLMain lMain = new PPLMain())
            {
                lMain.Show();
                lMain.AddPlugin(new P023::RenneRix.Plugin());
                LandbaseForm lForm = (LandbaseForm)lMain.cDockedPanels["ff7e715a-0bf2-471f-ac70-295efe511f8f"];
                Assert.Equal("Oikonomos", lForm.Text);
                Assert.Same(lMain.cDockPanel, lForm.DockPanel);
                LandbaseControl lMap = lForm.ppl_LandbaseControl1;
                Action Check = () =>
                {
                    using (Bitmap lBitmap = new Bitmap(lMap.Width, lMap.Height))
                    {
                        lMap.DrawToBitmap(lBitmap, lMap.ClientRectangle);
                        int lLat0, lLon0, lLat1, lLon1;
                        lMap.ViewportToLatLon(0, 0, out lLat0, out lLon0);
                        lMap.ViewportToLatLon(1000, 1000, out lLat1, out lLon1);
                        // Inches of a pixel: 1/500000 degree of latitude is about 111,320 m / 500000.
                        double lInches = (lLat0 - lLat1) / 1000.0 * 111320 / 0.0254 / 500000;
                        Func<double, double, Color, bool> Drawn = (x, y, c) => Enumerable.Range(0, 9)
                            .Any(i => lBitmap.GetPixel((int)Math.Round(x) + i % 3 - 1, (int)Math.Round(y) + i / 3 - 1).ToArgb() == c.ToArgb());
                        foreach (PPLX lPole in lMap.cQuadTree)
                        {
                            double lX = (lPole.cLongitude - lLon0) * 1000.0 / (lLon1 - lLon0), lY = (lPole.cLatitude - lLat0) * 1000.0 / (lLat1 - lLat0);
                            Assert.True(Drawn(lX, lY, Color.Black), lPole.cName);
                            foreach (PPLX.DisplayedSpan lSpan in lPole.cDisplayedSpans)
                                Assert.True(Drawn(lX + 0.9 * lSpan.cSpanLength / lInches * Math.Cos(lSpan.cRealWorldAngle), lY - 0.9 * lSpan.cSpanLength / lInches * Math.Sin(lSpan.cRealWorldAngle), Color.Blue), lPole.cName);
                        }
                    }
                };
                Check();
                int lLat, lLon, lLatAfter, lLonAfter;
                lMap.ViewportToLatLon(100, 100, out lLat, out lLon);
                Mouse(lMap, "MouseDown", 100, 100);
                Mouse(lMap, "MouseMove", 140, 70);
                Mouse(lMap, "MouseUp", 140, 70);
                lMap.ViewportToLatLon(140, 70, out lLatAfter, out lLonAfter);
                Assert.Equal((lLat, lLon), (lLatAfter, lLonAfter));
                Mouse(lMap, "MouseWheel", 140, 70, 120);
                lMap.ViewportToLatLon(140, 70, out lLatAfter, out lLonAfter);
                Assert.Equal((lLat, lLon), (lLatAfter, lLonAfter));
                Check();
                return lMap.cQuadTree.OrderBy(p => p.cName).Select(p => p.cName + ":" + string.Join(" ", p.cDisplayedSpans.Select(s => s.cSpanLength + "@" + s.cRealWorldAngle.ToString("0.00")))).ToArray();
            }
        }

        [Fact]
        public void BuildsTheIndexThenReadsItAndDrawsThePoles()
        {
            string lFolder = Path.Combine(Path.GetTempPath(), "oikonomos") + Path.DirectorySeparatorChar;
            if (Directory.Exists(lFolder)) Directory.Delete(lFolder, true);
            Directory.CreateDirectory(lFolder);
            File.WriteAllText(lFolder + "LatLong_StrctNum_InspID.csv", "\"Latitude\",\"Longitude\",\"Structure\",\"Inspection\"\n45.5000,-122.6000,S1,101\n"
                + "45.5005,-122.5995,S5,105\n45.5010,-122.6000,S2,102\n45.5000,-122.5985,S3,103\n45.5020,-122.5990,S4,104\n");
            // P-1: a span east, one just beside it (merged, the longer kept), one north, one in a bundle and one short (neither shown).
            File.WriteAllText(lFolder + "45.5000_101.pplx", Pole("P-1", Span(1200, 0) + Span(1500, 0.005) + Span(1800, Math.PI / 2)
                + "<PPLSpanBundle>" + Span(2000, 2) + "</PPLSpanBundle>" + Span(30, 1)));
            File.WriteAllText(lFolder + "45.5010_102.pplx", Pole("P-2", Span(2400, Math.PI)));
            File.WriteAllText(lFolder + "45.5000_103.pplx", Pole("P-3", Span(600, -Math.PI / 2)));
            // A file with a ground line and no pole: its row keeps the file's name, and the rows after it are read.
            File.WriteAllText(lFolder + "45.5005_105.pplx", "<PPL><PPLScene><PPLGroundLine></PPLGroundLine></PPLScene></PPL>");
            Environment.SetEnvironmentVariable("OIKONOMOS_PPLX", lFolder);

            string[] lExpected = { "45.5005_105:", "P-1:1500@0.00 1800@1.57", "P-2:2400@3.14", "P-3:600@-1.57" };
            Assert.Equal(lExpected, StartAndCheck());
            Assert.True(File.Exists(lFolder + "PPL_Index.pplidx"));
            File.Delete(lFolder + "LatLong_StrctNum_InspID.csv");
            Assert.Equal(lExpected, StartAndCheck());
        }
    }
}
