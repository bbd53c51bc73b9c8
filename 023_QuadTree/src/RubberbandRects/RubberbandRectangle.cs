/*
 * Draws a rectangle outline through GDI on a Graphics object's device context in XOR mix mode,
 * where drawing the same rectangle a second time restores the pixels it changed. DrawXORRectangle
 * takes the HDC, selects a pen of the chosen style and a null brush, draws, then restores the
 * previous objects and releases the HDC.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace RubberbandRects
{
    public class RubberbandRectangle
    {
        [DllImport("gdi32.dll")]
        private static extern int SetROP2(IntPtr hdc, int enDrawMode);
        // Create a pen for a dotted rectangle
        [DllImport("gdi32.dll")]
        private static extern IntPtr CreatePen(PenStyles enPenStyle, int nWidth, int crColor);
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        [DllImport("gdi32.dll")]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hObject);
        [DllImport("gdi32.dll")]
        private static extern void Rectangle(IntPtr hdc, int X1, int Y1, int X2, int Y2);
        [DllImport("gdi32.dll")]
        private static extern void LineTo(IntPtr hdc, int X, int Y);
        [DllImport("gdi32.dll")]
        private static extern void MoveToEx(IntPtr hdc, int X, int Y, IntPtr lppoint);
        [DllImport("gdi32.dll")]
        private static extern IntPtr GetStockObject(int brStyle);

        int NULL_BRUSH = 5;
        private PenStyles penStyle;
        private int R2_XORPEN = 7;
        /// <summary>
        /// COLORREF built by RGB in 0x00BBGGRR layout; black is 0.
        /// </summary>
        private int BLACK_PEN = RGB(0, 0, 0);

        public RubberbandRectangle()
        {
            penStyle = PenStyles.PS_DOT;
        }

        public PenStyles PenStyle
        {
            get
            {
                return penStyle;
            }
            set
            {
                penStyle = value;
            }
        }

        public void DrawXORRectangle(Graphics grp, int X1, int Y1, int X2, int Y2)
        {
            IntPtr hdc = grp.GetHdc();
            IntPtr hPen = CreatePen(penStyle, 1, BLACK_PEN);
            SetROP2(hdc, R2_XORPEN);
            var hPenPrev = SelectObject(hdc, hPen);
            // The stock null brush leaves the interior unfilled; stock objects are not deleted,
            // only the created pen is.
            var hBrushPrev = SelectObject(hdc, GetStockObject(NULL_BRUSH));
            Rectangle(hdc, X1, Y1, X2, Y2);
            // The previous objects are selected back before DeleteObject so the pen is no longer
            // in the DC when deleted; the HDC is released last, since the Graphics cannot be used
            // while it is held.
            SelectObject(hdc, hBrushPrev);
            SelectObject(hdc, hPenPrev);
            DeleteObject(hPen);
            grp.ReleaseHdc(hdc);
        }

        static int RGB(int R, int G, int B)
        {
            // Packs red into the low byte, green into the next and blue into the third, e.g.
            // RGB(255, 0, 0) = 0x0000FF.
            return (((R | (G << 8)) | (B << 16)));
        }
    }
}
