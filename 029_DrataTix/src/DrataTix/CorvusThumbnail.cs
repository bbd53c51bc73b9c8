using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrataTix
{
    /// <summary>
    /// The overview picture of the current image, drawn centred at the largest size that fits.
    /// The alleys are the empty margins left and above it, which map a click to image pixels.
    /// </summary>
    public class CorvusThumbnail : Panel
    {
        private Bitmap cImage;

        public CorvusThumbnail()
        {
            this.DoubleBuffered = true;
        }
        public void SetImage(Bitmap pImage)
        {
            if (cImage != null) cImage.Dispose();
            cImage = null;
            if (pImage != null)
            {
                Size s = FitSize(pImage.Size);
                cImage = new Bitmap(pImage, Math.Max(1, s.Width), Math.Max(1, s.Height));
            }
            this.Invalidate();
        }
        private Size FitSize(Size pImage)
        {
            double scale = Math.Min(this.ClientSize.Width / (double)pImage.Width, this.ClientSize.Height / (double)pImage.Height);
            return new Size((int)(pImage.Width * scale), (int)(pImage.Height * scale));
        }
        public int GetImageWidth() { return cImage == null ? this.ClientSize.Width : cImage.Width; }
        public int GetImageHeight() { return cImage == null ? this.ClientSize.Height : cImage.Height; }
        public int GetLeftAlley() { return (this.ClientSize.Width - GetImageWidth()) / 2; }
        public int GetTopAlley() { return (this.ClientSize.Height - GetImageHeight()) / 2; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (cImage != null)
            {
                e.Graphics.DrawImage(cImage, GetLeftAlley(), GetTopAlley(), cImage.Width, cImage.Height);
            }
        }
    }

    /// <summary>
    /// Draws a list thumbnail centred in its cell, keeping its aspect; an image embedded in a
    /// project file gets an orange frame.
    /// </summary>
    public class ThumbnailRenderer
    {
        public void DrawThumbnail(Graphics pGraphics, Image pImage, RectangleF pRect, bool pEmbedded)
        {
            if (pImage == null) return;
            float scale = Math.Min(pRect.Width / pImage.Width, pRect.Height / pImage.Height);
            float w = pImage.Width * scale;
            float h = pImage.Height * scale;
            RectangleF r = new RectangleF(pRect.X + (pRect.Width - w) / 2, pRect.Y + (pRect.Height - h) / 2, w, h);
            pGraphics.DrawImage(pImage, r);
            if (pEmbedded)
            {
                using (Pen pen = new Pen(Color.Orange, 2))
                {
                    pGraphics.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
                }
            }
        }
    }
}
