/*
 * Adds an "Open from QR code" submenu to the host's first toolbar drop-down, with two entries that
 * pass pole files through the clipboard as QR codes. One entry encodes the loaded pole's file
 * path, not its contents, as a 256×256 QR image and copies it to the clipboard. The other decodes
 * a clipboard image back into a path and loads that file. Both handlers use the host reference
 * stored by AddToMenu, so AddToMenu must run before either menu item can be clicked.
 */
using System;
using System.Drawing;
using System.IO;
using PPL_Lib;
using System.Windows.Forms;
using ZXing;

namespace RenneRix
{
    public class Plugin : PPLPluginInterface
    {
        /// <summary>
        /// Assigned only in AddToMenu; both click handlers dereference it.
        /// </summary>
        private PPLMain cPPLMain;

        #region PPLPluginInterface attributes and methods

        public PLUGIN_TYPE Type { get { return PLUGIN_TYPE.TOOLS; } }  // This plugin is to be added under the Tools menu
        public string Name { get { return "Open from QR code"; } }
        public string Description { get { return Name; } }

        public void AddForm(PPLMain pPPLMain) { throw new NotImplementedException(Name + " is not a docked plugin."); }

        public void AddToMenu(PPLMain pPPLMain, ToolStrip pToolStrip)  // A PPLMain can have menus in its ToolStrip
        {
            cPPLMain = pPPLMain;
            ToolStripMenuItem toolStripItems = new ToolStripMenuItem(Name);
            int index = 0;

            // The submenu is attached only when the first toolbar item is a drop-down button;
            // otherwise the entries are built but never shown.
            if (pToolStrip.Items[index] is ToolStripDropDownButton)
            {
                ToolStripDropDownButton toolStripDropDownButton = pToolStrip.Items[index] as ToolStripDropDownButton;
                // Both inserts use Count - 1, so they land before the last existing entry. For
                // entries [A, B, Last], ours goes to index 2, giving [A, B, Ours, Last]; the
                // separator then goes to index 3, giving [A, B, Ours, Sep, Last].
                toolStripDropDownButton.DropDownItems.Insert(toolStripDropDownButton.DropDownItems.Count - 1, toolStripItems);
                toolStripDropDownButton.DropDownItems.Insert(toolStripDropDownButton.DropDownItems.Count - 1, new ToolStripSeparator());
            };

            ToolStripMenuItem toolStripItem = new ToolStripMenuItem("Get QR code from clipboard and open");
            toolStripItems.DropDownItems.Add(toolStripItem);
            toolStripItem.Click += new System.EventHandler(fromClipboard_Click);

            toolStripItem = new ToolStripMenuItem("Copy QR code of this pole to clipboard");
            toolStripItems.DropDownItems.Add(toolStripItem);
            toolStripItem.Click += new System.EventHandler(toClipboard_Click);
        }

        #endregion

        private void toClipboard_Click(object sender, EventArgs e)  // create a clear QR code of the current pole
        {
            if (cPPLMain.GetPole() == null) { PPLMessageBox.Show("No pole loaded."); return; }

            // Encoding continues only when TestAndPromptSave returns true.
            if (cPPLMain.TestAndPromptSave())
            {
                try
                {
                    var encoder = new ZXing.QrCode.QRCodeWriter();
                    // The QR payload is the path string itself, so whoever decodes it must be able
                    // to reach the same path.
                    var result = encoder.encode(cPPLMain.LoadedPolePath, BarcodeFormat.QR_CODE, 256, 256);

                    var renderer = new ZXing.Rendering.BitmapRenderer();
                    var bitmap = renderer.Render(result, BarcodeFormat.QR_CODE, cPPLMain.LoadedPolePath);
                    Clipboard.SetImage(bitmap);
                }
                catch (System.Exception ex)
                {
                    PPLMessageBox.Show(ex.Message, "Error");
                }
            }
        }

        private void fromClipboard_Click(object sender, EventArgs e)  // open a pole from a QR code image in the clipboard
        {
            try
            {
                var reader = new ZXing.BarcodeReader();
                Image tImage = Clipboard.GetImage();
                if (tImage == null) { PPLMessageBox.Show("No image was found in the clipboard."); return; }
                // The decoded text is used directly as a file path.
                Result result = reader.Decode(tImage as Bitmap);
                if (result == null) { PPLMessageBox.Show("No QR code detected within image in the clipboard."); return; }
                string tPolePath = result.Text;
                // Existence is checked before TestAndPromptSave, so a path that is not found never
                // triggers the save prompt.
                if (File.Exists(tPolePath))
                {
                    if (cPPLMain.TestAndPromptSave())
                    {
                        cPPLMain.LoadPoleFromFile(tPolePath, false, true);
                    }
                }
                else
                {
                    PPLMessageBox.Show("File not found : " + tPolePath);
                }
            }
            catch (Exception ex)
            {
                PPLMessageBox.Show(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Returning null means this plugin supplies no clearance sag provider.
        /// </summary>
        public PPLClearance.ClearanceSagProvider GetClearanceSagProvider(PPLMain pMain) { return null; }
    }
}
