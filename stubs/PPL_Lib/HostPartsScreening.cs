// Stand-in for the host pieces the pole screening parts call (030 pole model builder, 005, 015): element catalogs
// (a catalog is a .pplx-layout file whose elements stand in a tree), a new pole from a catalog pole, coordinates
// kept on the pole, children sorted by height, pole photos, the capacity summary refresh, the pole data tables
// (class, species, tip circumference) and unit conversions. Written from how the parts call it; not the host's own code.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Windows.Forms;
using System.Xml;

namespace PPL_Lib
{
    public class PPLCatalogForm
    {
        public enum CATALOG_TYPE { DEFAULT, WOOD_POLE }

        public CATALOG_TYPE cCatalogType;
        /// <summary>The catalog's tree; each node's Tag is a catalog element.</summary>
        public TreeView pplTreeBase1 = new TreeView();
    }

    public partial class PPLCatalogManager
    {
        public partial class CatalogDefinition
        {
            public PPLCatalogForm cCatalog;
        }

        public List<CatalogDefinition> cCatalogs = new List<CatalogDefinition>();

        /// <summary>Reads a catalog file (the .pplx layout: PPL/PPLScene holding the catalog's elements and folders).</summary>
        public void LoadCatalog(string pPath, PPLCatalogForm.CATALOG_TYPE pType)
        {
            PPLCatalogFolder lRoot = new PPLCatalogFolder(null);
            using (XmlTextReader lReader = new XmlTextReader(pPath))
            {
                lReader.XmlResolver = null;
                PPLMain.ReadScene(lReader, lRoot);
            }
            PPLCatalogForm lForm = new PPLCatalogForm { cCatalogType = pType };
            foreach (PPLElement lElement in lRoot.Children) lForm.pplTreeBase1.Nodes.Add(Node(lElement));
            cCatalogs.Add(new CatalogDefinition { cCatalog = lForm, cName = System.IO.Path.GetFileNameWithoutExtension(pPath), cPath = pPath });
        }

        private static TreeNode Node(PPLElement pElement)
        {
            TreeNode lNode = new TreeNode(pElement.DisplayedName(PPLElement.DISPLAY_NAME_MODE.STANDARD)) { Tag = pElement };
            if (pElement is PPLCatalogFolder)
                foreach (PPLElement lChild in pElement.Children) lNode.Nodes.Add(Node(lChild));
            return lNode;
        }
    }

    public partial class PPLMain
    {
        public PPLCatalogManager cCatalogManager = new PPLCatalogManager();
        /// <summary>Whether the capacity summary follows every change; the stand-in computes it when read.</summary>
        public bool AutoSummary { get; set; } = true;
        /// <summary>The file format version a save writes; the stand-in has one.</summary>
        public int SaveAsVersion { get; set; }

        /// <summary>File > Load Catalog...: a catalog file joins the loaded catalogs; one holding wood poles is a wood pole catalog.</summary>
        private void LoadCatalogWithDialog()
        {
            using (OpenFileDialog lDialog = new OpenFileDialog { Filter = "Catalog (.pplx)|*.pplx|All files|*.*" })
            {
                if (lDialog.ShowDialog(this) != DialogResult.OK) return;
                try { cCatalogManager.LoadCatalog(lDialog.FileName, System.IO.File.ReadAllText(lDialog.FileName).Contains("<PPLWoodPole") ? PPLCatalogForm.CATALOG_TYPE.WOOD_POLE : PPLCatalogForm.CATALOG_TYPE.DEFAULT); }
                catch (Exception ex) { PPLMessageBox.Show(ex, "Load Catalog"); }
            }
        }

        /// <summary>False when no catalog is loaded, telling the user so when asked to.</summary>
        public bool IsCatalogLoaded(bool pPrompt)
        {
            if (cCatalogManager.cCatalogs.Count > 0) return true;
            if (pPrompt) PPLMessageBox.Show("No catalog is loaded.", "Catalog");
            return false;
        }

        /// <summary>Opens a new structure: a ground line holding a copy of the pole.</summary>
        public void NewPoleFromTemplate(PPLWoodPole pPole, bool pPrompt)
        {
            cCurrentGroundlineElement = new PPLGroundLine(cSchema);
            cCurrentGroundlineElement.AddChild(pPole.CopyElement());
            PoleCreatedOrVersioned(false, true);
        }

        /// <summary>Lists the photos on the pole ("Image N").</summary>
        public void SetPoleImagesWithoutLoad(StringCollection pPaths)
        {
            for (int i = 0; i < pPaths.Count; i++) GetPole().SetValue("Image " + (i + 1), pPaths[i]);
        }

        public void SetPoleImages(StringCollection pPaths)
        {
            SetPoleImagesWithoutLoad(pPaths);
            RebuildInventory();
        }

        /// <summary>The summary (CapacitySummaryData) is computed from the structure when read: this shows the structure as it is now.</summary>
        public void UpdateCapacitySummaryBlocking()
        {
            RebuildInventory();
        }

        public void UpdateCapacitySummaryAndKillTimer()
        {
            UpdateCapacitySummaryBlocking();
        }

        /// <summary>Saves the structure; embedding marks its photos as kept in the file.</summary>
        public bool DoSavePole(string pPath, int pVersion, bool pEmbedImages, bool pSilent)
        {
            PPLPole lPole = GetPole();
            for (int i = 1; pEmbedImages && lPole != null && lPole.GetValue("Image " + i) != null; i++) lPole.SetValue("Image " + i + " Embedded", true);
            return DoSavePole(pPath);
        }

        public static void ShowTextAsFile(StringCollection pLines)
        {
            string[] lLines = new string[pLines.Count];
            pLines.CopyTo(lLines, 0);
            using (Form lForm = new Form { Text = "Log", Width = 600, Height = 400 })
            {
                lForm.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Lines = lLines });
                lForm.ShowDialog();
            }
        }
    }

    public partial class PPLElement
    {
        /// <summary>Keeps the element on its pole: a height between butt and top, a bearing within one turn.</summary>
        public void ConstrainCoordinates(string pReason)
        {
            double lTop = Parent is PPLPole ? Parent.GetValueDouble("LengthInInches") : 0;
            if (lTop > 0 && GetValue("CoordinateZ") != null) CoordinateZ = Math.Max(0, Math.Min(lTop, CoordinateZ));
            if (GetValue("CoordinateA") != null) CoordinateA = ((CoordinateA % (2 * Math.PI)) + 2 * Math.PI) % (2 * Math.PI);
        }
    }

    public partial class PPLPole
    {
        /// <summary>Orders the children from the highest to the lowest; true when the order changed.</summary>
        public bool SortChildrenByHeight()
        {
            List<PPLElement> lSorted = new List<PPLElement>(Children);
            List<PPLElement> lOld = new List<PPLElement>(Children);
            lSorted.Sort((a, b) => b.CoordinateZ.CompareTo(a.CoordinateZ) != 0 ? b.CoordinateZ.CompareTo(a.CoordinateZ) : lOld.IndexOf(a).CompareTo(lOld.IndexOf(b)));
            bool lChanged = false;
            for (int i = 0; i < lSorted.Count; i++) lChanged |= lSorted[i] != Children[i];
            Children.Clear();
            Children.AddRange(lSorted);
            return lChanged;
        }

        /// <summary>Spans hang on insulators and guys on anchors; poles and ground lines hold poles: the rest goes on a pole.</summary>
        public bool LegalChildren_Contains(Type pType)
        {
            return typeof(PPLElement).IsAssignableFrom(pType) && !typeof(PPLPole).IsAssignableFrom(pType) && pType != typeof(PPLGroundLine)
                && pType != typeof(PPLSpan) && pType != typeof(PPLGuyBrace);
        }
    }

    public partial class PPLGridModel
    {
        public partial class Object
        {
            public Attribute GetAttrByName(string pName)
            {
                return cAttributes.Find(a => a.cAttrName == pName);
            }
        }

        public partial class Attribute
        {
            public static double MillimetersToInches(double pMillimeters) { return pMillimeters / 25.4; }
            public static double DegreesToRadians(double pDegrees) { return pDegrees * Math.PI / 180.0; }
        }
    }

    /// <summary>The host's pole class table: class, length (ft) and circumference 6 ft from the butt (in), approximate values.</summary>
    public class PPLPoleClassDataTable : DataTable
    {
        public PPLPoleClassDataTable()
        {
            Columns.Add("Class"); Columns.Add("Class_Length", typeof(double)); Columns.Add("Pole6FtCirc", typeof(double));
            foreach (int lLength in new[] { 30, 35, 40, 45 })
                for (int lClass = 1; lClass <= 5; lClass++) Rows.Add(lClass.ToString(), lLength, 28.5 + lLength * 0.25 - lClass * 2.5 + 12);
        }
    }

    /// <summary>The host's species table: code, species, modulus of rupture and elasticity (psi), density (lb/ft³).</summary>
    public class PPLSpeciesDataTable : DataTable
    {
        public PPLSpeciesDataTable()
        {
            Columns.Add("Code"); Columns.Add("Type"); Columns.Add("Modulus", typeof(double)); Columns.Add("Elasticity", typeof(double));
            Columns.Add("Density", typeof(double)); Columns.Add("Table_No");
            Rows.Add("NESC", "SOUTHERN PINE", 8000, 1800000, 60, "1");
            Rows.Add("NESC", "DOUGLAS FIR", 8000, 1920000, 53, "1");
            Rows.Add("NESC", "WESTERN RED CEDAR", 6000, 1120000, 40, "2");
            Rows.Add("GO 95", "DOUGLAS FIR", 8000, 1920000, 53, "1");
        }
    }

    /// <summary>The host's minimum tip circumference (in) of each class.</summary>
    public class PPLTopCircumferenceTable : DataTable
    {
        public PPLTopCircumferenceTable()
        {
            Columns.Add("Class"); Columns.Add("Circ_At_Top", typeof(double));
            for (int lClass = 1; lClass <= 5; lClass++) Rows.Add(lClass.ToString(), 29 - lClass * 2);
        }
    }
}
