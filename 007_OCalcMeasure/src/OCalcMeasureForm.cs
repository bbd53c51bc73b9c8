/*
 * Main window of an image measurement tool. Images come from a file picker, from dropped JPEG
 * files, or from base64 data embedded in a .pplx XML file. The wrapped image control takes the
 * measurements. Each left-button release in a measuring mode adds a row to listView1 and a text
 * label (a Decoration) to the current image. The row's name comes from the entry selected in
 * listView2, followed by a per-mode counter. Defaults and the Auto-Next check state are kept under
 * the current user's registry, and a session is saved to and loaded from a line-based .odmt file.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using DrataTix;
using PPL_Lib;
using System.Xml;
using Microsoft.Win32;
using System.Drawing.Imaging;
using System.Security.Principal;
using Decoration = DrataTix.CorvusImageData.Decoration;

namespace OCalcMeasure
{
    public partial class OCalcMeasureForm : Form
    {
        /// <summary>
        /// Registry root for this form's settings. SaveCheckedState and RestoreCheckedState use its
        /// "Checked" subkey, and the string getter and setter use its "Defaults" subkey.
        /// </summary>
        public static readonly string cRegistryBase = @"Software\Galrovik\DMTdemo\";

        /// <summary>
        /// View coordinates of the last mouse-down on the image control. In Arbitrary mode it
        /// becomes the first point of the two-point label made on mouse-up.
        /// </summary>
        Point cAnchor = new Point(0, 0);
        /// <summary>
        /// The per-mode counters below start at 1 and are added to row names when Description
        /// allows it. Reset puts all of them back to 1.
        /// </summary>
        int cHeightNumber = 1;
        int cArbitraryNumber = 1;
        int cAngleNumber = 1;
        int cCondNumber = 1;
        /// <summary>
        /// Source of each new decoration's cExternalId, written as a decimal string. It goes up by
        /// one for every label added and goes back to 1 on Reset.
        /// </summary>
        int nextDecId = 1;
        /// <summary>
        /// Set while the image control is in calibrate mode. The first left-button release after
        /// leaving that mode clears it and records nothing.
        /// </summary>
        bool cCalibrate;

        /// <summary>
        /// A single picker instance is created with the form and shown again for each Select Images
        /// click.
        /// </summary>
        SelectImagesForm cImages = new SelectImagesForm();

        /// <summary>
        /// Null means the default label color has not yet been read from the registry. The
        /// cFontColor getter fills it on first use.
        /// </summary>
        Color? cMeasurementColor = null;
        /// <summary>
        /// -1 means the default font size has not yet been read. Any value under 7 makes the
        /// cFontSize getter reload it.
        /// </summary>
        double cMeasurementFontSize = -1;

        /// <summary>
        /// Pole height above ground, in feet. It is handed to the image control in inches by
        /// GetPoleLengthByRuleEvent and is changed from the Edit menu.
        /// </summary>
        double cPoleHeightAGL = 34;

        /// <summary>
        /// Wires the image control's mouse, decoration-edit, thumbnail and image-change events. It
        /// sets up the two list views and loads the description set and the Auto-Next state.
        /// </summary>
        public OCalcMeasureForm()
        {
            InitializeComponent();

            // Activates the embedded control with a fixed string argument; the other wrapper
            // settings follow this call.
            corvusImageWrapper1.ActivateCorvusImageControl("SmartSchnauzer");

            // The mouse-down handler only stores the anchor point. The mouse-up handler records a
            // measurement for whichever mode is active.
            corvusImageWrapper1.MouseDown += new MouseEventHandler(corvusImageWrapper1_MouseDown);
            corvusImageWrapper1.MouseUp += new MouseEventHandler(corvusImageControl_MouseUp);
            corvusImageWrapper1.DecorationEdit += new CorvusImageControl.DecorationEditEventHandler(corvusImageWrapper1_DecorationEdit);
            corvusImageWrapper1.panelModeButtons.Show();
            corvusImageWrapper1.cAutoSaveCalibration = true;
            corvusImageWrapper1.toolStripDropDownFile.Text = "&Tools";
            corvusImageWrapper1.DrawTaskDecorations = true;
            // Choosing another thumbnail calls Reset, so the rows and counters begin again for
            // each image shown.
            corvusImageWrapper1.thumbnailsListBox.SelectedIndexChanged += new EventHandler(thumbnailsListBox_SelectedIndexChanged);
            corvusImageWrapper1.SetCurrentImageEvent += new EventHandler(corvusImageControl1_SetCurrentImageEvent);

            // The control raises this event to ask for a pole length. The handler returns
            // cPoleHeightAGL converted to inches.
            corvusImageWrapper1.GetPoleLengthByRuleEvent += corvusImageWrapper1_GetPoleLengthByRuleEvent;

            copyDataToolStripMenuItem.Click += new EventHandler(copyDataToolStripMenuItem_Click);
            // Splits the results list's client width into a two-thirds Name column and a one-third
            // Value column using integer division. For example, a width of 251 gives vw = 250 and
            // columns of 166 and 83. The description column takes the full width.
            int vw = listView1.ClientRectangle.Width - 1;
            listView1.Columns.Add("Name", vw * 2 / 3);
            listView1.Columns.Add("Value", vw / 3);

            listView2.Columns.Add("Description", vw);
            LoadDescriptions();
            // Runs after the menu item's Checked = true from InitializeComponent. A stored "No"
            // turns it off, and a missing value leaves it on.
            RestoreCheckedState(autoNextDescriptionsToolStripMenuItem);
        }

        /// <summary>
        /// Handles a request to edit a label. It shows a native popup menu at the cursor and
        /// applies the chosen action to dec in place. Control-point labels get only Delete and
        /// Cancel. Other labels can also change text, size and color. They are offered "Set as
        /// Control Point" only when the image has no control point yet, which the caller reports
        /// through hasControlPoint.
        /// </summary>
        void corvusImageWrapper1_DecorationEdit(Decoration dec, bool hasControlPoint)
        {
            PPLPopupMenu menu = new PPLPopupMenu();

            if (!dec.cIsControlPoint)
            {
                menu.AppendString(200, "&Edit Text");
                menu.AppendString(201, "Change Font &Size");
                menu.AppendString(202, "Change Co&lor");
                menu.AppendSeparator();
                if (!hasControlPoint)
                {
                    menu.AppendString(300, "Set as Control &Point");
                    menu.AppendSeparator();
                }
            }
            menu.AppendString(203, "&Delete");
            menu.AppendSeparator();
            menu.AppendString(0, "&Cancel");
            Point xy = Cursor.Position;
            // The returned value is the id of the chosen item: 200–203 or 300 for the actions, and
            // 0 for Cancel. The menu is destroyed before the value is acted on.
            int retVal = menu.TrackPopupMenu(xy, this);
            menu.DestroyMenu();

            if (retVal == 0) return;

            switch (retVal)
            {
                case 200:
                    try
                    {
                        using (GetValue dlg = new GetValue("Change Label Text", "Label"))
                        {
                            dlg.Width = 375;
                            dlg.Value = dec.cText;
                            if (dlg.ShowDialog() != DialogResult.OK) return;
                            dec.cText = dlg.Value;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        return;
                    }
                    break;

                case 201:
                    try
                    {
                        using (GetValue dlg = new GetValue("Font Size", "Pt"))
                        {
                            dlg.Value = dec.cFontSize.ToString();
                            if (dlg.ShowDialog() != DialogResult.OK) return;
                            dec.cFontSize = Math.Max(7.25, Convert.ToDouble(dlg.Value));
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        return;
                    }
                    break;

                case 202:
                    using (ColorDialog dlg = new ColorDialog())
                    {
                        dlg.Color = dec.cColor;
                        if (dlg.ShowDialog() != DialogResult.OK) return;
                        dec.cColor = dlg.Color;
                    }
                    break;

                case 203:
                    // The No button is the default, so pressing Enter on this prompt keeps the
                    // label.
                    if (MessageBox.Show("Do you wish to remove this label?", "Remove?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No) return;
                    corvusImageWrapper1.RemoveDecoration(dec);
                    break;
                case 300:
                    // Turns an existing label into a control point. The entered height in feet is
                    // converted to inches and subtracted from the label's
                    // cControlPointDeltaHeight. For example, a label with a stored value of 300
                    // and an input of 10 gives 300 − 120 = 180. The label is then recolored and
                    // retitled "CP : 10".
                    try
                    {
                        using (GetValue dlg = new GetValue("Control Point Height", "ft"))
                        {
                            dlg.Value = "0";
                            if (dlg.ShowDialog() != DialogResult.OK) return;
                            string val = dlg.Value;
                            try
                            {
                                double num = Convert.ToDouble(val);
                                num *= 12;
                                dec.cIsControlPoint = true;
                                dec.cControlPointDeltaHeight -= num;
                                dec.cColor = Color.MidnightBlue;
                                dec.cFontSize = 12;
                                dec.cText = "CP : " + val;
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show("Error parsing input value " + e.Message);
                                return;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        return;
                    }
                    break;

            }
            // Every action that does not return early ends with a repaint so the changed or
            // removed label shows at once.
            corvusImageWrapper1.Repaint();


        }

        /// <summary>
        /// Stored for Arbitrary mode, which needs both ends of the drag.
        /// </summary>
        void corvusImageWrapper1_MouseDown(object sender, MouseEventArgs e)
        {
            cAnchor = e.Location;
        }

        /// <summary>
        /// Fills listView2 with the description set and selects its first entry. The set is read
        /// line by line from the file whose path is in the "DescriptionsPath" registry value. Blank
        /// lines are skipped and each line is trimmed. If the path is empty, the file is missing,
        /// or reading throws, the built-in list is used instead. That list starts with "*", which
        /// means "ask for a label".
        /// </summary>
        public void LoadDescriptions()
        {
            listView2.Items.Clear();

            string descriptionsPath = GetRegistryValueString("DescriptionsPath", "");
            if (descriptionsPath != string.Empty && File.Exists(descriptionsPath))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(descriptionsPath))
                    {
                        string line = sr.ReadLine();
                        while (line != null)
                        {
                            line = line.Trim();
                            if (line != string.Empty)
                            {
                                listView2.Items.Add(line);
                            }
                            line = sr.ReadLine();
                        }
                    }
                    listView2.SelectedIndices.Clear();
                    // A successful read returns here, so the built-in entries below are added only
                    // when the file path was not used or the read failed.
                    listView2.SelectedIndices.Add(0);
                    return;
                }
                catch
                {
                }
            }

            listView2.Items.Add("*");
            listView2.Items.Add("Tip");
            listView2.Items.Add("Power");
            listView2.Items.Add("Comm");
            listView2.Items.Add("Equip");
            listView2.Items.Add("Misc");
            listView2.SelectedIndices.Clear();
            listView2.SelectedIndices.Add(0);
        }

        /// <summary>
        /// Builds the label name for a new measurement from the selected description. pLong and
        /// pShort are the mode's long and short names, and pAddNum tells the caller whether to add
        /// the counter. If there are no entries, no selection, or the entry is blank, it returns
        /// pLong with pAddNum true.
        /// </summary>
        public string Description(string pLong, string pShort, out bool pAddNum)
        {
            pAddNum = true;
            if (listView2.Items.Count > 0)
            {
                try
                {
                    string descBase = listView2.Items[listView2.SelectedIndices[0]].Text.Trim();
                    if (descBase.Length > 0)
                    {
                        // "*" asks the user for the whole label and turns off numbering.
                        // Cancelling the prompt falls back to the long mode name.
                        if (descBase == "*")
                        {
                            using (GetValue dlg = new GetValue("Label Text", "Label"))
                            {
                                pAddNum = false;
                                dlg.Width = 300;

                                if (dlg.ShowDialog() != DialogResult.OK) return pLong;
                                return dlg.Value;
                            }
                        }
                        else
                        {
                            // A trailing marker on the entry selects the form of the name. With
                            // pLong "Height" and pShort "Hgt": "Power>" gives "Power Height",
                            // "Power<" gives "Power Hgt", "Power\" gives "Power", and a plain
                            // "Power" gives "Power Height".
                            if (descBase.EndsWith(">"))
                            {
                                descBase = descBase.Substring(0, descBase.Length - 1) + " " + pLong;
                                descBase = descBase.Trim();
                            }
                            else if (descBase.EndsWith("<"))
                            {
                                descBase = descBase.Substring(0, descBase.Length - 1) + " " + pShort;
                                descBase = descBase.Trim();
                            }
                            else if (descBase.EndsWith("\\"))
                            {
                                descBase = descBase.Substring(0, descBase.Length - 1);
                                descBase = descBase.Trim();
                            }
                            else
                            {
                                descBase = descBase + " " + pLong;
                                descBase = descBase.Trim();
                            }
                            // The trailing space keeps the counter the caller adds apart from the
                            // text, so "Power Height " plus 3 becomes "Power Height 3".
                            descBase += " ";
                        }
                        return descBase;
                    }
                }
                catch
                {
                }
            }
            return pLong;
        }

        /// <summary>
        /// Copies the results to the clipboard, one row per line with the name and value separated
        /// by a tab. Quote and foot/inch marks are removed from values, so "34.00'" is copied as
        /// "34.00". Any failure is ignored.
        /// </summary>
        void copyDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < listView1.Items.Count; i++)
                {
                    var lvi = listView1.Items[i];
                    sb.Append(lvi.SubItems[0].Text);
                    sb.Append("\t");
                    sb.AppendLine(lvi.SubItems[1].Text.Replace("'","").Replace("\"",""));
                }
                Clipboard.SetText(sb.ToString());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Changing images starts a new numbering and an empty results list. Labels already on
        /// images are kept.
        /// </summary>
        void thumbnailsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Reset();
        }

        void corvusImageControl1_SetCurrentImageEvent(object sender, EventArgs e)
        {
            imagePathToolStripStatusLabel.Text = corvusImageWrapper1.CurrentImagePath;
        }

        void Form1_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Formats inches as feet with two decimals and a trailing foot mark. For example, 408
        /// inches gives "34.00'".
        /// </summary>
        string SFeet(double pInches)
        {
            return (pInches / 12).ToString("0.00") + "'";
        }

        /// <summary>
        /// Default color for new labels. The first read loads a "#AARRGGBB" string from the
        /// registry; when none is stored, it falls back to DarkRed written as "#FF8B0000". Setting
        /// the color caches it and stores it with alpha forced to FF, so any transparency of the
        /// chosen color is not saved.
        /// </summary>
        public System.Drawing.Color cFontColor
        {
            get
            {
                if (cMeasurementColor == null)
                {
                    var c = Color.DarkRed;
                    string str = ("#FF" + c.R.ToString("x2") + c.G.ToString("x2") + c.B.ToString("x2")).ToUpper();
                    str = GetRegistryValueString("FontColor", str);
                    ColorConverter cnv = new ColorConverter();
                    cMeasurementColor = (Color)cnv.ConvertFromString(str);
                }
                return cMeasurementColor.Value;
            }
            set
            {
                cMeasurementColor = value;
                var c = value;
                string str = ("#FF" + c.R.ToString("x2") + c.G.ToString("x2") + c.B.ToString("x2")).ToUpper();
                SetRegistryValueString("FontColor", str);
            }
        }

        /// <summary>
        /// Default font size for new labels, in points. It is loaded from the registry "FontSize"
        /// value on first use, defaulting to 11. Both the getter and the setter keep it at 7.25 or
        /// more, so a stored "5" reads back as 7.25.
        /// </summary>
        public double cFontSize
        {
            get
            {
                if (cMeasurementFontSize < 7)
                {
                    cMeasurementFontSize = Math.Max(7.25, Convert.ToDouble(GetRegistryValueString("FontSize", "11")));
                }
                return cMeasurementFontSize;
            }
            set
            {
                cMeasurementFontSize = Math.Max(7.25, value);
                SetRegistryValueString("FontSize", cMeasurementFontSize.ToString());
            }
        }

        /// <summary>
        /// Records a measurement on every left-button release, based on the image control's current
        /// mode. It adds a named row to listView1 and a label at the release point on the current
        /// image. The wrapper's cCurrentMeasurement is read as inches for height and arbitrary
        /// lengths and shown raw in inches for diameter. After a recording attempt, Auto-Next moves
        /// the description selection down one entry.
        /// </summary>
        void corvusImageControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    // Makes sure the current image has a decoration list before anything is added.
                    // When there is no current image, the exception is swallowed here, and later
                    // additions fail inside their own try blocks.
                    if (corvusImageWrapper1.GetCurrentImageData().cDecorations == null) corvusImageWrapper1.GetCurrentImageData().cDecorations = new List<Decoration>();
                }
                catch
                {
                }

                // The release that ends calibration reaches here after the mode has changed while
                // cCalibrate is still set. That release is swallowed: it records nothing and skips
                // Auto-Next.
                if (corvusImageWrapper1.cMode != CorvusImageControl.MEASURE_MODE.CALIBRATE && cCalibrate)
                {
                    cCalibrate = false;
                    return;
                }

                if (corvusImageWrapper1.cMode == CorvusImageControl.MEASURE_MODE.CALIBRATE)
                {
                    cCalibrate = true;
                }
                else if (corvusImageWrapper1.cMode == CorvusImageControl.MEASURE_MODE.HEIGHT)
                {
                    // Only one control point is allowed per image, so the list is scanned for one
                    // first.
                    bool hasControlPoint = false;
                    if (corvusImageWrapper1.GetCurrentImageData().cDecorations != null)
                    {
                        foreach (var dec in corvusImageWrapper1.GetCurrentImageData().cDecorations)
                        {
                            if (dec.cIsControlPoint) hasControlPoint = true;
                        }
                    }
                    // Ctrl+release places a control point instead of a height label when the image
                    // has none. It starts from the current measurement as the delta height and
                    // subtracts the entered height in feet converted to inches. For example, a
                    // measurement of 300 and an input of 10 gives 180. No results row is added and
                    // no counter changes.
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control && !hasControlPoint)
                    {
                        try
                        {
                            Decoration decoration = new Decoration(null);
                            decoration.cColor = cFontColor;
                            decoration.cFontSize = cFontSize;
                            decoration.cControlPointDeltaHeight = corvusImageWrapper1.cCurrentMeasurement;
                            decoration.cExternalId = nextDecId.ToString();
                            ++nextDecId;

                            decoration.cPoints = new PointF[1];
                            decoration.cPoints[0] = corvusImageWrapper1.ViewToImage(e.Location);

                            using (GetValue dlg = new GetValue("Control Point Height", "ft"))
                            {
                                dlg.Value = "0";
                                // Cancelling the height prompt returns before the decoration is
                                // added, but nextDecId has already been advanced.
                                if (dlg.ShowDialog() != DialogResult.OK) return;
                                string val = dlg.Value;
                                try
                                {
                                    double num = Convert.ToDouble(val);
                                    num *= 12;
                                    decoration.cIsControlPoint = true;
                                    decoration.cControlPointDeltaHeight -= num;
                                    decoration.cColor = Color.MidnightBlue;
                                    decoration.cFontSize = 12;
                                    decoration.cText = "CP : " + val;
                                }
                                catch (Exception et)
                                {
                                    MessageBox.Show("Error parsing input value " + et.Message);
                                    return;
                                }
                            }
                            corvusImageWrapper1.GetCurrentImageData().cDecorations.Add(decoration);
                            corvusImageWrapper1.ReDraw();
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        bool addNum;
                        // The row is added before the value. If the value step throws, the row
                        // stays with a name only and the counter has still advanced.
                        string desc = Description("Height", "Hgt", out addNum);
                        if (addNum) desc += cHeightNumber.ToString();
                        ++cHeightNumber;
                        ListViewItem lvi = listView1.Items.Add(desc);
                        try
                        {
                            lvi.SubItems.Add(SFeet(corvusImageWrapper1.cCurrentMeasurement));
                            Decoration decoration = new Decoration(null);
                            decoration.cColor = cFontColor;
                            decoration.cFontSize = cFontSize;
                            decoration.cControlPointDeltaHeight = corvusImageWrapper1.cCurrentMeasurement;
                            decoration.cExternalId = nextDecId.ToString();
                            ++nextDecId;
                            decoration.cPoints = new PointF[1];
                            decoration.cPoints[0] = corvusImageWrapper1.ViewToImage(e.Location);
                            // The label text repeats the row name and the feet value, separated by
                            // two spaces, for example "Power Height 3  34.00'".
                            decoration.cText = desc + "  " + SFeet(corvusImageWrapper1.cCurrentMeasurement);
                            corvusImageWrapper1.GetCurrentImageData().cDecorations.Add(decoration);
                            corvusImageWrapper1.ReDraw();
                        }
                        catch
                        {
                        }
                    }
                }
                else if (corvusImageWrapper1.cMode == CorvusImageControl.MEASURE_MODE.ARBITRARY)
                {
                    bool addNum;
                    string desc = Description("Arbitrary", "Arb", out addNum);
                    if (addNum) desc += cArbitraryNumber.ToString();
                    ++cArbitraryNumber;
                    ListViewItem lvi = listView1.Items.Add(desc);
                    try
                    {
                        lvi.SubItems.Add(SFeet(corvusImageWrapper1.cCurrentMeasurement));
                        Decoration decoration = new Decoration(null);
                        decoration.cColor = cFontColor;
                        decoration.cFontSize = cFontSize;
                        decoration.cExternalId = nextDecId.ToString();
                        ++nextDecId;
                        decoration.cPoints = new PointF[2];
                        // Converts both the drag start from mouse-down and the release point from
                        // view to image coordinates, so the label follows the image when it is
                        // zoomed or panned.
                        decoration.cPoints[0] = corvusImageWrapper1.ViewToImage(cAnchor);
                        decoration.cPoints[1] = corvusImageWrapper1.ViewToImage(e.Location);
                        decoration.cText = desc + "  " + SFeet(corvusImageWrapper1.cCurrentMeasurement);
                        corvusImageWrapper1.GetCurrentImageData().cDecorations.Add(decoration);
                        corvusImageWrapper1.ReDraw();
                    }
                    catch
                    {
                    }
                }
                else if (corvusImageWrapper1.cMode == CorvusImageControl.MEASURE_MODE.ANGLE)
                {
                    // Nothing is recorded until the control reports all three angle points.
                    if (corvusImageWrapper1.cAngleComplete)
                    {
                        // Get angle
                        double angStart = corvusImageWrapper1.GenAngle(corvusImageWrapper1.cAngleStart, corvusImageWrapper1.cAngleCenter);
                        // The two GenAngle results are treated as radians: their difference is
                        // converted to degrees, shifted by 180 and wrapped into [0, 360). For
                        // example, results of 0 and π/2 give 90 − 180 = −90, which is stored as
                        // 270.0 Deg.
                        double angEnd = corvusImageWrapper1.GenAngle(corvusImageWrapper1.cAngleCenter, corvusImageWrapper1.cAngleEnd);
                        double angEw = (angEnd - angStart) * 180 / Math.PI;
                        angEw -= 180;
                        while (angEw >= 360) angEw -= 360;
                        while (angEw < 0) angEw += 360;

                        bool addNum;
                        string desc = Description("Angle", "Ang", out addNum);
                        if (addNum) desc += cAngleNumber.ToString();
                        ++cAngleNumber;
                        ListViewItem lvi = listView1.Items.Add(desc);

                        lvi.SubItems.Add(angEw.ToString("0.0") + " Deg");
                        Decoration decoration = new Decoration(null);
                        decoration.cColor = cFontColor;
                        decoration.cFontSize = cFontSize;
                        decoration.cExternalId = nextDecId.ToString();
                        ++nextDecId;
                        decoration.cPoints = new PointF[1];
                        decoration.cPoints[0] = corvusImageWrapper1.ViewToImage(e.Location);
                        decoration.cText = desc + "  " + angEw.ToString("0.0") + " Deg";
                        corvusImageWrapper1.GetCurrentImageData().cDecorations.Add(decoration);
                        corvusImageWrapper1.ReDraw();
                    }
                }
                else if (corvusImageWrapper1.cMode == CorvusImageControl.MEASURE_MODE.DIAMETER)
                {
                    bool addNum;
                    string desc = Description("Cond Diam", "Dia", out addNum);
                    if (addNum) desc += cCondNumber.ToString();
                    ++cCondNumber;
                    ListViewItem lvi = listView1.Items.Add(desc);
                    try
                    {
                        // Diameter values are shown in inches with two decimals and a trailing
                        // inch mark, for example 0.75".
                        lvi.SubItems.Add(corvusImageWrapper1.cCurrentMeasurement.ToString("0.00") + "\"");
                        Decoration decoration = new Decoration(null);
                        decoration.cColor = cFontColor;
                        decoration.cFontSize = cFontSize;
                        decoration.cExternalId = nextDecId.ToString();
                        ++nextDecId;
                        decoration.cPoints = new PointF[1];
                        decoration.cPoints[0] = corvusImageWrapper1.ViewToImage(e.Location);
                        decoration.cText = desc + "  " + corvusImageWrapper1.cCurrentMeasurement.ToString("0.00") + "\"";
                        corvusImageWrapper1.GetCurrentImageData().cDecorations.Add(decoration);
                        corvusImageWrapper1.ReDraw();
                    }
                    catch
                    {
                    }
                }

                // Moves the selection to the next description so repeated measurements follow the
                // list in order. It stays on the last entry once there, and any error, such as no
                // selection, is ignored.
                if (autoNextDescriptionsToolStripMenuItem.Checked)
                {
                    try
                    {
                        if (listView2.Items.Count > 0)
                        {
                            int idx = listView2.SelectedIndices[0];
                            if (idx < listView2.Items.Count - 1)
                            {
                                ++idx;
                                listView2.SelectedIndices.Clear();
                                listView2.SelectedIndices.Add(idx);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

        }

        /// <summary>
        /// Clears the image control and the results, then shows the image picker. Each selected
        /// thumbnail is loaded from the picker's chosen folder, together with its calibration
        /// points, and the first image is made current. If nothing is selected, a message is shown
        /// and the control stays empty.
        /// </summary>
        private void selectImagesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            corvusImageWrapper1.Reset();
            Reset();


            cImages.ShowDialog();
            if (cImages.corvusThumbnailListView1.SelectedItems.Count < 1)
            {
                MessageBox.Show("No images selected.", "No Images");
                return;
            }
            foreach (ListViewItem itm in cImages.corvusThumbnailListView1.SelectedItems)
            {
                CorvusImageData data = new CorvusImageData();
                data.cImagePath = cImages.cSelectedPath;
                data.cImagePath = Path.Combine(data.cImagePath, itm.Text);
                data.LoadCalibrationPoints();
                corvusImageWrapper1.AddImage(data);
            }
            corvusImageWrapper1.SetCurrentImage(0);
        }

        /// <summary>
        /// Clears the results list and restarts all per-mode counters and the decoration id at 1.
        /// Decorations already on images are not removed. The redraw is guarded because the image
        /// control may not be ready.
        /// </summary>
        void Reset()
        {
            listView1.Items.Clear();
            cHeightNumber = 1;
            cArbitraryNumber = 1;
            cAngleNumber = 1;
            cCondNumber = 1;
            nextDecId = 1;
            try
            {
                corvusImageWrapper1.ReDraw();
            }
            catch
            {
            }
        }

        /// <summary>
        /// "New" only resets the results and the window title; loaded images and their labels
        /// remain.
        /// </summary>
        private void resetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Reset();

            this.Text = "O-Calc Measure";
        }

        /// <summary>
        /// Removes the last list row and its label, the last one added to the current image that
        /// is not a control point. The counter stepped back is the one for the current mode.
        /// </summary>
        private void undoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (listView1.Items.Count > 0)
            {
                listView1.Items.RemoveAt(listView1.Items.Count - 1);
                CorvusImageData cid = corvusImageWrapper1.GetCurrentImageData();
                // Control points are skipped, so undo removes the most recent ordinary label even
                // when a control point was placed after it.
                Decoration last = cid == null || cid.cDecorations == null ? null : cid.cDecorations.FindLast(d => !d.cIsControlPoint);
                if (last != null) corvusImageWrapper1.RemoveDecoration(last);
                corvusImageWrapper1.ReDraw();
                if (corvusImageWrapper1.cMode == CorvusImageControl.MEASURE_MODE.HEIGHT)
                {
                    --cHeightNumber;   
                }
                else if (corvusImageWrapper1.cMode == CorvusImageControl.MEASURE_MODE.ARBITRARY)
                {
                    --cArbitraryNumber;
                }
                else if (corvusImageWrapper1.cMode == CorvusImageControl.MEASURE_MODE.ANGLE)
                {
                    --cAngleNumber;
                }
                else if (corvusImageWrapper1.cMode == CorvusImageControl.MEASURE_MODE.DIAMETER)
                {
                    --cCondNumber;
                }
            }
        }


        private void toolStripDropDownButtonEdit_DropDownOpening(object sender, EventArgs e)
        {
            // Undo is enabled only while there is a results row to remove.
            undoToolStripMenuItem.Enabled = listView1.Items.Count > 0;
        }


        /// <summary>
        /// Counter that numbers the report temp files within the session.
        /// </summary>
        int cReportNumber = 0;
        /// <summary>
        /// cReportNumber gives each report a new temp file name within the session. An existing file of that
        /// name is deleted first, and the report is opened with the shell's Open verb for .txt
        /// files.
        /// </summary>
        private void printReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The first report uses "Measurements0.txt" in the temp folder, the next
                // "Measurements1.txt", and so on. A failed delete is ignored, and the writer then
                // overwrites the file.
                string uniquePath = Path.Combine(Path.GetTempPath(), "Measurements" + cReportNumber.ToString() + ".txt");
                ++cReportNumber;
                try
                {
                    File.Delete(uniquePath);
                }
                catch
                {
                }

                using (StreamWriter sw = new StreamWriter(uniquePath))
                {
                    // The report layout is the current image path, a blank line, then one line per
                    // row with the cells separated by five spaces and a trailing space.
                    sw.WriteLine(corvusImageWrapper1.CurrentImagePath);
                    sw.WriteLine("");
                    for (int i = 0; i < listView1.Items.Count; i++)
                    {
                        var lvi = listView1.Items[i];
                        for (int j = 0; j < lvi.SubItems.Count; j++)
                        {
                            sw.Write(lvi.SubItems[j].Text);
                            if (j < lvi.SubItems.Count - 1) sw.Write("     ");
                        }
                        sw.WriteLine(" ");
                    }

                    sw.Close();
                }


                // Opens the written file through the shell, so it is shown by whatever program
                // handles .txt files. Errors from writing or opening are reported together in one
                // message.
                var p = new Process();
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.FileName = uniquePath;
                p.StartInfo.Verb = "Open";
                p.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error:" + ex.Message);
                return;
            }
        }

        private void copyViewportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                corvusImageWrapper1.CopyDBgraphicsToClipboard();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Applies the current default font size and color to every label on every loaded image,
        /// then redraws. Only thumbnail entries that are CorvusImageData are touched, and errors
        /// are ignored.
        /// </summary>
        void Rebuild()
        {
            try
            {
                for (int i = 0; i < corvusImageWrapper1.thumbnailsListBox.Items.Count; i++)
                {
                    var itm = corvusImageWrapper1.thumbnailsListBox.Items[i];
                    if (itm is CorvusImageData)
                    {
                        CorvusImageData c = itm as CorvusImageData;
                        if (c.cDecorations != null)
                        {
                            foreach (var d in c.cDecorations)
                            {
                                d.cFontSize = cFontSize;
                                d.cColor = cFontColor;
                            }
                        }
                    }
                }
                corvusImageWrapper1.ReDraw();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores a menu item's check state as "Yes" or "No" under the "Checked" subkey, using the
        /// item's Name as the value name. CreateSubKey opens the key for writing and creates it if
        /// needed.
        /// </summary>
        public void SaveCheckedState(ToolStripMenuItem pMenu)
        {
            string key = cRegistryBase + "Checked";
            string value = pMenu.Name;
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(key);
            if (rk != null)
            {
                if (pMenu.Checked)
                {
                    rk.SetValue(value, "Yes");
                }
                else
                {
                    rk.SetValue(value, "No");
                }
            }
        }

        public void SaveCheckedState(CheckBox pCheckBox)
        {
            string key = cRegistryBase + "Checked";
            string value = pCheckBox.Name;
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(key);
            if (rk != null)
            {
                if (pCheckBox.Checked)
                {
                    rk.SetValue(value, "Yes");
                }
                else
                {
                    rk.SetValue(value, "No");
                }
            }
        }

        /// <summary>
        /// Sets the check state to true only when the stored value is exactly "Yes". If the key or
        /// value is missing, the current state is left unchanged.
        /// </summary>
        public void RestoreCheckedState(ToolStripMenuItem pMenu)
        {
            string key = cRegistryBase + "Checked";
            string value = pMenu.Name;
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(key);
            if (rk != null)
            {
                object val = rk.GetValue(value);
                if (val != null)
                {
                    pMenu.Checked = val.ToString() == "Yes";
                }
            }
        }

        public void RestoreCheckedState(CheckBox pCheckBox)
        {
            string key = cRegistryBase + "Checked";
            string value = pCheckBox.Name;
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(key);
            if (rk != null)
            {
                object val = rk.GetValue(value);
                if (val != null)
                {
                    pCheckBox.Checked = val.ToString() == "Yes";
                }
            }
        }

        /// <summary>
        /// Writes a string under the "Defaults" subkey, creating it when needed. The value names
        /// used in this form include "FontColor", "FontSize", "DescriptionsPath" and
        /// "AnalysisPath".
        /// </summary>
        public void SetRegistryValueString(string @var, string pValue)
        {
            string key = cRegistryBase + "Defaults";
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(key);
            if (rk != null)
            {
                rk.SetValue(@var, pValue);
            }
        }

        /// <summary>
        /// Returns pDefault when the "Defaults" key does not exist or the value is absent.
        /// OpenSubKey is read-only, so a read never creates the key.
        /// </summary>
        public string GetRegistryValueString(string @var, string pDefault)
        {
            string key = cRegistryBase + "Defaults";
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(key);
            if (rk != null)
            {
                object val = rk.GetValue(@var, pDefault);
                if (val != null) return val.ToString();
            }
            return pDefault;
        }

        private void copyImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Asks the wrapper for a bitmap of the current image with its labels drawn
                // (argument 2), puts it on the clipboard, and disposes it afterwards.
                using (Bitmap b = corvusImageWrapper1.GetDecoratedImage(2))
                {
                    Clipboard.SetImage(b);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error copying to clipboard\n\n" + ex.Message, "Clipboard Error");
            }
        }

        /// <summary>
        /// Remembers the chosen text file's path and reloads the description list from it. Each
        /// non-blank line becomes one entry.
        /// </summary>
        private void descriptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Descriptions|*.txt";
            dialog.Title = "Descriptions";

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                SetRegistryValueString("DescriptionsPath", dialog.FileName);
                LoadDescriptions();
            }
        }

        private void autoNextDescriptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Flips the check state by hand and stores it at once, so the choice is kept for the
            // next run.
            autoNextDescriptionsToolStripMenuItem.Checked = !autoNextDescriptionsToolStripMenuItem.Checked;
            SaveCheckedState(autoNextDescriptionsToolStripMenuItem);
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Fills and shows the About dialog. The version shown in the details text is read from
            // the dialog's own AppVersion.
            PPLAboutBox.AboutBox dlg = new PPLAboutBox.AboutBox();
            dlg.AppTitle = "Standalone DMT Tool";
            dlg.AppDescription = "Galrovik Standalone DMT Tool";
            dlg.AppCopyright = "Copyright © Galrovik Utilities Services.  2009-2018";
            dlg.AppMoreInfo =
            "Galrovik(r) DMT Tool " + dlg.AppVersion + Environment.NewLine +
            dlg.AppCopyright + Environment.NewLine + Environment.NewLine +
            "For information see: http://www.vendor.example" + Environment.NewLine +
            "For support contact: mailto:support@vendor.example" + Environment.NewLine +
            "            or call: 1-800-555-0100 x0000" + Environment.NewLine +  Environment.NewLine + Environment.NewLine + Environment.NewLine +

            "ZedGraph Class Library - A Flexible Line Graph/Bar Graph Library in C# - Copyright © 2004  Sam Sample" + Environment.NewLine + Environment.NewLine +

            "DockPanel Suite - .Net Docking Library for Windows Forms - Copyright © Lee Example 2007" + Environment.NewLine + Environment.NewLine +
            "MigraDoc Foundation (including PDFSharp) - Copyright © 2005-2009 empira Software GmbH, Cologne (Germany) under The MIT License";


            dlg.AppDetailsButton = true;
            dlg.ShowDialog(this);
        }

        /// <summary>
        /// Dropped files are examined in order, and the extension check ignores case. The first
        /// .pplx file is opened and ends the drop, so JPEG files collected before it are not added.
        /// JPEG files whose names contain "_THUMB." are skipped; this matches the "_thumb.jpg"
        /// names that OpenPPLX and ThumbName produce. Only when the control held no images before
        /// the drop is the first image made current.
        /// </summary>
        private void corvusImageWrapper1_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                string[] Files = (string[])e.Data.GetData(DataFormats.FileDrop);
                StringCollection dirAdds = new StringCollection();
                foreach (var f in Files)
                {
                    string file = f.ToUpper();
                    if (file.EndsWith(".PPLX"))
                    {
                        OpenPPLX(f);
                        return;
                    }
                    if (file.EndsWith(".JPG") || file.EndsWith(".JPEG"))
                    {
                        if (!file.Contains("_THUMB."))
                        {
                            dirAdds.Add(f);
                        }
                    }
                }
                if (dirAdds.Count > 0)
                {
                    bool wasEmpty = corvusImageWrapper1.GetImageCount() == 0;
                    foreach (string imagePath in dirAdds)
                    {
                        CorvusImageData data = new CorvusImageData();
                        data.cImagePath = imagePath;
                        data.LoadCalibrationPoints();
                        corvusImageWrapper1.AddImage(data);
                    }
                    if (wasEmpty)
                    {
                        corvusImageWrapper1.SetCurrentImage(0);
                    }
                }

            }
        }

        /// <summary>
        /// Shows the copy cursor when the drop has at least one .pplx or non-thumbnail JPEG file,
        /// using the same rules as the drop handler.
        /// </summary>
        private void corvusImageWrapper1_DragEnter(object sender, DragEventArgs e)
        {
            bool dragOK = false;
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                string[] Files = (string[])e.Data.GetData(DataFormats.FileDrop);
                foreach (var f in Files)
                {
                    string file = f.ToUpper();
                    if (file.EndsWith(".PPLX"))
                    {
                        dragOK = true;
                        break;
                    }
                    if (file.EndsWith(".JPG") || file.EndsWith(".JPEG"))
                    {
                        if (!file.Contains("_THUMB."))
                        {
                            dragOK = true;
                            break;
                        }
                    }
                }
            }

            if (dragOK)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Opens one .pplx file. The dialog starts in the folder remembered under a separate
        /// "Poles" registry key, or in the user's documents folder. After a successful pick, that
        /// file's folder is stored for next time.
        /// </summary>
        private void selectPPLXFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "O-Calc® Pro Pole Files (.pplx)|*.pplx";
            dialog.Title = "Select O-Calc® Pole File";
            dialog.Multiselect = false;

            string poleKey = @"Software\PPL\" + "Poles";
            string poleKeyValue = "MeasureLast";

            RegistryKey rk = Registry.CurrentUser.OpenSubKey(poleKey);
            if (rk == null)
                rk = Registry.CurrentUser.CreateSubKey(poleKey);
            // The key is created first so that GetValue has a key to read even on the first run.
            dialog.InitialDirectory = rk.GetValue(poleKeyValue, System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)).ToString();


            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string path = dialog.FileName;
                OpenPPLX(path);
                rk = Registry.CurrentUser.CreateSubKey(poleKey);
                rk.SetValue(poleKeyValue, Path.GetDirectoryName(dialog.FileName));
            }
        }

        /// <summary>
        /// Scans a .pplx XML file for VALUE elements that have exactly two attributes, one of them
        /// NAME="ImagePath". For each match, it reads the element text that follows. When the next
        /// element's text is "True", the next three elements hold base64 data for the image, its
        /// thumbnail and its ".imcl" companion. Otherwise nothing is loaded for that match. Errors
        /// are shown in a message box, and images added before the error stay loaded.
        /// </summary>
        void OpenPPLX(string path)
        {
            try
            {
                string tmpPath = Path.GetTempPath();
                if (!tmpPath.EndsWith(Path.DirectorySeparatorChar.ToString())) tmpPath += Path.DirectorySeparatorChar;

                using (XmlTextReader xr = new XmlTextReader(path))
                {
                    // With no resolver, external resources named in the document are not fetched
                    // while it is parsed.
                    xr.XmlResolver = null;
                    while (xr.Read())
                    {
                        if (
                            xr.NodeType == XmlNodeType.Element &&
                            xr.Name == "VALUE" &&
                            xr.AttributeCount == 2 &&
                            xr.GetAttribute("NAME") == "ImagePath"
                            )
                        {
                            // Each Read, followed by skipping to the next element and one more
                            // Read, moves the reader onto the text of the following element. The
                            // order of these steps must match the order of the elements inside the
                            // pole file.
                            xr.Read();
                            string imagePath = xr.Value;
                            xr.Read();
                            while (xr.NodeType != XmlNodeType.Element) xr.Read();
                            xr.Read();

                            if (xr.Value == "True")
                            {
                                xr.Read();
                                while (xr.NodeType != XmlNodeType.Element) xr.Read();
                                xr.Read();
                                string img = xr.Value;

                                // All three files share one GUID-based name in the temp folder,
                                // for example IMAGE_<32 hex>.jpg, IMAGE_<32 hex>_thumb.jpg and
                                // IMAGE_<32 hex>.imcl. The path text read earlier is replaced by
                                // the new temp path.
                                string imgGuid = "IMAGE_" + System.Guid.NewGuid().ToString("N");


                                imagePath = tmpPath + imgGuid + ".jpg";
                                if (img.Length > 0)
                                {
                                    PutFileAsBase64(imagePath, img);
                                }

                                xr.Read();
                                while (xr.NodeType != XmlNodeType.Element) xr.Read();
                                xr.Read();
                                string thumb = xr.Value;
                                string thumbPath = tmpPath + imgGuid + "_thumb.jpg";
                                if (thumb.Length > 0)
                                {
                                    PutFileAsBase64(thumbPath, thumb);
                                }

                                xr.Read();
                                while (xr.NodeType != XmlNodeType.Element) xr.Read();
                                xr.Read();


                                string dc = xr.Value;
                                string dcPath = tmpPath + imgGuid + ".imcl";
                                if (dc.Length > 0)
                                {
                                    PutFileAsBase64(dcPath, dc);
                                }

                                // As with dropped files, only the first image added to an empty
                                // control is made current.
                                bool wasEmpty = corvusImageWrapper1.GetImageCount() == 0;
                                CorvusImageData data = new CorvusImageData();
                                data.cImagePath = imagePath;
                                data.LoadCalibrationPoints();
                                corvusImageWrapper1.AddImage(data);
                                if (wasEmpty)
                                {
                                    corvusImageWrapper1.SetCurrentImage(0);
                                }
                            }

                            while (!(xr.NodeType == XmlNodeType.EndElement && xr.Name == "ATTRIBUTES")) xr.Read();
                        }
                    }
                }
                GC.Collect();
                GC.WaitForPendingFinalizers();

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error");
            }
        }

        /// <summary>
        /// Removes a file even when it is read-only by first resetting its attributes to Normal.
        /// Both steps are skipped when the file does not exist, and their errors are ignored.
        /// </summary>
        public static void FileDelete(string pFilePath)
        {
            try
            {
                if (File.Exists(pFilePath)) File.SetAttributes(pFilePath, FileAttributes.Normal);
            }
            catch
            {
            }

            try
            {
                if (File.Exists(pFilePath)) File.Delete(pFilePath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces the file with the decoded base64 data. The old file is always deleted first, so
        /// empty data leaves no file behind. Invalid base64 throws FormatException to the caller,
        /// and OpenPPLX reports it.
        /// </summary>
        void PutFileAsBase64(string pImagePath, string pData)
        {
            try
            {
                FileDelete(pImagePath);
            }
            catch
            {
            }

            if (pData.Length == 0) return;
            using (FileStream sw = new FileStream(pImagePath, FileMode.Create))
            {
                Byte[] binaryData = Convert.FromBase64String(pData);
                sw.Write(binaryData, 0, binaryData.Length);
                sw.Flush();
                sw.Close();
                sw.Dispose();
                binaryData = null;
            }
            GC.Collect(); GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Changes only the default used for new labels and stores it. Existing labels keep their
        /// size. The property setter also enforces the 7.25 pt minimum.
        /// </summary>
        private void defaultFontSizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                using (GetValue dlg = new GetValue("Font Size", "Pt"))
                {
                    dlg.Value = cFontSize.ToString();
                    if (dlg.ShowDialog() != DialogResult.OK) return;
                    cFontSize = Math.Max(7.25, Convert.ToDouble(dlg.Value));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Like the font size, the chosen color applies only to labels added later and is stored
        /// through the cFontColor setter.
        /// </summary>
        private void defaultColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (ColorDialog dlg = new ColorDialog())
            {
                dlg.Color = cFontColor;
                if (dlg.ShowDialog() != DialogResult.OK) return;
                cFontColor = dlg.Color;
            }
        }

        private void resetDescriptionsSetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // An empty path fails LoadDescriptions' check, so the built-in list is loaded.
            SetRegistryValueString("DescriptionsPath", String.Empty);
            LoadDescriptions();
        }

        /// <summary>
        /// Loads an .odmt session. It remembers the folder, clears the results, reads every image
        /// and its decorations into a new list, and only then replaces the control's images. A read
        /// error is shown, and the control's previous images stay in place. The results list and
        /// counters are not rebuilt from the file, so listView1 stays empty after a load.
        /// </summary>
        private void loadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "O-Calc DMT|*.odmt";
            dialog.Title = "O-Calc DMT";
            dialog.InitialDirectory = GetRegistryValueString("AnalysisPath", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                SetRegistryValueString("AnalysisPath", Path.GetDirectoryName(dialog.FileName));
                Reset();
                this.Text = "O-Calc Measure - " + dialog.FileName;

                try
                {
                    using (StreamReader sr = new StreamReader(dialog.FileName))
                    {
                        List<CorvusImageData> images = new List<CorvusImageData>();

                        // The layout mirrors what Save writes. First comes the image count. For
                        // each image: its path, then its decoration count. For each decoration:
                        // the point count, then X and Y on separate lines, the text, the color,
                        // the font size and the external id.
                        int numImages = Convert.ToInt32(sr.ReadLine());
                        for (int imageNum = 0; imageNum < numImages; imageNum++)
                        {
                            CorvusImageData cid = new CorvusImageData();
                            images.Add(cid);

                            cid.cImagePath = sr.ReadLine();
                            int numDecs = Convert.ToInt32(sr.ReadLine());
                            for (int decNum = 0; decNum < numDecs; decNum++)
                            {
                                if (cid.cDecorations == null) cid.cDecorations = new List<Decoration>();
                                Decoration d = new Decoration(null);
                                cid.cDecorations.Add(d);

                                int npts = Convert.ToInt32(sr.ReadLine());
                                d.cPoints = new PointF[npts];
                                for (int i = 0; i < npts; i++)
                                {
                                    // Numbers are parsed with the current culture, matching the
                                    // culture Save uses with ToString.
                                    d.cPoints[i].X = (float)Convert.ToDouble(sr.ReadLine());
                                    d.cPoints[i].Y = (float)Convert.ToDouble(sr.ReadLine());
                                }

                                d.cText = sr.ReadLine();
                                // A backtick marks a control point. The text before it is the
                                // label, and the number after it is the stored delta height in
                                // inches. For example, "CP : 10`180" gives a label of "CP : 10"
                                // and a delta of 180.
                                if (d.cText.Contains("`"))
                                {
                                    var parts = d.cText.Split('`');
                                    d.cText = parts[0];
                                    d.cIsControlPoint = true;
                                    d.cControlPointDeltaHeight = Convert.ToDouble(parts[1]);
                                }
                                var cs = sr.ReadLine();
                                ColorConverter cnv = new ColorConverter();
                                d.cColor = (Color)cnv.ConvertFromString(cs);
                                d.cFontSize = Convert.ToDouble(sr.ReadLine());
                                d.cExternalId = sr.ReadLine();
                            }
                        }
                        // The control is cleared only after the whole file has parsed. Calibration
                        // points are then loaded from each image's own path.
                        corvusImageWrapper1.Reset();
                        foreach (var img in images)
                        {
                            img.LoadCalibrationPoints();
                            corvusImageWrapper1.AddImage(img);
                        }
                        if (images.Count > 0)
                        {
                            corvusImageWrapper1.SetCurrentImage(0);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Copies an image together with its thumbnail and .imcl companion. Each copy is tried on
        /// its own and its failure is ignored. File.Copy does not overwrite, so an existing
        /// destination file is left as it is.
        /// </summary>
        void TryCopy(string pImage, string pDest)
        {
            try
            {
                File.Copy(pImage, pDest);
            }
            catch
            {
            }
            try
            {
                File.Copy(ThumbName(pImage), ThumbName(pDest));
            }
            catch
            {
            }
            try
            {
                File.Copy(IMCLname(pImage), IMCLname(pDest));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces the extension with "_thumb.jpg", so "C:\x\a.jpg" becomes "C:\x\a_thumb.jpg". A
        /// path with no dot makes Substring throw, and TryCopy catches that.
        /// </summary>
        string ThumbName(string oldPath)
        {
            int i = oldPath.LastIndexOf('.');
            return oldPath.Substring(0, i) + "_thumb.jpg";
        }

        /// <summary>
        /// Same rule as ThumbName, but with the ".imcl" extension, so "C:\x\a.jpg" becomes
        /// "C:\x\a.imcl".
        /// </summary>
        string IMCLname(string oldPath)
        {
            int i = oldPath.LastIndexOf('.');
            return oldPath.Substring(0, i) + ".imcl";
        }

        /// <summary>
        /// Saves the session in the line format that Load reads. Images not yet stored beside the
        /// project are first copied next to it, and their paths are updated in memory, so the saved
        /// file points at the copies.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "O-Calc DMT|*.odmt";
            dialog.Title = "O-Calc DMT";
            dialog.InitialDirectory = GetRegistryValueString("AnalysisPath", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
            dialog.OverwritePrompt = true;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                SetRegistryValueString("AnalysisPath", Path.GetDirectoryName(dialog.FileName));

                this.Text = "O-Calc Measure - " + dialog.FileName;
                try
                {
                    using (StreamWriter sw = new StreamWriter(dialog.FileName))
                    {
                        List<CorvusImageData> images = corvusImageWrapper1.GetImagesList();
                        sw.WriteLine(images.Count.ToString());
                        foreach (var img in images)
                        {
                            // A copied image's path begins with the full project file name, so an
                            // image already copied by an earlier save to the same project is not
                            // copied again.
                            if (!img.cImagePath.StartsWith(dialog.FileName))
                            {
                                string project = dialog.FileName;
                                
                                string uid = System.Guid.NewGuid().ToString();
                                // The new name is the project path with a GUID and ".jpg"
                                // appended, for example "C:\a\job.odmt" followed by the GUID and
                                // ".jpg". The path is updated even if the copy failed.
                                string newPath = project + uid + ".jpg";
                                TryCopy(img.cImagePath, newPath);
                                img.cImagePath = newPath;
                            }
                            sw.WriteLine(img.cImagePath);
                            if (img.cDecorations == null)
                                sw.WriteLine("0");
                            else
                            {
                                sw.WriteLine(img.cDecorations.Count.ToString());

                                foreach (var dc in img.cDecorations)
                                {
                                    sw.WriteLine(dc.cPoints.Length.ToString());
                                    for (int i = 0; i < dc.cPoints.Length; i++)
                                    {
                                        sw.WriteLine(dc.cPoints[i].X.ToString());
                                        sw.WriteLine(dc.cPoints[i].Y.ToString());
                                    }
                                    // A control point's delta height is appended after a backtick
                                    // and rounded to one decimal, so 180.04 is saved as "180".
                                    if (dc.cIsControlPoint)
                                        sw.WriteLine(dc.cText + "`" + Math.Round(dc.cControlPointDeltaHeight, 1).ToString());
                                    else
                                        sw.WriteLine(dc.cText);
                                    // The color is written as "#FF" plus the RGB hex digits, so
                                    // alpha is not kept and ColorConverter reads the color back
                                    // opaque.
                                    string cs = ("#FF" + dc.cColor.R.ToString("x2") + dc.cColor.G.ToString("x2") + dc.cColor.B.ToString("x2")).ToUpper();
                                    sw.WriteLine(cs);
                                    sw.WriteLine(dc.cFontSize.ToString());
                                    sw.WriteLine(dc.cExternalId);
                                }
                            }
                        }
                    }
                    MessageBox.Show("Saved to " + dialog.FileName, "Saved");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }


        /// <summary>
        /// Answers the control's request with the set pole height in inches. The default of 34 ft
        /// gives 408.
        /// </summary>
        private void corvusImageWrapper1_GetPoleLengthByRuleEvent(out double pLengthInInches)
        {
            pLengthInInches = cPoleHeightAGL * 12.0;
        }

        /// <summary>
        /// Accepts a new height only when the dialog returns OK and the text parses as a number.
        /// Otherwise the previous height and the menu caption stay as they were.
        /// </summary>
        private void setHeightAGLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (GetValue dlg = new GetValue("Pole Height AGL", "ft"))
            {
                dlg.Value = cPoleHeightAGL.ToString();
                double val;
                if (dlg.ShowDialog() == DialogResult.OK && double.TryParse(dlg.Value, out val))
                {
                    cPoleHeightAGL = val;
                    setHeightAGLToolStripMenuItem.Text = "Pole Height AGL " + cPoleHeightAGL.ToString() + "ft";
                }
            }
        }
    }
}
