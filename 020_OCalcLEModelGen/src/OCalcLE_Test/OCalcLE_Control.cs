/*
 * Keeps the current configuration and analysis in two public fields. The File menu wraps the
 * public load and save methods in file dialogs and shows their exceptions in a message box.
 * RunAnalysis writes its failure into the results box instead. LoadAnalysis points the property
 * grid at the new analysis and clears old results, while LoadSchema leaves the grid alone. An
 * analysis runs only if the configuration holds a load case keyed by the analysis's
 * EnvironmentKey.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace OCalcLE_Test
{
    /// <summary>
    /// The LE collection editor: holds a configuration (cSchema) and a collected pole (cAnalysis), opens and
    /// saves them through its File menu, edits the collected values in a property grid and runs the LoadCalc
    /// analysis of the pole under its load case.
    /// </summary>
    public class OCalcLE_Control : UserControl
    {
        public LoadCalc.Schema cSchema = new LoadCalc.Schema();
        public LoadCalc.Analysis cAnalysis = new LoadCalc.Analysis();
        private readonly PropertyGrid cGrid = new PropertyGrid { Dock = DockStyle.Fill };
        private readonly TextBox cResults = new TextBox { Dock = DockStyle.Bottom, Height = 160, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };

        public OCalcLE_Control()
        {
            MenuStrip lMenu = new MenuStrip();
            ToolStripMenuItem lFile = new ToolStripMenuItem("&File");
            lFile.DropDownItems.Add("Open &Configuration...", null, delegate { SelectSchema(); });
            lFile.DropDownItems.Add("&Open Analysis...", null, delegate { SelectAnalysis(true); });
            lFile.DropDownItems.Add("&Save Analysis As...", null, delegate { SaveAnalysisAs(); });
            lMenu.Items.Add(lFile);
            lMenu.Items.Add("&Analyze", null, delegate { RunAnalysis(); });
            // The fill grid is added first and the menu last, so the menu docks at the top, the
            // results box at the bottom, and the grid takes the space left between them.
            Controls.Add(cGrid);
            Controls.Add(cResults);
            Controls.Add(lMenu);
            cGrid.SelectedObject = cAnalysis;
        }

        public void LoadSchema(string pPath)
        {
            // The new schema is assigned only after Restore finishes, so a failed read leaves the
            // previous cSchema in place.
            LoadCalc.Schema lSchema = new LoadCalc.Schema();
            using (XmlReader lReader = XmlReader.Create(pPath))
                lSchema.Restore(new LoadCalc.SerializationReaderXml(lReader));
            cSchema = lSchema;
            // An analysis not yet tied to a configuration (empty SchemaID) takes the loaded
            // configuration's ID; one already tied keeps its own.
            if (cAnalysis.SchemaID == Guid.Empty) cAnalysis.SchemaID = cSchema.SchemaID;
        }

        /// <summary>Reads an analysis saved as XML (.lcanx) or as Base64 text (.lcanb).</summary>
        public void LoadAnalysis(string pPath)
        {
            LoadCalc.Analysis lAnalysis = new LoadCalc.Analysis();
            // The test ignores case and matches anywhere in the extension, e.g. "pole.LCANB" is
            // read as Base64; any other file, .lcanx included, is parsed as XML.
            if (Path.GetExtension(pPath).ToUpper().Contains("LCANB"))
                lAnalysis.Restore(new LoadCalc.SerializationReaderBase64String(File.ReadAllText(pPath)));
            else
                using (XmlReader lReader = XmlReader.Create(pPath))
                    lAnalysis.Restore(new LoadCalc.SerializationReaderXml(lReader));
            cAnalysis = lAnalysis;
            cGrid.SelectedObject = cAnalysis;
            cResults.Clear();
        }

        public void SaveAnalysis(string pPath)
        {
            // Always writes the indented XML form, whatever extension the path has.
            using (XmlWriter lWriter = XmlWriter.Create(pPath, new XmlWriterSettings { Indent = true }))
                cAnalysis.Save(new LoadCalc.SerializationWriterXml(lWriter));
        }

        /// <summary>Lets the user choose an analysis file; loads it when pLoad. Returns its path, or "" when cancelled.</summary>
        public string SelectAnalysis(bool pLoad)
        {
            using (OpenFileDialog lDialog = new OpenFileDialog { Filter = "LoadCalc Analysis (XML)|*.lcanx|LoadCalc Analysis (Base64)|*.lcanb", Title = "LoadCalc Analysis" })
            {
                // Cancel returns an empty string. With pLoad false the chosen path is returned
                // without reading the file.
                if (lDialog.ShowDialog() != DialogResult.OK) return string.Empty;
                if (pLoad)
                {
                    // A failed load shows the message and returns "", the same value as a cancel,
                    // and cAnalysis stays unchanged.
                    try { LoadAnalysis(lDialog.FileName); }
                    catch (Exception ex) { MessageBox.Show(ex.Message); return string.Empty; }
                }
                return lDialog.FileName;
            }
        }

        private void SelectSchema()
        {
            using (OpenFileDialog lDialog = new OpenFileDialog { Filter = "LoadCalc Configuration|*.lccfg", Title = "LoadCalc Configuration" })
            {
                if (lDialog.ShowDialog() != DialogResult.OK) return;
                try { LoadSchema(lDialog.FileName); }
                catch (Exception ex) { MessageBox.Show(ex.Message); }
            }
        }

        private void SaveAnalysisAs()
        {
            using (SaveFileDialog lDialog = new SaveFileDialog { Filter = "LoadCalc Analysis (XML)|*.lcanx", Title = "LoadCalc Analysis" })
            {
                if (lDialog.ShowDialog() != DialogResult.OK) return;
                try { SaveAnalysis(lDialog.FileName); }
                catch (Exception ex) { MessageBox.Show(ex.Message); }
            }
        }

        /// <summary>Analyses the pole under its load case and lists the details below the grid.</summary>
        public void RunAnalysis()
        {
            try
            {
                LoadCalc.LoadCase lLoadCase;
                // A missing load case becomes an exception, so its message lands in the results
                // box like any calculation error.
                if (!cSchema.LoadCases.TryGet(cAnalysis.EnvironmentKey, out lLoadCase))
                    throw new Exception("Unable to find LoadCase " + cAnalysis.EnvironmentKey);
                LoadCalcEngine.LoadCalcEngine.Calculator lCalculator = new LoadCalcEngine.LoadCalcEngine.Calculator(cAnalysis, lLoadCase);
                lCalculator.Calculate(cSchema, LoadCalcEngine.LoadCalcEngine.Calculator.CALCULATION_MODE.NORMAL, true);
                // The calculator's detail lines replace the earlier results, and the grid is
                // refreshed so it redraws cAnalysis after the run.
                cResults.Lines = lCalculator.cDetails.ToArray();
                cGrid.Refresh();
            }
            catch (Exception ex)
            {
                cResults.Text = ex.Message;
            }
        }
    }
}
