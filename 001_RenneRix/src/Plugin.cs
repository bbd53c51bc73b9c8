/*
 * Adds a menu entry to the host's first toolbar drop-down that imports the poles from a chosen
 * .pplx file into the current groundline as extra versions. AddToMenu stores the host reference
 * and wires two handlers. Opening the drop-down enables the entry only when a main structure
 * exists, and clicking it runs DoPluginOperation. That operation asks for a file, starting in a
 * folder remembered in the current user's registry. It reads the file's PPLScene into a temporary
 * groundline, moves the poles across with a redo snapshot before each, marks the first pole as
 * active and rebuilds the inventory.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

using PPL_Lib;

namespace RenneRix
{
    public class Plugin : PPLPluginInterface
    {
        /// <summary>
        /// Host reference set in AddToMenu; it stays null until then, which the drop-down handler
        /// checks.
        /// </summary>
        private PPLMain cPPLMain;
        private ToolStripMenuItem cToolStripMenuItemButton;

        #region PPLPluginInterface Members

        public PLUGIN_TYPE Type
        {
            get { return PLUGIN_TYPE.VIRTUAL; }
        }

        public string Name
        {
            get { return "Add Pole as New Version"; }
        }

        public string Description
        {
            get { return this.Name; }
        }

        public void AddForm(PPLMain pPPLMain)
        {
            // Only menu registration is supported, matching the VIRTUAL type above.
            throw new NotImplementedException(this.Name + " is not a docked plugin.");
        }

        public void AddToMenu(PPLMain pPPLMain, ToolStrip pToolStrip)
        {
            cPPLMain = pPPLMain;

            // create the button and its events.
            cToolStripMenuItemButton = new ToolStripMenuItem(this.Name);

            // Only the first toolbar item is examined; if it is not a drop-down button, the entry
            // and its click handler are created but the entry is never shown.
            int tsx = 0;

            if (pToolStrip.Items[tsx] is ToolStripDropDownButton)
            {
                ToolStripDropDownButton tsb = pToolStrip.Items[tsx] as ToolStripDropDownButton;

                // Inserting at Count - 1 puts the entry and then the separator just before the
                // last existing item, so items A, B, Exit become A, B, entry, separator, Exit.
                tsb.DropDownItems.Insert(tsb.DropDownItems.Count - 1, cToolStripMenuItemButton);
                tsb.DropDownItems.Insert(tsb.DropDownItems.Count - 1, new ToolStripSeparator());
                // The enabled state is recomputed each time the drop-down opens, so it follows
                // whether a structure is loaded.
                tsb.DropDownOpened += new EventHandler(tsb_DropDownOpened);
            }
            cToolStripMenuItemButton.Click += new EventHandler(button_Click);
        }

        void button_Click(object sender, EventArgs e)
        {
            try
            {
                DoPluginOperation();
            }
            catch (Exception ex)
            {
                // DoPluginOperation catches its own errors, so this only reports anything that
                // escapes it.
                MessageBox.Show(ex.Message);
            }
        }

        private void tsb_DropDownOpened(object sender, EventArgs e)
        {
            bool EnableIt = false;

            if (cPPLMain != null)
            {
                EnableIt = (cPPLMain.GetMainStructure() != null);
            }

            cToolStripMenuItemButton.Enabled = EnableIt;
        }

        public PPLClearance.ClearanceSagProvider GetClearanceSagProvider(PPLMain pMain)
        {
            return null;
        }

        #endregion


        private void DoPluginOperation()
        {
            try
            {
                using (OpenFileDialog XMLFileDialog = new OpenFileDialog())
                {
                    XMLFileDialog.Filter = "O-Calc® Pro Pole (.pplx)|*.pplx";
                    XMLFileDialog.Title = "Add Pole as Version";

                    //create registry key to remember the folder.
                    string lRegistryPath = PPLMain.cRegistryBase + "AddPoleAsVersion";
                    string lValueName = "Last";
                    PPLMain.PPLRegistry.RegistryKey lFolderKey = PPLMain.PPLRegistry.Registry.CurrentUser.OpenSubKey(lRegistryPath);
                    // A missing key is created so GetValue below has a key to read; until a folder
                    // is saved, the host's calc-files folder is the default.
                    if (lFolderKey == null)
                        lFolderKey = PPLMain.PPLRegistry.Registry.CurrentUser.CreateSubKey(lRegistryPath);
                    XMLFileDialog.InitialDirectory = lFolderKey.GetValue(
                        lValueName, cPPLMain.GetFolderPath(PPLMain.PPLFolder.MaximumCalcFiles)).ToString();

                    if (XMLFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        //Set The folder in the registry.
                        lFolderKey = PPLMain.PPLRegistry.Registry.CurrentUser.CreateSubKey(lRegistryPath);
                        // Stores the chosen file's directory so the next dialog opens there.
                        lFolderKey.SetValue(lValueName, Path.GetDirectoryName(XMLFileDialog.FileName));

                        // dump the pole out of it.
                        using (XmlTextReader pXMLTRD = new XmlTextReader(XMLFileDialog.FileName))
                        {
                            // A null resolver stops the reader from fetching external resources
                            // referenced by the file.
                            pXMLTRD.XmlResolver = null;

                            // look for PPL Element
                            while (!(pXMLTRD.NodeType == XmlNodeType.Element && pXMLTRD.Name == "PPL"))
                            {
                                if (!pXMLTRD.Read())
                                    throw new Exception("PPL element not found");
                            }

                            // Temporary groundline, built with the host's schema, that receives
                            // the deserialized scene.
                            PPLGroundLine CurrentGroundLine = new PPLGroundLine(cPPLMain.cSchema);

                            // look for PPLScene Element
                            while (!(pXMLTRD.NodeType == XmlNodeType.Element && pXMLTRD.Name == "PPLScene"))
                            {
                                if (!pXMLTRD.Read())
                                    throw new Exception("PPLScene element not found");
                            }

                            PPLSerializer pser = new PPLSerializer("");
                            // The serializer reads from the reader while it is positioned on the
                            // PPLScene element.
                            pser.LoadFromXMLstream(pXMLTRD);
                            CurrentGroundLine.Serialize(pser);

                            pXMLTRD.Close();

                            // Iterates over a copy, so changes to the temporary groundline's
                            // children during AddChild cannot disturb the loop.
                            foreach (PPLElement child in CurrentGroundLine.Children.ToArray())
                            {
                                if (child is PPLPole)
                                {
                                    // A snapshot is taken before each imported pole, not once per
                                    // file.
                                    cPPLMain.SnapForRedo("Add version from file", cPPLMain.GetMainStructure());
                                    cPPLMain.cCurrentGroundlineElement.AddChild(child);
                                }
                            }

                            // make the first pole of the groundline the active version.
                            foreach (PPLElement child in cPPLMain.cCurrentGroundlineElement.Children)
                            {
                                // Only the first pole in the current groundline is activated; that
                                // may be an existing pole rather than an imported one.
                                if (child is PPLPole)
                                {
                                    (child as PPLPole).ActiveVersion = true;
                                    break;
                                }
                            }

                            // Rebuilds so the host's inventory reflects the added poles.
                            cPPLMain.RebuildInventory();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors, including a missing PPL or PPLScene element, are shown with the plugin's
                // name.
                PPLMessageBox.Show(ex, "Error in " + this.Name);
            }
        }

    }
}
