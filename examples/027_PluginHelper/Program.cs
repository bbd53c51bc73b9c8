// Example of 027: the elements of the .pplx given on the command line in a tree; the chosen element's helper
// (Helper.GetHelper) in a property grid, and below it the element's attributes, which an edit in the grid changes.
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.CSharp.RuntimeBinder;
using PPL_Lib;
using PPL_Plugin_Helper;

namespace PluginHelperExample
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // As Windows Forms does by default, an exception left by a window's event is shown and the program goes on
            // (Mono would end the program). A helper's choice property throws for an element without that attribute, and
            // Mono's grid reads the old value before an edit outside its guard: such an edit shows the error.
            Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs e) { PPLMessageBox.Show(e.Exception, "Error"); };
            PPLGroundLine lGroundLine = new PPLGroundLine(null);
            using (XmlReader lReader = XmlReader.Create(args[0]))
            {
                lReader.ReadToDescendant("PPLScene");
                PPLSerializer lSerializer = new PPLSerializer("PPLScene");
                lSerializer.LoadFromXMLstream(lReader);
                lGroundLine.Serialize(lSerializer);
            }
            TreeView lTree = new TreeView { Dock = DockStyle.Left, Width = 250, HideSelection = false };
            // Listed by name: listing by category, Mono's grid also reads such a choice outside its guard.
            PropertyGrid lGrid = new PropertyGrid { Dock = DockStyle.Fill, PropertySort = PropertySort.Alphabetical };
            ListView lAttributes = new ListView { Dock = DockStyle.Bottom, Height = 170, View = View.Details, FullRowSelect = true };
            lAttributes.Columns.Add("Attribute", 200);
            lAttributes.Columns.Add("Value", 250);
            Form lForm = new Form { Width = 900, Height = 640 };
            lForm.Controls.AddRange(new Control[] { lGrid, lAttributes, lTree });
            AddNode(lTree.Nodes, lGroundLine);
            lTree.ExpandAll();
            MethodInvoker lShowAttributes = delegate
            {
                PPLElement lElement = (PPLElement)lTree.SelectedNode.Tag;
                lAttributes.Items.Clear();
                foreach (string lKey in lElement.Keys) lAttributes.Items.Add(new ListViewItem(new[] { lKey, lElement.GetValueString(lKey) }));
            };
            lTree.AfterSelect += delegate
            {
                object lHelper;
                // The overload of the element's own class is chosen at run time, as a caller holding that class would call it.
                try { lHelper = Helper.GetHelper((dynamic)lTree.SelectedNode.Tag); }
                catch (RuntimeBinderException) { lHelper = null; }
                lGrid.SelectedObject = lHelper;
                lForm.Text = Path.GetFileName(args[0]) + " - " + lTree.SelectedNode.Text + " - " + (lHelper == null ? "no helper" : lHelper.GetType().Name);
                lShowAttributes();
            };
            lGrid.PropertyValueChanged += delegate { lShowAttributes(); };
            lTree.SelectedNode = lTree.Nodes[0].Nodes.Count > 0 ? lTree.Nodes[0].Nodes[0] : lTree.Nodes[0];
            Application.Run(lForm);
        }

        static void AddNode(TreeNodeCollection pNodes, PPLElement pElement)
        {
            TreeNode lNode = pNodes.Add(pElement.ToString());
            lNode.Tag = pElement;
            foreach (PPLElement lChild in pElement.Children) AddNode(lNode.Nodes, lChild);
        }
    }
}
