/*
 * Adds an "Export to STL" item to a toolbar drop-down and, when it is clicked, writes the meshes
 * of the main structure and all its descendants to an ASCII STL file. AddToMenu stores the PPLMain
 * and wires the item. Each time the drop-down opens, the item is enabled only if a main structure
 * exists. The click handler runs ExportToSTL, which asks for a file in a dialog whose folder is
 * remembered in the registry, then calls WriteSTL to walk the element tree recursively. AddToMenu
 * must run first, because the other members rely on the fields it sets.
 */
using System;
using System.Windows.Forms;
using PPL_Lib;
using System.IO;
using System.Globalization;
using System.Windows.Media.Media3D;

namespace RenneRix
{
    public class Plugin : PPLPluginInterface
    {
        #region PPLInterfaceFunctions

        /// <summary>
        /// Set by AddToMenu and null before then, in which case the drop-down handler keeps the
        /// item disabled.
        /// </summary>
        private PPLMain cPPLMain;
        private ToolStripMenuItem cExportToSTLButton;

        public PLUGIN_TYPE Type
        {
            get { return PLUGIN_TYPE.ExportInGroundLineView; }
        }

        public String Name
        {
            get { return "Export to STL"; }
        }

        public String Description
        {
            get { return Name; }
        }

        public void AddForm(PPLMain pPPLMain)
        {
            // Throws on every call; the plugin is wired up through AddToMenu instead.
            throw new NotImplementedException(Name + " is not a docked plugin.");
        }

        public void AddToMenu(PPLMain pPPLMain, ToolStrip pToolStrip)
        {
            cPPLMain = pPPLMain;
            cExportToSTLButton = new ToolStripMenuItem(Name);
            {
                int id = 0;
                // Only the first toolstrip item is checked. If it is not a drop-down button, the
                // menu item still gets its click handler but is never placed in any menu.
                if (pToolStrip.Items[id] is ToolStripDropDownButton)
                {
                    ToolStripDropDownButton tsb = pToolStrip.Items[id] as ToolStripDropDownButton;
                    //Put it just before the last item.
                    tsb.DropDownItems.Insert(tsb.DropDownItems.Count - 1, cExportToSTLButton);
                    // Both inserts use the current Count, so with items A, Last the result is A,
                    // Export, separator, Last.
                    tsb.DropDownItems.Insert(tsb.DropDownItems.Count - 1, new ToolStripSeparator());
                    // The item's enabled state is refreshed on every opening, so it follows
                    // whether a main structure is loaded at that moment.
                    tsb.DropDownOpened += new EventHandler(tsb_DropDownOpened);
                }
            }
            cExportToSTLButton.Click += exportToSTL_Click;
        }

        void exportToSTL_Click(object sender, EventArgs e)
        {
            try
            {
                ExportToSTL();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        void tsb_DropDownOpened(object sender, EventArgs e)
        {
            bool enable = false;
            if (cPPLMain != null)
            {
                enable = cPPLMain.GetMainStructure() != null;
            }
            cExportToSTLButton.Enabled = enable;
        }

        public PPLClearance.ClearanceSagProvider GetClearanceSagProvider(PPLMain pMain)
        {
            return null;
        }

        #endregion

        /// <summary>
        /// Writes an ASCII STL holding every mesh triangle of the main structure. A failure is
        /// passed on to the click handler, which shows it.
        /// </summary>
        private void ExportToSTL()
        {
            try
            {
                String PoleNumber = PPLMain.MakeLegalFileName(cPPLMain.GetMainStructure().GetValueAndConvertToString("Pole Number"));
                // When the main structure does not sit directly under a ground line, the method
                // returns without showing a dialog or writing a file.
                if (cPPLMain.GetMainStructure().Parent is PPLGroundLine)
                {
                    SaveFileDialog lDialog = new SaveFileDialog();
                    lDialog.Filter = "STL File (.stl)|*.stl";
                    lDialog.Title = "STL";

                    String lKey = PPLMain.cRegistryBase + "Export";
                    String lName = "LastSTL";
                    PPLMain.PPLRegistry.RegistryKey lRK = PPLMain.PPLRegistry.Registry.CurrentUser.OpenSubKey(lKey);
                    if (lRK == null)
                    {
                        lRK = PPLMain.PPLRegistry.Registry.CurrentUser.CreateSubKey(lKey);
                    }
                    // The last used folder is read from the registry, falling back to the user's
                    // Documents folder when nothing is stored.
                    lDialog.InitialDirectory = lRK.GetValue(lName, Environment.GetFolderPath(Environment.SpecialFolder.Personal)).ToString();
                    if (lDialog.ShowDialog() == DialogResult.OK)
                    {
                        // The key is obtained again through CreateSubKey before the chosen
                        // directory is stored, making it the next dialog's starting folder.
                        lRK = PPLMain.PPLRegistry.Registry.CurrentUser.CreateSubKey(lKey);
                        lRK.SetValue(lName, Path.GetDirectoryName(lDialog.FileName));

                        String lNameES = lDialog.FileName;

                        PPLMain.FileDelete(lNameES);

                        using (StreamWriter lSw = new StreamWriter(lNameES))
                        {

                            PPLElement mainStructure = cPPLMain.GetMainStructure();
                            
                            // The header names the solid after the structure's schema key, while
                            // the closing line carries no name.
                            lSw.WriteLine("solid " + mainStructure.GetSchemaKey());

                            WriteSTL(mainStructure, lSw);

                            lSw.WriteLine("endsolid");
                        }
                    }
                }
            }
            catch
            {
                // Rethrows so that exportToSTL_Click can show the message.
                throw;
            }
        }

        private static void WriteSTL(PPLElement pElem, StreamWriter pSw)
        {
            // Each element writes its own meshes first, and its children follow depth-first, so
            // facets appear in tree order.
            if (pElem.DisplayedGeometries.Count > 0)
            {
                foreach (GeometryModel3D geoModel in pElem.DisplayedGeometries)
                {
                    // Geometries that are not MeshGeometry3D are skipped.
                    if (geoModel.Geometry is MeshGeometry3D)
                    {
                        MeshGeometry3D mg = geoModel.Geometry as MeshGeometry3D;

                        // Each group of three consecutive indices, i to i+2, forms one triangle.
                        for (int i = 0; i < mg.TriangleIndices.Count; i += 3)
                        {
                            // [solid [name]]  
                            // [  facet normal n1 n2 n3]  
                            // [    outer loop]  
                            // [      vertex v11 v12 v13]  
                            // [      vertex v21 v22 v23]  
                            // [      vertex v31 v32 v33]  
                            // [    endloop]  
                            // [  endfacet]  
                            // [endsolid [name]]
                            pSw.WriteLine(" facet normal 0 0 0");
                            pSw.WriteLine("  outer loop");
                            // Every facet normal is written as zero. Swapping Y and Z mirrors the
                            // model, which would reverse each triangle's winding, so the vertices
                            // are written in the order 2, 1, 0 to restore it.
                            for (int ix = 2; ix >= 0; ix--)
                            {
                                pSw.Write("    vertex ");
                                Point3D p1 = mg.Positions[mg.TriangleIndices[i + ix]];
                                // The invariant culture keeps a dot as the decimal separator on
                                // any locale, so 1.5 is never written as 1,5.
                                pSw.Write(p1.X.ToString(CultureInfo.InvariantCulture));
                                pSw.Write(" ");
                                // The point (1, 2, 3) is written as "1 3 2".
                                pSw.Write(p1.Z.ToString(CultureInfo.InvariantCulture));//Yes the Z becomes Y
                                pSw.Write(" ");
                                pSw.WriteLine(p1.Y.ToString(CultureInfo.InvariantCulture));//And from Y becomes Z
                            }
                            pSw.WriteLine("  endloop");
                            pSw.WriteLine(" endfacet");
                        }
                    }
                }
            }
            // Recursion reaches every descendant, including children of elements that have no
            // geometry.
            foreach (PPLElement child in pElem.Children)
            {
                WriteSTL(child, pSw);
            }
        }

    }
}
