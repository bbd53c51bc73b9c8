/*
 * Builds a small fixed dialog in code: a text box for the value, a unit label to its right, and OK
 * and Cancel buttons at the bottom right. The caller passes a title and a unit and shows the
 * dialog. The caller then reads Value back, which holds the box's raw text.
 */
using System;
using System.Windows.Forms;

namespace OCalcMeasure
{
    /// <summary>
    /// Asks for one value: a caption, the text box and its unit label, OK and Cancel.
    /// </summary>
    public class GetValue : Form
    {
        private TextBox cTextBox = new TextBox();
        private Label cUnit = new Label();

        public GetValue(string pTitle, string pUnit)
        {
            this.Text = pTitle;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = this.MaximizeBox = false;
            this.ClientSize = new System.Drawing.Size(260, 75);
            cTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            cUnit.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            cTextBox.SetBounds(10, 10, 180, 20);
            cUnit.Text = pUnit;
            cUnit.SetBounds(195, 13, 60, 20);
            Button ok = new Button();
            ok.Text = "OK";
            // A button's DialogResult closes the modal dialog with that result; AcceptButton and
            // CancelButton also map Enter and Esc to them.
            ok.DialogResult = DialogResult.OK;
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            ok.Anchor = cancel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            ok.SetBounds(95, 42, 75, 25);
            cancel.SetBounds(178, 42, 75, 25);
            this.Controls.AddRange(new Control[] { cTextBox, cUnit, ok, cancel });
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }
        public string Value
        {
            get { return cTextBox.Text; }
            // Set before showing the dialog to prefill the box; no parsing or checking happens
            // here.
            set { cTextBox.Text = value; }
        }
    }
}
