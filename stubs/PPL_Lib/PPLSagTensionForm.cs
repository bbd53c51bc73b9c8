// Stand-in for the host's sag and tension view (PPLSagTension.PPLSagTensionForm). Plain: it draws the span's catenary
// between its two ends from the span's attributes (SpanDistanceInInches, PoundsPerInch, Tension, its height above
// the ground line) and names its length, tension and mid-span sag; SaveToImage writes that drawing as a PNG.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using PPL_Lib;

namespace PPLSagTension
{
    public class PPLSagTensionForm : Form
    {
        private readonly PPLSpan cSpan;

        public PPLSagTensionForm(PPLSpan pSpan, LoadAnalysisCase pLAC, PPLMain pPPLMain, bool pEditable)
        {
            cSpan = pSpan;
            Text = "Sag and Tension - " + pSpan;
            ShowInTaskbar = false;
            DoubleBuffered = true;
            Paint += delegate(object pSender, PaintEventArgs pArgs) { DrawChart(pArgs.Graphics, ClientSize); };
            Resize += delegate { Invalidate(); };
        }

        public void SaveToImage(string pPath)
        {
            Size lSize = ClientSize.Width > 0 && ClientSize.Height > 0 ? ClientSize : Size;
            using (Bitmap lBitmap = new Bitmap(lSize.Width, lSize.Height))
            {
                using (Graphics lGraphics = Graphics.FromImage(lBitmap)) DrawChart(lGraphics, lSize);
                lBitmap.Save(pPath, ImageFormat.Png);
            }
        }

        private void DrawChart(Graphics pGraphics, Size pSize)
        {
            double lLength = cSpan.GetValueDouble("SpanDistanceInInches");
            double lWeight = cSpan.GetValueDouble("PoundsPerInch");
            double lTension = cSpan.GetValueDouble("Tension");
            double lHeight = cSpan.GetRealWorldHeightFromGL();
            double lSag = PPLSpan.CatenarySag(lLength, lWeight, lTension);

            pGraphics.Clear(Color.White);
            pGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            using (Font lFont = new Font(FontFamily.GenericSansSerif, 11))
                pGraphics.DrawString(string.Format("{0}   length {1:0.#} ft   tension {2:0} lbs   sag {3:0.##} in ({4:0.##} ft)",
                    cSpan.GetValueString("Description"), lLength / 12, lTension, lSag, lSag / 12), lFont, Brushes.Black, 10, 10);
            if (lLength <= 0) return;

            // Feet on both axes; the ground line at the bottom, the attachment heights at both ends.
            RectangleF lPlot = new RectangleF(50, 50, pSize.Width - 80, pSize.Height - 90);
            double lTop = Math.Max(lHeight, 1) / 12 * 1.1;
            Func<double, double, PointF> lToPage = (x, y) => new PointF((float)(lPlot.Left + x / lLength * lPlot.Width), (float)(lPlot.Bottom - y / 12 / lTop * lPlot.Height));
            pGraphics.DrawLine(Pens.SaddleBrown, lToPage(0, 0), lToPage(lLength, 0));
            pGraphics.DrawLine(Pens.Gray, lToPage(0, 0), lToPage(0, lHeight));
            pGraphics.DrawLine(Pens.Gray, lToPage(lLength, 0), lToPage(lLength, lHeight));
            PointF[] lCurve = new PointF[41];
            for (int i = 0; i <= 40; i++)
            {
                double lX = lLength * i / 40;
                double lDrop = lSag - PPLSpan.CatenarySag(Math.Abs(lLength - 2 * lX), lWeight, lTension);
                lCurve[i] = lToPage(lX, lHeight - lDrop);
            }
            using (Pen lPen = new Pen(Color.Blue, 2)) pGraphics.DrawLines(lPen, lCurve);
        }
    }
}
