// Stand-in for the host pieces the LE configuration panel (017) calls (PPL_Lib): the catalog tree control
// (PPLTreeBase), the attribute grid panel (PPLGridPanel), the info tip and its popup, the warning prompt, the new
// catalog folder, description and form designer dialogs, the legal children of catalog folders and elements, tree
// building, drag and drop of elements, the load analysis constants of an environment and its NESC district wind and
// ice, equipment sizes, a data pair table and working data kept in the structure file. Plain: values are the
// elements' attributes; the controls are the Windows Forms ones doing the simple thing. Written from how the part
// calls it; not the host's own code.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Media.Media3D;

namespace PPL_Lib
{
    public partial class PPLElement
    {
        private static readonly Type[] cCatalogKinds = { typeof(PPLCatalogFolder), typeof(PPLEnvironment), typeof(PPLSpan), typeof(PPLTransformer),
            typeof(PPLStreetlight), typeof(PPLGenericEquipment), typeof(PPLRiser), typeof(PPLCrossArm), typeof(PPLInsulator), typeof(PPLAnchor),
            typeof(PPLGuyBrace), typeof(PPLWoodPole), typeof(PPLSteelPole), typeof(PPLSegmentedPole), typeof(PPLNotes) };

        /// <summary>The kinds this element may hold: a folder any catalog kind, an arm insulators, an insulator spans,
        /// an anchor guys, generic equipment more of itself, a pole what goes on a pole; the rest none.</summary>
        public IEnumerable<Type> LegalChildren_Iterator
        {
            get
            {
                if (this is PPLCatalogFolder) return cCatalogKinds;
                if (this is PPLCrossArm) return new[] { typeof(PPLInsulator) };
                if (this is PPLInsulator) return new[] { typeof(PPLSpan) };
                if (this is PPLAnchor) return new[] { typeof(PPLGuyBrace) };
                if (this is PPLGenericEquipment) return new[] { typeof(PPLGenericEquipment) };
                if (this is PPLPole) return new[] { typeof(PPLCrossArm), typeof(PPLInsulator), typeof(PPLTransformer), typeof(PPLStreetlight),
                    typeof(PPLGenericEquipment), typeof(PPLRiser), typeof(PPLAnchor), typeof(PPLGuyBrace), typeof(PPLNotes) };
                return new Type[0];
            }
        }

        public int LegalChildren_Count { get { return new List<Type>(LegalChildren_Iterator).Count; } }

        public static string SchemaNameOf(Type pType)
        {
            return pType.Name;
        }

        public virtual int ImageIndex(PPLMain pPPLMain, DISPLAY_NAME_MODE pMode)
        {
            return Math.Abs(GetType().Name.GetHashCode()) % 100;
        }

        /// <summary>Adds a node for this element (Tag = element) and its children below it.</summary>
        public void BuildTreeView(TreeNodeCollection pNodes, DISPLAY_NAME_MODE pMode, PPLMain pPPLMain)
        {
            TreeNode lNode = new TreeNode(DisplayedName(pMode)) { Tag = this };
            lNode.ImageIndex = lNode.SelectedImageIndex = ImageIndex(pPPLMain, pMode);
            pNodes.Add(lNode);
            foreach (PPLElement lChild in Children) lChild.BuildTreeView(lNode.Nodes, pMode, pPPLMain);
        }

        /// <summary>The description dialog: a folder's name, else the name the user gives the element.</summary>
        public DialogResult SetDescription(PPLMain pPPLMain, DISPLAY_NAME_MODE pMode)
        {
            using (PPLNewCatalogFolderForm lDialog = new PPLNewCatalogFolderForm())
            {
                lDialog.Text = "Description";
                lDialog.folderNameTextBox.Text = DisplayedName(pMode);
                if (lDialog.ShowDialog() != DialogResult.OK) return DialogResult.Cancel;
                if (this is PPLCatalogFolder) ((PPLCatalogFolder)this).Name = lDialog.folderNameTextBox.Text.Trim();
                else cDescriptionOverride = lDialog.folderNameTextBox.Text.Trim();
                return DialogResult.OK;
            }
        }

        /// <summary>A new folder asks its name; another element opens the host's new element dialog.</summary>
        public DialogResult CreateNewElementFromScratchOrSubstitute(PPLMain pPPLMain, bool pAllowSubstitute)
        {
            if (this is PPLCatalogFolder)
            {
                using (PPLNewCatalogFolderForm lDialog = new PPLNewCatalogFolderForm())
                {
                    if (lDialog.ShowDialog() != DialogResult.OK || lDialog.folderNameTextBox.Text.Trim() == "") return DialogResult.Cancel;
                    ((PPLCatalogFolder)this).Name = lDialog.folderNameTextBox.Text.Trim();
                    return DialogResult.OK;
                }
            }
            using (PPLNewElementForm lDialog = new PPLNewElementForm(pPPLMain, this, true)) return lDialog.ShowDialog();
        }

        public bool IsInCatalog()
        {
            for (PPLElement lOwner = Parent; lOwner != null; lOwner = lOwner.Parent)
                if (lOwner is PPLCatalogFolder) return true;
            return false;
        }

        /// <summary>Shows the element in the grid panel.</summary>
        public void AddToDEP(PPLGridPanel pPanel, bool pReadOnly)
        {
            pPanel.AddElement(this);
        }

        protected AttributeDisplayModification AttrModNA(string pText)
        {
            return new AttributeDisplayModification();
        }

        /// <summary>The 3-D view's meshes of the element (WPF); the stand-in's elements add none.</summary>
        public virtual void AddMesh3D(Model3DGroup pGroup, double pPoleTiltDirection, double pPoleTiltAmountInRadians, double pPoleOffsetDirection, double pPoleOffset, double pPoleSettingDepth)
        {
        }

        public virtual void AddLabels3D(Model3DGroup pGroup, double pPoleTiltDirection, double pPoleTiltAmountInRadians, double pPoleOffsetDirection, double pPoleOffset, double pPoleSettingDepth)
        {
        }

        /// <summary>The attribute's number, or pDefault where the element does not hold it.</summary>
        internal double ValueOr(string pKey, double pDefault)
        {
            return GetValue(pKey) == null ? pDefault : GetValueDouble(pKey);
        }
    }

    public partial class PPLCatalogFolder
    {
        /// <summary>12 is the master catalog's folder icon, 109 the plain folder icon.</summary>
        public int cImageIndex = 109;
        public bool HasChanged { get; set; }

        public string Name
        {
            get { return GetValueString("Name"); }
            set { SetValue("Name", value); }
        }

        public bool LegalChildren_Contains(Type pType)
        {
            return new List<Type>(LegalChildren_Iterator).Contains(pType);
        }

        public override int ImageIndex(PPLMain pPPLMain, DISPLAY_NAME_MODE pMode)
        {
            return cImageIndex;
        }
    }

    public partial class PPLSpan
    {
        public double WindDragCoefficient { get { return ValueOr("WindDragCoefficient", 1.0); } }
    }

    /// <summary>Pole-mounted equipment: its drag coefficient and size in inches.</summary>
    public class PPLEquipment : PPLElement
    {
        public PPLEquipment(PPLSchema pSchema) : base(pSchema) { }

        public double WindDragCoefficient { get { return ValueOr("WindDragCoefficient", 1.0); } }
        public double HeightInInches { get { return GetValueDouble("HeightInInches"); } }
        public double DepthInInches { get { return GetValueDouble("DepthInInches"); } }
    }

    public partial class PPLEnvironment
    {
        public bool ApplyGO95CrossarmAllowance { get { return GetValueBoolean("ApplyGO95CrossarmAllowance"); } }
    }

    public partial class PPLPole
    {
        /// <summary>The pole's whole length in inches.</summary>
        public double TotalLength { get { return GetValueDouble("LengthInInches"); } }
    }

    /// <summary>The analysis constants of an environment: wind pressure (psf, NaN when unset), ice (in, lb/in³),
    /// overload factors, strength factor and P-delta cycles, from its attributes.</summary>
    public partial class LoadAnalysisConstants
    {
        private double Value(string pKey, double pDefault)
        {
            return cEnvironment == null ? pDefault : cEnvironment.ValueOr(pKey, pDefault);
        }

        public double cWindPressure { get { return Value("Wind Pressure", double.NaN); } }
        public double cIceThickness { get { return Value("Ice Thickness", 0); } }
        public double cIceDensity { get { return Value("Ice Density", 57.0 / 1728.0); } }
        public double cTransverseWindOLF { get { return Value("Transverse Wind OLF", 1); } }
        public double cVerticalOLF { get { return Value("Vertical OLF", 1); } }
        public double cWireTensionGeneralOLF { get { return Value("Wire Tension OLF", 1); } }
        public double cWireTensionTransverseOLF { get { return Value("Wire Tension Transverse OLF", 1); } }
        public double cWireTensionDeadendOLF { get { return Value("Wire Tension Deadend OLF", 1); } }
        public double WoodStructureSF { get { return Value("Strength Factor", 1); } }
        public double PDeltaCycles { get { return Value("PDelta Cycles", 0); } }
    }

    public partial class PPLMain
    {
        /// <summary>The element being dragged between the host's trees, or null.</summary>
        public static PPLElement gDraggingElement { get; set; }

        public ToolStripMenuItem catalogInfoTipsEnabledToolStripMenuItem = new ToolStripMenuItem("Catalog Info Tips") { CheckOnClick = true };
        private ImageList cIconImageList;

        /// <summary>The host's element icons; here blank ones.</summary>
        public ImageList IconImageList
        {
            get
            {
                if (cIconImageList != null) return cIconImageList;
                cIconImageList = new ImageList { ImageSize = new Size(16, 16) };
                for (int i = 0; i < 110; i++) cIconImageList.Images.Add(new Bitmap(16, 16));
                return cIconImageList;
            }
        }

        public DragDropEffects DoDragEnterElementOrFolder(DragEventArgs e)
        {
            return gDraggingElement != null || e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy | DragDropEffects.Link : DragDropEffects.None;
        }

        public void DragElementAsDataItem(Control pSource, PPLElement pElement)
        {
            pSource.DoDragDrop(new DataObject(typeof(PPLElement).FullName, pElement), DragDropEffects.Copy | DragDropEffects.Link);
        }

        /// <summary>Fills an environment's wind and ice from its NESC district when they are unset (an unset district
        /// is Heavy): Heavy 4 psf and 0.5 in, Medium 4 psf and 0.25 in, Light and Warm Island 9 psf and no ice.</summary>
        public void PopulateWindIce(PPLElement pElement)
        {
            if (!(pElement is PPLEnvironment)) return;
            if (pElement.GetValueString("District") == "") pElement.SetValue("District", "Heavy");
            string lDistrict = pElement.GetValueString("District").ToUpper();
            bool lIced = lDistrict.Contains("HEAV") || lDistrict.Contains("MED");
            if (pElement.GetValue("Wind Pressure") == null) pElement.SetValue("Wind Pressure", lIced ? 4.0 : 9.0);
            if (pElement.GetValue("Ice Thickness") == null) pElement.SetValue("Ice Thickness", lDistrict.Contains("HEAV") ? 0.5 : lIced ? 0.25 : 0.0);
        }

        public bool CursorOnLeft()
        {
            return Cursor.Position.X < Left + Width / 2;
        }

        public bool CursorOnTop()
        {
            return Cursor.Position.Y < Top + Height / 2;
        }
    }

    public partial class PPLPopupMenu
    {
        public PPLPopupMenu MakeSubmenu()
        {
            return new PPLPopupMenu();
        }
    }

    public partial class PPLGridModel
    {
        public partial class Object
        {
            public Color cLabelColor;

            public Attribute AddAttrDef(string pAttrName, string pDisplayName, Attribute.ATTR_TYPE pType, int pSize)
            {
                Attribute lAttr = new Attribute { cAttrName = pAttrName, cAttrType = pType, DisplayedName = pDisplayName };
                cAttributes.Add(lAttr);
                return lAttr;
            }

            public void BuildIndex() { }
        }

        public partial class Attribute
        {
            public enum DISPLAY_UNITS { NONE, FT }

            private string cDisplayedName;
            public DISPLAY_UNITS cDisplayUnits;
            public string cFormat = "";
            public string cDefaultValue = "";
            public List<KeyValuePair<string, string>> cEnumValues = new List<KeyValuePair<string, string>>();

            public void AddEnumValue(string pValue, string pDisplay)
            {
                cEnumValues.Add(new KeyValuePair<string, string>(pValue, pDisplay));
            }
        }
    }

    /// <summary>The host's table of value pairs (position in inches, value) as in a pole's MomentCapacityTable.</summary>
    public class TableDataPairEdit
    {
        public class DataPairSet
        {
            private readonly List<KeyValuePair<double, double>> cPairs = new List<KeyValuePair<double, double>>();

            /// <summary>Reads "position value" pairs separated by spaces, commas or semicolons.</summary>
            public void ParseTokens(string pText)
            {
                cPairs.Clear();
                string[] lTokens = (pText ?? "").Split(new[] { ' ', ',', ';', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i + 1 < lTokens.Length; i += 2)
                    cPairs.Add(new KeyValuePair<double, double>(double.Parse(lTokens[i], CultureInfo.InvariantCulture), double.Parse(lTokens[i + 1], CultureInfo.InvariantCulture)));
                cPairs.Sort((a, b) => a.Key.CompareTo(b.Key));
            }

            /// <summary>The value at the position, straight between the pairs around it; the end values beyond them.</summary>
            public double GetValueAtPositionInInches(double pPosition)
            {
                if (cPairs.Count == 0) return 0;
                if (pPosition <= cPairs[0].Key) return cPairs[0].Value;
                for (int i = 1; i < cPairs.Count; i++)
                    if (pPosition <= cPairs[i].Key)
                        return cPairs[i - 1].Value + (cPairs[i].Value - cPairs[i - 1].Value) * (pPosition - cPairs[i - 1].Key) / (cPairs[i].Key - cPairs[i - 1].Key);
                return cPairs[cPairs.Count - 1].Value;
            }
        }
    }

    /// <summary>Stands in for the host's catalog tree: a TreeView with a list of selected nodes (Ctrl-click adds)
    /// that raises ShowContextMenu on a right click.</summary>
    public class PPLTreeBase : TreeView
    {
        public delegate void ShowContextMenuHandler(MouseEventArgs e);
        public event ShowContextMenuHandler ShowContextMenu;
        private List<TreeNode> cSelectedNodes = new List<TreeNode>();

        public List<TreeNode> SelectedNodes
        {
            get { return cSelectedNodes; }
            set { cSelectedNodes = value; }
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            if ((ModifierKeys & Keys.Control) == 0) cSelectedNodes.Clear();
            if (e.Node != null && !cSelectedNodes.Contains(e.Node)) cSelectedNodes.Add(e.Node);
            base.OnAfterSelect(e);
        }

        /// <summary>The host's tree draws its nodes' text itself (the designer sets OwnerDrawText): here the plain way.</summary>
        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            bool lSelected = (e.State & TreeNodeStates.Selected) != 0;
            if (lSelected) e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
            TextRenderer.DrawText(e.Graphics, e.Node.Text, Font, e.Bounds.Location, lSelected ? SystemColors.HighlightText : ForeColor);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Right && ShowContextMenu != null) ShowContextMenu(e);
        }
    }

    /// <summary>Stands in for the host's attribute grid panel: a row per attribute of each element shown; an edited
    /// value is written back to its element (a number stays a number) and EditCompleted is raised.</summary>
    public class PPLGridPanel : Panel
    {
        public class EditCompleteData
        {
            public List<PPLElement> cElementsEdited = new List<PPLElement>();
        }

        public delegate void EditCompleteEventHandler(object sender, EditCompleteData pECD);
        public event EditCompleteEventHandler EditCompleted;

        /// <summary>The user's level: at 10 or below catalogs cannot be changed by dragging.</summary>
        public static int cUserLevelCurrent = 50;
        public bool cSignalPPLMainWhenEditCompleted = true;
        public PPLMain cPPLMain;
        public PPLGridModel cModel { private get; set; }
        public readonly DataGridView cGrid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersVisible = false };

        public PPLGridPanel()
        {
            cGrid.Columns.Add("Attribute", "Attribute");
            cGrid.Columns.Add("Value", "Value");
            cGrid.Columns[0].ReadOnly = true;
            cGrid.CellValueChanged += Grid_CellValueChanged;
            Controls.Add(cGrid);
        }

        public void Clear()
        {
            cGrid.Rows.Clear();
        }

        internal void AddElement(PPLElement pElement)
        {
            foreach (string lKey in pElement.Keys)
            {
                int lRow = cGrid.Rows.Add(lKey, pElement.GetValueString(lKey));
                cGrid.Rows[lRow].Tag = pElement;
            }
        }

        public void LayoutGrids()
        {
            cGrid.AutoResizeColumns();
        }

        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            PPLElement lElement = e.RowIndex < 0 || e.ColumnIndex != 1 ? null : cGrid.Rows[e.RowIndex].Tag as PPLElement;
            if (lElement == null) return;
            string lKey = Convert.ToString(cGrid.Rows[e.RowIndex].Cells[0].Value), lText = Convert.ToString(cGrid.Rows[e.RowIndex].Cells[1].Value);
            double lNumber;
            if (lElement.GetValue(lKey) is double && double.TryParse(lText, NumberStyles.Float, CultureInfo.InvariantCulture, out lNumber)) lElement.SetValue(lKey, lNumber);
            else lElement.SetValue(lKey, lText);
            EditCompleteData lData = new EditCompleteData();
            lData.cElementsEdited.Add(lElement);
            if (EditCompleted != null) EditCompleted(this, lData);
        }
    }

    public enum PopupAnimations { None, Blend }

    /// <summary>Stands in for the host's popup window: a drop-down holding one control.</summary>
    public class Popup : ToolStripDropDown
    {
        public PopupAnimations ShowingAnimation, HidingAnimation;
        public bool FocusOnOpen = true;

        public Popup(Control pContent)
        {
            Items.Add(new ToolStripControlHost(pContent) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty });
            Padding = Padding.Empty;
        }

        public new Size Size
        {
            get { return base.Size; }
            set { base.Size = value; Items[0].Size = value; }
        }
    }

    /// <summary>Stands in for the host's info tip: the element's name and attributes, a line each.</summary>
    public class InfoTipControl : Control
    {
        public PPLElement DisplayedElement { get; set; }
        public double cBuryDepth;

        private List<string> Lines()
        {
            List<string> lLines = new List<string>();
            if (DisplayedElement == null) return lLines;
            lLines.Add(DisplayedElement.DisplayedName());
            foreach (string lKey in DisplayedElement.Keys) lLines.Add(lKey + ": " + DisplayedElement.GetValueString(lKey));
            return lLines;
        }

        public Size CalculateSize()
        {
            Size lSize = new Size(8, 8);
            foreach (string lLine in Lines())
            {
                Size lText = TextRenderer.MeasureText(lLine, Font);
                lSize = new Size(Math.Max(lSize.Width, lText.Width + 8), lSize.Height + lText.Height);
            }
            return lSize;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.Info);
            e.Graphics.DrawString(string.Join("\n", Lines().ToArray()), Font, SystemBrushes.InfoText, 4, 4);
        }
    }

    /// <summary>Stands in for the host's warning prompt (the host may remember the answer by message id).</summary>
    public static class PPLWarningPrompt
    {
        public enum MESSAGE_ID { DELETE_ITEM }

        public static DialogResult Show(string pText, string pCaption, MessageBoxButtons pButtons, MESSAGE_ID pId, DialogResult pDefault)
        {
            return MessageBox.Show(pText, pCaption, pButtons, MessageBoxIcon.Warning);
        }
    }

    public partial class ReportItems
    {
        /// <summary>The host's catalog maintenance switch: in that mode folders go without a warning. Kept beside
        /// ElementInfo (the part reaches both through ReportItems), not in PPL_Lib where it would clash with MigraDoc's Cell.</summary>
        public static class Cell
        {
            public static bool gCatalogMaintenanceMode;
        }
    }

    /// <summary>Stands in for the host's new catalog folder dialog: a name box with OK and Cancel.</summary>
    public class PPLNewCatalogFolderForm : Form
    {
        public TextBox folderNameTextBox = new TextBox { Left = 10, Top = 10, Width = 260 };

        public PPLNewCatalogFolderForm()
        {
            Text = "New Catalog Folder";
            ClientSize = new Size(280, 75);
            StartPosition = FormStartPosition.CenterParent;
            Button lOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 110, Top = 40 };
            Button lCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 195, Top = 40 };
            Controls.AddRange(new Control[] { folderNameTextBox, lOK, lCancel });
            AcceptButton = lOK;
            CancelButton = lCancel;
        }
    }

    /// <summary>Stands in for the host's form designer of a user defined record template: edits the note's text
    /// (its Contents, rich text); OK writes it back.</summary>
    public class FormDesignerDialog : Form
    {
        private readonly RichTextBox cText = new RichTextBox { Dock = DockStyle.Fill };
        private PPLNotes cNote;

        public FormDesignerDialog()
        {
            Text = "Form Designer";
            ClientSize = new Size(500, 400);
            Button lOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            lOK.Click += delegate { if (cNote != null) cNote.SetValue("Contents", cText.Rtf); };
            Controls.Add(cText);
            Controls.Add(lOK);
        }

        public PPLNotes Note
        {
            set
            {
                cNote = value;
                string lContents = value.GetValueString("Contents");
                if (lContents.StartsWith("{\\rtf")) cText.Rtf = lContents;
                else cText.Text = lContents;
            }
        }
    }

    public partial class PPLElement
    {
        /// <summary>Writes the working data store into the element's node: &lt;WORKINGDATA NAME="key"&gt;value&lt;/WORKINGDATA&gt;.</summary>
        internal void WriteWorkingData(System.Xml.XmlElement pNode)
        {
            foreach (KeyValuePair<string, string> lPair in cWorkingDataStore)
            {
                System.Xml.XmlElement lData = pNode.OwnerDocument.CreateElement("WORKINGDATA");
                lData.SetAttribute("NAME", lPair.Key);
                lData.InnerText = lPair.Value ?? "";
                pNode.AppendChild(lData);
            }
        }

        /// <summary>True when the node is a working data entry, which is then kept.</summary>
        internal bool ReadWorkingData(System.Xml.XmlElement pNode)
        {
            if (pNode.Name != "WORKINGDATA") return false;
            WriteWorkingDataStore(pNode.GetAttribute("NAME"), pNode.InnerText);
            return true;
        }
    }
}
