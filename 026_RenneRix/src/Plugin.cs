/*
 * Adds a menu item to an image viewer's first toolbar drop-down, and clicking it launches the
 * current image's file path as a process. When that process exits, the image at the selected
 * thumbnail index is loaded again. AddToMenu must run first, since it stores the host object that
 * every handler reads. The item is enabled or disabled each time the drop-down opens.
 */
using System;
using System.Windows.Forms;
using PPL_Lib;
using System.Diagnostics;

namespace RenneRix
{
    public class Plugin : PPL_Lib.PPLPluginInterface
    {
        PPL_Lib.PPLMain cPPLMain;


        private ToolStripMenuItem cPluginToolstripButton;

        public PPL_Lib.PLUGIN_TYPE Type
        {
            get { return PPL_Lib.PLUGIN_TYPE.FORM; }
        }

        public String Name
        {
            get { return "Photo Edit"; }
        }

        public String Description
        {
            get { return Name + " plugin tool"; }
        }

        public void AddForm(PPL_Lib.PPLMain pPPLMain)
        {
            // The plugin hooks in only through AddToMenu, so this always throws.
            throw new NotImplementedException(Name + " is not a docked plugin.");
        }

        public void AddToMenu(PPL_Lib.PPLMain pPPLMain,ToolStrip pToolStrip)
        {
            cPPLMain = pPPLMain;

            cPluginToolstripButton = new ToolStripMenuItem(this.Name);

            DrataTix.CorvusImageControl cImageControl = cPPLMain.cPhotoMeasure.corvusImageControl1;

            int nExportOffset = 0;

            // The item is placed in the drop-down only when the toolbar's first item is a
            // drop-down button; otherwise it is created and wired but never shown.
            if (cImageControl.toolStrip1.Items[nExportOffset] is ToolStripDropDownButton)
            {
                ToolStripDropDownButton cExportToolStripDropDownMenu = cImageControl.toolStrip1.Items[nExportOffset] as ToolStripDropDownButton;
                cExportToolStripDropDownMenu.DropDownItems.Add(cPluginToolstripButton);
                cExportToolStripDropDownMenu.DropDownOpened += new EventHandler(tsb_DropDownOpened);
            }

            cPluginToolstripButton.Click += new EventHandler(pluginToolstripButton_Click);
        }

        void pluginToolstripButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (cPPLMain != null)
                {
                    DrataTix.CorvusImageData cImageData = cPPLMain.cPhotoMeasure.corvusImageControl1.GetCurrentImageData();

                    if (cImageData != null)
                    {
                        // EnableRaisingEvents must be set, or Exited never fires and the image is
                        // not reloaded after the edit.
                        Process proc = new Process
                        {
                            StartInfo = { FileName = cImageData.cImagePath },
                            EnableRaisingEvents = true,
                        };
                        proc.Exited += new EventHandler(proc_Exited);
                        proc.Start();
                    }
                }
            }
            catch (Exception exc)
            {
                // Any failure, such as a path with no program to start it, is shown as a message
                // instead of being thrown into the UI event loop.
                MessageBox.Show(exc.Message);
            }
        }

        private void proc_Exited(object sender, EventArgs e)
        {
            ReloadImage();
        }


        private delegate void LoadImageCallback();
        private void ReloadImage()
        {
            if (cPPLMain != null)
            {
                // Exited is raised on a worker thread, so the call is sent back to the UI thread
                // and re-enters this method, where InvokeRequired is then false.
                if (cPPLMain.cPhotoMeasure.corvusImageControl1.thumbnailsListBox.InvokeRequired)
                {
                    LoadImageCallback cCallback = new LoadImageCallback(ReloadImage);
                    cPPLMain.Invoke(cCallback, new object[] { });
                    return;
                }

                // Setting the current image to the already selected index loads the file from disk
                // again.
                int nSelectedIndex = cPPLMain.cPhotoMeasure.corvusImageControl1.thumbnailsListBox.SelectedIndex;
                cPPLMain.cPhotoMeasure.corvusImageControl1.SetCurrentImage(nSelectedIndex);
            }
        }


        void tsb_DropDownOpened(object sender, EventArgs e)
        {
            bool bEnable = false;
            if (cPPLMain != null)
            {
                // The item is enabled only while an image is loaded; with no host stored yet, it
                // stays disabled.
                bEnable = cPPLMain.cPhotoMeasure.corvusImageControl1.GetCurrentImageData() != null;
            }

            cPluginToolstripButton.Enabled = bEnable;
        }

        public PPL_Lib.PPLClearance.ClearanceSagProvider GetClearanceSagProvider(PPL_Lib.PPLMain pMain)
        {
            // This plugin supplies no sag provider, so it returns null.
            return null;
        }
    }
}
