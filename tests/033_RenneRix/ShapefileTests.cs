/*
 * Drives the P033 plug-in's docked shapefile panel inside the host window. Two shapefiles are
 * written to the temp folder with NetTopologySuite: a triangle, and two points. Both are opened
 * through the panel's first toolstrip button, answering the file dialog. The panel's ToView maps
 * world coordinates to map pixels, and the test checks its orientation and scale. The map panel is
 * then drawn into a bitmap, and colours are read at mapped points: red at each point, blue fill
 * inside the triangle, and white background outside it.
 */
extern alias P033;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EGIS.MainForm;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using PPL_Lib;
using Xunit;

namespace Tests
{
    /// <summary>The "Shapefile" panel as the host joins it: docked in the main window, it opens a polygon shapefile and
    /// a point shapefile (written here with NetTopologySuite) and draws their shapes where their coordinates put them.</summary>
    public class ShapefileTests
    {
        [Fact]
        public void OpensShapefilesAndDrawsTheirShapesWhereTheirCoordinatesPutThem()
        {
            string lPolygons = Path.Combine(Path.GetTempPath(), "shape033_polygon.shp"), lPoints = Path.Combine(Path.GetTempPath(), "shape033_points.shp");
            // A triangle below the diagonal of (0,0)-(6,6), one point inside it, one above it.
            Polygon lTriangle = new Polygon(new LinearRing(new[] { new Coordinate(0, 0), new Coordinate(6, 6), new Coordinate(6, 0), new Coordinate(0, 0) }));
            Shapefile.WriteAllFeatures(new[] { new Feature(lTriangle, new AttributesTable { { "name", "lot" } }) }, lPolygons);
            Shapefile.WriteAllFeatures(new[] { new Feature(new NetTopologySuite.Geometries.Point(5, 2), new AttributesTable { { "name", "in" } }),
                                               new Feature(new NetTopologySuite.Geometries.Point(1, 4), new AttributesTable { { "name", "out" } }) }, lPoints);
            using (PPLMain lMain = new PPLMain())
            {
                lMain.Show();
                lMain.AddPlugin(new P033::RenneRix.Plugin());
                // The panel is fetched by its key from the host's docked panels and cast to
                // MainForm; Assert.Same proves it is docked into the host's own dock panel.
                MainForm lPanel = (MainForm)lMain.cDockedPanels["fe8600f9-40ba-4ad9-98fb-2abd3de903a9"];
                Assert.Same(lMain.cDockPanel, lPanel.DockPanel);
                // The predicate accepts any ToolStrip, so the first one found is used and its
                // first item is taken as the open command.
                ToolStripItem lOpen = HostDriver.Find<ToolStrip>(lPanel, s => true).Items[0];
                // The answer string joins the file path and "Open" with a bar; the polygons are
                // opened before the points.
                HostDriver.Answer(lMain, lOpen.PerformClick, lPolygons + "|Open");
                HostDriver.Answer(lMain, lOpen.PerformClick, lPoints + "|Open");

                Panel lMap = HostDriver.Find<Panel>(lPanel, p => true);
                PointF lLow = lPanel.ToView(new Coordinate(0, 0)), lHigh = lPanel.ToView(new Coordinate(6, 6));
                // Screen Y grows downward, so the (6,6) corner must sit right of and above (0,0):
                // X rises while Y falls.
                Assert.True(lLow.X < lHigh.X && lLow.Y > lHigh.Y);
                // The 6-unit extent must match the smaller client side less 20, to one decimal
                // place; a 400 by 300 client area puts (6,6) 280 pixels right of (0,0).
                Assert.Equal(Math.Min(lMap.ClientSize.Width, lMap.ClientSize.Height) - 20, lHigh.X - lLow.X, 1);
                using (Bitmap lView = new Bitmap(lMap.Width, lMap.Height))
                {
                    lMap.DrawToBitmap(lView, new Rectangle(0, 0, lMap.Width, lMap.Height));
                    // The mapped point is truncated to whole pixels before the bitmap is read.
                    Color At(double pX, double pY) { PointF p = lPanel.ToView(new Coordinate(pX, pY)); return lView.GetPixel((int)p.X, (int)p.Y); }
                    Assert.Equal(Color.Red.ToArgb(), At(5, 2).ToArgb());
                    Assert.Equal(Color.Red.ToArgb(), At(1, 4).ToArgb());
                    // (4,1) lies inside the triangle but away from both points, so it must show
                    // the fill: full blue with red under 200.
                    Assert.True(At(4, 1).B == 255 && At(4, 1).R < 200);
                    // (1,5) is above the diagonal, outside the triangle and off both points, so it
                    // keeps the white background.
                    Assert.Equal(Color.White.ToArgb(), At(1, 5).ToArgb());
                }
            }
        }
    }
}
