// Stand-in for the host side's PPLAboutBox.AboutBox: an About dialog showing title, version,
// description, copyright and a more-info text (with a Details button). Only the members called.
using System.Reflection;
using System.Windows.Forms;

namespace PPLAboutBox
{
    public class AboutBox : Form
    {
        private Label cTitle = new Label();
        private Label cDescription = new Label();
        private Label cCopyright = new Label();
        private TextBox cMoreInfo = new TextBox();
        private Button cDetails = new Button();

        public AboutBox()
        {
            this.Text = "About";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = this.MaximizeBox = false;
            this.ClientSize = new System.Drawing.Size(460, 330);
            cTitle.SetBounds(10, 10, 440, 20);
            cTitle.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            cDescription.SetBounds(10, 35, 440, 20);
            cCopyright.SetBounds(10, 60, 440, 20);
            cMoreInfo.SetBounds(10, 85, 440, 200);
            cMoreInfo.Multiline = true;
            cMoreInfo.ReadOnly = true;
            cMoreInfo.ScrollBars = ScrollBars.Vertical;
            cDetails.Text = "Details";
            cDetails.SetBounds(280, 295, 80, 25);
            cDetails.Visible = false;
            cDetails.Click += delegate { MessageBox.Show(Assembly.GetEntryAssembly() == null ? "" : Assembly.GetEntryAssembly().Location, this.Text); };
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(370, 295, 80, 25);
            this.AcceptButton = this.CancelButton = ok;
            this.Controls.AddRange(new Control[] { cTitle, cDescription, cCopyright, cMoreInfo, cDetails, ok });
        }
        public string AppTitle { set { cTitle.Text = value + "  " + AppVersion; this.Text = "About " + value; } }
        public string AppDescription { set { cDescription.Text = value; } }
        public string AppCopyright { get { return cCopyright.Text; } set { cCopyright.Text = value; } }
        public string AppMoreInfo { set { cMoreInfo.Text = value; } }
        public bool AppDetailsButton { set { cDetails.Visible = value; } }
        public string AppVersion
        {
            get
            {
                Assembly a = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                return a.GetName().Version.ToString();
            }
        }
    }
}
