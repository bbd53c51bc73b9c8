/*
 * Forms the shared shell of the pole screening tools: a table of input, photo folder and mapping
 * paths, a design code and an embed-images flag, with Process and Close buttons. OnLoad restores
 * these fields from a registry key the derived tool names and loads the mapping quietly;
 * OnFormClosed writes them back. Process calls the derived ProcessPole, which reads the fields,
 * PoleCode, EmbedImagesChecked and GetElement, and the form then closes if cAutoClose is set.
 * Status lets ProcessPole report progress in the bottom row.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using PPL_Lib;
using GalvoLio;

namespace PoleScreeningToolBase
{
    /// <summary>
    /// Base of the pole screening tools: picks the input file, the photo folder and the mapping config, the code and
    /// whether photos are embedded, keeps them under HKCU\cRegBase, and runs the tool's ProcessPole.
    /// </summary>
    public abstract class PoleScreeningForm : Form
    {
        protected PPLMain cPPLMain;
        protected MappingSet cMappingSet = new MappingSet();
        /// <summary>
        /// True only after the latest MappingSet.Load succeeded; a failed load sets it back to
        /// false.
        /// </summary>
        protected bool cConfigLoaded = false;
        /// <summary>Close the form once ProcessPole returns.</summary>
        protected bool cAutoClose = true;

        protected TextBox inputPath = new TextBox { Dock = DockStyle.Fill };
        protected TextBox photoPath = new TextBox { Dock = DockStyle.Fill };
        protected TextBox mappingPath = new TextBox { Dock = DockStyle.Fill };
        /// <summary>
        /// Its text also titles the folder dialog, so a tool that relabels it changes that title
        /// too.
        /// </summary>
        protected Label PhotoLabel = new Label { Text = "Photos:", Dock = DockStyle.Fill };
        private ComboBox cCode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        private CheckBox cEmbedImages = new CheckBox { Text = "Embed images", Dock = DockStyle.Fill };
        private Label cStatus = new Label { Dock = DockStyle.Fill };

        /// <summary>
        /// Subkey under HKEY_CURRENT_USER that holds this tool's saved fields.
        /// </summary>
        protected abstract string cRegBase { get; }
        protected abstract string cOfdFilter { get; }
        protected abstract string cOfdTitle { get; }
        protected abstract void ProcessPole();

        protected PoleScreeningForm(PPLMain pPPLMain)
        {
            cPPLMain = pPPLMain;
            Width = 560;
            Height = 260;
            // The list holds the enum names in declaration order, with NESC selected until OnLoad
            // restores a saved code.
            cCode.Items.AddRange(Enum.GetNames(typeof(PoleModelBuilder.PoleDefinition.CODE)));
            cCode.SelectedItem = PoleModelBuilder.PoleDefinition.CODE.NESC.ToString();
            // The columns are a 90-pixel label, a stretching field and a 90-pixel button; rows 0
            // to 6 hold the inputs, the buttons and the status line.
            TableLayoutPanel lTable = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3 };
            lTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
            lTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            lTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
            lTable.Controls.Add(new Label { Text = "Input:", Dock = DockStyle.Fill }, 0, 0);
            lTable.Controls.Add(inputPath, 1, 0);
            lTable.Controls.Add(NewButton("Browse...", BrowseInput), 2, 0);
            lTable.Controls.Add(PhotoLabel, 0, 1);
            lTable.Controls.Add(photoPath, 1, 1);
            lTable.Controls.Add(NewButton("Folder...", BrowsePhotos), 2, 1);
            lTable.Controls.Add(new Label { Text = "Mapping:", Dock = DockStyle.Fill }, 0, 2);
            lTable.Controls.Add(mappingPath, 1, 2);
            // The Load button reports failure in a message box; the silent load in OnLoad does
            // not.
            lTable.Controls.Add(NewButton("Load", delegate { LoadConfig(true); }), 2, 2);
            lTable.Controls.Add(new Label { Text = "Code:", Dock = DockStyle.Fill }, 0, 3);
            lTable.Controls.Add(cCode, 1, 3);
            lTable.Controls.Add(cEmbedImages, 1, 4);
            // If ProcessPole throws, Close is not reached and the form stays open.
            lTable.Controls.Add(NewButton("Process", delegate { ProcessPole(); if (cAutoClose) Close(); }), 1, 5);
            lTable.Controls.Add(NewButton("Close", delegate { Close(); }), 2, 5);
            lTable.Controls.Add(cStatus, 1, 6);
            Controls.Add(lTable);
        }

        private static Button NewButton(string pText, EventHandler pClick)
        {
            Button lButton = new Button { Text = pText, Dock = DockStyle.Fill };
            lButton.Click += pClick;
            return lButton;
        }

        public string Status
        {
            // Refresh repaints the label at once, so progress shows while ProcessPole is still
            // running.
            set { cStatus.Text = value; cStatus.Refresh(); }
        }

        public PoleModelBuilder.PoleDefinition.CODE PoleCode
        {
            // The drop-down list allows only listed names, so the text always parses to a CODE.
            get { return (PoleModelBuilder.PoleDefinition.CODE)Enum.Parse(typeof(PoleModelBuilder.PoleDefinition.CODE), (string)cCode.SelectedItem); }
        }

        public bool EmbedImagesChecked
        {
            get { return cEmbedImages.Checked; }
        }

        /// <summary>A copy of the catalog element the mapping config names for the key, or null.</summary>
        protected PPLElement GetElement(string pKey)
        {
            return cMappingSet.GetElement(cPPLMain, pKey);
        }

        private void BrowseInput(object sender, EventArgs e)
        {
            // Starts the dialog at the current input path; the text changes only on OK.
            using (OpenFileDialog lDialog = new OpenFileDialog { Filter = cOfdFilter, Title = cOfdTitle, FileName = inputPath.Text })
                if (lDialog.ShowDialog(this) == DialogResult.OK) inputPath.Text = lDialog.FileName;
        }

        private void BrowsePhotos(object sender, EventArgs e)
        {
            PPLFolderSelectDialog lDialog = new PPLFolderSelectDialog { Title = PhotoLabel.Text, SelectedPath = photoPath.Text };
            if (lDialog.ShowDialog() == DialogResult.OK) photoPath.Text = lDialog.SelectedPath;
        }

        /// <summary>
        /// pReport is false only on the automatic load at startup, where a bad path fails silently.
        /// </summary>
        private void LoadConfig(bool pReport)
        {
            try
            {
                cMappingSet.Load(mappingPath.Text);
                cConfigLoaded = true;
                Status = "Mapping Config loaded";
            }
            catch (Exception ex)
            {
                cConfigLoaded = false;
                if (pReport) MessageBox.Show("Mapping Config not loaded: " + ex.Message);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // CreateSubKey also makes the key on first run, so every GetValue falls back to its
            // default.
            using (RegistryKey lKey = Registry.CurrentUser.CreateSubKey(cRegBase))
            {
                inputPath.Text = (string)lKey.GetValue("InputPath", "");
                photoPath.Text = (string)lKey.GetValue("PhotoPath", "");
                mappingPath.Text = (string)lKey.GetValue("MappingPath", "");
                // Stored as the text of bool.ToString, so only "True" checks the box.
                cEmbedImages.Checked = (string)lKey.GetValue("EmbedImages", "False") == "True";
                string lCode = (string)lKey.GetValue("Code", "");
                // A saved code that is not among the enum names is ignored, and NESC stays
                // selected.
                if (cCode.Items.Contains(lCode)) cCode.SelectedItem = lCode;
            }
            // Runs before base.OnLoad, so Load handlers already see cConfigLoaded.
            if (mappingPath.Text != "") LoadConfig(false);
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The fields are saved on every close, whether or not Process ran.
            using (RegistryKey lKey = Registry.CurrentUser.CreateSubKey(cRegBase))
            {
                lKey.SetValue("InputPath", inputPath.Text);
                lKey.SetValue("PhotoPath", photoPath.Text);
                lKey.SetValue("MappingPath", mappingPath.Text);
                lKey.SetValue("EmbedImages", cEmbedImages.Checked.ToString());
                // The code is saved as its enum name, which OnLoad matches against the list.
                lKey.SetValue("Code", (string)cCode.SelectedItem);
            }
            base.OnFormClosed(e);
        }
    }
}
