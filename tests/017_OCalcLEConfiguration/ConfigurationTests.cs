/*
 * Tests the configuration panel by driving it as a user would. Panel shows the host, adds the
 * plugin and takes the docked form by its key. Click walks the panel's first tool strip by item
 * text, and its overload wraps that in HostDriver.Answer so that file and dialog replies are fed
 * to the dialogs the click opens. Menu fakes a right-click on a tree node to open its context
 * menu. Tree, Grid and Edit turn the tree and the attribute grid into values the tests can compare
 * or change; where WPF is missing, the grid steps are skipped and saved values keep their
 * defaults.
 */
extern alias P017;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using LoadCalc;
using PPL_Lib;
using Xunit;
using ConfigurationForm = P017::OCalcLE_Configuration.OCalcLE_ConfigurationForm;

namespace Tests
{
    /// <summary>The LE collection configuration panel as the host joins it: docked in the main window, driven through
    /// its Configuration and Tools menus, its tree's context menu and its grid.</summary>
    public class ConfigurationTests
    {
        /// <summary>
        /// Each test calls this first; the cast fails if the panel found under this key is not the
        /// configuration form.
        /// </summary>
        private static ConfigurationForm Panel(PPLMain pMain)
        {
            pMain.Show();
            pMain.AddPlugin(new P017::RenneRix.Plugin());
            return (ConfigurationForm)pMain.cDockedPanels["c60f9e7b-d794-462d-b119-000ac07badea"];
        }

        /// <summary>
        /// Each step matches exact text, &amp; marks included, among the items of the previous
        /// step, and the last item found is clicked. An item that is not a drop-down leaves lItems
        /// null, so it can only be the last step.
        /// </summary>
        private static void Click(Control pPanel, params string[] pPath)
        {
            ToolStripItemCollection lItems = HostDriver.Find<ToolStrip>(pPanel, s => true).Items;
            ToolStripItem lItem = null;
            foreach (string lText in pPath)
            {
                lItem = lItems.Cast<ToolStripItem>().First(i => i.Text == lText);
                lItems = (lItem as ToolStripDropDownItem)?.DropDownItems;
            }
            lItem.PerformClick();
        }

        /// <summary>
        /// pAnswers are passed through as the replies for the dialogs that the click opens, such as
        /// a file path with its button.
        /// </summary>
        private static void Click(ConfigurationForm pPanel, PPLMain pMain, string[] pPath, params string[] pAnswers)
        {
            HostDriver.Answer(pMain, () => Click(pPanel, pPath), pAnswers);
        }

        /// <summary>Right-clicks the node and clicks the item at the path of the context menu it opens.</summary>
        private static void Menu(TreeView pTree, TreeNode pNode, params string[] pPath)
        {
            // Scrolls the node into view first, so the click point taken from its bounds lands on
            // it.
            pNode.EnsureVisible();
            // Right button, one click, 2 pixels inside the node's top-left corner.
            MouseEventArgs lClick = new MouseEventArgs(MouseButtons.Right, 1, pNode.Bounds.X + 2, pNode.Bounds.Y + 2, 0);
            // OnMouseUp is protected, so it is invoked through reflection on the tree; that lets
            // the tree react as to a real right-click and open the popup that ChooseInPopup then
            // walks.
            HostDriver.ChooseInPopup(() => typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pTree, new object[] { lClick }), pPath);
        }

        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection pNodes)
        {
            // Pre-order: each node comes before its children, so taking the first six reads
            // straight down the first branch.
            return pNodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
        }

        private static TreeNode Node(TreeView pTree, string pText)
        {
            // The first match in pre-order wins; First throws when no node has this text.
            return Nodes(pTree.Nodes).First(n => n.Text == pText);
        }

        private static string Tree(TreeNodeCollection pNodes, string pIndent = "")
        {
            StringBuilder lText = new StringBuilder();
            // Two more spaces per level, so two trees with the same texts in different places give
            // different strings.
            foreach (TreeNode lNode in pNodes) lText.AppendLine(pIndent + lNode.Text).Append(Tree(lNode.Nodes, pIndent + "  "));
            return lText.ToString();
        }

        private static Dictionary<string, string> Grid(ConfigurationForm pPanel)
        {
            DataGridView lGrid = HostDriver.Find<DataGridView>(pPanel, g => true);
            // Column 0 holds the attribute name and column 1 its value as a string; ToDictionary
            // throws if two rows share a name.
            return lGrid.Rows.Cast<DataGridViewRow>().ToDictionary(r => (string)r.Cells[0].Value, r => Convert.ToString(r.Cells[1].Value));
        }

        private static void Edit(ConfigurationForm pPanel, string pAttribute, string pValue)
        {
            DataGridView lGrid = HostDriver.Find<DataGridView>(pPanel, g => true);
            // Writes the cell directly; the checks after it rely on the panel reacting to that
            // change.
            lGrid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == pAttribute).Cells[1].Value = pValue;
        }

        /// <summary>Whether WPF loads: the grid's folder settings (ConfigKey, an element overriding the 3-D members) need it, so not under Mono.</summary>
        private static readonly bool cWpf = Type.GetType("System.Windows.Media.Media3D.Model3DGroup, PresentationCore") != null;

        /// <summary>
        /// Clears a file left by an earlier run; File.Delete does nothing when the file is absent.
        /// </summary>
        private static string TempPath(string pName)
        {
            string lPath = Path.Combine(Path.GetTempPath(), pName);
            File.Delete(lPath);
            return lPath;
        }

        [Fact]
        public void SavedConfigurationLoadsBackAsTheSameTreeAndSchema()
        {
            string lPath = TempPath("le_config_test.lccfg");
            using (PPLMain lMain = new PPLMain())
            {
                ConfigurationForm lPanel = Panel(lMain);
                Assert.Same(lMain.cDockPanel, lPanel.DockPanel);
                TreeView lTree = HostDriver.Find<TreeView>(lPanel, t => true);
                Click(lPanel, "Con&figuration", "&New Configuration", "O-Calc LE Configuration", "With Placeholders");
                // The template's first branch in pre-order: root, load case, environment, spans,
                // the Primary folder and its placeholder.
                Assert.Equal(new[] { "OCALC_LE", "LoadCase", "Environment", "Spans", "Primary", "XS - Placeholder" }, Nodes(lTree.Nodes).Take(6).Select(n => n.Text));

                // A wood pole added through the tree's menu, with the values the new element dialog takes.
                HostDriver.Answer(lMain, () => Menu(lTree, Node(lTree, "WoodPoles"), "&Add", "PPLWoodPole"), "OK");
                // The node's Tag is the element it shows, so values set on it are the ones the
                // save writes.
                PPLElement lPole = (PPLElement)Node(lTree, "WoodPole").Tag;
                // Read back from the saved schema: 8000 as MOR, and 480 inches as a 40 ft total
                // length.
                foreach (var lValue in new[] { ("Modulus of Rupture", 8000.0), ("Modulus of Elasticity", 1.6e6), ("Density", 0.025), ("LengthInInches", 480.0), ("BuryDepthInInches", 72.0) })
                    lPole.SetValue(lValue.Item1, lValue.Item2);
                // The Primary folder's settings edited in the grid.
                if (cWpf)
                {
                    lTree.SelectedNode = Node(lTree, "Primary");
                    // 216 inches is the default Primary height; 360 replaces it and must survive
                    // the reload and the save.
                    Assert.Equal("216", Grid(lPanel)["Height"]);
                    Edit(lPanel, "Height", "360");
                }
                // Taken after every edit, so the reload must reproduce the added pole and the
                // height change.
                string lBefore = Tree(lTree.Nodes);

                // The save dialog gets the path, and the box that follows gets OK.
                Click(lPanel, lMain, new[] { "Con&figuration", "Save Configuration &As" }, lPath + "|Save", "OK");
                // Clearing empties the tree, so the load that follows has to rebuild everything
                // from the file.
                Click(lPanel, "Con&figuration", "Clear C&onfiguration");
                Assert.Empty(lTree.Nodes);
                Click(lPanel, lMain, new[] { "Con&figuration", "&Load Configuration" }, lPath + "|Open");
                Assert.Equal(lBefore, Tree(lTree.Nodes));
                if (cWpf)
                {
                    lTree.SelectedNode = Node(lTree, "Primary");
                    Assert.Equal("360", Grid(lPanel)["Height"]);
                }
            }

            // Reads the saved file into a Schema outside the panel to check what was actually
            // written.
            Schema lSchema = new Schema();
            using (XmlReader lReader = XmlReader.Create(lPath)) lSchema.Restore(new SerializationReaderXml(lReader));
            LoadCase lCase = Assert.Single(lSchema.LoadCases);
            Assert.Equal("Heavy", lCase.AnalysisEnvironment["WindDistrict"]);
            Assert.Equal(new[] { "Primary", "Secondary", "Comms" }, lCase.AvaliableSpans.Select(c => c.Name));
            Assert.Equal(new[] { "XS", "S", "M", "L", "XL" }, lCase.AvaliableSpans.First().Select(t => t.SizeKey));
            // 360 when the grid edit ran, otherwise the unchanged default of 216.
            Assert.Equal(cWpf ? 360 : 216, lCase.AvaliableSpans.First().First().DefaultHeight.DistanceInInches);
            Assert.Equal(new[] { "Service Drop", "Comm Drop" }, lCase.AvaliableDrops.Select(c => c.Name));
            Assert.Equal(new[] { "Streetlight" }, lCase.AvailableEquipment.Select(c => c.Name));
            Assert.Equal(9, lCase.AvailableGuys.Count);
            WoodPole lWoodPole = Assert.Single(lSchema.WoodPoles);
            Assert.Equal(8000, lWoodPole.MOR);
            Assert.Equal(40, lWoodPole.TotalLenFt);
        }

        /// <summary>The tree's menu adds, moves and removes folders; a folder the schema does not know is a compile error
        /// listed below the grid; a category folder renamed in the grid is renamed in the tree (where WPF loads).</summary>
        [Fact]
        public void TreeMenuEditsFoldersAndCompileListsTheErrors()
        {
            using (PPLMain lMain = new PPLMain())
            {
                ConfigurationForm lPanel = Panel(lMain);
                TreeView lTree = HostDriver.Find<TreeView>(lPanel, t => true);
                ListBox lErrors = HostDriver.Find<ListBox>(lPanel, l => true);
                // The simplified template with folders only; its root is named Simple.
                Click(lPanel, "Con&figuration", "&New Configuration", "Simplified Configuration", "Folders Only");
                Assert.Equal("Simple", lTree.Nodes[0].Text);

                // The reply fills the name box with Misc and confirms.
                HostDriver.Answer(lMain, () => Menu(lTree, lTree.Nodes[0], "&Add Subfolder"), "Misc|OK");
                // Misc is added after the other folders; one move up puts it between LoadCase and
                // Poles.
                Menu(lTree, Node(lTree, "Misc"), "&Move", "&Up");
                Assert.Equal(new[] { "LoadCase", "Misc", "Poles" }, lTree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                Click(lPanel, "Tools", "Compile Configuration");
                // The schema does not know Misc, so it is the only error listed.
                Assert.StartsWith("Bad folder name at root level", Assert.Single(lErrors.Items.Cast<string>()));
                // The removal asks once, with the Remove? prompt, and Yes goes ahead.
                Assert.Equal(new[] { "Remove?" }, HostDriver.Answer(lMain, () => Menu(lTree, Node(lTree, "Misc"), "&Remove Misc"), "Yes"));
                Click(lPanel, "Tools", "Compile Configuration");
                // With Misc gone, compiling lists only the success line.
                Assert.StartsWith("Schema built with no errors", Assert.Single(lErrors.Items.Cast<string>()));

                if (cWpf)
                {
                    lTree.SelectedNode = Node(lTree, "Power High");
                    Assert.Equal("P", Grid(lPanel)["Symbol Text"]);
                    // Changing the Name row renames the selected tree node as well.
                    Edit(lPanel, "Name", "Power Top");
                    Assert.Equal("Power Top", lTree.SelectedNode.Text);
                }
                Click(lPanel, "Con&figuration", "Clear C&onfiguration");
                // Clearing the configuration empties the error list too.
                Assert.Empty(lErrors.Items);
            }
        }

        /// <summary>An incomplete configuration loads back as saved; importing a configuration adds its load case to the
        /// configuration in hand.</summary>
        [Fact]
        public void IncompleteConfigurationLoadsBackAndImportAddsTheLoadCase()
        {
            string lIncomplete = TempPath("le_config_test.inccfg"), lComplete = TempPath("le_import_test.lccfg");
            using (PPLMain lMain = new PPLMain())
            {
                ConfigurationForm lPanel = Panel(lMain);
                TreeView lTree = HostDriver.Find<TreeView>(lPanel, t => true);
                Click(lPanel, "Con&figuration", "&New Configuration", "O-Calc LE Configuration", "Folders Only");
                string lSaved = Tree(lTree.Nodes);
                // The incomplete save only asks for a path, while the complete save also needs OK.
                Click(lPanel, lMain, new[] { "Con&figuration", "Save Incomplete Config" }, lIncomplete + "|Save");
                Click(lPanel, lMain, new[] { "Con&figuration", "Save Configuration &As" }, lComplete + "|Save", "OK");

                // Another template replaces the tree, so the incomplete load must bring the first
                // one back.
                Click(lPanel, "Con&figuration", "&New Configuration", "Simplified Configuration", "Folders Only");
                Click(lPanel, lMain, new[] { "Con&figuration", "Load Incomplete Config" }, lIncomplete + "|Open");
                Assert.Equal(lSaved, Tree(lTree.Nodes));

                Click(lPanel, "Con&figuration", "&New Configuration", "Simplified Configuration", "Folders Only");
                Click(lPanel, lMain, new[] { "Tools", "Import Configutation" }, lComplete + "|Open");
                // The imported load case is added after the folders in hand, beside the existing
                // LoadCase.
                Assert.Equal(new[] { "LoadCase", "Poles", "LoadCase" }, lTree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                // Inside the imported load case, its second child starts with the Primary folder.
                Assert.Equal("Primary", lTree.Nodes[0].Nodes[2].Nodes[1].Nodes[0].Text);
            }
        }

        /// <summary>The Tools menu: the complete dump writes the schema and the catalog behind it to a text file (which
        /// Mono cannot open: no program is registered for it), and the analysis opens the LE window on the schema.</summary>
        [Fact]
        public void DumpWritesTheConfigurationAndAnalysisOpensTheLEWindow()
        {
            using (PPLMain lMain = new PPLMain())
            {
                ConfigurationForm lPanel = Panel(lMain);
                ListBox lErrors = HostDriver.Find<ListBox>(lPanel, l => true);
                Click(lPanel, "Con&figuration", "&New Configuration", "O-Calc LE Configuration", "With Placeholders");
                // One second back, so a dump written within the same second still counts as new.
                DateTime lStart = DateTime.Now.AddSeconds(-1);
                Click(lPanel, "Tools", "Dump Configuration", "Complete");
                Assert.StartsWith("Schema built with no errors", (string)lErrors.Items[0]);
                // The dump's file name is not known, so the test takes the newest .txt in the temp
                // folder written since the click; Last throws if none was written.
                FileInfo lDump = new DirectoryInfo(Path.GetTempPath()).GetFiles("*.txt").Where(f => f.LastWriteTime >= lStart).OrderBy(f => f.LastWriteTime).Last();
                string lText = File.ReadAllText(lDump.FullName);
                Assert.Contains("****** BACKING CATALOG *******", lText);
                Assert.Contains("| XS - Placeholder", lText);

                // The full analysis opens one window, titled LoadCalc Analysis, and no other
                // dialog.
                Assert.Equal(new[] { "LoadCalc Analysis" }, HostDriver.Answer(lMain, () => Click(lPanel, "Tools", "Perform Analysis (Full)")));
            }
        }
    }
}
