using System;
using System.Drawing;
using System.Windows.Forms;
using PPL_Lib;

namespace Oikonomos
{
    /// <summary>
    /// The landbase map: each indexed pole drawn where it stands, with its name and its displayed spans. The view
    /// starts fitted to the poles; dragging pans it and the wheel zooms it about the mouse. North is up, and a
    /// longitude unit is shortened by the cosine of the view's latitude, so that spans keep their real-world
    /// angle and length. No map tiles are drawn (cMapTileBase is kept as set).
    /// </summary>
    public class LandbaseControl : UserControl
    {
        public static string cMapTileBase;
        public static string cPPLX_Base;
        public QuadTree.QuadTree<PPLX> cQuadTree = new QuadTree.QuadTree<PPLX>();

        // A degree of latitude is about 111,320 m.
        static readonly double cUnitsPerInch = QuadTree.LandbaseUnitsConstants.CONST_INT * 0.0254 / 111320.0;
        PPLMain cPPLMain;
        double cCenterLat, cCenterLon;  // index units at the middle of the control
        double cScale = 1;              // pixels per unit of latitude
        double cLonFactor = 1;          // cosine of the view's latitude
        bool cFitted;
        Point cDragFrom;
        bool cDragging;

        public LandbaseControl()
        {
            this.BackColor = Color.White;
            this.DoubleBuffered = true;
        }

        public void Setup(PPLMain pPPLMain)
        {
            cPPLMain = pPPLMain;
        }

        public void ViewportToLatLon(int x, int y, out int lat, out int lon)
        {
            lat = (int)Math.Round(cCenterLat + (Height / 2.0 - y) / cScale);
            lon = (int)Math.Round(cCenterLon + (x - Width / 2.0) / (cScale * cLonFactor));
        }

        private PointF LatLonToViewport(double pLat, double pLon)
        {
            return new PointF((float)(Width / 2.0 + (pLon - cCenterLon) * cScale * cLonFactor), (float)(Height / 2.0 - (pLat - cCenterLat) * cScale));
        }

        /// <summary>Centres the poles and scales the view so that they all show (at least 1000 ft across).</summary>
        private void FitToPoles()
        {
            int lMinLat = int.MaxValue, lMinLon = int.MaxValue, lMaxLat = int.MinValue, lMaxLon = int.MinValue;
            foreach (PPLX lPole in cQuadTree)
            {
                lMinLat = Math.Min(lMinLat, lPole.cLatitude);
                lMaxLat = Math.Max(lMaxLat, lPole.cLatitude);
                lMinLon = Math.Min(lMinLon, lPole.cLongitude);
                lMaxLon = Math.Max(lMaxLon, lPole.cLongitude);
            }
            cCenterLat = (lMinLat + (double)lMaxLat) / 2;
            cCenterLon = (lMinLon + (double)lMaxLon) / 2;
            cLonFactor = Math.Cos(cCenterLat / QuadTree.LandbaseUnitsConstants.CONST_INT * Math.PI / 180);
            double lLeast = 12000 * cUnitsPerInch;
            cScale = Math.Min(Math.Max(Width - 80, 1) / Math.Max((lMaxLon - lMinLon) * cLonFactor, lLeast), Math.Max(Height - 80, 1) / Math.Max(lMaxLat - (double)lMinLat, lLeast));
            cFitted = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!cFitted && cQuadTree.Count > 0)
            {
                FitToPoles();
            }
            int lLat1, lLon1, lLat2, lLon2;
            ViewportToLatLon(0, 0, out lLat1, out lLon1);
            ViewportToLatLon(Width, Height, out lLat2, out lLon2);
            QuadTree.GeoRectangle lView = new QuadTree.GeoRectangle(lLat1, lLon1, lLat2, lLon2);
            foreach (PPLX lPole in new QuadTree.QuadFilter<PPLX>(cQuadTree, lView))
            {
                PointF lAt = LatLonToViewport(lPole.cLatitude, lPole.cLongitude);
                foreach (PPLX.DisplayedSpan lSpan in lPole.cDisplayedSpans)
                {
                    double lPixels = lSpan.cSpanLength * cUnitsPerInch * cScale;
                    e.Graphics.DrawLine(Pens.Blue, lAt.X, lAt.Y, (float)(lAt.X + lPixels * Math.Cos(lSpan.cRealWorldAngle)), (float)(lAt.Y - lPixels * Math.Sin(lSpan.cRealWorldAngle)));
                }
                e.Graphics.FillEllipse(Brushes.Black, lAt.X - 4, lAt.Y - 4, 8, 8);
                e.Graphics.DrawString(lPole.cName, Font, Brushes.Black, lAt.X + 6, lAt.Y + 4);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            cDragging = e.Button == MouseButtons.Left;
            cDragFrom = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (cDragging)
            {
                cCenterLat += (e.Y - cDragFrom.Y) / cScale;
                cCenterLon -= (e.X - cDragFrom.X) / (cScale * cLonFactor);
                cDragFrom = e.Location;
                Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            cDragging = false;
        }

        /// <summary>Zooms by 1.25 a notch, keeping the point under the mouse where it is.</summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            double lLat = cCenterLat + (Height / 2.0 - e.Y) / cScale;
            double lLon = cCenterLon + (e.X - Width / 2.0) / (cScale * cLonFactor);
            cScale *= Math.Pow(1.25, e.Delta / 120.0);
            cCenterLat = lLat - (Height / 2.0 - e.Y) / cScale;
            cCenterLon = lLon - (e.X - Width / 2.0) / (cScale * cLonFactor);
            Invalidate();
        }
    }
}
