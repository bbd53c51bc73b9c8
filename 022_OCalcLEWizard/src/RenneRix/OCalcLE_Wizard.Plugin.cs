/*
 * Exposes the wizard as a form-type plugin for the host. When the host calls AddForm, the plugin
 * creates the wizard form with a fixed Guid and registers it in cDockedPanels under that Guid's
 * string. It then shows the form as a document in each DockPanel among the main object's controls.
 * It supplies no clearance provider and adds no menu items.
 */
using System;
using PPL_Lib;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace RenneRix
{
    public class Plugin : PPLPluginInterface
    {
        private PPLMain cPPLMain;
        private OCalcLE_Wizard.OCalcLE_WizardForm cForm;

        public PLUGIN_TYPE Type
        {
            get { return PLUGIN_TYPE.FORM; }
        }

        public string Name
        {
            get { return "OCalc LE Wizard"; }
        }

        public string Description
        {
            get { return this.Name; }
        }
            
        public void AddForm(PPLMain pPPLMain)
        {
            cPPLMain = pPPLMain;

            cForm = new OCalcLE_Wizard.OCalcLE_WizardForm(cPPLMain);
            // A constant Guid keeps the registration key and persist string the same on every run.
            Guid lGuid = new Guid("8d01c952-6d97-4b09-815b-ebe6715d2eb3");
            cForm.cGuid = lGuid;
            cPPLMain.cDockedPanels.Add(cForm.cGuid.ToString(), cForm);

            foreach (Control lControl in cPPLMain.Controls)
            {
                if (lControl is DockPanel)
                {
                    cForm.Show(lControl as DockPanel, DockState.Document);
                }
            }

            // Called after the docking loop, so the form is shown even when no DockPanel is found.
            cForm.Show();
        }

        public PPL_Lib.PPLClearance.ClearanceSagProvider GetClearanceSagProvider(PPL_Lib.PPLMain pMain)
        {
            return null;
        }

        /// <summary>
        /// Left empty; the Create Pole item is added by the form itself when it loads.
        /// </summary>
        public void AddToMenu(PPLMain pPPLMain, ToolStrip pToolStrip)
        {
        }
    }
}
