using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Answers the modal dialogs an action opens, as a user would: each answer "text|Button" types the text
    /// into the dialog's editable box (a file name, a value) and presses the button; "Button" alone only presses it.
    /// A dialog beyond the answers is closed. Returns the caption of every dialog it met.</summary>
    public static class HostDriver
    {
        // Mono's file dialogs open in the desktop folder and stop at a message box when it does not exist (a new home).
        static HostDriver() { Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop)); }

        public static List<string> Answer(Form pMain, Action pAction, params string[] pAnswers)
        {
            List<string> lCaptions = new List<string>();
            Queue<string> lAnswers = new Queue<string>(pAnswers);
            Form lSeen = null;
            Timer lTimer = new Timer { Interval = 200 };
            lTimer.Tick += delegate
            {
                Form lDialog = null;
                foreach (Form lForm in Application.OpenForms)
                    if (lForm != pMain && lForm.Visible && lForm.Modal) lDialog = lForm;
                // A dialog is answered on the tick after the one that first met it, so that it is no longer being set
                // up when it is answered (Mono's file dialog starts slowly on a new machine).
                if (lDialog != lSeen) { lSeen = lDialog; return; }
                if (lDialog == null) return;
                lSeen = null;
                lCaptions.Add(lDialog.Text);
                if (lAnswers.Count == 0) { lDialog.Close(); return; }
                string[] lParts = lAnswers.Dequeue().Split('|');
                if (lParts.Length > 1) Find<Control>(lDialog, c => c is TextBox || c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown).Text = lParts[0];
                Find<Button>(lDialog, b => b.Text == lParts[lParts.Length - 1]).PerformClick();
            };
            lTimer.Start();
            try { pAction(); }
            finally { lTimer.Stop(); lTimer.Dispose(); }
            return lCaptions;
        }

        /// <summary>Runs the action, which opens a popup menu, and clicks the item at the path in it (the item's owner
        /// raises ItemClicked, as a mouse click does: Mono keeps open tool strips in ToolStripManager), then closes it.</summary>
        public static void ChooseInPopup(Action pAction, params string[] pPath)
        {
            Timer lTimer = new Timer { Interval = 100 };
            lTimer.Tick += delegate
            {
                IList lStrips = (IList)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                ContextMenuStrip lMenu = lStrips.Cast<WeakReference>().Select(w => w.Target).OfType<ContextMenuStrip>().FirstOrDefault(m => m.Visible);
                if (lMenu == null) return;
                lTimer.Stop();
                ToolStripItemCollection lItems = lMenu.Items;
                ToolStripItem lItem = null;
                foreach (string lText in pPath)
                {
                    lItem = lItems.Cast<ToolStripItem>().First(i => i.Text == lText);
                    lItems = (lItem as ToolStripMenuItem)?.DropDownItems;
                }
                typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lItem.Owner, new object[] { new ToolStripItemClickedEventArgs(lItem) });
                lMenu.Close();
            };
            lTimer.Start();
            try { pAction(); }
            finally { lTimer.Dispose(); }
        }

        /// <summary>Whether the item is enabled once its menus open (each drop-down sets its items as it opens), in order.</summary>
        public static bool Offered(ToolStripItem pItem, params ToolStripDropDownItem[] pMenus)
        {
            foreach (ToolStripDropDownItem lMenu in pMenus) lMenu.ShowDropDown();
            bool lEnabled = pItem.Enabled;
            pMenus[0].HideDropDown();
            return lEnabled;
        }

        public static T Find<T>(Control pParent, Func<T, bool> pMatch) where T : Control
        {
            foreach (Control lChild in pParent.Controls)
            {
                if (lChild is T && pMatch((T)lChild)) return (T)lChild;
                T lFound = Find(lChild, pMatch);
                if (lFound != null) return lFound;
            }
            return null;
        }

        public static ToolStripItem FindItem(ToolStrip pStrip, string pText)
        {
            foreach (ToolStripItem lTop in pStrip.Items)
                if (lTop is ToolStripDropDownItem)
                    foreach (ToolStripItem lItem in ((ToolStripDropDownItem)lTop).DropDownItems)
                        if (lItem.Text == pText) return lItem;
            return null;
        }
    }
}
