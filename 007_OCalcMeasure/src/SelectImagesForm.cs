/*
 * Browses a folder of photos as thumbnails and lets the user pick several. The user chooses a
 * folder by typing a path and pressing Enter, or through the folder dialog. Either way SetFolder
 * runs: it clears the list and refills it from the folder's JPEG files. Callers read the picks
 * from the public list view's SelectedItems once the form closes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DrataTix;

namespace OCalcMeasure
{
    /// <summary>
    /// Picks photos: a folder, then any of its JPEGs (not the _thumb.jpg beside them) from a
    /// thumbnail list. The folder and the list stay between openings.
    /// </summary>
    public class SelectImagesForm : Form
    {
        /// <summary>
        /// Public and kept between openings; it also seeds the folder dialog's start folder.
        /// </summary>
        public string cSelectedPath = string.Empty;
        public ListView corvusThumbnailListView1 = new ListView();
        private TextBox cFolder = new TextBox();

        public SelectImagesForm()
        {
            this.Text = "Select Images";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(640, 480);
            cFolder.SetBounds(10, 10, 525, 20);
            cFolder.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            // Pressing Enter in the path box lists the typed folder; a path that does not exist is
            // ignored.
            cFolder.KeyDown += delegate(object s, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) SetFolder(cFolder.Text); };
            Button browse = new Button();
            browse.Text = "Folder...";
            browse.SetBounds(545, 8, 85, 25);
            browse.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            browse.Click += delegate
            {
                using (FolderBrowserDialog dlg = new FolderBrowserDialog())
                {
                    dlg.SelectedPath = cSelectedPath;
                    if (dlg.ShowDialog(this) == DialogResult.OK) SetFolder(dlg.SelectedPath);
                }
            };
            corvusThumbnailListView1.SetBounds(10, 40, 620, 395);
            corvusThumbnailListView1.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
            corvusThumbnailListView1.MultiSelect = true;
            // Keeps the selected thumbnails highlighted while focus is on the buttons or the path
            // box.
            corvusThumbnailListView1.HideSelection = false;
            corvusThumbnailListView1.LargeImageList = new ImageList();
            // Matches the 128x96 thumbnails made in SetFolder, so images are not rescaled in the
            // list.
            corvusThumbnailListView1.LargeImageList.ImageSize = new Size(128, 96);
            corvusThumbnailListView1.LargeImageList.ColorDepth = ColorDepth.Depth24Bit;
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(465, 445, 75, 25);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            // Emptying the selection on Cancel means a caller reading SelectedItems afterwards
            // finds nothing picked.
            cancel.Click += delegate { corvusThumbnailListView1.SelectedItems.Clear(); };
            cancel.SetBounds(555, 445, 75, 25);
            ok.Anchor = cancel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            this.Controls.AddRange(new Control[] { cFolder, browse, corvusThumbnailListView1, ok, cancel });
            this.CancelButton = cancel;
        }

        /// <summary>
        /// Lists the folder's photos with their thumbnails.
        /// </summary>
        public void SetFolder(string pFolder)
        {
            // An unknown folder leaves the current path, list and thumbnails as they were.
            if (!Directory.Exists(pFolder)) return;
            cSelectedPath = cFolder.Text = pFolder;
            corvusThumbnailListView1.Items.Clear();
            corvusThumbnailListView1.LargeImageList.Images.Clear();
            foreach (string file in Directory.GetFiles(pFolder))
            {
                string name = Path.GetFileName(file);
                string upper = name.ToUpper();
                // The test ignores case: "IMG1.JPG" and "a.jpeg" are listed, while
                // "IMG1_thumb.jpg" and "notes.txt" are skipped.
                if (!(upper.EndsWith(".JPG") || upper.EndsWith(".JPEG")) || upper.Contains("_THUMB.")) continue;
                try
                {
                    // An unreadable photo throws here; the empty catch drops it, and the file
                    // still gets a list item, only without a thumbnail.
                    using (Bitmap b = CorvusBitmap.FromFile(file))
                    {
                        // The thumbnail is stored under the file name, and the item added below
                        // uses that name as its image key.
                        corvusThumbnailListView1.LargeImageList.Images.Add(name, b.GetThumbnailImage(128, 96, null, IntPtr.Zero));
                    }
                }
                catch
                {
                }
                corvusThumbnailListView1.Items.Add(name, name);
            }
        }
    }
}
