// Stand-in for the host application's main window (PPL_Lib.PPLMain): opens and saves a structure file (.pplx),
// shows the element tree and the selected element's attributes beside a DockPanel for docked plug-ins, and joins
// every plug-in found beside it.
// Written from how the parts call it; not the host's own code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using WeifenLuo.WinFormsUI.Docking;

namespace PPL_Lib
{
    public partial class PPLMain : Form
    {
        public static string cRegistryBase = @"Software\PPL_Host\";

        public PPLSchema cSchema = new PPLSchema();
        public PPLGroundLine cCurrentGroundlineElement;
        public string LoadedPolePath = "";
        public readonly List<PPLPluginInterface> cPlugins = new List<PPLPluginInterface>();
        public readonly ToolStrip cToolStrip = new ToolStrip();
        /// <summary>Docked plug-in panels by their fixed GUID string, shown in cDockPanel.</summary>
        public readonly Dictionary<string, DockContent> cDockedPanels = new Dictionary<string, DockContent>();
        public readonly DockPanel cDockPanel = new DockPanel { Dock = DockStyle.Fill, DocumentStyle = DocumentStyle.DockingWindow, Theme = new DockPanelTheme.PlainTheme() };
        private readonly TreeView cTree = new TreeView();
        private readonly ListView cAttributes = new ListView();
        private readonly Stack<string> cUndo = new Stack<string>();
        private bool cModified;

        public enum PPLFolder
        {
            MaximumCalcFiles
        }

        public PPLMain()
        {
            Text = "Pole Host (stand-in)";
            Width = 1000;
            Height = 700;
            ToolStripDropDownButton lFile = AddMenu("File");
            lFile.DropDownItems.Add("Open...", null, delegate { if (TestAndPromptSave()) OpenWithDialog(); });
            lFile.DropDownItems.Add("Load Catalog...", null, delegate { LoadCatalogWithDialog(); });
            lFile.DropDownItems.Add("Save", null, delegate { if (cCurrentGroundlineElement != null) SaveWithDialog(LoadedPolePath); });
            lFile.DropDownItems.Add("Save As...", null, delegate { if (cCurrentGroundlineElement != null) SaveWithDialog(""); });
            lFile.DropDownItems.Add(new ToolStripSeparator());
            lFile.DropDownItems.Add("Exit", null, delegate { Close(); });
            AddMenu("Edit").DropDownItems.Add("Undo", null, delegate { Undo(); });
            ToolStripDropDownButton lView = AddMenu("View");
            lView.DropDownItems.Add("Refresh", null, delegate { RebuildInventory(); });
            lView.DropDownItems.Add("Photos", null, delegate { ShowPhotos(); });
            AddMenu("Structure").DropDownItems.Add("Expand All", null, delegate { cTree.ExpandAll(); });
            BuildReportsMenu();

            SplitContainer lSplit = new SplitContainer { Dock = DockStyle.Left, Width = 400, Orientation = Orientation.Horizontal };
            Load += delegate { lSplit.SplitterDistance = lSplit.Height / 2; };
            cTree.Dock = DockStyle.Fill;
            cTree.HideSelection = false;
            cTree.AfterSelect += delegate { ShowAttributes(cTree.SelectedNode == null ? null : cTree.SelectedNode.Tag as PPLElement); };
            cAttributes.Dock = DockStyle.Fill;
            cAttributes.View = View.Details;
            cAttributes.Columns.Add("Attribute", 200);
            cAttributes.Columns.Add("Value", 300);
            lSplit.Panel1.Controls.Add(cTree);
            lSplit.Panel2.Controls.Add(cAttributes);
            Controls.Add(cDockPanel);
            Controls.Add(new Splitter { Dock = DockStyle.Left });
            Controls.Add(lSplit);
            Controls.Add(cToolStrip);
        }

        private ToolStripDropDownButton AddMenu(string pText)
        {
            ToolStripDropDownButton lButton = new ToolStripDropDownButton(pText) { ShowDropDownArrow = false };
            cToolStrip.Items.Add(lButton);
            return lButton;
        }

        /// <summary>The active version pole of the current ground line, or null when nothing is loaded.</summary>
        public PPLPole GetMainStructure()
        {
            return ActiveVersion(cCurrentGroundlineElement);
        }

        /// <summary>The active version pole on a ground line, else its first pole; null for no ground line or no pole.</summary>
        public static PPLPole ActiveVersion(PPLElement pGroundLine)
        {
            if (pGroundLine == null) return null;
            PPLPole lFirst = null;
            foreach (PPLElement lChild in pGroundLine.Children)
            {
                PPLPole lPole = lChild as PPLPole;
                if (lPole == null) continue;
                if (lPole.ActiveVersion) return lPole;
                if (lFirst == null) lFirst = lPole;
            }
            return lFirst;
        }

        public string GetFolderPath(PPLFolder pFolder)
        {
            string lPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PPL", pFolder.ToString());
            Directory.CreateDirectory(lPath);
            return lPath;
        }

        /// <summary>Keeps the structure as it is before an edit, for Edit > Undo.</summary>
        public void SnapForUndo(string pDescription, PPLElement pElement)
        {
            if (cCurrentGroundlineElement != null) cUndo.Push(GroundLineToXml());
            cModified = true;
        }

        public void SnapForRedo(string pDescription, PPLElement pElement)
        {
            SnapForUndo(pDescription, pElement);
        }

        private void Undo()
        {
            if (cUndo.Count == 0) return;
            using (XmlTextReader lReader = new XmlTextReader(new StringReader(cUndo.Pop())))
                cCurrentGroundlineElement = ReadGroundLine(lReader);
            cModified = true;
            RebuildInventory();
        }

        public void RebuildInventory()
        {
            cTree.BeginUpdate();
            cTree.Nodes.Clear();
            if (cCurrentGroundlineElement != null) cTree.Nodes.Add(BuildNode(cCurrentGroundlineElement));
            cTree.ExpandAll();
            cTree.EndUpdate();
            ShowAttributes(null);
        }

        private static TreeNode BuildNode(PPLElement pElement)
        {
            TreeNode lNode = new TreeNode(pElement.ToString()) { Tag = pElement };
            foreach (PPLElement lChild in pElement.Children) lNode.Nodes.Add(BuildNode(lChild));
            return lNode;
        }

        private void ShowAttributes(PPLElement pElement)
        {
            cAttributes.Items.Clear();
            if (pElement == null) return;
            foreach (string lKey in pElement.Keys)
                cAttributes.Items.Add(new ListViewItem(new[] { lKey, pElement.GetValueString(lKey) }));
        }

        /// <summary>Reads a .pplx file: the ground line inside its PPL/PPLScene element.</summary>
        public void LoadPoleFromFile(string pPath)
        {
            using (XmlTextReader lReader = new XmlTextReader(pPath))
            {
                lReader.XmlResolver = null;
                cCurrentGroundlineElement = ReadGroundLine(lReader);
            }
            LoadedPolePath = Path.GetFullPath(pPath);
            cUndo.Clear();
            cModified = false;
            Text = "Pole Host (stand-in) - " + Path.GetFileName(pPath);
            RebuildInventory();
        }

        private PPLGroundLine ReadGroundLine(XmlReader pReader)
        {
            PPLGroundLine lGroundLine = new PPLGroundLine(cSchema);
            ReadScene(pReader, lGroundLine);
            return lGroundLine;
        }

        /// <summary>Reads what a .pplx holds inside its PPL/PPLScene element into pRoot (a ground line, a catalog's root folder).</summary>
        internal static void ReadScene(XmlReader pReader, PPLElement pRoot)
        {
            while (!(pReader.NodeType == XmlNodeType.Element && pReader.Name == "PPLScene"))
                if (!pReader.Read()) throw new Exception("PPLScene element not found");
            PPLSerializer lSerializer = new PPLSerializer("");
            lSerializer.LoadFromXMLstream(pReader);
            pRoot.Serialize(lSerializer);
        }

        private string GroundLineToXml()
        {
            using (StringWriter lText = new StringWriter())
            {
                using (XmlTextWriter lWriter = new XmlTextWriter(lText))
                    WriteStructure(lWriter);
                return lText.ToString();
            }
        }

        private void WriteStructure(XmlWriter pWriter)
        {
            WriteScene(pWriter, cCurrentGroundlineElement);
        }

        /// <summary>Writes pRoot (a ground line, a catalog's root folder) as a .pplx's PPL/PPLScene element.</summary>
        internal static void WriteScene(XmlWriter pWriter, PPLElement pRoot)
        {
            PPLSerializer lSerializer = new PPLSerializer("PPLScene");
            pRoot.Serialize(lSerializer);
            pWriter.WriteStartElement("PPL");
            lSerializer.SaveToXMLstream(pWriter);
            pWriter.WriteEndElement();
        }

        /// <summary>Writes pRoot as a whole .pplx document, then closes the writer.</summary>
        internal static void WriteSceneDocument(XmlTextWriter pWriter, PPLElement pRoot)
        {
            using (pWriter)
            {
                pWriter.Formatting = Formatting.Indented;
                pWriter.WriteStartDocument();
                WriteScene(pWriter, pRoot);
                pWriter.WriteEndDocument();
            }
        }

        /// <summary>Writes the current ground line to a .pplx file; false, writing nothing, when there is none.</summary>
        public bool DoSavePole(string pPath)
        {
            if (cCurrentGroundlineElement == null) return false;
            WriteSceneDocument(new XmlTextWriter(pPath, System.Text.Encoding.UTF8), cCurrentGroundlineElement);
            LoadedPolePath = Path.GetFullPath(pPath);
            cModified = false;
            return true;
        }

        /// <summary>False when the user cancels; asks to save a modified structure first.</summary>
        public bool TestAndPromptSave()
        {
            if (!cModified || cCurrentGroundlineElement == null) return true;
            DialogResult lAnswer = MessageBox.Show("Save changes to the structure?", Text, MessageBoxButtons.YesNoCancel);
            if (lAnswer == DialogResult.Cancel) return false;
            return lAnswer == DialogResult.No || SaveWithDialog(LoadedPolePath);
        }

        private void OpenWithDialog()
        {
            using (OpenFileDialog lDialog = new OpenFileDialog { Filter = "Pole (.pplx)|*.pplx|All files|*.*" })
            {
                if (lDialog.ShowDialog(this) != DialogResult.OK) return;
                try { LoadPoleFromFile(lDialog.FileName); }
                catch (Exception ex) { PPLMessageBox.Show(ex, "Open"); }
            }
        }

        private bool SaveWithDialog(string pPath)
        {
            if (pPath == "")
            {
                using (SaveFileDialog lDialog = new SaveFileDialog { Filter = "Pole (.pplx)|*.pplx" })
                {
                    if (lDialog.ShowDialog(this) != DialogResult.OK) return false;
                    pPath = lDialog.FileName;
                }
            }
            try { return DoSavePole(pPath); }
            catch (Exception ex) { PPLMessageBox.Show(ex, "Save"); return false; }
        }

        /// <summary>Creates every plug-in and report class found in the assemblies of the folder and joins it to this window.
        /// A plug-in that fails to load is reported on the console and skipped.</summary>
        public void LoadPlugins(string pFolder)
        {
            foreach (string lFile in Directory.GetFiles(pFolder))
            {
                if (!lFile.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) && !lFile.EndsWith(".exe", StringComparison.OrdinalIgnoreCase)) continue;
                Type[] lTypes;
                try { lTypes = Assembly.LoadFrom(lFile).GetTypes(); }
                catch (ReflectionTypeLoadException ex) { lTypes = ex.Types; }
                catch (Exception) { continue; }
                foreach (Type lType in lTypes)
                {
                    bool lIsPlugin, lIsReport;
                    try
                    {
                        lIsPlugin = lType != null && !lType.IsAbstract && typeof(PPLPluginInterface).IsAssignableFrom(lType);
                        lIsReport = lType != null && !lType.IsAbstract && typeof(ReportTemplate).IsAssignableFrom(lType);
                    }
                    catch (Exception) { continue; }
                    try
                    {
                        if (lIsPlugin) AddPlugin((PPLPluginInterface)Activator.CreateInstance(lType));
                        else if (lIsReport) AddReportClass(lType);
                    }
                    catch (Exception ex) { Console.Error.WriteLine("Plug-in " + lType.FullName + " in " + Path.GetFileName(lFile) + " failed to load: " + ex.Message); }
                }
            }
        }

        /// <summary>Joins one plug-in: its menu entries, then its docked form for the docked kinds.</summary>
        public void AddPlugin(PPLPluginInterface pPlugin)
        {
            pPlugin.AddToMenu(this, cToolStrip);
            cPlugins.Add(pPlugin);
            switch (pPlugin.Type)
            {
                case PLUGIN_TYPE.FORM:
                case PLUGIN_TYPE.PLUGIN_FORM:
                case PLUGIN_TYPE.Plugin:
                case PLUGIN_TYPE.PLUGIN_NORMAL:
                case PLUGIN_TYPE.DATA_PROVIDER:
                case PLUGIN_TYPE.WEATHERLOADCALCTYPE:
                    try { pPlugin.AddForm(this); }
                    catch (NotImplementedException) { }
                    break;
            }
        }
    }
}
