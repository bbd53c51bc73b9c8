// Example of 023's RubberbandRects: dragging the mouse on the window draws a rubber band with
// RubberbandRectangle.DrawXORRectangle; each move draws the last rectangle again (XOR wipes it) and then the new one.
using System.Drawing;
using System.Windows.Forms;
using RubberbandRects;

namespace RubberbandExample
{
    static class Program
    {
        [System.STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            RubberbandRectangle lBand = new RubberbandRectangle();
            Form lForm = new Form { Text = "Drag the mouse", Width = 600, Height = 400, BackColor = Color.White };
            Point lStart = Point.Empty, lEnd = Point.Empty;
            bool lDragging = false;
            lForm.MouseDown += delegate(object sender, MouseEventArgs e) { lStart = lEnd = e.Location; lDragging = true; };
            lForm.MouseMove += delegate(object sender, MouseEventArgs e)
            {
                if (!lDragging) return;
                using (Graphics g = lForm.CreateGraphics())
                {
                    lBand.DrawXORRectangle(g, lStart.X, lStart.Y, lEnd.X, lEnd.Y);
                    lEnd = e.Location;
                    lBand.DrawXORRectangle(g, lStart.X, lStart.Y, lEnd.X, lEnd.Y);
                }
            };
            lForm.MouseUp += delegate
            {
                lDragging = false;
                using (Graphics g = lForm.CreateGraphics()) lBand.DrawXORRectangle(g, lStart.X, lStart.Y, lEnd.X, lEnd.Y);
                lForm.Text = "Selected from " + lStart + " to " + lEnd;
            };
            Application.Run(lForm);
        }
    }
}
