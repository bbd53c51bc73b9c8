/*
 * Loads every row of the OCalcProAnalysis table through the given connection into a read-only,
 * single-row-select grid when the form is built. OK, or a double-click on a cell, copies the
 * current row's AnalysisId into cSelectedAnalysis and closes the form with DialogResult.OK.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace SqlImportExport
{
    /// <summary>
    /// Lists the analyses stored in the OCalcProAnalysis table; OK takes the selected row's AnalysisId.
    /// </summary>
    public class SelectAnalysis : Form
    {
        /// <summary>
        /// Stays Guid.Empty unless OK ran with a current row, so read it only after the dialog
        /// returned OK.
        /// </summary>
        public Guid cSelectedAnalysis = Guid.Empty;
        private DataGridView cGrid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false };

        public SelectAnalysis(SqlConnection pConnection)
        {
            Text = "Select Analysis";
            ClientSize = new System.Drawing.Size(600, 400);
            DataTable lTable = new DataTable();
            using (SqlDataAdapter lAdapter = new SqlDataAdapter("SELECT * FROM OCalcProAnalysis", pConnection))
                lAdapter.Fill(lTable);
            cGrid.DataSource = lTable;
            Button lOK = new Button { Text = "OK", Dock = DockStyle.Bottom };
            lOK.Click += delegate
            {
                // With no current row (for example, an empty table) the click does nothing and the
                // form stays open.
                if (cGrid.CurrentRow == null) return;
                cSelectedAnalysis = (Guid)((DataRowView)cGrid.CurrentRow.DataBoundItem)["AnalysisId"];
                DialogResult = DialogResult.OK;
            };
            cGrid.CellDoubleClick += delegate { lOK.PerformClick(); };
            Controls.Add(cGrid);
            Controls.Add(lOK);
        }
    }
}
