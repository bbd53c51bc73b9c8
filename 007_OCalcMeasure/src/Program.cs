using System;
using System.IO;
using System.Windows.Forms;
using DrataTix;

namespace OCalcMeasure
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Without installed target and camera files the viewer reads those shipped beside it.
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Galrovik");
            if (!Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Galrovik", "SupportedCVTs")))
            {
                CorvusImageControl.cAlternateCameraCVTpath = shipped;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new OCalcMeasureForm());
        }
    }

    /// <summary>
    /// The viewer as the main window holds it.
    /// </summary>
    public class CorvusImageWrapper : CorvusImageControl
    {
    }
}
