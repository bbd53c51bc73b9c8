/*
 * Loads an image file into a new Bitmap, or returns null when the file does not exist.
 */
using System;
using System.IO;
using System.Drawing;

namespace DrataTix
{
    public class CorvusBitmap
    {
        public static Bitmap FromFile(String pPath)
        {
            Bitmap retBitmap = null;

            if (File.Exists(pPath))
            {
                // The file is opened read-only while other processes may still write, and the
                // image is copied into a separate Bitmap so the returned object no longer needs
                // the stream closed here.
                using (FileStream fs = File.Open(pPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (System.Drawing.Image image = System.Drawing.Image.FromStream(fs))
                    {
                        retBitmap = new Bitmap(image);
                    }
                }
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return retBitmap;
        }
    }
}
