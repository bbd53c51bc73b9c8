// Stand-in for the main form of Easy GIS .NET's desktop edition (namespace EGIS, not served by NuGet), as 033's
// "Shapefile" plug-in docks it in the host: a shapefile map viewer. Open adds a shapefile (.shp with its .dbf, read
// with NetTopologySuite.IO.Esri.Shapefile) as a layer; every layer's points, lines and polygons are drawn fitted to
// the panel, north up.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using PPL_Lib;
using WeifenLuo.WinFormsUI.Docking;
using Point = NetTopologySuite.Geometries.Point;

namespace EGIS.MainForm
{
    public class MainForm : DockContent
    {
        public PPLMain cPPLMain;
        public Guid cGuid;

        const int cMargin = 10;
        static readonly Color[] cColors = { Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Purple };

        readonly List<Feature[]> cLayers = new List<Feature[]>();
        readonly Panel cMap = new Panel { Dock = DockStyle.Fill, BackColor = Color.White };
        Envelope cExtent = new Envelope();

        public MainForm()
        {
            Text = "Shapefile";
            ToolStrip lToolStrip = new ToolStrip();
            lToolStrip.Items.Add("&Open Shapefile...", null, OpenShapefile_Click);
            cMap.Paint += Map_Paint;
            cMap.Resize += (s, e) => cMap.Invalidate();
            Controls.Add(cMap);
            Controls.Add(lToolStrip);
        }

        private void OpenShapefile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog lDialog = new OpenFileDialog { Filter = "Shapefiles (*.shp)|*.shp|All files (*.*)|*.*" })
            {
                if (lDialog.ShowDialog(this) != DialogResult.OK) return;
                try { OpenShapefile(lDialog.FileName); }
                catch (Exception ex) { MessageBox.Show(this, ex.Message, "Open Shapefile", MessageBoxButtons.OK, MessageBoxIcon.Error); }
            }
        }

        /// <summary>Reads the shapefile's shapes and records and adds them as a layer; the view then fits every layer.</summary>
        public void OpenShapefile(string pPath)
        {
            Feature[] lFeatures = Shapefile.ReadAllFeatures(pPath);
            cLayers.Add(lFeatures);
            foreach (Feature lFeature in lFeatures)
                if (lFeature.Geometry != null) cExtent.ExpandToInclude(lFeature.Geometry.EnvelopeInternal);
            cMap.Invalidate();
        }

        /// <summary>Where a map coordinate shows in the panel: the layers' extent fitted inside the margin at one scale,
        /// centred, y up.</summary>
        public PointF ToView(Coordinate pCoordinate)
        {
            Size lSize = cMap.ClientSize;
            double lScale = Math.Min((lSize.Width - 2 * cMargin) / Math.Max(cExtent.Width, 1e-9), (lSize.Height - 2 * cMargin) / Math.Max(cExtent.Height, 1e-9));
            return new PointF((float)(lSize.Width / 2.0 + (pCoordinate.X - cExtent.Centre.X) * lScale),
                              (float)(lSize.Height / 2.0 - (pCoordinate.Y - cExtent.Centre.Y) * lScale));
        }

        private void Map_Paint(object sender, PaintEventArgs e)
        {
            if (cExtent.IsNull) return;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            for (int i = 0; i < cLayers.Count; i++)
            {
                Color lColor = cColors[i % cColors.Length];
                using (Pen lPen = new Pen(lColor, 1.5f))
                using (Brush lFill = new SolidBrush(Color.FromArgb(80, lColor)), lBrush = new SolidBrush(lColor))
                    foreach (Feature lFeature in cLayers[i])
                        if (lFeature.Geometry != null) Draw(e.Graphics, lFeature.Geometry, lPen, lFill, lBrush);
            }
        }

        private void Draw(Graphics pGraphics, Geometry pGeometry, Pen pPen, Brush pFill, Brush pBrush)
        {
            if (pGeometry is GeometryCollection)
            {
                for (int i = 0; i < pGeometry.NumGeometries; i++) Draw(pGraphics, pGeometry.GetGeometryN(i), pPen, pFill, pBrush);
            }
            else if (pGeometry is Point)
            {
                PointF lPoint = ToView(pGeometry.Coordinate);
                pGraphics.FillEllipse(pBrush, lPoint.X - 4, lPoint.Y - 4, 8, 8);
            }
            else if (pGeometry is LineString && pGeometry.NumPoints > 1)
            {
                pGraphics.DrawLines(pPen, pGeometry.Coordinates.Select(ToView).ToArray());
            }
            else if (pGeometry is Polygon)
            {
                Polygon lPolygon = (Polygon)pGeometry;
                using (GraphicsPath lPath = new GraphicsPath(FillMode.Alternate))
                {
                    foreach (LineString lRing in new[] { lPolygon.ExteriorRing }.Concat(lPolygon.InteriorRings))
                        if (lRing.NumPoints > 2) lPath.AddPolygon(lRing.Coordinates.Select(ToView).ToArray());
                    pGraphics.FillPath(pFill, lPath);
                    pGraphics.DrawPath(pPen, lPath);
                }
            }
        }
    }
}
