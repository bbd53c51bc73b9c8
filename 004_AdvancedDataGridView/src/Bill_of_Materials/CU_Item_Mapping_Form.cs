/*
 * Maps catalog items to the columns of a CU items spreadsheet and writes a bill of materials from
 * those mappings. The header row of the spreadsheet's first sheet sets the column list. The chosen
 * catalog's tree is copied into the tree grid, with each row filled from its element's working
 * data store under those header names. Grid edits go back to the store only on Save, which then
 * saves the catalog. CreateBOM reads the same store for the loaded pole's elements and fills a
 * copy of an Excel template at its %BOM% marker.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using AdvancedDataGridView;
using PPL_Lib;
using PPLRegistry = PPL_Lib.PPLMain.PPLRegistry;
using SpreadsheetLight;

namespace Bill_of_Materials
{
    public partial class CU_Item_Mapping_Form : Form
    {
        /// <summary>
        /// Gives access to the catalogs, the loaded pole and its paths.
        /// </summary>
        private PPLMain cPPLMain;
        /// <summary>
        /// Stays null until a catalog is restored or picked; BuildTreeGrid and Save do nothing
        /// without it.
        /// </summary>
        private PPLCatalogManager.CatalogDefinition cSelectedCatalog;
        /// <summary>
        /// Holds the header names from row 1 of the CU items sheet, which also serve as grid column
        /// names and as working data store keys. It is null when no list is loaded.
        /// </summary>
        private List<string> cColumns;
        /// <summary>
        /// Restores the last spreadsheet and catalog from the registry. The grid is built only when
        /// pLoad is true; with false, the columns and catalog are still set, which is all CreateBOM
        /// needs. A missing file, a failed load or an unknown catalog name leaves the form empty.
        /// </summary>
        public CU_Item_Mapping_Form(PPLMain pPPLMain, bool pLoad)
        {
            cPPLMain = pPPLMain;
            InitializeComponent();

            // init columns, excel sheet and selected catalog
            string excel = PPLRegistry.GetValueString(this.Name, "XLSXfile", string.Empty);
            if(excel != string.Empty && File.Exists(excel))
            {
                LoadCUitemsList(excel);
                if (cColumns != null)
                {
                    string catalog = PPLRegistry.GetValueString(this.Name, "Catalog", string.Empty);
                    if (catalog != string.Empty)
                    {
                        foreach (PPLCatalogManager.CatalogDefinition cat in cPPLMain.cCatalogManager.cCatalogs)
                        {
                            if (catalog == cat.cName)
                            {
                                cSelectedCatalog = cat;
                                if (pLoad == false)
                                {
                                    break;
                                }
                                BuildTreeGrid();
                                return;
                            }
                        }
                    }
                }
            }
        }

        private void selectCatalogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PPLPopupMenu popup = new PPLPopupMenu();
            // Catalog ids start at 100 and Cancel is 0, so the returned id minus 100 is the list
            // index: the third catalog returns 102 and picks index 2.
            int ndx = 100;

            foreach (PPLCatalogManager.CatalogDefinition cat in cPPLMain.cCatalogManager.cCatalogs)
            {
                popup.AppendString(ndx, cat.cName);
                ndx++;
            }
            popup.AppendSeparator();
            popup.AppendString(0, "&Cancel");
            Point location = Cursor.Position;
            int pResult = popup.TrackPopupMenu(location, cPPLMain);
            popup.DestroyMenu();

            if (pResult == 0)
            {
                return;
            }
            cSelectedCatalog = cPPLMain.cCatalogManager.cCatalogs[pResult - 100];

            // The name is stored, not the index, so the constructor finds the catalog again by
            // matching names.
            PPLRegistry.SetValue(this.Name, "Catalog", cSelectedCatalog.cName);

            BuildTreeGrid();
        }

        private void selectCUItemsListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog xlsx = new OpenFileDialog();
            xlsx.Filter = "CU-Items (.xlsx)|*.xlsx";
            xlsx.Title = "Select CU-Items List";
            xlsx.InitialDirectory = PPLRegistry.GetValueString(this.Name, "XLSXpath", System.Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            xlsx.CheckFileExists = false;

            if (xlsx.ShowDialog() == DialogResult.OK)
            {
                string filename = xlsx.FileName;
                // Both keys are written before loading, so the constructor tries this file next
                // time even if the load fails.
                PPLRegistry.SetValue(this.Name, "XLSXfile", filename);
                PPLRegistry.SetValue(this.Name, "XLSXpath", Path.GetDirectoryName(filename));

                LoadCUitemsList(filename);

                BuildTreeGrid();
            }
        }

        private void LoadCUitemsList(string pExcelFilePath)
        {
            Cursor.Current = Cursors.WaitCursor;
            // The list is cleared first, so when opening the file fails it stays null, which
            // BuildTreeGrid and CreateBOM treat as not configured.
            cColumns = null;
            try
            {
                using (SLDocument sl = new SLDocument(pExcelFilePath))
                {
                    List<string> sheets = sl.GetSheetNames();

                    // Only the first sheet is read.
                    sl.SelectWorksheet(sheets[0]);

                    cColumns = new List<string>();

                    // Holds the last used column index. Headers are read from
                    // column 1 up to it, blanks included: an end column of 3 gives three entries.
                    int lastColumn = sl.GetWorksheetStatistics().EndColumnIndex;

                    // The headers are read from row 1.
                    int ndx = 1;

                    for (int colno = 1; colno <= lastColumn; colno++)
                    {
                        string value = sl.GetCellValueAsString(ndx, colno);
                        cColumns.Add(value);
                    }
                    sl.CloseWithoutSaving();
                }
            }
            catch (Exception ex)
            {
                // The error is shown and the method returns, and callers then check cColumns
                // themselves.
                Cursor.Current = Cursors.Default;
                PPLMessageBox.Show("Error accessing Excel:" + ex.Message);
                return;
            }
           
            Cursor.Current = Cursors.Default;
        }

        private void BuildTreeGrid()
        {
            // Both a catalog and a column list are needed; otherwise the grid keeps what it
            // already showed.
            if (cSelectedCatalog != null && cColumns != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                dataGridView1.Nodes.Clear();
                dataGridView1.Columns.Clear();

                // Column 0 is the tree column. The rest are named after the headers, and FillNode
                // and Save look cells up by those names.
                DataGridViewTextBoxColumn textColumn = new TreeGridColumn();
                textColumn.HeaderText = "Catalog";
                textColumn.Name = "Catalog";
                dataGridView1.Columns.Add(textColumn);
                foreach (string s in cColumns)
                {
                    textColumn = new DataGridViewTextBoxColumn();
                    textColumn.HeaderText = s;
                    textColumn.Name = s;
                    dataGridView1.Columns.Add(textColumn);
                }
                // Uses the catalog tree's own image list, so the ImageIndex that FillNode copies
                // points at the same picture.
                dataGridView1.ImageList = ((System.Windows.Forms.TreeView)cSelectedCatalog.cCatalog.pplTreeBase1).ImageList;

                foreach (System.Windows.Forms.TreeNode tn in ((System.Windows.Forms.TreeView)cSelectedCatalog.cCatalog.pplTreeBase1).Nodes)
                {
                    TreeGridNode node = new TreeGridNode();
                    // The node is added before FillNode because a new row has no cells until the
                    // grid adds it. FillNode then sets IsExpanded, which expands the still empty
                    // node. Each child that BuildChildNodes adds is then shown at once below its
                    // earlier siblings' rows, so the whole tree appears in order and fully
                    // expanded.
                    dataGridView1.Nodes.Add(node);

                    FillNode(tn, node);

                    BuildChildNodes(tn, node);
                }
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Copies the catalog tree depth first. Each child joins its parent's Nodes before it is
        /// filled, for the same reason as the roots.
        /// </summary>
        private void BuildChildNodes(System.Windows.Forms.TreeNode pTreeNode, TreeGridNode pTreeGridNode)
        {
            foreach (System.Windows.Forms.TreeNode tn in pTreeNode.Nodes)
            {
                TreeGridNode node = new TreeGridNode();
                pTreeGridNode.Nodes.Add(node);

                FillNode(tn, node);

                BuildChildNodes(tn, node);
            }
        }

        private void FillNode(System.Windows.Forms.TreeNode pTreeNode, TreeGridNode pTreeGridNode)
        {
            pTreeGridNode.ImageIndex = pTreeNode.ImageIndex;
            pTreeGridNode.Tag = pTreeNode.Tag;
            pTreeGridNode.IsExpanded = true;
            // The display name goes in the tree column.
            pTreeGridNode.Cells[0].Value = (pTreeNode.Tag as PPLElement).DisplayedName(PPLElement.DISPLAY_NAME_MODE.UOM);

            if (pTreeGridNode.Tag is PPLElement)
			{
                PPLElement e = pTreeGridNode.Tag as PPLElement;
                // Each header column gets the element's stored value under that header, and a null
                // value leaves the cell empty.
                foreach (string s in cColumns)
                {
                    string value = e.ReadWorkingDataStore(s);
                    if (value != null)
                    {
                        pTreeGridNode.Cells[s].Value = value;
                    }
                }
			}
        }

        /// <summary>
        /// Ctrl+V with exactly one selected row: the clipboard text, less the line end a copied row ends
        /// with, is split on tabs only, and
        /// field i-1 goes to column i. "a\tb" fills columns 1 and 2. Column 0 is never overwritten,
        /// extra fields are dropped, and missing ones leave cells unchanged. KeyPreview lets the
        /// form see the key first.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.V && e.Modifiers == Keys.Control && Clipboard.ContainsText())
            {
                string s = Clipboard.GetText();
                string[] fields = s.TrimEnd('\r', '\n').Split('\t');
                if (dataGridView1.SelectedRows.Count == 1)
                {
                    DataGridViewRow row = dataGridView1.SelectedRows[0];
                    for (int i = 1; i < dataGridView1.Columns.Count; i++)
                    {
                        int j = i - 1;
                        if (j < fields.Length)
                        {
                            row.Cells[i].Value = fields[j];
                        }
                    }
                }
            }
            // Base handling runs for every key, including a handled paste.
            base.OnKeyDown(e);
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (cSelectedCatalog == null)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            // Walks the node collections rather than the grid rows, so every node is written
            // whether or not it is shown. The catalog is saved once after all nodes.
            foreach (TreeGridNode node in dataGridView1.Nodes)
            {
                Save(node);
            }
            cSelectedCatalog.SaveCatalog(true);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// This sets the Working Data Store values change by user usually cut and paste in the tree grid. 
        /// Where values are changed they get written into working data store.
        /// </summary>
        /// <param name="pNode"></param>
        private void Save(TreeGridNode pNode)
        {
            if (pNode.Tag is PPLElement)
			{
                PPLElement e = pNode.Tag as PPLElement;
                // Column 0 holds the display name and is skipped; column i's name is the store
                // key. Null or empty cells are not written, so clearing a cell leaves the stored
                // value as it was.
                for (int i = 1; i < pNode.Cells.Count; i++)
                {
                    string s = dataGridView1.Columns[i].Name;
                    Object cellValue = pNode.Cells[i].Value;
                    if (cellValue != null && cellValue.ToString() != string.Empty)
                    {
                        e.WriteWorkingDataStore(s, cellValue.ToString());
                    }
                }
			}
            foreach (TreeGridNode node in pNode.Nodes)
            {
                Save(node);
            }
        }

        private void selectDeliveryTemplateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog xlsx = new OpenFileDialog();
            xlsx.Filter = "BOM Template (.xlsx)|*.xlsx";
            xlsx.Title = "Select BOM Template";
            xlsx.InitialDirectory = PPLRegistry.GetValueString(this.Name, "BOM_TemplatePath", System.Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            xlsx.CheckFileExists = false;

            if (xlsx.ShowDialog() == DialogResult.OK)
            {
                string filename = xlsx.FileName;
                // The full file name is stored under this key, and CreateBOM opens it as the
                // template.
                PPLRegistry.SetValue(this.Name, "BOM_TemplatePath", filename);
                PPLMessageBox.Show("BOM Template set to "+filename, "BOM Template");
            }
        }

        public void CreateBOM()
        {
            try
            {
                // Checks run in order: a loaded pole, then a column list, then a template file.
                // The default for the template key is a folder, so an unset key fails File.Exists.
                if (cPPLMain.CurrentPoleLoadInfo == null)
                {
                    PPLMessageBox.Show("Pole is not loaded or not calculated.");
                    return;
                }

                PPLElementCollection lElementList = ((PPLElement)cPPLMain.GetPole()).GetElementList();

                if (cColumns == null)
                {
                    PPLMessageBox.Show("BOM Tool not configured.");
                    return;
                }

                string bomTemplate = PPLRegistry.GetValueString(this.Name, "BOM_TemplatePath", System.Environment.GetFolderPath(Environment.SpecialFolder.Personal));

                if (!File.Exists(bomTemplate))
                {
                    PPLMessageBox.Show("BOM Template Path not set or file not found.");
                    return;
                }

                string OutputFileName = "Bill_of_Materials";
                // The report name is the loaded pole's file name; if GetFileName throws, the full
                // path is kept.
                string pOutputFileName = cPPLMain.ReportingLoadedPolePath;
                try
                {
                    pOutputFileName = Path.GetFileName(pOutputFileName);
                }
                catch { ; }

                ReportItems o_ReportItems = new ReportItems(cPPLMain.CurrentPoleLoadInfo, cPPLMain, pOutputFileName);
                PPL_ExcelHelper.ExcelHelper lExcelHelper = new PPL_ExcelHelper.ExcelHelper(cPPLMain);

                SLDocument ss = null;

                if (File.Exists(bomTemplate))
                {
                    ss = new SLDocument(bomTemplate);
                }
                else
                {
                    throw new Exception("File not found " + bomTemplate);
                }

                List<string> sheets = ss.GetSheetNames();

                // reporting tokens in the template (set excel)
                foreach (string sheet in sheets)
                {
                    ss.SelectWorksheet(sheet);
                    // Each sheet gets its reporting tokens filled before the BOM table is placed.
                    lExcelHelper.BuildWorksheet(ss, cPPLMain.GetPole(), o_ReportItems.BuildReportingTokens());
                }

                ss.SelectWorksheet(sheets[0]);
                int colCount = ss.GetWorksheetStatistics().EndColumnIndex;
                int rowCount = ss.GetWorksheetStatistics().EndRowIndex;

                bool fBOMfound = false;

                // Scans the first sheet column by column, top to bottom within each column, and
                // uses only the first %BOM% cell found. Without a marker the file is saved with no
                // table.
                for (int colno = 0; colno <= colCount; colno++)
                {
                    for (int rowno = 0; rowno <= rowCount; rowno++)
                    {
                        if (ss.GetCellValueAsString(rowno, colno) == "%BOM%")
                        {
                            fBOMfound = true;
                            for (int i = 0; i < cColumns.Count; i++)
                            {
                                // The marker cell gets the first header and the rest go to its
                                // right: a marker at row 5, column 2 with three headers fills
                                // columns 2, 3 and 4 of row 5.
                                ss.SetCellValue(rowno, colno + i, cColumns[i]);
                            }
                            // Elements start on the next row. An element with no non-empty value
                            // for any header gets no row, so rows stay packed. Within a row,
                            // headers with no value leave their cells blank.
                            int irow = rowno + 1;

                            foreach (PPLElement e in lElementList)
                            {
                                // get the column values
                                Dictionary<string, string> values = new Dictionary<string, string>();
                                foreach (string s in cColumns)
                                {
                                    String value = e.ReadWorkingDataStore(s);
                                    if (value != null && value != string.Empty)
                                    {
                                        values.Add(s, value);
                                    }
                                }
                                if (values.Count > 0)
                                {
                                    for (int i = 0; i < cColumns.Count; i++)
                                    {
                                        string s = cColumns[i];
                                        string value;
                                        if (values.TryGetValue(s, out value))
                                        {
                                            ss.SetCellValue(irow, colno + i, value);
                                        }
                                    }
                                    irow++;
                                }
                            }

                            break;
                        }
                    }
                    if (fBOMfound)
                    {
                        break;
                    }
                }

                string pOutPath = cPPLMain.LoadedPolePath;
                string pOutFile = string.Empty;
                // A pole path ending in .pplx, in any case, gets its report beside it: pole.pplx
                // becomes pole_Bill_of_Materials.XLSX. Other paths write to the temp folder.
                if (pOutPath.ToUpper().EndsWith(".PPLX"))
                {
                    pOutFile = pOutPath.Substring(0, pOutPath.Length - 5) + "_" + OutputFileName + ".XLSX";
                }
                else
                {
                    pOutFile = Path.GetTempPath() + OutputFileName + ".XLSX";
                }

                try
                {
                    // An old report is deleted first, and a failure there is ignored.
                    File.Delete(pOutFile);
                }
                catch { ;}
                ss.SaveAs(pOutFile);

                // Helper errors are shown, but the file has already been saved and is still
                // opened.
                if (lExcelHelper.cErrorMessage != string.Empty)
                {
                    PPLMessageBox.Show("Error creating BOM report:" + lExcelHelper.cErrorMessage);
                }

                // Opens the saved workbook with the program the shell links to .XLSX.
                System.Diagnostics.Process.Start(pOutFile);
            }
            catch (Exception ex)
            {
                // Any failure above, including the thrown missing-template exception, ends here as
                // a message.
                PPLMessageBox.Show("Error creating BOM report:" + ex.Message);
            }
        }
    }
}
