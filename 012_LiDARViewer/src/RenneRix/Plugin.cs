/*
 * Plugs the LiDAR window into the host program. AddForm creates the window with a fixed GUID,
 * files it under that GUID string in the host's docked panels, floats it in each DockPanel among
 * the host's controls, and shows it. AddToMenu adds an item named by Name to the host's first
 * toolbar drop-down.
 */
using System;
using System.Resources;
using System.Windows.Media.Media3D;
using System.ComponentModel;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using PPL_Lib;
using LiDAR_Viewer;

namespace RenneRix
{
	public class Plugin : PPLPluginInterface
	{
		private PPLMain cPPLMain;
		private LiDAR cLiDAR;
		private ToolStripMenuItem cToolStripButton;

		public PLUGIN_TYPE Type
		{
			get { return PLUGIN_TYPE.Plugin; }
		}

		public string Name 
		{
			get { return "LiDAR Viewer"; }
		}

		public string Description
		{
		    get { return Name; }
		}

		public void AddForm(PPLMain pPPLMain)
        {
            cPPLMain = pPPLMain;
			cLiDAR = new LiDAR(cPPLMain);
			// A fixed GUID keeps the persist string the same in every session, matching the key in
			// cDockedPanels.
			cLiDAR.cGuid = new Guid("B0C2A824-55AD-4ace-A3BC-BCAE568A9F3A");
			cPPLMain.cDockedPanels.Add(cLiDAR.cGuid.ToString(), cLiDAR);
			
			foreach (Control cTemp in cPPLMain.Controls)
			{
				if (cTemp is DockPanel)
				{
					cLiDAR.Show(cTemp as DockPanel, DockState.Float);
				}
			}
			cLiDAR.Show();
        }

		public PPLClearance.ClearanceSagProvider GetClearanceSagProvider(PPLMain pMain)
		{
			return null;
		}

	    public void AddToMenu(PPLMain pPPLMain, ToolStrip pToolStrip)
        {
            cPPLMain = pPPLMain;
			cToolStripButton = new ToolStripMenuItem(Name);
			int i = 0;
			// Only the first toolbar item is checked. Both inserts go just before the last entry,
			// so the order becomes item, separator, then the old last entry.
			if (pToolStrip.Items[i] is ToolStripDropDownButton)
			{
                ToolStripDropDownButton cButton = pToolStrip.Items[i] as ToolStripDropDownButton;
				cButton.DropDownItems.Insert(cButton.DropDownItems.Count-1, cToolStripButton);
				cButton.DropDownItems.Insert(cButton.DropDownItems.Count-1, new ToolStripSeparator());
			}
            cToolStripButton.Click += new System.EventHandler(cToolStripButton_Click);
        }

		private void cToolStripButton_Click(object sender, EventArgs e)
		{
		}
	}
}
