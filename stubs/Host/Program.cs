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
            // As Windows Forms does by default, an exception left by a window's event is shown and the host goes on
            // (Mono would end the program).
            Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs e) { PPLMessageBox.Show(e.Exception, "Error"); };
            PPLMain lMain = new PPLMain();
            lMain.LoadPlugins(AppDomain.CurrentDomain.BaseDirectory);
            // The CU Item Mapping form (004) is opened by the host itself, from the Structure menu.
            ToolStripDropDownButton lStructure = (ToolStripDropDownButton)lMain.cToolStrip.Items[3];
            lStructure.DropDownItems.Add("CU Item Mapping...", null, delegate { new Bill_of_Materials.CU_Item_Mapping_Form(lMain, true).Show(lMain); });
            lStructure.DropDownItems.Add("Create Bill of Materials", null, delegate { using (Bill_of_Materials.CU_Item_Mapping_Form lBOM = new Bill_of_Materials.CU_Item_Mapping_Form(lMain, false)) lBOM.CreateBOM(); });
            if (args.Length > 0)
            {
                try { lMain.LoadPoleFromFile(args[0]); }
                catch (Exception ex) { PPLMessageBox.Show(ex, "Open " + Path.GetFileName(args[0])); }
            }
            // The host ends once its main window is gone, also by a plug-in's Application.Exit: Mono would post the end
            // of Application.Run(lMain) to that window, which Exit has already destroyed, and go on without a window.
            Application.Idle += delegate { if (lMain.IsDisposed) Application.ExitThread(); };
            lMain.Show();
            Application.Run();
        }
    }
}
