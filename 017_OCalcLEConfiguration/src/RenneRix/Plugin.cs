/*
 * Registers one docked configuration form with the host: AddForm creates it, gives it a fixed
 * identifier, stores it in the host's docked-panel table under that identifier, and shows it as a
 * document.
 */
using System;
using System.Windows.Forms;
using PPL_Lib;
using WeifenLuo.WinFormsUI.Docking;
using OCalcLE_Engine;
using OCalcLE_Configuration;

namespace RenneRix
{
    public class Plugin : PPLPluginInterface
    {
        #region PLUGIN Interface

        public PLUGIN_TYPE Type
        {
            get { return PLUGIN_TYPE.PLUGIN_NORMAL; }
        }

        public string Name
        {
            get { return "OCalc LE Collection Configuration"; }
        }

        public string Description
        {
            get { return this.Name; }
        }

        private PPLMain cPPLMain;
        private OCalcLE_ConfigurationForm cConfigurationForm;

        public void AddForm(PPLMain pPPLMain)
        {
            cPPLMain = pPPLMain;
            cConfigurationForm = new OCalcLE_ConfigurationForm(pPPLMain);
            // The literal Guid keeps the form's key in cDockedPanels the same on every run.
            cConfigurationForm.cGuid = new Guid("c60f9e7b-d794-462d-b119-000ac07badea");
            // With the close button off and hidden, the user cannot close the panel.
            cConfigurationForm.CloseButton = false;
            cConfigurationForm.CloseButtonVisible = false;
            cPPLMain.cDockedPanels.Add(cConfigurationForm.cGuid.ToString(), cConfigurationForm);
            foreach (Control el in cPPLMain.Controls)
            {
                if (el is DockPanel)
                {
                    // Runs once per DockPanel found; with none, the form is registered but never
                    // shown.
                    cConfigurationForm.Show(el as DockPanel, DockState.Document);
                }
            }

        }

        /// <summary>
        /// No menu items are added.
        /// </summary>
        public void AddToMenu(PPLMain pPPLMain, ToolStrip pToolStrip)
        {
        }

        public PPLClearance.ClearanceSagProvider GetClearanceSagProvider(PPLMain pMain)
        {
            return null;
        }

        #endregion
    }
}
