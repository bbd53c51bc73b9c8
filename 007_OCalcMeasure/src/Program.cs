using System;
using System.IO;
using System.Windows.Forms;
using DrataTix;
using PPL_Lib;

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
            // As Windows Forms does by default, an exception left by a window's event is shown and the program goes on
            // (Mono would end the program).
            Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs e) { PPLMessageBox.Show(e.Exception, "Error"); };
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
