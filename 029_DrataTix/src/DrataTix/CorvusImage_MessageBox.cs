/*
 * Routes the viewer's message boxes through one Show overload that either shows a real MessageBox
 * or, when suppressed, answers at once. The two shorter overloads fill in no icon and Button1 as
 * the default, and OK as the buttons in the first one.
 */
using System;
using System.Windows.Forms;

namespace DrataTix
{
    /// <summary>
    /// The viewer's message boxes. With cSuppressMessageBoxes set nothing is shown, and the
    /// default answer (OK, or the default button) is returned.
    /// </summary>
    public static class CorvusImage_MessageBox
    {
        public static bool cSuppressMessageBoxes = false;

        public static DialogResult Show(string pText, string pCaption)
        {
            return Show(pText, pCaption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }
        public static DialogResult Show(string pText, string pCaption, MessageBoxButtons pButtons, MessageBoxIcon pIcon)
        {
            return Show(pText, pCaption, pButtons, pIcon, MessageBoxDefaultButton.Button1);
        }
        public static DialogResult Show(string pText, string pCaption, MessageBoxButtons pButtons, MessageBoxIcon pIcon, MessageBoxDefaultButton pDefault)
        {
            if (!cSuppressMessageBoxes)
            {
                // Not suppressed: the user's actual answer is returned.
                return MessageBox.Show(pText, pCaption, pButtons, pIcon, pDefault);
            }
            switch (pButtons)
            {
                // Any default other than Button1 answers No, so YesNoCancel with a Button3 default
                // still answers No, never Cancel.
                case MessageBoxButtons.YesNo:
                case MessageBoxButtons.YesNoCancel:
                    return pDefault == MessageBoxDefaultButton.Button1 ? DialogResult.Yes : DialogResult.No;
                case MessageBoxButtons.OKCancel:
                    // For OKCancel, a Button2 default answers Cancel.
                    return pDefault == MessageBoxDefaultButton.Button1 ? DialogResult.OK : DialogResult.Cancel;
            }
            // Every other button set, OK included, answers OK.
            return DialogResult.OK;
        }
    }
}
