using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DrataTix;
using OCalcMeasure;
using Xunit;

namespace Tests.OCalcMeasureTests
{
    [Collection("WinForms")]
    public class OCalcMeasureTests
    {
        static OCalcMeasureTests()
        {
            // The viewer's messages stay unshown, and it reads the target files shipped with it.
            CorvusImage_MessageBox.cSuppressMessageBoxes = true;
            CorvusImageControl.cAlternateCameraCVTpath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Galrovik");
        }
        /// <summary>
        /// A 1600x1200 photo of a pole standing on row 1100, its three targets 2 px per inch apart
        /// at 84, 120 and 156 inches (rows 932, 860, 788), its top at row 284 (408 in).
        /// </summary>
        static string MakePhoto(string pDir)
        {
            Directory.CreateDirectory(pDir);
            string path = Path.Combine(pDir, "Pole.jpg");
            using (Bitmap b = new Bitmap(1600, 1200))
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.SkyBlue);
                g.FillRectangle(Brushes.SaddleBrown, 790, 284, 20, 816);
                foreach (int y in new[] { 788, 860, 932 }) g.FillEllipse(Brushes.Red, 792, y - 8, 16, 16);
                b.Save(path, ImageFormat.Jpeg);
            }
            return path;
        }
        static T Field<T>(object o, string pName)
        {
            return (T)o.GetType().GetField(pName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }
        static void Call(object o, Type t, string pName, params object[] pArgs)
        {
            t.GetMethod(pName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, pArgs);
        }
        /// <summary>
        /// Presses at one image point and releases at another, as the mouse does on the viewer.
        /// </summary>
        static void Drag(CorvusImageControl w, float x0, float y0, float x1, float y1)
        {
            Point p0 = w.ImageToView(new PointF(x0, y0));
            Point p1 = w.ImageToView(new PointF(x1, y1));
            Call(w, typeof(Control), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, p0.X, p0.Y, 0));
            Call(w, typeof(Control), "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, p1.X, p1.Y, 0));
            Call(w, typeof(Control), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, p1.X, p1.Y, 0));
            Application.DoEvents();
        }
        /// <summary>
        /// Drops the file onto the viewer, as from a file manager.
        /// </summary>
        static void Drop(OCalcMeasureForm f, CorvusImageControl w, string pPath)
        {
            DataObject data = new DataObject(DataFormats.FileDrop, new[] { pPath });
            Call(f, typeof(OCalcMeasureForm), "corvusImageWrapper1_DragDrop", w, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        }
        static double Feet(ListViewItem pRow)
        {
            return Convert.ToDouble(pRow.SubItems[1].Text.TrimEnd('\''));
        }

        [Fact]
        public void CalibrateMeasureAndUndo()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ocm" + Guid.NewGuid().ToString("N"));
            string photo = MakePhoto(dir);
            using (OCalcMeasureForm f = new OCalcMeasureForm())
            {
                f.Show();
                Application.DoEvents();
                CorvusImageControl w = Field<CorvusImageControl>(f, "corvusImageWrapper1");
                ListView rows = Field<ListView>(f, "listView1");

                // The photo is dropped onto the viewer; its path keeps its case.
                Drop(f, w, photo);
                Assert.Equal(1, w.GetImageCount());
                Assert.Equal(photo, w.CurrentImagePath);

                // Calibrate on the three targets: the file is saved beside the photo.
                Assert.Equal(CorvusImageControl.MEASURE_MODE.CALIBRATE, w.cMode);
                foreach (int y in new[] { 788, 860, 932 }) Drag(w, 800, y, 800, y);
                Assert.True(File.Exists(Path.Combine(dir, "Pole.imcl")));
                Assert.Equal(CorvusImageControl.MEASURE_MODE.HEIGHT, w.cMode);

                Drag(w, 800, 284, 800, 284);
                Assert.Single(rows.Items);
                Assert.EndsWith("Height 1", rows.Items[0].Text);
                Assert.InRange(Feet(rows.Items[0]), 33.5, 34.5);

                w.buttonMeasureArbitrary.PerformClick();
                Drag(w, 700, 600, 900, 600);
                Assert.Equal(2, rows.Items.Count);
                Assert.InRange(Feet(rows.Items[1]), 8.0, 8.7);
                Assert.Equal(2, w.GetCurrentImageData().cDecorations.Count);

                // Undo takes the row and its label.
                Call(f, typeof(OCalcMeasureForm), "undoToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Single(rows.Items);
                Assert.Single(w.GetCurrentImageData().cDecorations);
                Assert.Contains("Height 1 ", w.GetCurrentImageData().cDecorations[0].cText);

                // Saved and loaded back: the photo is copied beside the save file with its
                // calibration, and its label returns.
                string odmt = Path.Combine(dir, "job.odmt");
                HostDriver.Answer(f, () => Call(f, typeof(OCalcMeasureForm), "saveToolStripMenuItem_Click", null, EventArgs.Empty), odmt + "|Save");
                Assert.True(File.Exists(odmt));
                Drop(f, w, photo);
                Assert.Equal(2, w.GetImageCount());
                HostDriver.Answer(f, () => Call(f, typeof(OCalcMeasureForm), "loadToolStripMenuItem_Click", null, EventArgs.Empty), odmt + "|Open");
                Assert.Equal(1, w.GetImageCount());
                Assert.StartsWith(odmt, w.CurrentImagePath);
                Assert.True(w.GetCurrentImageData().cHasBeenCalibrated);
                Assert.Contains("Height 1 ", w.GetCurrentImageData().cDecorations[0].cText);
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void RangefinderPhotoCalibratesWithOneClickOnTheGroundLine()
        {
            // ike.jpg: a 1600x1200 photo from the rangefinder camera (EXIF make SurveyLab, subject distance 40 m, pitch
            // 0, 0.62 in a row at the viewer's field of view), its pole standing on row 1100 with its top at row 300 (41.26 ft).
            string dir = Path.Combine(Path.GetTempPath(), "ocm" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string photo = Path.Combine(dir, "Ike.jpg");
            File.Copy(ReportDocument.Data("ike.jpg"), photo);
            using (OCalcMeasureForm f = new OCalcMeasureForm())
            {
                f.Show();
                Application.DoEvents();
                CorvusImageControl w = Field<CorvusImageControl>(f, "corvusImageWrapper1");
                ListView rows = Field<ListView>(f, "listView1");
                Drop(f, w, photo);
                Assert.True(w.cIsIke);

                // One click on the ground line calibrates, and the viewer goes on to heights: that release already
                // measures the ground line (the first description, "*", asks for its label).
                HostDriver.Answer(f, () => Drag(w, 800, 1100, 800, 1100), "GL|OK");
                Assert.Equal(CorvusImageControl.MEASURE_MODE.HEIGHT, w.cMode);
                Assert.Equal(0, Feet(rows.Items[0]), 2);
                Drag(w, 800, 300, 800, 300);
                Assert.InRange(Feet(rows.Items[1]), 41.1, 41.4);

                // A groundline offset of 2.5 ft raises every height by it.
                HostDriver.Answer(f, () => Call(w, typeof(CorvusImageControl), "groundlineOffsetToolStripMenuItem_Click", null, EventArgs.Empty), "2.5|OK");
                Drag(w, 800, 300, 800, 300);
                Assert.InRange(Feet(rows.Items[2]), 43.6, 43.9);

                // A line drawn across the photo measures the same when zoomed in.
                w.buttonMeasureArbitrary.PerformClick();
                Drag(w, 700, 600, 900, 600);
                w.Zoom(true);
                Drag(w, 700, 600, 900, 600);
                Assert.Equal(Feet(rows.Items[3]), Feet(rows.Items[4]), 1);
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void RangePoleCalibrationNeedsThreeActualMarks()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ocm" + Guid.NewGuid().ToString("N"));
            string photo = MakePhoto(dir);
            using (OCalcMeasureForm f = new OCalcMeasureForm())
            {
                f.Show();
                Application.DoEvents();
                CorvusImageControl w = Field<CorvusImageControl>(f, "corvusImageWrapper1");
                // Mono's keyboard state, as X11 reports Shift held: the marks clicked meanwhile are estimated.
                FieldInfo lKeyboard = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic);
                byte[] lKeys = (byte[])lKeyboard.FieldType.GetField("key_state_table", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lKeyboard.GetValue(null));
                Drop(f, w, photo);
                // The photo's target is an 8 ft range pole (Tools > Target), one click a foot mark, two of them actual.
                w.GetCurrentImageData().cCVT_Used = "8 ft Range Pole";
                w.SetCurrentImage(0);
                for (int i = 0; i < 8; i++)
                {
                    lKeys[(int)Keys.ShiftKey] = (byte)(i < 2 ? 0 : 0x80);
                    try { Drag(w, 800, 300 + 100 * i, 800, 300 + 100 * i); }
                    finally { lKeys[(int)Keys.ShiftKey] = 0; }
                }
                Assert.Equal(CorvusImageControl.MEASURE_MODE.CALIBRATE, w.cMode);
                Assert.False(w.GetCurrentImageData().cHasBeenCalibrated);
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void DroppedPoleFileBringsItsPhotos()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ocm" + Guid.NewGuid().ToString("N"));
            string photo = MakePhoto(dir);
            string imcl = "800,788,800,860,800,932\nWhite 13 Foot\n";
            string pplx = Path.Combine(dir, "pole.pplx");
            File.WriteAllText(pplx, "<PPL><ATTRIBUTES><VALUE NAME=\"ImagePath\" TYPE=\"String\">C:\\p\\x.jpg</VALUE>" +
                "<VALUE NAME=\"Embedded\">True</VALUE><VALUE NAME=\"Image\">" + Convert.ToBase64String(File.ReadAllBytes(photo)) + "</VALUE>" +
                "<VALUE NAME=\"Thumbnail\"></VALUE><VALUE NAME=\"Calibration\">" + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(imcl)) + "</VALUE></ATTRIBUTES></PPL>");
            using (OCalcMeasureForm f = new OCalcMeasureForm())
            {
                f.Show();
                CorvusImageControl w = Field<CorvusImageControl>(f, "corvusImageWrapper1");
                Drop(f, w, pplx);
                Assert.Equal(1, w.GetImageCount());
                Assert.StartsWith(Path.Combine(Path.GetTempPath(), "IMAGE_"), w.CurrentImagePath);
                Assert.True(w.GetCurrentImageData().cHasBeenCalibrated);
                Assert.Equal(CorvusImageControl.MEASURE_MODE.HEIGHT, w.cMode);
            }
            Directory.Delete(dir, true);
        }
    }
}
