/*
 * Adjusts a System.Drawing image in place with a colour matrix. Each method builds a 5x5
 * ColorMatrix whose first four rows multiply red, green, blue and alpha and whose fifth row adds
 * an offset, then draws the image onto itself through ImageAttributes carrying that matrix.
 * Graphics.FromImage rejects images with an indexed pixel format, so callers need a non-indexed
 * image.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FenlaTix
{
    public class BitmapFilter
    {
        /// <summary>
        /// Adds value/255 to each colour channel and leaves alpha alone. Example: value 51 adds
        /// 0.2, so a channel at 0.5 becomes 0.7, and a negative value darkens instead. Zero returns
        /// at once since it would change nothing.
        /// </summary>
        public static void Brightness(Image img, Int32 value)
        {
            if (value == 0)
                return;
            float a = value / 255f;

            var cm = new ColorMatrix(new float[][]{
                                                      new float[] {1, 0, 0, 0, 0},
                                                      new float[] {0, 1, 0, 0, 0},
                                                      new float[] {0, 0, 1, 0, 0},
                                                      new float[] {0, 0, 0, 1, 0},
                                                      new float[] {a, a, a, 0, 1},});
            ImageAttributes attributes = new ImageAttributes();
            Rectangle destRect = new Rectangle(0, 0, img.Width, img.Height);
            Graphics graphics = Graphics.FromImage(img);
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            attributes.SetColorMatrix(cm);

            graphics.DrawImage(img, destRect, 0, 0, img.Width, img.Height,
                GraphicsUnit.Pixel, attributes);

            attributes.Dispose();
            graphics.Dispose();
        }

        /// <summary>
        /// Multiplies each colour channel by ct and adds 0.001; the scaling is about zero rather
        /// than mid-grey, so ct above 1 brightens every channel. Example: ct 1.5 turns 0.4 into
        /// 0.601, while ct 1 leaves the image almost as it was.
        /// </summary>
        public static void Contrast(Image img, float ct)
        {
            const float offset = 1.0f / 1000f;
            var cm = new ColorMatrix(new float[][]{
                                                      new float[] {ct, 0, 0, 0, 0},
                                                      new float[] {0, ct, 0, 0, 0},
                                                      new float[] {0, 0, ct, 0, 0},
                                                      new float[] {0, 0, 0, 1, 0},
                                                      new float[] {offset, offset, offset, 0, 1},});
            ImageAttributes attributes = new ImageAttributes();
            Rectangle destRect = new Rectangle(0, 0, img.Width, img.Height);
            Graphics graphics = Graphics.FromImage(img);
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            attributes.SetColorMatrix(cm);

            graphics.DrawImage(img, destRect, 0, 0, img.Width, img.Height,
                GraphicsUnit.Pixel, attributes);

            attributes.Dispose();
            graphics.Dispose();
        }

        /// <summary>
        /// Sets each colour channel to 1 minus itself and keeps alpha: the -1 diagonal negates and
        /// the fifth row adds 1. Example: 0.2 becomes 0.8.
        /// </summary>
        public static void Invert(Image img)
        {
            var cm = new ColorMatrix(new float[][]{
                                                      new float[] {-1, 0, 0, 0, 0},
                                                      new float[] {0, -1, 0, 0, 0},
                                                      new float[] {0, 0, -1, 0, 0},
                                                      new float[] {0, 0, 0, 1, 0},
                                                      new float[] {1, 1, 1, 0, 1},});
            ImageAttributes attributes = new ImageAttributes();
            Rectangle destRect = new Rectangle(0, 0, img.Width, img.Height);
            Graphics graphics = Graphics.FromImage(img);
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            attributes.SetColorMatrix(cm);

            graphics.DrawImage(img, destRect, 0, 0, img.Width, img.Height,
                GraphicsUnit.Pixel, attributes);

            attributes.Dispose();
            graphics.Dispose();
        }

        /// <summary>
        /// Gives every channel the same weighted sum 0.3 R + 0.59 G + 0.11 B; the weights add up to
        /// 1, so white stays white. Example: pure red becomes a grey of 0.3.
        /// </summary>
        public static void Grayscale(Image img)
        {
            var cm = new ColorMatrix(new float[][]{
                                                      new float[] {0.3f, 0.3f, 0.3f, 0, 0},
                                                      new float[] {0.59f, 0.59f, 0.59f, 0, 0},
                                                      new float[] {0.11f, 0.11f, 0.11f, 0, 0},
                                                      new float[] {0, 0, 0, 1, 0},
                                                      new float[] {0, 0, 0, 0, 1},});
            ImageAttributes attributes = new ImageAttributes();
            Rectangle destRect = new Rectangle(0, 0, img.Width, img.Height);
            Graphics graphics = Graphics.FromImage(img);
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            attributes.SetColorMatrix(cm);

            graphics.DrawImage(img, destRect, 0, 0, img.Width, img.Height,
                GraphicsUnit.Pixel, attributes);

            attributes.Dispose();
            graphics.Dispose();
        }
    }
}
