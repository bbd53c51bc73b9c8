// Stand-in for the host pieces the stub pole plug-in (038) calls (PPL_Lib): the inventory's context menu that
// plug-ins add numbered items to, sub menus of the popup menu, the owning pole of an element, versions of a pole
// (copy as version, a stub pole built at a guy termination) with the PoleCreated event, the capacity utilisation
// of a pole and the tension of a guy, and the host's new wood pole and new element dialogs.
// Plain: figures come from the elements' attributes. Written from how the part calls it; not the host's own code.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PPL_Lib
{
    public partial class PPLPopupMenu
    {
        private int cSubChosen;

        public ToolStripItemCollection Items { get { return cMenu.Items; } }

        public void AppendString(int pId, string pText, bool pEnabled)
        {
            AppendString(pId, pText);
            cMenu.Items[cMenu.Items.Count - 1].Enabled = pEnabled;
        }

        /// <summary>Adds pSub as a sub menu; an item chosen in it is what TrackPopupMenu returns.</summary>
        public void AppendPopupMenu(PPLPopupMenu pSub, string pText)
        {
            ToolStripMenuItem lItem = new ToolStripMenuItem(pText);
            lItem.DropDown = pSub.cMenu;
            pSub.cMenu.ItemClicked += delegate(object s, ToolStripItemClickedEventArgs e) { if (e.ClickedItem.Tag is int) cSubChosen = (int)e.ClickedItem.Tag; };
            cMenu.Items.Add(lItem);
        }
    }

    /// <summary>The host's element tree window.</summary>
    public class PPLInventoryForm
    {
        /// <summary>Raised with pItemIndex -1 while the context menu of elemOver is built, then with the chosen id.</summary>
        public delegate void MenuEventHandler(object sender, PPLPopupMenu pMenu, PPLElement elemOver, ref int pItemIndex);
    }

    public partial class PPLElement
    {
        /// <summary>The pole this element is on (itself for a pole), or null.</summary>
        public PPLPole GetPole()
        {
            PPLElement lElement = this;
            while (lElement != null && !(lElement is PPLPole)) lElement = lElement.Parent;
            return lElement as PPLPole;
        }
    }

    public partial class PPLWoodPole
    {
        /// <summary>Takes every attribute of pElement.</summary>
        public void ShallowFillFromElement(PPLElement pElement)
        {
            foreach (string lKey in pElement.Keys) SetValue(lKey, pElement.GetValue(lKey));
        }
    }

    public partial class PPLSchema
    {
        /// <summary>The stand-in's schema keeps no definitions, so there is nothing to build.</summary>
        public void BuildSchema() { }
    }

    public static partial class PPLMessageBox
    {
        public static DialogResult Show(string pText, string pCaption, MessageBoxButtons pButtons)
        {
            return MessageBox.Show(pText, pCaption, pButtons);
        }
    }

    public partial class PoleLoadInfo
    {
        public class GuyBraceReportingSummary
        {
            public double cMaxTensionApplied;
        }

        /// <summary>The tension a guy carries (its "Tension", lbs).</summary>
        public GuyBraceReportingSummary GetGuyBraceReportingSummary(PPLGuyBrace pGuyBrace)
        {
            return new GuyBraceReportingSummary { cMaxTensionApplied = pGuyBrace.GetValueDouble("Tension") };
        }

        /// <summary>Moment capacity utilisation (percent) at the ground line: the applied moment over the allowable one.</summary>
        public double CapacitySummaryMCU()
        {
            if (cPole == null) return 0;
            double lAllowable = BendingMomentCapacityAtHeight(0);
            return lAllowable <= 0 ? 0 : PoleBendingMomentAtHeight(0).BendingMagnitude / lAllowable * 100;
        }
    }

    public partial class PPLMain
    {
        public delegate void Pole_Created();
        /// <summary>Raised when a new pole version was created; it is then the active one.</summary>
        public event Pole_Created PoleCreated;

        private PPLInventoryForm.MenuEventHandler cInventoryMenu;
        private ToolStripMenuItem cStubCreateAsVersion;

        /// <summary>The Structure menu's "Stub Create as Version" item, for plug-ins to act on; made with "Copy as Version".</summary>
        public ToolStripMenuItem stubCreateAsVersionToolStripMenuItem
        {
            get
            {
                if (cStubCreateAsVersion == null)
                {
                    ToolStripDropDownButton lStructure = (ToolStripDropDownButton)cToolStrip.Items[3];
                    lStructure.DropDownItems.Add("Copy as Version", null, delegate { if (GetMainStructure() != null) CopyPoleAsVersion(); });
                    cStubCreateAsVersion = new ToolStripMenuItem("Stub Create as Version");
                    lStructure.DropDownItems.Add(cStubCreateAsVersion);
                }
                return cStubCreateAsVersion;
            }
        }

        /// <summary>A copy of the active pole, with its working data, added as the active version.</summary>
        public PPLPole CopyPoleAsVersion()
        {
            PPLPole lPole = GetMainStructure();
            SnapForUndo("Copy as Version", lPole);
            PPLPole lCopy = (PPLPole)lPole.CopyElement();
            AddVersion(lCopy, true);
            return lCopy;
        }

        private void AddVersion(PPLPole pPole, bool pMakeActive)
        {
            cCurrentGroundlineElement.AddChild(pPole);
            pPole.ActiveVersion = pMakeActive;
            RebuildInventory();
            if (PoleCreated != null) PoleCreated();
        }

        /// <summary>Adds pNewPole as a version standing where the anchor is: the anchor's guys become Span/Head guys
        /// on an anchor of the new pole pointing back to the pole, carrying their tension in Manual mode.</summary>
        public void BuildStubPole(PPLAnchor pAnchor, PPLPole pNewPole, bool pMakeActive)
        {
            if (pAnchor == null || pNewPole == null) return;
            SnapForUndo("Build Stub Pole", pAnchor);
            PPLAnchor lAnchor = new PPLAnchor(cSchema);
            lAnchor.SetValue("Description", "Span/Head to " + pAnchor.GetPole());
            lAnchor.CoordinateA = (pAnchor.CoordinateA + Math.PI) % (2 * Math.PI);
            lAnchor.SetValue("DistanceInInches", pAnchor.GetValueDouble("DistanceInInches"));
            foreach (PPLElement lGuy in pAnchor.Children)
            {
                PPLElement lCopy = lGuy.ShallowCopyElement();
                lCopy.SetValue("Type", "Span/Head");
                lCopy.SetValue("Tension Mode", "Manual");
                lAnchor.AddChild(lCopy);
            }
            pNewPole.AddChild(lAnchor);
            AddVersion(pNewPole, pMakeActive);
        }

        /// <summary>The context menu of an element: each plug-in appends its items.</summary>
        public PPLPopupMenu BuildInventoryMenu(PPLElement pElement)
        {
            PPLPopupMenu lMenu = new PPLPopupMenu();
            int lIndex = -1;
            if (cInventoryMenu != null) cInventoryMenu(this, lMenu, pElement, ref lIndex);
            return lMenu;
        }

        /// <summary>Runs the context menu item pId on the element, then shows the structure again.</summary>
        public void RunInventoryMenuItem(PPLPopupMenu pMenu, PPLElement pElement, int pId)
        {
            SnapForUndo("Context menu", pElement);
            if (cInventoryMenu != null) cInventoryMenu(this, pMenu, pElement, ref pId);
            RebuildInventory();
        }

        private void InventoryNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            PPLElement lElement = e.Node.Tag as PPLElement;
            if (e.Button != MouseButtons.Right || lElement == null) return;
            cTree.SelectedNode = e.Node;
            PPLPopupMenu lMenu = BuildInventoryMenu(lElement);
            if (lMenu.Items.Count == 0) return;
            int lId = lMenu.TrackPopupMenu(Cursor.Position, cTree);
            if (lId != 0) RunInventoryMenuItem(lMenu, lElement, lId);
            lMenu.DestroyMenu();
        }

        public partial class PPLInventory
        {
            public event PPLInventoryForm.MenuEventHandler MenuEventHandlerEvent
            {
                add
                {
                    PPLMain lMain = (PPLMain)cTree.FindForm();
                    cTree.NodeMouseClick -= lMain.InventoryNodeMouseClick;
                    cTree.NodeMouseClick += lMain.InventoryNodeMouseClick;
                    lMain.cInventoryMenu += value;
                }
                remove { ((PPLMain)cTree.FindForm()).cInventoryMenu -= value; }
            }
        }
    }

    /// <summary>The host's new wood pole dialog: builds a pole from the fields, or takes the given pole (Tag).</summary>
    public partial class PPLNewWoodPoleForm : Form
    {
        public enum CreateModes { BuildNew, FromElement }
        public CreateModes CreateMode = CreateModes.BuildNew;
        public ComboBox comboBoxClass = new ComboBox(), comboBoxCircum6ft = new ComboBox(), comboBoxSpeciesType = new ComboBox(),
            comboBoxSpeciesCode = new ComboBox(), comboBoxModulus = new ComboBox(), comboBoxElasticity = new ComboBox(),
            comboBoxDensity = new ComboBox(), comboBoxLength = new ComboBox(), comboBoxTipCircum = new ComboBox();
        /// <summary>Length texts and their feet.</summary>
        public Dictionary<string, double> cPoleLengths = new Dictionary<string, double>();
        private int cTop = 10;

        public PPLNewWoodPoleForm(PPLMain pPPLMain, PPLWoodPole pPole, bool pStub)
        {
            Text = pStub ? "New Stub Wood Pole" : "New Wood Pole";
            ClientSize = new Size(360, 330);
            for (int lFeet = 20; lFeet <= 80; lFeet += 5) cPoleLengths[lFeet + " ft"] = lFeet;
            Row("Class", comboBoxClass, "3", "H1", "1", "2", "3", "4", "5", "6");
            Row("Circumference at 6 ft (in)", comboBoxCircum6ft, "37");
            Row("Species", comboBoxSpeciesType, "SOUTHERN PINE", "SOUTHERN PINE", "DOUGLAS FIR", "WESTERN RED CEDAR");
            Row("Species code", comboBoxSpeciesCode, "SP", "SP", "DF", "WC");
            Row("Modulus of rupture (psi)", comboBoxModulus, "8000");
            Row("Modulus of elasticity (psi)", comboBoxElasticity, "1800000");
            Row("Density (lbs/ft³)", comboBoxDensity, "38");
            Row("Length", comboBoxLength, "40 ft", new List<string>(cPoleLengths.Keys).ToArray());
            Row("Tip circumference (in)", comboBoxTipCircum, "22");
            CheckBox lFrom = new CheckBox { Text = "Copy of " + pPole, Left = 10, Top = cTop, Width = 330, Enabled = pPole != null };
            Button lOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 170, Top = cTop + 30 };
            Button lCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 260, Top = cTop + 30 };
            lOK.Click += delegate { CreateMode = lFrom.Checked ? CreateModes.FromElement : CreateModes.BuildNew; Tag = lFrom.Checked ? pPole : null; };
            Controls.AddRange(new Control[] { lFrom, lOK, lCancel });
            AcceptButton = lOK;
            CancelButton = lCancel;
        }

        private void Row(string pLabel, ComboBox pBox, string pText, params string[] pItems)
        {
            Controls.Add(new Label { Text = pLabel, Left = 10, Top = cTop + 3, Width = 170 });
            pBox.SetBounds(190, cTop, 150, 21);
            pBox.Items.AddRange(pItems);
            pBox.Text = pText;
            Controls.Add(pBox);
            cTop += 30;
        }
    }

    /// <summary>The host's new element dialog: edits the attributes of the given element (a row per attribute, rows
    /// may be added); on OK the element is in Tag.</summary>
    public class PPLNewElementForm : Form
    {
        public PPLNewElementForm(PPLMain pPPLMain, PPLElement pElement, bool pNew)
        {
            Text = "New " + pElement.GetType().Name.Replace("PPL", "");
            ClientSize = new Size(400, 300);
            DataGridView lGrid = new DataGridView { Dock = DockStyle.Top, Height = 250 };
            lGrid.Columns.Add("Attribute", "Attribute");
            lGrid.Columns.Add("Value", "Value");
            foreach (string lKey in pElement.Keys) lGrid.Rows.Add(lKey, pElement.GetValueString(lKey));
            Button lOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 230, Top = 265 };
            Button lCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 315, Top = 265 };
            lOK.Click += delegate
            {
                foreach (DataGridViewRow lRow in lGrid.Rows)
                {
                    string lKey = Convert.ToString(lRow.Cells[0].Value), lText = Convert.ToString(lRow.Cells[1].Value);
                    double lNumber;
                    if (lKey == "") continue;
                    if (double.TryParse(lText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out lNumber)) pElement.SetValue(lKey, lNumber);
                    else pElement.SetValue(lKey, lText);
                }
                Tag = pElement;
            };
            Controls.AddRange(new Control[] { lGrid, lOK, lCancel });
            AcceptButton = lOK;
            CancelButton = lCancel;
        }
    }
}
