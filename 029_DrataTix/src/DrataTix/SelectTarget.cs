/*
 * Holds two small modal dialogs. SelectTarget lists the target names read from the CVT XML files,
 * followed by the fixed range poles, and preselects the name stored in the registry. Accept
 * records the selected name in SelectedCVT, writes it back to the registry only in default mode,
 * and closes the dialog with OK. Groundline_Offset asks for a signed offset; its caller reads
 * numericUpDown1 and may relabel label2.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

namespace DrataTix
{
    /// <summary>
    /// Picks a target type: the TARGETS names of the CVT files, then the range poles
    /// ("&lt;length&gt; &lt;ft|M&gt; Range Pole"). As the default it is stored in the registry,
    /// where SetCurrentImage reads it; for the current image the caller reads SelectedCVT.
    /// </summary>
    public class SelectTarget : Form
    {
        /// <summary>
        /// Only SelectDefaultCvt makes Accept write to the registry; the other mode only fills
        /// SelectedCVT.
        /// </summary>
        public enum SelectionMode { SelectDefaultCvt, SelectCurrentImageCvt }

        public static readonly string[] cRangePoles = { "8 ft Range Pole", "12 ft Range Pole", "3 M Range Pole" };
        /// <summary>
        /// Stays empty unless Accept runs with a row selected.
        /// </summary>
        public string SelectedCVT = string.Empty;
        public ListBox listBoxTargets = new ListBox();
        private SelectionMode cMode;
        /// <summary>
        /// A subkey of HKEY_CURRENT_USER, used both for the preselection here and for the write in
        /// Accept.
        /// </summary>
        private const string cKeyName = @"Software\Prometheus\Target";

        public SelectTarget(SelectionMode pMode)
        {
            cMode = pMode;
            this.Text = pMode == SelectionMode.SelectDefaultCvt ? "Set Default Target Type" : "Change Current Image's Target Type";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = this.MaximizeBox = false;
            this.ClientSize = new System.Drawing.Size(300, 260);
            listBoxTargets.SetBounds(10, 10, 280, 205);
            // A double-click on empty space below the rows leaves nothing selected, so it does
            // nothing.
            listBoxTargets.DoubleClick += delegate { if (listBoxTargets.SelectedIndex >= 0) Accept(); };
            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(130, 225, 75, 25);
            // OK has no DialogResult of its own, so with no row selected the form stays open; only
            // Accept closes it.
            ok.Click += delegate { Accept(); };
            Button cancel = new Button();
            cancel.Text = "Cancel";
            // Cancel closes the modal form with Cancel, leaving SelectedCVT empty.
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(215, 225, 75, 25);
            this.Controls.AddRange(new Control[] { listBoxTargets, ok, cancel });
            this.AcceptButton = ok;
            this.CancelButton = cancel;

            foreach (string name in TargetNames()) listBoxTargets.Items.Add(name);
            // Range poles always follow the CVT names, even when no CVT file could be read.
            listBoxTargets.Items.AddRange(cRangePoles);
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(cKeyName);
            // A stored name not found in the list leaves no row selected.
            if (regKey != null) listBoxTargets.SelectedItem = regKey.GetValue("SelectedCVT", string.Empty).ToString();
        }

        /// <summary>
        /// NAME of every TARGETS element in the CVT files, read where the viewer reads them.
        /// </summary>
        public static System.Collections.Generic.List<string> TargetNames()
        {
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            // An alternate CVT path, when set, replaces the CommonApplicationData folder; the
            // files are read from its SupportedCVTs subfolder in either case.
            string root = CorvusImageControl.cAlternateCameraCVTpath != String.Empty ? CorvusImageControl.cAlternateCameraCVTpath
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Galrovik");
            // A missing folder or an unreadable file ends the scan, and names from files read
            // before it are kept.
            try
            {
                foreach (string fileName in Directory.GetFiles(Path.Combine(root, "SupportedCVTs"), "*.xml"))
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external DTDs and entities are not fetched while loading.
                    doc.XmlResolver = null;
                    doc.Load(fileName);
                    // Matches only TARGETS children of a root CVT element that carry a NAME
                    // attribute.
                    foreach (XmlNode node in doc.SelectNodes("/CVT/TARGETS[@NAME]"))
                    {
                        // Names are trimmed, and duplicates across files are kept, so one name can
                        // appear twice in the list.
                        names.Add(node.Attributes["NAME"].Value.Trim());
                    }
                }
            }
            catch
            {
            }
            return names;
        }

        private void Accept()
        {
            // With nothing selected the dialog stays open and nothing is stored.
            if (listBoxTargets.SelectedItem == null) return;
            SelectedCVT = listBoxTargets.SelectedItem.ToString();
            if (cMode == SelectionMode.SelectDefaultCvt)
            {
                // CreateSubKey opens the key, or creates it on first use.
                Registry.CurrentUser.CreateSubKey(cKeyName).SetValue("SelectedCVT", SelectedCVT);
            }
            // Setting DialogResult on a modal form closes it.
            this.DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// Asks for the ground line offset of a rangefinder photo, in feet (label2 says Meters in
    /// metric mode).
    /// </summary>
    public class Groundline_Offset : Form
    {
        /// <summary>
        /// Public so a caller can change the unit text, for example to Meters.
        /// </summary>
        public Label label2 = new Label();
        public NumericUpDown numericUpDown1 = new NumericUpDown();

        public Groundline_Offset()
        {
            this.Text = "Groundline Offset";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = this.MaximizeBox = false;
            this.ClientSize = new System.Drawing.Size(260, 80);
            Label label1 = new Label();
            label1.Text = "Offset";
            label1.SetBounds(10, 14, 50, 20);
            numericUpDown1.SetBounds(65, 10, 100, 20);
            numericUpDown1.DecimalPlaces = 2;
            // Values are limited to -100 through 100, in steps shown to two decimals.
            numericUpDown1.Minimum = -100;
            numericUpDown1.Maximum = 100;
            label2.Text = "Feet";
            label2.SetBounds(175, 14, 70, 20);
            Button ok = new Button();
            ok.Text = "OK";
            // OK closes with OK; the caller then reads numericUpDown1.Value.
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(90, 45, 75, 25);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(175, 45, 75, 25);
            this.Controls.AddRange(new Control[] { label1, numericUpDown1, label2, ok, cancel });
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }
    }
}
