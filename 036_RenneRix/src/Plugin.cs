/*
 * Adds SQL import and export commands to the host's File menu and moves a pole analysis between
 * the host's in-memory element tree and SQL Server tables. ConnectToSqlDatabase opens the
 * connection through a dialog only when none is held, then creates missing tables and fills two
 * shared maps: cSchema (table to column names) and cCoreCache (common rows by Guid). Each schema
 * object gets an _Instance table with one row per element per analysis and a _Common table keyed
 * by the element's DeterministicGuid, while the groundline maps to a single analysis table. Export
 * deletes the analysis's earlier rows, writes the analysis row, then instance rows for the whole
 * tree, then common rows. Import reads the analysis row, uses its element mask to choose which
 * _Instance tables to query, merges each instance row with its common row, and links elements to
 * parents through AttachedTo.
 */
using System;
using System.Collections.Generic;
using System.Collections ;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PPL_Lib;
using System.Data.SqlClient;
using System.Data;
using System.Reflection;
using SqlImportExport;
using Model = PPL_Lib.PPLGridModel;

namespace RenneRix
{
    public class Plugin : PPLPluginInterface
    {
        /// <summary>
        /// Null means not connected: ConnectToSqlDatabase does all its work only while this is
        /// null, so the Configure and Schema handlers set it to null to force a new connect dialog
        /// and a rebuild of cSchema and cCoreCache.
        /// </summary>
        private SqlConnection cSqlConnection   ;
        private PPLMain                cPPLMain;
        private ToolStripMenuItem   cSQLButton   = null;
        private ToolStripMenuItem   cExportButton = null ;
        private ToolStripMenuItem   cImportButton = null ;
        private ToolStripMenuItem   cToolsButton   = null;
        private ToolStripMenuItem   cConfigureButton = null;
        private ToolStripMenuItem   cSchemaButton    = null;
        /// <summary>
        /// Built inside ConnectToSqlDatabase, so LoadFromSQL and SaveToSQL both connect before they
        /// use it.
        /// </summary>
        private ElementMask        cElementMask;
        /// <summary>
        /// Set by SaveAnalysis from the groundline's Guid and read by SaveElementInstance for every
        /// AnalysisId value written in the same export.
        /// </summary>
        private Guid                cAnalysisId;

        /// <summary>
        /// Table name to column names as reported by the server. The save methods write an
        /// attribute only when its legal column name is in the set for that table, and SaveAnalysis
        /// deletes from every table whose set holds AnalysisId.
        /// </summary>
        Dictionary<string, HashSet<string>> cSchema = new Dictionary<string, HashSet<string>>();

        /// <summary>
        /// Common-table row keyed by its Guid column. ConnectToSqlDatabase fills it from every
        /// _Common table, and LoadFromSQL adds rows it fetches on a miss, so a CoreId shared by
        /// many instances is read only once.
        /// </summary>
        public Dictionary<Guid, DataRow> cCoreCache = new Dictionary<Guid, DataRow>();


        /// <summary>
        /// Checked after sanitizing, with the default case-sensitive comparer: "Group" becomes
        /// "COL_Group", but "group" is left as it is.
        /// </summary>
        public HashSet<string> cReservedWords = new HashSet<string>()
        {
            "Group"
            , "Order"
            , "Sort"
        };

        #region PPLPluginInterface Implementaion

        public PLUGIN_TYPE Type
        {
            get { return PLUGIN_TYPE.COMMAND; }
        }

        public string Name
        {
            get { return "SQL Import Export V2"; }
        }

        public string Description
        {
            get { return Name; }
        }

        /// <summary>
        /// Throws on every call, because this plugin offers its commands through AddToMenu and has
        /// no form of its own.
        /// </summary>
        public void AddForm(PPLMain pPPLMain)
        {
            throw new NotImplementedException(Name + " is not a docked plugin.");
        }

        /// <summary>
        /// Builds SQL &gt; (SQL Import, SQL Export, separator, Tools &gt; (SQL Configure, SQL
        /// Schema)) and places it in the first tool strip item only when that item is a drop-down
        /// button. If that item is not a drop-down button, the menu is built and the handlers are
        /// wired, but the menu is never shown.
        /// </summary>
        public void AddToMenu(PPLMain pPPLMain, ToolStrip pToolStrip)
        {
            cPPLMain = pPPLMain;

            //
            // Main SQL menu item...
            //
            cSQLButton = new ToolStripMenuItem("SQL");
            cImportButton = new ToolStripMenuItem("SQL Import");
            cExportButton = new ToolStripMenuItem("SQL Export");

            cToolsButton = new ToolStripMenuItem("Tools");

            cConfigureButton = new ToolStripMenuItem("SQL Configure");
            cSchemaButton = new ToolStripMenuItem("SQL Schema");

            cSQLButton.DropDownItems.Add(cImportButton);
            cSQLButton.DropDownItems.Add(cExportButton);

            cSQLButton.DropDownItems.Add(new ToolStripSeparator());
            cSQLButton.DropDownItems.Add(cToolsButton);

            cToolsButton.DropDownItems.Add(cConfigureButton);
            cToolsButton.DropDownItems.Add(cSchemaButton);

            int lintMenuIndex = 0;
            if (pToolStrip.Items[lintMenuIndex] is ToolStripDropDownButton)
            {
                ToolStripDropDownButton lcmiFile = pToolStrip.Items[lintMenuIndex] as ToolStripDropDownButton;

                // Each insert goes before the current last item. With [New, Open, Exit], SQL goes
                // to index 2, giving [New, Open, SQL, Exit], and the separator then goes to index
                // 3, giving [New, Open, SQL, separator, Exit].
                lcmiFile.DropDownItems.Insert(lcmiFile.DropDownItems.Count - 1, cSQLButton);
                lcmiFile.DropDownItems.Insert(lcmiFile.DropDownItems.Count - 1, new ToolStripSeparator());
                // Enable states are worked out again each time the File menu opens, so they follow
                // the current pole.
                lcmiFile.DropDownOpened += new EventHandler(tsb_DropDownOpened);
            }

            cExportButton.Click += export_Click;
            cImportButton.Click += import_Click;

            cConfigureButton.Click += cConfigureButton_Click;
            cSchemaButton.Click += cSchemaButton_Click;

        }

        /// <summary>
        /// Passing true makes ConnectToSqlDatabase write the CREATE TABLE text for every table to
        /// sql.txt in the temp folder instead of running it, so no tables are created in this mode.
        /// GetTempPath ends with a separator, so plain concatenation gives a valid path.
        /// </summary>
        private void cSchemaButton_Click(object sender, EventArgs e)
        {
            try
            {
                cSqlConnection = null;
                ConnectToSqlDatabase(true);

                PPL_Lib.PPLMessageBox.Show("Schema saved to " + System.IO.Path.GetTempPath() + "sql.txt");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Reconnects with a new dialog; tables that are missing are created, and all tables are
        /// dropped first if the dialog's drop box was checked.
        /// </summary>
        private void cConfigureButton_Click(object sender, EventArgs e)
        {
            try
            {
                cSqlConnection = null;
                ConnectToSqlDatabase(false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Any failure in connecting, querying or writing reaches the user only as the exception
        /// message, and nothing that was already written is rolled back by this handler.
        /// </summary>
        private void export_Click(object sender, EventArgs e)
        {
            try
            {
                SaveToSQL();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void import_Click(object sender, EventArgs e)
        {
            try
            {
                LoadFromSQL();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Export needs a loaded pole structure. Import is always enabled, because LoadFromSQL
        /// replaces whatever pole is open.
        /// </summary>
        private void tsb_DropDownOpened(object sender, EventArgs e)
        {
            bool lblnStructureIsLoaded = false ;

            if (cPPLMain != null)
                lblnStructureIsLoaded = cPPLMain.GetMainStructure() != null;

            cExportButton.Enabled = lblnStructureIsLoaded;
            cImportButton.Enabled = true;
        }

        public PPLClearance.ClearanceSagProvider GetClearanceSagProvider(PPLMain pMain)
        {
            return null;
        }
        #endregion

        /// <summary>
        /// Builds one element from a row. A value from the instance row wins over one from the core
        /// row; a column that is absent from both rows, or a DBNull value, leaves the element's
        /// default in place. The CLR type of the element's current value for an attribute decides
        /// the conversion, so the default value acts as the type template.
        /// </summary>
        private PPLElement BuildElement(string pSchemaKey, DataRow pInstanceRow, DataRow pCoreRow)
        {
            PPLElement lelItem;

            string lstrGuid;
            // The analysis table has no Guid column; its key is AnalysisId, which also serves as
            // the groundline's Guid.
            if (pSchemaKey == PPLGroundLine.SchemaKey)
            {
                lelItem = new PPLGroundLine(cPPLMain.cSchema);
                lstrGuid = pInstanceRow["AnalysisId"].ToString();
            }
            else
            {
                lelItem = PPLElement.ClassFactory(pSchemaKey, cPPLMain.cSchema);
                lstrGuid = pInstanceRow["Guid"].ToString();
            }

            lelItem.Guid = new Guid(lstrGuid);

            object lobjVal;
            string lstrCol;

            object lobjTypeProof;
            string lstrTest;
            bool lblnVal;
            foreach (Model.Attribute lattItem in lelItem.Object.cAttributes)
            {
                lobjVal = null;

                // Uses the same name mapping as table creation and saving, so attribute names and
                // column names agree in every direction.
                lstrCol = MakeLegalSqlName(lattItem.cAttrName);
                if (pInstanceRow.Table.Columns.Contains(lstrCol))
                {
                    lobjVal = pInstanceRow[lstrCol];
                }
                else if (pCoreRow != null && pCoreRow.Table.Columns.Contains(lstrCol))
                {
                    lobjVal = pCoreRow[lstrCol];
                }

                if (lobjVal != null && !(lobjVal is DBNull))
                {
                    lobjTypeProof = lelItem.Data[lattItem.cAttrName];
                    if (lobjTypeProof is string)
                    {
                        lelItem.SetValue(lattItem.cAttrName, lobjVal.ToString());
                    }
                    else if (lobjTypeProof is double)
                    {
                        lelItem.SetValue(lattItem.cAttrName, Convert.ToDouble(lobjVal));
                    }
                    else if (lobjTypeProof is int)
                    {
                        lelItem.SetValue(lattItem.cAttrName, Convert.ToInt32(lobjVal));
                    }
                    else if (lobjTypeProof is bool)
                    {
                        // A value whose text, in upper case and trimmed, starts with N or F
                        // becomes false, and any other value becomes true. A BIT column read back
                        // as False gives "FALSE" and so false, and "Yes" gives true.
                        lstrTest = lobjVal.ToString().ToUpper().Trim();
                        lblnVal = !(lstrTest.StartsWith("N") || lstrTest.StartsWith("F"));
                        lelItem.SetValue(lattItem.cAttrName, lblnVal); 
                    }
                    else
                    {
                        // A default value that is null or of any other type ends the whole load
                        // with this exception, which import_Click reports.
                        throw new Exception("Enexpected type");
                    }
                }
            }

            return lelItem ;
        }

        /// <summary>
        /// Returns with no change when the user declines the save prompt or cancels the analysis
        /// choice. It connects before showing SelectAnalysis, because that dialog reads through
        /// cSqlConnection and the mask lookup needs cElementMask.
        /// </summary>
        private void LoadFromSQL()
        {
            if (!cPPLMain.TestAndPromptSave())
                return;

            ConnectToSqlDatabase(false);

            Guid lidAnalysis; 
            using (SelectAnalysis lsaDlg = new SelectAnalysis(cSqlConnection))
            {
                cPPLMain.SetToolFormPosition(lsaDlg);

                if (lsaDlg.ShowDialog() != DialogResult.OK)
                    return;

                lidAnalysis = lsaDlg.cSelectedAnalysis;
            }
            using (PPLWorkingDialog lfrmHold = new PPLWorkingDialog(false, cPPLMain))
            {
                lfrmHold.textBox1.Text = "Loading analysis from database...";
                lfrmHold.progressBar1.Visible = false;
                lfrmHold.Show();

                // Lets the working dialog paint before the blocking queries run.
                PPLMain.DoEvents(this);

                DataTable            ldtbAnalysis = new DataTable();
                string                 lstrSql = "SELECT * FROM OCalcProAnalysis where AnalysisId='" + lidAnalysis.ToString() + "'";
                SqlDataAdapter        lsdaAdapter = new SqlDataAdapter(lstrSql, cSqlConnection);
                lsdaAdapter.Fill(ldtbAnalysis);

                double lrealLatitude = Convert.ToDouble(ldtbAnalysis.Rows[0]["Latitude"].ToString());
                double lrealLongitude = Convert.ToDouble(ldtbAnalysis.Rows[0]["Longitude"].ToString());
                double lrealElevation = Convert.ToDouble(ldtbAnalysis.Rows[0]["Elevation"].ToString());
                long llngElementMask = Convert.ToInt64(ldtbAnalysis.Rows[0]["ElementMask"].ToString());

                // The open pole is closed before the groundline from the database becomes the
                // current one.
                cPPLMain.DoClosePole();
                cPPLMain.cCurrentGroundlineElement = BuildElement(PPLGroundLine.SchemaKey, ldtbAnalysis.Rows[0], null) as PPLGroundLine;

                ElementWrapper                                lcwPair;
                lcwPair              = new ElementWrapper();
                List<ElementWrapper>                         llstElements    = new List<ElementWrapper>();
                lcwPair.cElem        = cPPLMain.cCurrentGroundlineElement;
                // The groundline points at its own Guid. The identity check in the linking loop
                // keeps it from being added as its own child.
                lcwPair.cAttachedTo = (cPPLMain.cCurrentGroundlineElement as PPLElement).Guid;

                llstElements.Add(lcwPair);
                foreach (KeyValuePair<string, Model.Object> lobjPair in cPPLMain.cSchema.Model.cObjects)
                {
                    // Only types whose bit is set in the stored mask are queried, so types absent
                    // from the analysis cost no query. Catalog folder and groundline are left out,
                    // because ElementMask gives them no bit and TestMask would throw
                    // KeyNotFoundException for them.
                    if (lobjPair.Key != PPLCatalogFolder.SchemaKey && lobjPair.Key != PPLGroundLine.SchemaKey && cElementMask.TestMask(lobjPair.Key, llngElementMask))
                    {
                        DataTable ldtbInstance = new DataTable();

                        // The groundline's Guid came from the AnalysisId column, so it equals the
                        // selected analysis id.
                        string lstrCmd = "SELECT * FROM "
                                      + MakeLegalSqlName(lobjPair.Key)
                                      + "_Instance WHERE AnalysisId='"
                                      + (cPPLMain.cCurrentGroundlineElement as PPLElement).Guid.ToString()
                                      + "'";

                        SqlDataAdapter lsdaInstance = new SqlDataAdapter(lstrCmd, cSqlConnection);
                        lsdaInstance.Fill(ldtbInstance);

                        foreach (DataRow lrowInstance in ldtbInstance.Rows)
                        {
                            DataRow lrowCore = null;
                            // A CoreId with no cached _Common row is read from the table and
                            // cached. If no row exists lrowCore stays null, and the element then
                            // takes only instance values.
                            Guid lidCore = new Guid(lrowInstance["CoreId"].ToString());
                            if (!cCoreCache.TryGetValue(lidCore, out lrowCore))
                            {
                                DataTable ldtbCore = new DataTable();
                                SqlDataAdapter lsdaCore = new SqlDataAdapter("SELECT * FROM " + MakeLegalSqlName(lobjPair.Key) + "_Common WHERE Guid=@VGuid", cSqlConnection);
                                lsdaCore.SelectCommand.Parameters.AddWithValue("@VGuid", lidCore);
                                lsdaCore.Fill(ldtbCore);
                                if (ldtbCore.Rows.Count > 0)
                                {
                                    lrowCore = ldtbCore.Rows[0];
                                    cCoreCache[lidCore] = lrowCore;
                                }
                            }

                            // Both fields of the struct are assigned before it is used, which is
                            // what lets the unassigned local compile.
                            ElementWrapper lewPair;
                            lewPair.cAttachedTo = new Guid(lrowInstance["AttachedTo"].ToString());
                            lewPair.cElem = BuildElement(lobjPair.Key, lrowInstance, lrowCore); 
                            llstElements.Add(lewPair);
                        }
                    }
                 }

                // Attaches each element to every element whose Guid equals its AttachedTo. For
                // example, a pole row with AttachedTo = G is added under the groundline whose Guid
                // is G. The nested scan costs n² comparisons for n elements.
                foreach (ElementWrapper lcwChild in llstElements)
                {
                  foreach (ElementWrapper lcwParent in llstElements)
                    {
                        if (lcwParent.cElem != lcwChild.cElem && lcwChild.cAttachedTo == lcwParent.cElem.Guid)
                        {
                            lcwParent.cElem.AddChild(lcwChild.cElem);
                        }
                    }
                }

                lfrmHold.Hide();

                // The location comes from the fixed columns of the analysis row, not from
                // attributes, so it is set after the tree is complete.
                cPPLMain.cCurrentGroundlineElement.cPoleLocation.Latitude = lrealLatitude;
                cPPLMain.cCurrentGroundlineElement.cPoleLocation.Longitude = lrealLongitude;
                cPPLMain.cCurrentGroundlineElement.cPoleLocation.Elevation = lrealElevation;

                // Lets the host take up the new pole, then sorts its inventory.
                cPPLMain.PoleCreatedOrVersioned();
                cPPLMain.cInventory.SortInventory() ; 
            }
        }

        /// <summary>
        /// Two passes drop the _Instance tables, then the _Common tables. The groundline drops the
        /// analysis table in the first pass and is skipped in the second. Each drop has its own
        /// empty catch, so a missing table does not stop the rest.
        /// </summary>
        private void DropAllTables()
        {
            if (cSqlConnection != null)
            {
                for (int j = 0; j < 2; ++j)
                {
                    foreach (KeyValuePair<string, Model.Object> lobjPair in cPPLMain.cSchema.Model.cObjects)
                    {
                        if (lobjPair.Value.cObjectName != PPLCatalogFolder.SchemaKey)
                        {
                            try
                            {
                                string lstrTable = MakeLegalSqlName(lobjPair.Key);
                                if (j == 0)
                                {
                                    lstrTable = lstrTable + "_Instance";
                                }
                                else
                                {
                                    lstrTable = lstrTable + "_Common";
                                }

                                if (lobjPair.Value.cObjectName == PPLGroundLine.SchemaKey)
                                {
                                    if (j > 0)
                                        continue ;

                                    lstrTable = "OCalcProAnalysis";
                                }

                                string lstrSql = "DROP TABLE " + lstrTable;

                                SqlCommand lscmCommand = new SqlCommand(lstrSql, cSqlConnection);
                                lscmCommand.ExecuteNonQuery();
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Trims the name, prefixes "COL_" when the first character is not an ASCII letter,
        /// replaces every character outside A–Z, a–z and 0–9 with '_', and prefixes a reserved
        /// word. For example, "Pole Height" gives "Pole_Height", "2nd Arm" gives "COL_2nd_Arm", and
        /// "Group" gives "COL_Group". A blank name throws IndexOutOfRangeException at the first
        /// character.
        /// </summary>
        public string MakeLegalSqlName(string pstrSource)
       {
            pstrSource = pstrSource.Trim();
            char lch = pstrSource[0];
            if (lch < 'A' || lch > 'Z')
            {
                if (lch < 'a' || lch > 'z')
                {
                    pstrSource = "COL_" + pstrSource;
                }
            }
            // The loop runs over the string that may already carry the prefix, so the prefix
            // itself is checked too; it passes unchanged.
            char[] lchSourceNumberRay = pstrSource.ToCharArray();

            for (int i = 0; i < pstrSource.Length; ++i)
            {
                char lchCurrent = lchSourceNumberRay[i];
                if (lchCurrent < 'A' || lchCurrent > 'Z')
                {
                    if (lchCurrent < 'a' || lchCurrent > 'z')
                    {
                        if (lchCurrent < '0' || lchCurrent > '9')
                        {
                            lchSourceNumberRay[i] = '_';
                        }
                    }
                }
            }

            string lStr = new string(lchSourceNumberRay);

            if (cReservedWords.Contains(lStr))
            {
                lStr = "COL_" + lStr ; 
            }

            return lStr;
        }

        /// <summary>
        /// Does nothing while a connection is held. Otherwise it opens the connection from the
        /// dialog text (the dialog result is not checked), and a failed Open propagates to the
        /// calling click handler. It then builds the mask, drops tables if asked, loads cSchema,
        /// and creates missing tables in two passes, instance (i = 0) and common (i = 1). After
        /// each pass it reloads cSchema when a table was missing and refills cCoreCache.
        /// </summary>
        void ConnectToSqlDatabase(bool pDump)
        {
            if (cSqlConnection == null)
            {
                string lstrConnect = string.Empty;
                bool lblnDropTables = false;
                using (ConnectStringDialog lcsdDialog = new ConnectStringDialog())
                {
                    lcsdDialog.ShowDialog();

                    lstrConnect = lcsdDialog.connectString.Text;
                    lblnDropTables = lcsdDialog.dropDB.Checked;
                }
                SqlConnection lsqlConnection = new SqlConnection(lstrConnect);
                lsqlConnection.Open();
                cSqlConnection = lsqlConnection;

                cElementMask = new ElementMask(cPPLMain);

                if (lblnDropTables)
                {
                    DropAllTables();
                }

                StreamWriter lsw = null ;
                if (pDump)
                {
                    lsw = new StreamWriter(System.IO.Path.GetTempPath() + "sql.txt");
                }

                cSchema.Clear() ; 

                // The "Columns" schema collection lists every column of every table in the
                // connected database, with TABLE_NAME and COLUMN_NAME; table names are not
                // schema-qualified.
                DataTable ltableSchema = cSqlConnection.GetSchema("Columns");
                foreach (DataRow lrowColumnMeta in ltableSchema.Rows)
                {
                    string lstrTable = lrowColumnMeta["TABLE_NAME"].ToString();
                    string lstrColumn = lrowColumnMeta["COLUMN_NAME"].ToString();
                    if (!cSchema.ContainsKey(lstrTable))
                    {
                        cSchema.Add(lstrTable, new HashSet<string>());
                    }
                    cSchema[lstrTable].Add(lstrColumn);
                }

                bool lblnModelChanged = false; 
                for (int i = 0; i < 2; ++i)
                {
                    foreach (KeyValuePair<string, Model.Object> lobjPair in cPPLMain.cSchema.Model.cObjects)
                    {
                        if (lobjPair.Key != PPLCatalogFolder.SchemaKey)
                        {

                            string lstrTable = MakeLegalSqlName(lobjPair.Key);
                            if (i == 0)
                            {
                                lstrTable = lstrTable + "_Instance";
                            }
                            else
                            {
                                lstrTable = lstrTable + "_Common";
                            }

                            // For the groundline this tests its _Instance name, not the analysis
                            // table, so the real table name is checked again below.
                            if (!cSchema.ContainsKey(lstrTable))
                            {
                                lblnModelChanged = true; 
                            }

                            // A CREATE TABLE is built for a missing table, or for every table when
                            // dumping; the statement is formatted one column per line only for the
                            // dump.
                            if (!cSchema.ContainsKey(lstrTable) || pDump)
                            {
                                StringBuilder lStr = new StringBuilder();

                                bool lblnIsGroundlineTable = false;

                                // The analysis table has fixed location and mask columns plus one
                                // column per public instance property of CapacitySummaryData.
                                if (lobjPair.Value.cObjectName == PPLGroundLine.SchemaKey)
                                {
                                    lblnIsGroundlineTable = true;

                                    if (i == 1)
                                        continue;

                                    lstrTable = "OCalcProAnalysis";
                                    if (cSchema.ContainsKey(lstrTable) && !pDump)
                                        continue ; 

                                    if (pDump)
                                    {
                                        lStr.AppendLine();
                                        lStr.AppendLine(new string('-', 64));
                                    }
                                    lStr.Append("CREATE TABLE ");
                                    lStr.Append(lstrTable);
                                    lStr.Append(" (");
                                    if (pDump)
                                    {
                                        lStr.AppendLine();
                                    }
                                    lStr.Append(" AnalysisId UNIQUEIDENTIFIER not null primary key,");
                                    if (pDump)
                                    {
                                        lStr.AppendLine();
                                    }
                                    lStr.Append(" Latitude NUMERIC(16,12),");
                                    if (pDump)
                                    {
                                        lStr.AppendLine();
                                    }
                                    lStr.Append(" Longitude NUMERIC(16,12),");
                                    if (pDump)
                                    {
                                        lStr.AppendLine();
                                    }
                                    lStr.Append(" Elevation NUMERIC(16,4),");
                                    if (pDump)
                                    {
                                        lStr.AppendLine();
                                    }
                                    lStr.Append(" ElementMask BIGINT not null default 0,");

                                    var data = cPPLMain.CapacitySummaryData;
                                    foreach (PropertyInfo np in data.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty | BindingFlags.SetProperty))
                                    {
                                        if (pDump)
                                        {
                                            lStr.AppendLine();
                                        }
                                        lStr.Append(" ");
                                        lStr.Append(np.Name);
                                        object val = np.GetValue(data);
                                        // The SQL type comes from the property's current value. A
                                        // double gives NUMERIC, and anything else, including a
                                        // null value, gives VARCHAR(128).
                                        if (val is double)
                                        {
                                            lStr.Append(" NUMERIC");

                                        }
                                        else
                                        {
                                            lStr.Append(" VARCHAR(128)");
                                        }
                                        lStr.Append(",");
                                    }
                                }
                                else
                                {
                                    // Every other object uses Guid as key. Only the instance table
                                    // adds the analysis id, the link to its common row, the parent
                                    // link and two BIT flags that default to 1.
                                    if (pDump)
                                    {
                                        lStr.AppendLine();
                                        lStr.AppendLine(new string('-', 64));
                                    }
                                    lStr.Append("CREATE TABLE ");
                                    lStr.Append(lstrTable);
                                    lStr.Append(" (");
                                    if (pDump)
                                    {
                                        lStr.AppendLine();
                                    }
                                    lStr.Append(" Guid UNIQUEIDENTIFIER not null primary key,");
                                    if (pDump)
                                    {
                                        lStr.AppendLine();
                                    }
                                    // Common tables hold only Guid and the core attributes, so
                                    // many instances with equal core data can share one row.
                                    if (i == 0)
                                    {
                                        lStr.Append(" AnalysisId UNIQUEIDENTIFIER not null,");
                                        if (pDump)
                                        {
                                            lStr.AppendLine();
                                        }
                                        lStr.Append(" CoreId UNIQUEIDENTIFIER not null,");
                                        if (pDump)
                                        {
                                            lStr.AppendLine();
                                        }
                                        lStr.Append(" AttachedTo UNIQUEIDENTIFIER not null,");
                                        if (pDump)
                                        {
                                            lStr.AppendLine();
                                        }
                                        lStr.Append(" ActiveVersion BIT not null default 1,");
                                        if (pDump)
                                        {
                                            lStr.AppendLine();
                                        }
                                        lStr.Append(" TreeNodeExpanded BIT not null default 1,");
                                    }
                                }
                                // The analysis table takes every attribute; otherwise instance
                                // tables take the non-core attributes and common tables the core
                                // ones.
                                for (int j = 0; j < lobjPair.Value.cAttributes.Count; ++j)
                                {
                                    Model.Attribute lattDsv = lobjPair.Value.cAttributes[j];
                                    if (!lblnIsGroundlineTable)
                                    {
                                        if (i == 0)
                                        {
                                            if (lattDsv.IsCoreAttribute)
                                                continue;
                                        }
                                        else
                                        {
                                            if (!lattDsv.IsCoreAttribute)
                                                continue;
                                        }
                                    }

                                    // VARCHAR(120) is the starting type, and a STRING attribute
                                    // keeps it except on notes, which get VARCHAR(MAX). Measures
                                    // map to NUMERIC(24,12), the GUID and ID kinds to
                                    // VARCHAR(MAX), and any type not listed falls to VARCHAR(MAX).
                                    string lstrType = "VARCHAR(120)";
                                    switch (lattDsv.cAttrType)
                                    {
                                        case Model.Attribute.ATTR_TYPE.STRING:
                                            {
                                                if (lobjPair.Key == PPLNotes.SchemaKey)
                                                {
                                                    lstrType = "VARCHAR(MAX)";
                                                }
                                                else
                                                {
                                                    lstrType = "VARCHAR(120)";
                                                }
                                            }
                                            break;
                                        case Model.Attribute.ATTR_TYPE.BOOL:
                                            lstrType = "BIT";
                                            break;
                                        case Model.Attribute.ATTR_TYPE.ROW_ID:
                                            lstrType = "INT";
                                            break;
                                        case Model.Attribute.ATTR_TYPE.NUMBER:
                                            lstrType = "NUMERIC(24,12)";
                                            break;
                                        case Model.Attribute.ATTR_TYPE.COORDINATE:
                                            lstrType = "VARCHAR(32)";
                                            break;
                                        case Model.Attribute.ATTR_TYPE.ENUM:
                                            lstrType = "INT";
                                            break;
                                        case Model.Attribute.ATTR_TYPE.DATE:
                                            lstrType = "DATE";
                                            break;
                                        case Model.Attribute.ATTR_TYPE.TIME:
                                            lstrType = "TIME";
                                            break;
                                        case Model.Attribute.ATTR_TYPE.DATE_TIME:
                                            lstrType = "DATETIME2";
                                            break;
                                        case Model.Attribute.ATTR_TYPE.MECHANICAL_LOAD:
                                        case Model.Attribute.ATTR_TYPE.MOMENT:
                                        case Model.Attribute.ATTR_TYPE.DENSITY:
                                        case Model.Attribute.ATTR_TYPE.AREA:
                                            lstrType = "NUMERIC(24,12)";
                                            break;
                                        case Model.Attribute.ATTR_TYPE.ANGLE:
                                        case Model.Attribute.ATTR_TYPE.DISTRIBUTED_FORCE_LENGTH:
                                        case Model.Attribute.ATTR_TYPE.PRESSURE:
                                        case Model.Attribute.ATTR_TYPE.TEMPERATURE:
                                            lstrType = "NUMERIC(24,12)";
                                            break;
                                        case Model.Attribute.ATTR_TYPE.MOD_STATUS:
                                            lstrType = "VARCHAR(32)";
                                            break;
                                        case Model.Attribute.ATTR_TYPE.MAT_CLASS:
                                            lstrType = "VARCHAR(80)";
                                            break;
                                        case Model.Attribute.ATTR_TYPE.GUID:
                                        case Model.Attribute.ATTR_TYPE.ID1:
                                        case Model.Attribute.ATTR_TYPE.ID2:
                                        case Model.Attribute.ATTR_TYPE.ID3:
                                        case Model.Attribute.ATTR_TYPE.ID4:
                                            lstrType = "VARCHAR(MAX)";
                                            break;
                                        case Model.Attribute.ATTR_TYPE.NAME:
                                            lstrType = "VARCHAR(1024)";
                                            break;
                                        case Model.Attribute.ATTR_TYPE.MECHANICAL_LOAD_COMP:
                                            lstrType = "VARCHAR(32)";
                                            break;
                                        case Model.Attribute.ATTR_TYPE.NOTE:
                                            lstrType = "VARCHAR(MAX)";
                                            break;
                                        default:
                                            lstrType = "VARCHAR(MAX)";
                                            break;
                                    }
                                    if (pDump)
                                    {
                                        lStr.AppendLine();
                                    }
                                    lStr.Append(" ");
                                    lStr.Append(MakeLegalSqlName(lattDsv.cAttrName));
                                    lStr.Append(" ");
                                    lStr.Append(lstrType);
                                    // The comma is left out only after the last attribute in the
                                    // model. If an instance table's model has Height and then a
                                    // core Owner, " Height NUMERIC(24,12)," is written and Owner
                                    // is skipped, leaving a comma to trim.
                                    if (j < lobjPair.Value.cAttributes.Count - 1)
                                    {
                                        lStr.Append(",");
                                    }
                                }
                                // No comma before ")" when the last attributes were left out.
                                lStr.Length = lStr.ToString().TrimEnd().TrimEnd(',').Length;
                                lStr.Append(")");

                                // In dump mode the text goes only to the file, so the database is
                                // not changed.
                                if (pDump)
                                {
                                    lsw.WriteLine(lStr.ToString());
                                    lsw.Flush();
                                }
                                else
                                {
                                    System.Data.SqlClient.SqlCommand lscmSql = new SqlCommand(lStr.ToString(), cSqlConnection);
                                    lscmSql.ExecuteNonQuery();
                                }
                            }
                        }
                    }
                    if (pDump && i == 1)
                    {
                        lsw.Flush();
                        lsw.Close();
                    }

                    //
                    // Reload schema if we made any changes...
                    if (lblnModelChanged)
                    {
                        cSchema.Clear();

                         ltableSchema = cSqlConnection.GetSchema("Columns");
                        foreach (DataRow lrowColumnMeta in ltableSchema.Rows)
                        {
                            string lstrTable = lrowColumnMeta["TABLE_NAME"].ToString();
                            string lstrColumn = lrowColumnMeta["COLUMN_NAME"].ToString();
                            if (!cSchema.ContainsKey(lstrTable))
                            {
                                cSchema.Add(lstrTable, new HashSet<string>());
                            }
                            cSchema[lstrTable].Add(lstrColumn);
                        }
                    }

                    // The cache is rebuilt from scratch with every row of every _Common table. The
                    // empty catch skips a table that cannot be read, for instance one that does
                    // not exist yet in dump mode.
                    cCoreCache = new Dictionary<Guid, DataRow>();

                    foreach (KeyValuePair<string, Model.Object> lobjPair in cPPLMain.cSchema.Model.cObjects)
                    {
                        if (lobjPair.Key != PPLCatalogFolder.SchemaKey && lobjPair.Key != PPLGroundLine.SchemaKey)
                        {
                            try
                            {
                                DataTable ldtbCoreData = new DataTable();
                                string lstrCommonTable = "SELECT * FROM " + MakeLegalSqlName(lobjPair.Key) + "_Common";
                                SqlDataAdapter lsdaCommonTable = new SqlDataAdapter(lstrCommonTable, cSqlConnection);
                                lsdaCommonTable.Fill(ldtbCoreData);


                                foreach (DataRow lrowCore in ldtbCoreData.Rows)
                                {
                                    Guid lidGuid = new Guid(lrowCore["Guid"].ToString());
                                    cCoreCache.Add(lidGuid, lrowCore);
                                } 
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Connects first, so the first export prompts for the connection and later exports reuse
        /// it.
        /// </summary>
        void SaveToSQL()
        {
            ConnectToSqlDatabase(false);

            SaveAnalysis(cPPLMain.cCurrentGroundlineElement);

            System.Windows.Forms.MessageBox.Show("Written to database");
        }

        void StartTransaction()
        {
            StringBuilder lstr = new StringBuilder();

            lstr.AppendLine("SET TRANSACTION ISOLATION LEVEL SERIALIZABLE;");
            lstr.AppendLine("BEGIN TRANSACTION;");

            SqlCommand lcmd = new SqlCommand(lstr.ToString(), cSqlConnection);
        }

        void CommitTransaction()
        {
            StringBuilder lstr = new StringBuilder();

            lstr.AppendLine("COMMIT TRANSACTION;");

            SqlCommand lcmd = new SqlCommand(lstr.ToString(), cSqlConnection);
        }

        void AbortTransaction()
        {
            StringBuilder lstr = new StringBuilder();

            lstr.AppendLine("ABORT TRANSACTION;");

            SqlCommand lcmd = new SqlCommand(lstr.ToString(), cSqlConnection);
        }

        void SaveAnalysis(PPLGroundLine pAnalysis)
        {
            StartTransaction();
            // The groundline's Guid is the analysis id in every table, which is what LoadFromSQL
            // filters on.
            cAnalysisId = (cPPLMain.cCurrentGroundlineElement as PPLElement).Guid;

            // An analysis stored before (exported again, or imported) is replaced: its analysis
            // and instance rows go first.
            foreach (KeyValuePair<string, HashSet<string>> ltblPair in cSchema)
            {
                // _Common tables have no AnalysisId column, so their rows survive the delete and
                // stay available to other instances that share them.
                if (ltblPair.Value.Contains("AnalysisId"))
                {
                    SqlCommand lcmdDelete = new SqlCommand("DELETE FROM " + ltblPair.Key + " WHERE AnalysisId=@VAnalysisId", cSqlConnection);
                    lcmdDelete.Parameters.AddWithValue("@VAnalysisId", cAnalysisId);
                    lcmdDelete.ExecuteNonQuery();
                }
            }

            // The column list and the @V-parameter list are built in the same order and joined,
            // giving INSERT INTO <table> (AnalysisId, …, Height) VALUES (@VAnalysisId, …,
            // @VHeight). This insert is not filtered by cSchema, so the table needs a column for
            // every attribute of the groundline.
            StringBuilder lstrInsert = new StringBuilder();
            StringBuilder lstrValueParams = new StringBuilder();

            lstrInsert.Append("INSERT INTO OCalcProAnalysis");
            lstrInsert.Append(" (AnalysisId, Latitude, Longitude, Elevation, ElementMask");

            lstrValueParams.Append(" (@VAnalysisId, @VLatitude, @VLongitude, @VElevation, @VElementMask");

            var data = cPPLMain.CapacitySummaryData;
            foreach (PropertyInfo np in data.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty | BindingFlags.SetProperty))
            {
                lstrInsert.Append(", ");
                // Property names are used as they are, as in the CREATE TABLE, without
                // MakeLegalSqlName.
                lstrInsert.Append(np.Name);

                lstrValueParams.Append(", @V");
                lstrValueParams.Append(np.Name);
            }

            foreach (Model.Attribute lattItem in (cPPLMain.cCurrentGroundlineElement as PPLElement).Object.cAttributes)
            {
                lstrInsert.Append(", ");
                string lstrColName = MakeLegalSqlName(lattItem.cAttrName);
                lstrInsert.Append(lstrColName);

                lstrValueParams.Append(", @V");
                lstrValueParams.Append(lstrColName);
            }
            lstrInsert.Append(") VALUES ");

            lstrValueParams.Append(")");
            lstrInsert.Append(lstrValueParams);

            SqlCommand lcmd = new SqlCommand(lstrInsert.ToString(), cSqlConnection);
            lcmd.Parameters.AddWithValue("@VAnalysisId", cAnalysisId);
            lcmd.Parameters.AddWithValue("@VLatitude", cPPLMain.cCurrentGroundlineElement.cPoleLocation.Latitude);
            lcmd.Parameters.AddWithValue("@VLongitude", cPPLMain.cCurrentGroundlineElement.cPoleLocation.Longitude);
            lcmd.Parameters.AddWithValue("@VElevation", cPPLMain.cCurrentGroundlineElement.cPoleLocation.Elevation);
            lcmd.Parameters.AddWithValue("@VElementMask", cElementMask.BuildMask(pAnalysis));

            foreach (PropertyInfo np in data.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty | BindingFlags.SetProperty))
            {
                string lstrColName = "@V" + np.Name;
                object val = np.GetValue(data);
                // Doubles go through LegalValue; other values are sent as text to fit their
                // VARCHAR(128) columns, which requires a non-null value.
                if (val is double)
                {
                    lcmd.Parameters.AddWithValue(lstrColName, LegalValue((double)val));

                }
                else
                {
                    lcmd.Parameters.AddWithValue(lstrColName, val.ToString());
                }
            }

            foreach (Model.Attribute lattItem in (cPPLMain.cCurrentGroundlineElement as PPLElement).Object.cAttributes)
            {
                lstrInsert.Append(", ");
                string lstrColName = "@V" + MakeLegalSqlName(lattItem.cAttrName);
                // Values are passed as stored in the element's data, so AddWithValue infers each
                // SQL type from the CLR type.
                lcmd.Parameters.AddWithValue(lstrColName, (cPPLMain.cCurrentGroundlineElement as PPLElement).Data[lattItem.cAttrName]);
            }
            lcmd.ExecuteNonQuery();

            // Instance rows for the whole tree are written before any common row.
            foreach (PPLElement lelChild in pAnalysis.Children)
            {
                SaveElementInstance(lelChild);
            }
            CommitTransaction();

            StartTransaction();
            foreach (PPLElement lelChild in pAnalysis.Children)
            {
                SaveElementCore(lelChild);
            }
            CommitTransaction();
        }

        /// <summary>
        /// SQL Server numeric columns cannot hold NaN or infinities, so these become -1.0: 0.0/0.0
        /// gives -1.0, and 12.5 is returned unchanged.
        /// </summary>
        double LegalValue(double pValue)
        {
            if( Double.IsNaN(pValue))
                return -1.0 ;

            if (Double.IsInfinity(pValue))
                return -1.0;

            return pValue ;
        }

        /// <summary>
        /// Writes one instance row, then recurses into the children. The table must be in cSchema,
        /// or the lookup throws KeyNotFoundException. Attributes are chosen by column presence, so
        /// core attributes are left out because the instance table has no columns for them.
        /// AttachedTo is the parent's Guid, and for top-level elements that is the groundline's
        /// Guid, which is the analysis id.
        /// </summary>
        void SaveElementInstance(PPLElement pElement)
        {
            StringBuilder lstrInsert = new StringBuilder();
            StringBuilder lstrValueParams = new StringBuilder();

            lstrInsert.Append("INSERT INTO ");
            string lstrTable = MakeLegalSqlName(pElement.GetSchemaKey());
            lstrTable = lstrTable + "_Instance";
            lstrInsert.Append(lstrTable);

            lstrInsert.Append(" (Guid, AnalysisId, CoreId, AttachedTo");
            lstrValueParams.Append(" (@VGuid, @VAnalysisId, @VCoreId, @VAttachedTo");

            HashSet<string> lcol = cSchema[lstrTable];
            // Computed the same way as in SaveElementCore, so the CoreId stored here names the
            // common row written there.
            Guid lidCoreId = pElement.DeterministicGuid(PPLElement.HASH_MODE.ALL);
            foreach (Model.Attribute lattItem in pElement.Object.cAttributes)
            {
                 string lstrColName = MakeLegalSqlName(lattItem.cAttrName);
                if (lcol.Contains(lstrColName))
                {
                    lstrInsert.Append(", ");
                    lstrInsert.Append(lstrColName);

                    lstrValueParams.Append(", @V");
                    lstrValueParams.Append(lstrColName);
                }
            }
            lstrInsert.Append(") VALUES ");

            lstrValueParams.Append(")");
            lstrInsert.Append(lstrValueParams);

            SqlCommand lcmd = new SqlCommand(lstrInsert.ToString(), cSqlConnection);
            lcmd.Parameters.AddWithValue("@VGuid", pElement.Guid);
            lcmd.Parameters.AddWithValue("@VAnalysisId", cAnalysisId);
            lcmd.Parameters.AddWithValue("@VCoreId", lidCoreId);
            lcmd.Parameters.AddWithValue("@VAttachedTo", pElement.Parent.Guid);
            foreach (Model.Attribute lattItem in pElement.Object.cAttributes)
            {
                string lstrColName = MakeLegalSqlName(lattItem.cAttrName);
                if (lcol.Contains(lstrColName))
                {
                    lstrInsert.Append(", ");
                    string lstrValueName = "@V" + lstrColName;
                    lcmd.Parameters.AddWithValue(lstrValueName, pElement.Data[lattItem.cAttrName]);
                }
            }
            lcmd.ExecuteNonQuery();

            foreach (PPLElement lelChild in pElement.Children)
            {
                SaveElementInstance(lelChild);
            }
        }

        /// <summary>
        /// Writes the common row under the element's DeterministicGuid, then recurses into the
        /// children. Only a duplicate key (SQL Server error 2627, primary key violation) is
        /// ignored; any other SqlException propagates. When two elements yield the same id, the
        /// first insert stores the row and the second is skipped.
        /// </summary>
        void SaveElementCore(PPLElement pElement)
        {
            StringBuilder lstrInsert = new StringBuilder();
            StringBuilder lstrValueParams = new StringBuilder();

            lstrInsert.Append("INSERT INTO ");
            string lstrTable = MakeLegalSqlName(pElement.GetSchemaKey());
            lstrTable = lstrTable + "_Common";
            lstrInsert.Append(lstrTable);

            lstrInsert.Append(" (Guid");
            lstrValueParams.Append(" (@VGuid");

            HashSet<string> lcol = cSchema[lstrTable];
            Guid lidCoreId = pElement.DeterministicGuid(PPLElement.HASH_MODE.ALL);
            foreach (Model.Attribute lattItem in pElement.Object.cAttributes)
            {
                string lstrColName = MakeLegalSqlName(lattItem.cAttrName);
                if (lcol.Contains(lstrColName))
                {
                    lstrInsert.Append(", ");
                    lstrInsert.Append(lstrColName);

                    lstrValueParams.Append(", @V");
                    lstrValueParams.Append(lstrColName);
                }
            }
            lstrInsert.Append(") VALUES ");

            lstrValueParams.Append(")");
            lstrInsert.Append(lstrValueParams);

            SqlCommand lcmd = new SqlCommand(lstrInsert.ToString(), cSqlConnection);
            lcmd.Parameters.AddWithValue("@VGuid", lidCoreId);
            foreach (Model.Attribute lattItem in pElement.Object.cAttributes)
            {
                if (lattItem.IsCoreAttribute)
                {
                    string lstrColName = MakeLegalSqlName(lattItem.cAttrName);
                    if (lcol.Contains(lstrColName))
                    {
                        lstrInsert.Append(", ");
                        string lstrValueName = "@V" + lstrColName;
                        lcmd.Parameters.AddWithValue(lstrValueName, pElement.Data[lattItem.cAttrName]);
                    }
                }
            }
            try
            {
                lcmd.ExecuteNonQuery();
            }
            catch (SqlException ex) when (ex.Number == 2627)
            {
                // The core id is a hash of the values, so the row already stored under it holds
                // them.
            }

            foreach (PPLElement lelChild in pElement.Children)
            {
                SaveElementCore(lelChild);
            }
        }

        /// <summary>
        /// Gives each schema object except groundline and catalog folder one bit, 1, 2, 4, …, in
        /// the order cObjects enumerates them, so a stored mask reads correctly only while that
        /// order is unchanged. Arithmetic is unchecked: the 64th type gets the sign bit, the 65th
        /// gets 0, and a 66th would add key 0 twice and throw.
        /// </summary>
        public class ElementMask
        {
            private SortedList<string, Int64> cNameToIndex = new SortedList<string, long>();
            private SortedList<Int64, string> cIndexToName = new SortedList<long, string>();

            public ElementMask(PPLMain pPPLMain)
            {
                Int64 lngMask = 1;

                foreach (KeyValuePair<string, Model.Object> lobjPair in pPPLMain.cSchema.Model.cObjects)
                {
                    if (lobjPair.Key != PPLGroundLine.SchemaKey && lobjPair.Key != PPLCatalogFolder.SchemaKey)
                    {
                        cNameToIndex.Add(lobjPair.Key, lngMask);
                        cIndexToName.Add(lngMask, lobjPair.Key);
                        lngMask = lngMask * 2;
                    }
                }
            }

            /// <summary>
            /// ORs the bit of every descendant of the root; the root itself adds no bit. With Pole
            /// = 1, Crossarm = 2 and Insulator = 4, a tree of a pole and a crossarm gives 3.
            /// </summary>
            public long BuildMask(PPLGroundLine pRoot)
            {
                Int64 llngMask = 0;

                foreach (PPLElement lelChild in pRoot.Children)
                {
                    SetMaskBit(ref llngMask, lelChild);
                }

                return llngMask ;
            }

            /// <summary>
            /// Continuing that example, TestMask("Insulator", 3) computes 4 &amp; 3 = 0 and returns
            /// false. A key with no bit throws KeyNotFoundException.
            /// </summary>
            public bool TestMask(string pSchemaKey, Int64 pMask)
            {
                return (cNameToIndex[pSchemaKey] & pMask) != 0;
            }

            private void SetMaskBit(ref Int64 pMask, PPLElement pElem)
            {
                // An element of a type with no bit, such as a catalog folder in the tree, throws
                // KeyNotFoundException here.
                pMask = pMask | cNameToIndex[pElem.GetSchemaKey()];

                foreach (PPLElement lelChild in pElem.Children)
                {
                    SetMaskBit(ref pMask, lelChild);
                }
            }
        }

        /// <summary>
        /// Holds a built element together with its parent's Guid from AttachedTo until every
        /// element of the load exists and the linking pass can run.
        /// </summary>
        private struct ElementWrapper
        {
            public PPLElement cElem;
            public Guid cAttachedTo;
        }
    }
}
