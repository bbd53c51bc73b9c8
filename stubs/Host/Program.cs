// Stand-in for the host program's start: opens the main window, joins the plug-ins beside it and loads the
// structure file given on the command line.
using System;
using System.IO;
using System.Windows.Forms;
using PPL_Lib;

namespace Host
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            PPLMain lMain = new PPLMain();
            lMain.LoadPlugins(AppDomain.CurrentDomain.BaseDirectory);
            if (args.Length > 0)
            {
                try { lMain.LoadPoleFromFile(args[0]); }
                catch (Exception ex) { PPLMessageBox.Show(ex, "Open " + Path.GetFileName(args[0])); }
            }
            Application.Run(lMain);
        }
    }
}
