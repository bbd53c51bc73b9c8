/*
 * Adds an "Import Collected Pole" dropdown to the host toolbar and sends its menu items to a
 * ModelGenerator, which loads, lists and clears configuration (.lccfg) files and builds pole
 * models from analysis files. AddToMenu must run before anything else: it stores the host, creates
 * the generator and restores the saved configuration list, and every handler uses these fields.
 * Loading or clearing configurations is saved at once through SaveSchemasList. A single import
 * records the analysis path it used, and the "Current Analysis" edit item uses it with the
 * generator's last used schema path. Other items open the editing form, print the pole's element
 * tree with its OLE notes to a text file, or convert a folder of .lcanx files into .pplx files.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using PPL_Lib;
using OCalcLE_Test;
using OCalcLE_ModelGen;

namespace RenneRix
{
    public class Plugin : PPLPluginInterface
    {
        /// <summary>
        /// Host application, set only in AddToMenu; every handler calls through it.
        /// </summary>
        private PPLMain cPPLMain;
        /// <summary>
        /// Created in AddToMenu; it holds the configuration state that the menu's Enabled flags are
        /// based on.
        /// </summary>
        private ModelGenerator cModelGenerator;
        /// <summary>
        /// Top-level dropdown; its DropDownOpening handler refreshes the Enabled state of the items
        /// below it.
        /// </summary>
        private ToolStripMenuItem cImportOClacLEbutton;
        private ToolStripMenuItem cSelectSchema;
        private ToolStripMenuItem cClearSchemas;
        private ToolStripMenuItem cImportAnalysis;
        private ToolStripMenuItem cImportAnalysisBatch;
        private ToolStripMenuItem cEditAnalysis;
        private ToolStripMenuItem cEditAnalysisCurrent;
        private ToolStripMenuItem cEditAnalysisOther;
        private ToolStripMenuItem cEditAnalysisSchemaOnly;
        private ToolStripMenuItem cPrintAnalysis;
        private ToolStripMenuItem cHelpButton;

        public Plugin()
        { }

        #region Implementation of PPL_Lib.PPLPluginInterface

        /// <summary>
        /// Reports this plugin to the host as a pole importer, not a docked form.
        /// </summary>
        public PLUGIN_TYPE Type => PLUGIN_TYPE.IMPORT_POLE;

        public string Name
        {
            get { return "O-Calc LE Import"; }
        }

        public string Description
        {
            get
            {
                return Name;
            }
        }
 
        public void AddForm(PPLMain pPPLMain)
        {
            // The plugin has no docked form, so a host call here raises NotImplementedException.
            throw new NotImplementedException(Name + " is not a docked plugin.");
        }


        public PPLClearance.ClearanceSagProvider GetClearanceSagProvider(PPLMain pMain)
        {
            // No clearance sag provider is offered.
            return null;
        }


        public void AddToMenu(
            PPLMain     pPPLMain,
            ToolStrip   pToolStrip)
        {
            cPPLMain = pPPLMain;
            cModelGenerator = new ModelGenerator(cPPLMain);
            // Restores the list that the select and clear handlers store with SaveSchemasList, so
            // earlier loaded configurations are available before the user opens the menu.
            cModelGenerator.RestoreSchemasList();

            cImportOClacLEbutton = new ToolStripMenuItem("Import Collected Pole");

            // Toolbar item at index 3 must be a dropdown button for the new menu to appear; if it
            // is a different item, the menu is still built and wired but never shown. Indexing
            // needs the strip to hold at least four items.
            int defOrder = 3;
            if (pToolStrip.Items[defOrder] is ToolStripDropDownButton)
            {
                ToolStripDropDownButton importPopup = pToolStrip.Items[defOrder] as ToolStripDropDownButton;
                // Both inserts go to index 0, so the separator is added first and then pushed
                // down, leaving the new item at the top with the separator under it.
                importPopup.DropDownItems.Insert(0, new ToolStripSeparator());
                importPopup.DropDownItems.Insert(0, cImportOClacLEbutton);
            }

            cImportOClacLEbutton.DropDownOpening += new EventHandler(cImportOClacLEbutton_DropDownOpening);


            cSelectSchema = new ToolStripMenuItem("Select Configurations");
            cClearSchemas = new ToolStripMenuItem("Clear Configuration");
            cImportAnalysis = new ToolStripMenuItem("Import Analysis");
            cImportAnalysisBatch = new ToolStripMenuItem("Batch Import Analysis");
            cEditAnalysis = new ToolStripMenuItem("Edit Analysis");
            cEditAnalysisCurrent = new ToolStripMenuItem("Current Analysis");
            // Print Analysis sits inside the Edit Analysis submenu with the three edit choices,
            // not at the top level.
            cEditAnalysis.DropDownItems.Add(cEditAnalysisCurrent);
            cEditAnalysisOther = new ToolStripMenuItem("Other Existing Analysis");
            cEditAnalysis.DropDownItems.Add(cEditAnalysisOther);
            cEditAnalysisSchemaOnly = new ToolStripMenuItem("Configuration Only (No Analysis)");
            cEditAnalysis.DropDownItems.Add(cEditAnalysisSchemaOnly);
            cPrintAnalysis = new ToolStripMenuItem("Print Analysis");
            cEditAnalysis.DropDownItems.Add(cPrintAnalysis);
            cHelpButton = new ToolStripMenuItem("Help");

            cImportOClacLEbutton.DropDownItems.Add(cSelectSchema);
            cImportOClacLEbutton.DropDownItems.Add(cClearSchemas);
            cImportOClacLEbutton.DropDownItems.Add(new ToolStripSeparator());
            cImportOClacLEbutton.DropDownItems.Add(cImportAnalysis);
            // Batch import appears only when this registry flag is true; it defaults to false.
            if (PPLMain.PPLRegistry.GetValueBool("OCalcLE_Import", "ImportBatchToolEnabled", false)) //ImportBatchToolEnabled
            {
                cImportOClacLEbutton.DropDownItems.Add(cImportAnalysisBatch);
            }
            cImportOClacLEbutton.DropDownItems.Add(cEditAnalysis);
            cImportOClacLEbutton.DropDownItems.Add(new ToolStripSeparator());
            cImportOClacLEbutton.DropDownItems.Add(cHelpButton);

            cSelectSchema.Click += new EventHandler(cSelectSchema_Click);
            cClearSchemas.Click += new EventHandler(cClearSchemas_Click);
            cImportAnalysis.Click += new EventHandler(cImport_Click);
            cImportAnalysisBatch.Click += new EventHandler(cImportBatch_Click);
            cEditAnalysisCurrent.Click += new EventHandler(cEditAnalysisCurrent_Click);
            cEditAnalysisOther.Click += new EventHandler(cEditAnalysisOther_Click);
            cEditAnalysisSchemaOnly.Click += new EventHandler(cEditAnalysisSchemaOnly_Click);
            cPrintAnalysis.Click += new EventHandler(cPrintAnalysis_Click);
            cHelpButton.Click += new EventHandler(cHelpButton_Click);
        }

        #endregion

        /// <summary>
        /// Returns the file path of the chosen configuration: dictionary keys are shown as names
        /// and values are paths. Returns an empty string when none are loaded, when the list is
        /// empty, or when the popup yields no positive ID. A single entry is returned without
        /// showing a menu.
        /// </summary>
        private string SelectSchema()
        {
            if (cModelGenerator.SchemasLoaded)
            {
                Dictionary<string, string> availableSchemaNameList = cModelGenerator.GetSchemaNameList();

                if (availableSchemaNameList.Count == 0) 
                {
                    return string.Empty;
                }
                else if (availableSchemaNameList.Count == 1)
                {
                    // The loop only takes the single entry and returns on its first pass.
                    foreach (KeyValuePair<string, string> schemaItem in availableSchemaNameList)
                    {
                        return schemaItem.Value;
                    }
                }
                else
                {
                    // Menu IDs count up from 200 and each maps back to its path; with three
                    // configurations the IDs are 200, 201 and 202. Cancel uses 0, so only a result
                    // above zero is looked up.
                    PPLPopupMenu SchemaMenu = new PPLPopupMenu();
                    Int32 SchemaID = 200;
                    Dictionary<Int32, string> schemaDictionary = new Dictionary<int, string>();
                    foreach (KeyValuePair<string, string> schemaItem in availableSchemaNameList)
                    {
                        SchemaMenu.AppendString(SchemaID, schemaItem.Key);
                        schemaDictionary.Add(SchemaID, schemaItem.Value);
                        SchemaID++;
                    }
                    SchemaMenu.AppendSeparator();
                    SchemaMenu.AppendString(0, "&Cancel");

                    Int32 result = SchemaMenu.TrackPopupMenu(Cursor.Position, cPPLMain);
                    // Destroyed after the result is read, since the ID has already been returned.
                    SchemaMenu.DestroyMenu();

                    if (result > 0)
                    {
                        return schemaDictionary[result];
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Opens the editor with a configuration but no analysis; an empty choice returns without a
        /// message, while a path to a missing file is reported.
        /// </summary>
        void cEditAnalysisSchemaOnly_Click(object sender, EventArgs e)
        {
            string schemaPath = SelectSchema();
            if (schemaPath == string.Empty)
            {
                return;
            }

            if (!File.Exists(schemaPath))
            {
                PPLMessageBox.Show("File not found " + schemaPath);
                return;
            }

            // The using block disposes the form once the modal dialog closes.
            using (OCalcLE_Form oCalcLE_Form = new OCalcLE_Form(false))
            {
                cPPLMain.SetToolFormPosition(oCalcLE_Form);
                oCalcLE_Form.InitialSchemaPath = schemaPath;
                oCalcLE_Form.ShowDialog();
            }
        }

        /// <summary>
        /// The user picks an analysis, and its SchemaID decides which loaded configuration is
        /// opened with it, so no configuration menu is shown here.
        /// </summary>
        void cEditAnalysisOther_Click(object sender, EventArgs e)
        {
            string schemaPath = string.Empty;
            string analysisPath = string.Empty;

            using (OCalcLE_Control oCalcLE_Control = new OCalcLE_Control())
            {
                analysisPath = oCalcLE_Control.SelectAnalysis(true);
                if (analysisPath == string.Empty)
                {
                    return;
                }

                // cAnalysis is read after SelectAnalysis returns and before the control is
                // disposed at the end of the using block.
                schemaPath = cModelGenerator.GetSchemaPath(oCalcLE_Control.cAnalysis.SchemaID);
            }

            if (!File.Exists(schemaPath))
            {
                PPLMessageBox.Show("File not found " + schemaPath);
                return;
            }

            if (!File.Exists(analysisPath))
            {
                PPLMessageBox.Show("File not found " + analysisPath);
                return;
            }

            using (OCalcLE_Form oCalcLE_Form = new OCalcLE_Form(false))
            {
                cPPLMain.SetToolFormPosition(oCalcLE_Form);
                oCalcLE_Form.InitialSchemaPath = schemaPath;
                oCalcLE_Form.InitialAnalysisPath = analysisPath;
                oCalcLE_Form.ShowDialog();
            }
        }


        /// <summary>
        /// Reopens the pair from the last single import: the generator's last used schema path and
        /// the analysis path stored by cImport_Click. An empty path returns quietly; a missing file
        /// is reported.
        /// </summary>
        void cEditAnalysisCurrent_Click(object sender, EventArgs e)
        {
            string schemaPath = cModelGenerator.cLastUsedSchemaPath;
            string analysisPath = cLastImportedAnalysisPath;

            if (schemaPath == string.Empty)
            {
                return;
            }

            if (analysisPath == string.Empty)
            {
                return;
            }


            if (!File.Exists(schemaPath))
            {
                PPLMessageBox.Show("File not found " + schemaPath);
                return;
            }

            if (!File.Exists(analysisPath))
            {
                PPLMessageBox.Show("File not found " + analysisPath);
                return;
            }

            using (OCalcLE_Form oCalcLE_Form = new OCalcLE_Form(false))
            {
                cPPLMain.SetToolFormPosition(oCalcLE_Form);
                oCalcLE_Form.InitialSchemaPath = schemaPath;
                oCalcLE_Form.InitialAnalysisPath = analysisPath;
                oCalcLE_Form.ShowDialog();
            }
        }

        void cPrintAnalysis_Click(object sender, EventArgs e)
        {
            // Nothing is printed when no pole is open.
            if (cPPLMain.GetPole() == null)
            {
                return;
            }
            // The .txt suffix is added so the shell opens the file as text; Process.Start on a
            // file path launches the program associated with that extension.
            string filePath = Path.GetTempFileName() + ".txt";
            using (StreamWriter sw = new StreamWriter(filePath))
            {
                PrintAuxData(sw, cPPLMain.GetPole(), " ", false);
            }
            System.Diagnostics.Process.Start(filePath);

        }

        /// <summary>
        /// Writes one line for pElem and then recurses into its children, drawing a text tree. A
        /// last child gets "\-" and passes "  " down; other children get "|-" and pass "| ", so the
        /// vertical bars continue only under siblings that have more to follow. Called with " " and
        /// false, the pole prints " |-Pole", its middle children " | |-Name" and its final child "
        /// | \-Name".
        /// </summary>
        public void PrintAuxData(StreamWriter sw, PPLElement pElem, string indent, bool last)
        {
            StringBuilder line = new StringBuilder();
            line.Append(indent);
            if (last)
            {
                line.Append("\\-");
                indent += "  ";
            }
            else
            {
                line.Append("|-");
                indent += "| ";
            }
            line.Append(pElem.SynthDisplayedName(PPLElement.DISPLAY_NAME_MODE.SHOW_ALL));

            string oleAux = pElem.ReadWorkingDataStore("OLE_AUX");
            string oleMidspan = pElem.ReadWorkingDataStore("OLE_MIDSPAN");

            // The line is padded to column 50 when either key exists, even when both values are
            // empty; lines already 50 or longer get no padding.
            if (oleAux != null || oleMidspan != null)
            {
                while (line.Length < 50)
                {
                    line.Append(" ");
                }

                if (oleMidspan != null && oleMidspan.Length > 0)
                {
                    line.Append(" Midspan:");
                    line.Append(oleMidspan);
                }

                if (oleAux != null && oleAux.Length > 0)
                {
                    line.Append(" Note:");
                    line.Append(oleAux);
                }
            }
            sw.WriteLine(line.ToString());

            // Children are printed in list order; only the final index passes last = true.
            for (int i = 0; i < pElem.Children.Count; i++)
            {
                PrintAuxData(sw, pElem.Children[i], indent, i == pElem.Children.Count - 1);
            }
        }

        void cHelpButton_Click(object sender, EventArgs e)
        {
            PPLMessageBox.Show(
                "O-Calc LE Import\r\n" +
                "\r\n" +
                "This tool allows creation of an O-Calc Pole Model\r\n" +
                "from a matched configuration (.lccfg) and analysis\r\n" +
                "(.lcanx/.lcanb) file pair.\r\n" +
                "\r\n" +
                "First load one or more configurations then select\r\n" +
                "the analysis file to import.  The correct matching\r\n" +
                "configuration will selected if it is present in \r\n" +
                "set of configs you previously loaded.");
        }

        /// <summary>
        /// Recomputes the Enabled flags each time the dropdown opens, so they follow the current
        /// generator state. Select Configurations, Help and the batch item are not changed here.
        /// Current Analysis also needs a stored import path longer than one character that still
        /// exists on disk.
        /// </summary>
        void cImportOClacLEbutton_DropDownOpening(object sender, EventArgs e)
        {
            cImportAnalysis.Enabled = cModelGenerator.SchemasLoaded;
            cEditAnalysis.Enabled = cModelGenerator.SchemasLoaded;

            cClearSchemas.Enabled = cModelGenerator.SchemasLoaded;

            cEditAnalysisCurrent.Enabled = cModelGenerator.SchemasLoaded && cLastImportedAnalysisPath.Length > 1 && File.Exists(cLastImportedAnalysisPath);
            cEditAnalysisOther.Enabled = cModelGenerator.SchemasLoaded;
            cEditAnalysisSchemaOnly.Enabled = cModelGenerator.SchemasLoaded;
        }

        /// <summary>
        /// Several files can be chosen. Each file's load error is shown on its own and the loop
        /// carries on, and the list is saved after the loop even if some loads failed. The outer
        /// catch covers dialog and registry errors.
        /// </summary>
        void cSelectSchema_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog openFileDialog = new OpenFileDialog())
                {
                    openFileDialog.Filter = "Configuration (.lccfg)|*.lccfg";
                    openFileDialog.Title = "Load Configuration";
                    openFileDialog.Multiselect = true;
                    // The last folder used is remembered in the registry; the temp folder is the
                    // default.
                    openFileDialog.InitialDirectory = PPLMain.PPLRegistry.GetValueString("OCalcLEconfigPath", "Last", Path.GetTempPath());

                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // FileName is the first selected file, so its folder is stored for next
                        // time.
                        PPLMain.PPLRegistry.SetValue("OCalcLEconfigPath", "Last", Path.GetDirectoryName(openFileDialog.FileName));
                        foreach (string filePath in openFileDialog.FileNames)
                        {
                            try
                            {
                                cModelGenerator.LoadSchema(filePath);
                            }
                            catch (Exception ex)
                            {
                                PPLMessageBox.Show(ex.Message, "Configuration Load Error");
                            }
                        }
                        cModelGenerator.SaveSchemasList();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        void cClearSchemas_Click(object sender, EventArgs e)
        {
            // Saving right after clearing makes the next AddToMenu restore an empty list.
            cModelGenerator.ClearSchemas();
            cModelGenerator.SaveSchemasList();
        }

        /// <summary>
        /// Set only by the single import; it stays empty until then, and batch import leaves it
        /// unchanged.
        /// </summary>
        private string cLastImportedAnalysisPath = string.Empty;
        void cImport_Click(object sender, EventArgs e)
        {
            // The current pole is closed before the file dialog opens, so cancelling the dialog
            // still leaves no pole open.
            if (cPPLMain.TestAndPromptSave())
            {
                cPPLMain.DoClosePole();
                try
                {
                    using (OpenFileDialog openFileDialog = new OpenFileDialog())
                    {

                        openFileDialog.Filter = "LoadCalc Analysis (XML)|*.lcanx|LoadCalc Analysis (Base64)|*.lcanb|XPONI containing analysis|*.xponi";
                        openFileDialog.Title = "LoadCalc Analysis";
                        openFileDialog.InitialDirectory = PPLMain.PPLRegistry.GetValueString("OCalcLEanalysisPath", "Last", Path.GetTempPath());

                        if (openFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            cLastImportedAnalysisPath = openFileDialog.FileName;
                            PPLMain.PPLRegistry.SetValue("OCalcLEanalysisPath", "Last", Path.GetDirectoryName(openFileDialog.FileName));
                            cModelGenerator.BuildPoleModel(openFileDialog.FileName);
                            // Tells the host a new pole exists once the generator has built it.
                            cPPLMain.PoleCreatedOrVersioned(false,true);
                        }
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }                
            }
        }

        void cImportBatch_Click(object sender, EventArgs e)
        {
            // As with the single import, the user is prompted to save first; if that returns
            // false the batch is abandoned and the open pole is left untouched.
            if (!cPPLMain.TestAndPromptSave())
            {
                return;
            }
            cPPLMain.DoClosePole();
            try
            {
                // Cancelling either folder dialog ends the batch without a message.
                PPLFolderSelectDialog folderSelectDialog = new PPLFolderSelectDialog();

                folderSelectDialog.Title = "Select Source Folder";

                if (folderSelectDialog.ShowDialog() == DialogResult.OK)
                {
                    PPLFolderSelectDialog outputFolderSelectDialog = new PPLFolderSelectDialog();

                    outputFolderSelectDialog.Title = "Select Output Folder";

                    if (outputFolderSelectDialog.ShowDialog() == DialogResult.OK)
                    {
                        string outputPath = outputFolderSelectDialog.SelectedPath;
                        // Output files are built by string concatenation, so the folder path must
                        // end with a separator.
                        if (!outputPath.EndsWith("\\"))
                        {
                            outputPath += "\\";
                        }

                        // Only .lcanx files directly in the source folder are taken; .lcanb,
                        // .xponi and subfolders are not searched.
                        string[] filePaths = Directory.GetFiles(folderSelectDialog.SelectedPath, "*.lcanx");

                        using (PPLWorkingDialog WD = new PPLWorkingDialog(true, cPPLMain))
                        {                                    
                            // Maximum is one more than the file count and the value rises before
                            // each file, so with 4 files the text reads "1 / 5" up to "4 / 5" from
                            // an initial value of zero. Math.Min keeps Value within Maximum.
                            WD.progressBar1.Maximum = filePaths.Length + 1;
                            WD.Show();

                            foreach(string inputPath in filePaths)
                            {
                                WD.progressBar1.Value = Math.Min(WD.progressBar1.Value + 1, WD.progressBar1.Maximum);
                                WD.progressBar1.Update();
                                WD.textBox1.Text = WD.progressBar1.Value.ToString() + " / " + WD.progressBar1.Maximum.ToString();
                                WD.textBox1.Update();

                                // Cancel is checked before each build; files already written stay
                                // in the output folder.
                                if (WD.Cancel())
                                {
                                    break;
                                }

                                // Each file is built into a freshly closed pole, so each output
                                // holds only that model. The output keeps the input's base name
                                // with .pplx, and an existing file of that name is overwritten. An
                                // exception here ends the rest of the batch and is shown by the
                                // outer catch.
                                cPPLMain.DoClosePole();
                                cModelGenerator.BuildPoleModel(inputPath);
                                string outputFilePath = outputPath + Path.GetFileNameWithoutExtension(inputPath) + ".pplx";

                                using (StreamWriter sw = new StreamWriter(outputFilePath))
                                {
                                    cPPLMain.SavePoleToStream(sw.BaseStream);
                                }

                                // Closing after each save leaves no pole open when the loop ends.
                                cPPLMain.DoClosePole();

                            }
                        }


                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
