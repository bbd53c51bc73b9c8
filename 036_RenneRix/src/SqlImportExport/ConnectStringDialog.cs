using System.Windows.Forms;

namespace SqlImportExport
{
    /// <summary>
    /// Asks for the SQL Server connection string, and whether every table of the schema is dropped
    /// before the tables are set up again.
    /// </summary>
    public class ConnectStringDialog : Form
    {
        public TextBox connectString = new TextBox { Left = 12, Top = 30, Width = 460 };
        public CheckBox dropDB = new CheckBox { Left = 12, Top = 60, Width = 300, Text = "Drop all tables first" };

        public ConnectStringDialog()
        {
            Text = "SQL Connection";
            ClientSize = new System.Drawing.Size(484, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Button lOK = new Button { Text = "OK", Left = 316, Top = 95, DialogResult = DialogResult.OK };
            Button lCancel = new Button { Text = "Cancel", Left = 397, Top = 95, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { new Label { Left = 12, Top = 10, Width = 460, Text = "Connection string (e.g. Server=host;Database=db;User Id=user;Password=...)" },
                connectString, dropDB, lOK, lCancel });
            AcceptButton = lOK;
            CancelButton = lCancel;
        }
    }
}
