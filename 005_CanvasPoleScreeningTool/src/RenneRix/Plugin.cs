/*
 * Host tool plugin that puts a Canvas Pole Screening entry into a toolbar drop-down and opens the
 * screening form as a modal dialog when the entry is clicked.
 */
using System;
using PPL_Lib;
using System.Windows.Forms;

namespace RenneRix
{
    public class Plugin : PPLPluginInterface
    {
        private PPLMain cPPLMain;

        public PLUGIN_TYPE Type => PLUGIN_TYPE.Tool;
        public string Name => "Canvas Pole Screening";
        public string Description => Name;

        /// <summary>
        /// Calling AddForm always throws, because this plugin is used only through the menu.
        /// </summary>
        public void AddForm(PPLMain pPPLMain) => throw new System.NotImplementedException(Name + " is not a docked plugin.");
        /// <summary>
        /// Static handler: each AddToMenu call replaces it, while menu items added earlier keep the
        /// handler they were wired to.
        /// </summary>
        static MenuItemClickHandler gClickHandler = null;

        public void AddToMenu(PPLMain pPPLMain, ToolStrip pToolStrip)
        {
            gClickHandler = new MenuItemClickHandler();
            gClickHandler.cPPLMain = pPPLMain;

            ToolStripMenuItem lMenuItem = new ToolStripMenuItem(Name);

            // The entry goes at the top of the drop-down at toolbar index 3, above a new
            // separator. If that item isn't a drop-down button, the entry is created and wired but
            // never shown.
            int lInsertPosition = 3;
            if (pToolStrip.Items[lInsertPosition] is ToolStripDropDownButton)
            {
                ToolStripDropDownButton lTSDDB = pToolStrip.Items[lInsertPosition] as ToolStripDropDownButton;
                lTSDDB.DropDownItems.Insert(0, new ToolStripSeparator());
                lTSDDB.DropDownItems.Insert(0, lMenuItem);
            }
            lMenuItem.Click += new System.EventHandler(gClickHandler.button_Click);
        }

        public PPLClearance.ClearanceSagProvider GetClearanceSagProvider(PPLMain pMain) => null;
    }

    public class MenuItemClickHandler
    {
        public PPLMain cPPLMain;
        public void button_Click(object sender, EventArgs e)
        {
            // The form is disposed as soon as the modal dialog closes.
            using (CanvasPoleScreeningTool.CanvasPoleScreeningForm lForm = new CanvasPoleScreeningTool.CanvasPoleScreeningForm(cPPLMain))
            {
                cPPLMain.SetToolFormPosition(lForm);
                lForm.ShowDialog();
            }
        }
    }
}
