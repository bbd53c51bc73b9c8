/*
 * Adds a stub pole tool to the host's menus and to its inventory right-click menu. From a
 * span/head anchor, the tool builds a stub pole as a new version of the selected pole and keeps
 * holding strength linked between the two. Poles that are versions of one another sit under the
 * same parent, and the link lives in working-data-store keys: a number under "PoleVersionNumber"
 * on each pole, and on each linked anchor the number of the pole at the other end plus a "Stub" or
 * "Parent" mark under "StubOrParent". Every handler is attached in AddToMenu. The menu handler
 * builds, relinks and pushes holding strength, the pole-created handler drops a number shared by
 * two poles, and the menu button reports each anchor's ratio of guy tension to pole capacity.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using PPL_Lib;
using WeifenLuo.WinFormsUI.Docking;

namespace RenneRix
{
    /// <summary>
    /// Plugin Interface to the host application.
    /// </summary>
    public class Plugin : PPLPluginInterface
    {
        #region Public Methods
        
        /// <summary>
        /// Required by PPLPluginInterface, determines what type of plugin this is at runtime.
        /// </summary>
        public PLUGIN_TYPE Type
        {
            get { return PLUGIN_TYPE.PLUGIN_FORM; }
        }

        /// <summary>
        /// Required by PPLPluginInterface, returns the name of the plugin shown in the host GUI
        /// </summary>
        public string Name
        {
            // The same text labels the menu item built in AddToMenu and, through Description, its
            // tooltip.
            get { return "Stub Pole Load Calculator"; }
        }

        /// <summary>
        /// Required by PPLPluginInterface, returns the description of the plugin shown in the host GUI
        /// </summary>
        public string Description
        {
            get { return Name; }
        }

        #endregion

        #region PPLPluginInterface Members

        /// <summary>
        /// Host main window, set by both AddForm and AddToMenu; every handler reaches the current
        /// pole, its load results and its sibling versions through it.
        /// </summary>
        PPLMain cPPLMain;
        PluginForm cForm;

        public bool continueYes;

        /// <summary>
        /// Required by PPLPluginInterface, supplies PPLMain for some plugin types
        /// </summary>
        public void AddForm(PPLMain pPPLMain)
        {
            this.cPPLMain = pPPLMain;

            // Create an instance of our plugin form. 
            // This is form where the user interface of the plugin is shown.
            cForm = new PluginForm();
            // A fixed GUID keys the form in the host's docked-panel table and is also what
            // PluginForm.GetPersistString returns, so the two always match.
            cForm.cGuid = new Guid("eb496b8c-ed4a-453e-ba32-097a49584782");
            cPPLMain.cDockedPanels.Add(cForm.cGuid.ToString(),cForm);
            // Show the form as a document in every DockPanel of the main form
            foreach(Control c in cPPLMain.Controls)
            {
                if(c is DockPanel)
                {
                    // The form is shown as a document in each DockPanel found among the main
                    // window's top-level controls, and Show() is called once more afterwards
                    // without a panel.
                    cForm.Show((c as DockPanel), DockState.Document);
                }
            }
            cForm.Show();
        }

        /// <summary>
        /// Required by PPLPluginInterface, returned clearance and sag provider 
        /// (optional, should return null if not used). 
        /// Used if your plugin needs to calculate the conductor position and wants to use a custom sag approach.
        /// </summary>
        /// <returns>Custom SagPoints provider</returns>
        public PPLClearance.ClearanceSagProvider GetClearanceSagProvider(PPLMain pMain)
        {
            return null;
        }

        /// <summary>
        /// Kept as a field so tsb_DropDownOpened can enable or disable it each time the Structure
        /// menu opens.
        /// </summary>
        ToolStripMenuItem cToolStripMenuItemButton;

        /// <summary>
        /// Required by PPLPluginInterface, supplies a tool strip object for populating the menu
        /// </summary>
        public void AddToMenu(PPLMain pPPLMain, ToolStrip pToolStrip)
        {
            this.cPPLMain = pPPLMain;

            cToolStripMenuItemButton = new ToolStripMenuItem(Name);
            cToolStripMenuItemButton.AutoToolTip = true;
            cToolStripMenuItemButton.ToolTipText = Description;

             // Index 3 is taken to be the Structure menu; if the item there is not a drop-down
             // button, the plugin item is placed nowhere, though its Click handler is still
             // attached below.
             int structMenuIndex = 3; // the Structure menu
            if (pToolStrip.Items[structMenuIndex] is ToolStripDropDownButton)
            {
                ToolStripDropDownButton aStructMenu = pToolStrip.Items[structMenuIndex] as ToolStripDropDownButton;
                // Both inserts go at Count - 1, so the existing last entry stays last: with [A, B,
                // Last] the item lands at index 2, then the separator goes in at the new Count - 1
                // = 3, giving [A, B, item, separator, Last].
                aStructMenu.DropDownItems.Insert(aStructMenu.DropDownItems.Count - 1, cToolStripMenuItemButton);
                aStructMenu.DropDownItems.Insert(aStructMenu.DropDownItems.Count - 1, new ToolStripSeparator());
                aStructMenu.DropDownOpened += new EventHandler(tsb_DropDownOpened);
            }
            cToolStripMenuItemButton.Click += new System.EventHandler(button_Click);

            // The inventory right-click menu drives the whole stub pole workflow, while the host's
            // own stub-as-version menu item shares the plugin button's Click handler.
            cPPLMain.cInventory.MenuEventHandlerEvent += new PPLInventoryForm.MenuEventHandler(cInventory_MenuEventHandlerEvent);

            cPPLMain.stubCreateAsVersionToolStripMenuItem.Click += new EventHandler(button_Click);
            // Pole creation is watched so that a new pole carrying an existing version number does
            // not leave two poles claiming the same link.
            cPPLMain.PoleCreated += new PPLMain.Pole_Created(plugin_PoleCreatedEvent);

            }

        /// <summary>
        /// If the current pole's version number is shared by more than one pole under its parent,
        /// the count including the current pole when it is among them, the current pole's number is
        /// cleared. Its anchors with a number also lose that number and their Stub/Parent mark, so
        /// the other pole keeps the link.
        /// </summary>
        private void plugin_PoleCreatedEvent()
        {
            if (cPPLMain.GetPole().ReadWorkingDataStore("PoleVersionNumber") != null && cPPLMain.GetPole().ReadWorkingDataStore("PoleVersionNumber") != "" )
            {
                string aVersionCheck = cPPLMain.GetPole().ReadWorkingDataStore("PoleVersionNumber");
                int aCount = 0;
                foreach (PPLPole pole in cPPLMain.GetPole().Parent.Children)
                {
                    if (pole.ReadWorkingDataStore("PoleVersionNumber") == aVersionCheck)
                    {
                        aCount++;
                    }
                }
                if (aCount > 1)
                {
                    cPPLMain.GetPole().WriteWorkingDataStore("PoleVersionNumber", "");
                    foreach (PPLElement element in cPPLMain.GetPole().Children)
                    {
                        if (element is PPLAnchor && element.ReadWorkingDataStore("PoleVersionNumber") != null && element.ReadWorkingDataStore("PoleVersionNumber") != "")
                        {
                            element.WriteWorkingDataStore("PoleVersionNumber", "");
                            element.WriteWorkingDataStore("StubOrParent", "");
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// Called both to build the right-click menu and to run a chosen item: pItemIndex of -1
        /// means the menu is being built, any other value is the ID of the picked item (3988 wood,
        /// 3989 steel, 3999 apply or recalculate). The first block offers and builds a stub pole,
        /// and the two blocks after it move holding strength across an existing link.
        /// </summary>
        private void cInventory_MenuEventHandlerEvent(object sender, PPLPopupMenu pMenu, PPLElement elemOver, ref int pItemIndex)
        {
            // Only span/head anchors on the active version that are not the Parent end of a link
            // get the build submenu; a Stub anchor still gets it, so a new stub can replace its
            // old link.
            if (isStubPoleCandidate(elemOver) && elemOver.GetPole().ActiveVersion && elemOver.ReadWorkingDataStore("StubOrParent") != "Parent")
            {
                if (pItemIndex == -1)
                {
                    PPLPopupMenu aStubTypeMenu = new PPLPopupMenu();
                    aStubTypeMenu.AppendString(3988, "Wood Pole"); 
                    aStubTypeMenu.AppendString(3989, "Steel Pole");
                    pMenu.AppendPopupMenu(aStubTypeMenu, "Build Stub Pole as Version with Capacity Calculation");

                }
                else if (pItemIndex == 3988)
                {
                    // Re-building from an anchor that is still linked asks first; on Yes,
                    // ShowContinueDialog strips the old version pole of its number and marks, so
                    // it can no longer be found by number.
                    if (isAlreadyLinked(elemOver)) // to make sure you receive this message only once
                    {
                        bool continueYes = ShowContinueDialog(elemOver);
                        if (!continueYes)
                        {
                            return;
                        }
                    }
                    // Holding strength is the summed maximum applied tension of this anchor's guys
                    // divided by the current pole's capacity summary: guys at 2000 and 3000 with a
                    // capacity of 2.5 give 5000 / 2.5 = 2000, and a capacity of 0 gives infinity
                    // rather than an exception.
                    double aCapacity = cPPLMain.CurrentPoleLoadInfo.CapacitySummaryMCU();
                    List<double> aNumList = new List<double>();
                    double aSum = 0;
                    PPLAnchor aAnchor = elemOver as PPLAnchor;
                    foreach (PPLGuyBrace guyBrace in aAnchor.Children)
                        {
                            double aNum = cPPLMain.CurrentPoleLoadInfo.GetGuyBraceReportingSummary(guyBrace).cMaxTensionApplied;
                            aNumList.Add(aNum);
                        }
                    for (int i=0; i<aNumList.Count; i++)
                        {
                            aSum += aNumList[i];
                        }
                    double holdingStrength = aSum / aCapacity ;

                    // assigning version name in working data store
                    int aMaxNum = 0;
                    foreach (PPLElement pole in cPPLMain.GetPole().Parent.Children)
                    {
                        if (pole.ReadWorkingDataStore("PoleVersionNumber") != null && pole.ReadWorkingDataStore("PoleVersionNumber")!= "" ) 
                        {
                            int aVerNum;
                            bool res = int.TryParse(pole.ReadWorkingDataStore("PoleVersionNumber"), out aVerNum);
                            if (res && aVerNum >= aMaxNum) { aMaxNum = aVerNum + 1; }
                        } 
                        else
                        {
                            pole.WriteWorkingDataStore("PoleVersionNumber", aMaxNum.ToString());
                            aMaxNum++;
                        }
                    }
                    // The anchor holds the number of the stub pole version it will point to and is
                    // marked as the Stub end; these writes stay if the dialog is cancelled or a
                    // value fails to convert.
                    elemOver.WriteWorkingDataStore("PoleVersionNumber",aMaxNum.ToString()); // assigning version name in working data store
                    elemOver.WriteWorkingDataStore("StubOrParent", "Stub");

                    PPLSchema schema = new PPLSchema();
                    schema.BuildSchema();
                    PPLWoodPole woodPole = new PPLWoodPole(schema);
                    // BuildNew copies the entered values one by one, FromElement shallow-fills
                    // from the element held in the form's Tag, and any other mode leaves the pole
                    // as constructed.
                    using (PPLNewWoodPoleForm form = new PPLNewWoodPoleForm(cPPLMain, elemOver.GetPole() as PPLWoodPole, true))  
                    {
                        if (form.ShowDialog() == DialogResult.OK)  
                        {
                            if (form.CreateMode == PPLNewWoodPoleForm.CreateModes.BuildNew)
                            {
                                try
                                {
                                    // A value that does not convert is shown, and no stub pole
                                    // is built.
                                    woodPole.SetValue("Class", form.comboBoxClass.Text);
                                    woodPole.SetValue("Circum6ft", Convert.ToDouble(form.comboBoxCircum6ft.Text));
                                    woodPole.SetValue("Species", form.comboBoxSpeciesType.Text);
                                    woodPole.SetValue("Species Code", form.comboBoxSpeciesCode.Text);
                                    woodPole.SetValue("Modulus of Rupture", Convert.ToDouble(form.comboBoxModulus.Text));
                                    woodPole.SetValue("Modulus of Elasticity", Convert.ToDouble(form.comboBoxElasticity.Text));
                                    // Dividing by 1728, the cubic inches in a cubic foot, turns a
                                    // per-cubic-foot density into a per-cubic-inch one, matching
                                    // the inch-based lengths below.
                                    woodPole.SetValue("Density", Convert.ToDouble(form.comboBoxDensity.Text) / 1728);
                                    // The chosen length, in feet, is looked up in cPoleLengths and
                                    // stored in inches both as the pole length and as the
                                    // manufactured length.
                                    double length = form.cPoleLengths[form.comboBoxLength.Text];
                                    woodPole.LengthInInches = (length * 12);
                                    woodPole.SetValue("PoleMfgLength", length * 12);
                                    // Tip radius comes from the entered tip circumference: 22 in /
                                    // (2π) ≈ 3.50 in.
                                    woodPole.SetValue("RadiusAtTipInInches", Convert.ToDouble(form.comboBoxTipCircum.Text) / (2 * Math.PI));
                                    // Setting depth is 10% of the length plus 24 in: a 40 ft pole
                                    // (480 in) is set 48 + 24 = 72 in deep.
                                    woodPole.SettingDepth = (woodPole.LengthInInches * .10) + 24.0;
                                    woodPole.SetValue("LineOfLead", 0.0);
                                    
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message);
                                    return;
                                }
                            }
                            else if (form.CreateMode == PPLNewWoodPoleForm.CreateModes.FromElement)
                            {
                                if (form.Tag is PPLElement)
                                    woodPole.ShallowFillFromElement(form.Tag as PPLElement);
                            }
                            form.DialogResult = DialogResult.Cancel;
                        }
                        else
                        {
                            form.DialogResult = DialogResult.Cancel;
                            return;
                        }
                    }
                    
                    PPLAnchor anchor = elemOver as PPLAnchor;
                    // After this call, the loop below treats any pole under the parent still
                    // lacking a version number as the new stub pole, since the numbering loop
                    // above gave every earlier pole one.
                    cPPLMain.BuildStubPole(anchor, woodPole, true);

                    // capacity transfer to parent anchors
                    List<double> manualTensionList = new List<double>();
                    double manualTension = 0;
                    // Each span/head anchor on that pole gets the selected pole's number, the
                    // stub's holding strength and the Parent mark, completing a cross-link: the
                    // Stub anchor holds the version pole's number and the Parent anchor holds the
                    // original pole's number.
                    foreach (PPLElement pole in cPPLMain.GetPole().Parent.Children)  // span/head calculations application
                    {
                        if (pole.ReadWorkingDataStore("PoleVersionNumber") == null)
                        {
                            pole.WriteWorkingDataStore("PoleVersionNumber",aMaxNum.ToString());

                            foreach (PPLElement element2 in pole.Children)  // span/head calculations application
                            {
                                if (element2 is PPLAnchor && isStubPoleCandidate(element2))
                                {
                                    double tension = -1;
                                    PPLAnchor anchor2 = element2 as PPLAnchor;
                                    foreach (PPLGuyBrace guyBrace2 in anchor2.Children)
                                    {
                                        // Every guy on the anchor must use manual tension; the
                                        // first one that does not ends the whole handler, leaving
                                        // that anchor and any later ones unlinked.
                                        if (guyBrace2.GetValueString("Tension Mode").Equals("Manual"))
                                        {
                                            tension = guyBrace2.GetValueDouble("Tension");
                                        }
                                        else
                                        {
                                            return;
                                        }
                                        manualTensionList.Add(tension);
                                    }
                                    for (int i = 0; i < manualTensionList.Count; i++)
                                    {
                                        manualTension += manualTensionList[i];
                                    }
                                    aSum = Math.Round(aSum);  // stub pole
                                    manualTension = Math.Round(manualTension); // created version
                                    element2.WriteWorkingDataStore("PoleVersionNumber", elemOver.GetPole().ReadWorkingDataStore("PoleVersionNumber"));
                                    element2.SetValue("HoldingStrength", holdingStrength);
                                    element2.WriteWorkingDataStore("StubOrParent", "Parent");
                                }
                            }
                        }
                    }
                }
                else if (pItemIndex == 3989)
                {
                    // The steel branch repeats the wood branch step for step, with the same
                    // numbering and linking rules; only the pole built and its dialog differ.
                    if (isAlreadyLinked(elemOver)) // to make sure you receive this message only once
                    {
                        bool continueYes = ShowContinueDialog(elemOver);
                        if (!continueYes)
                        {
                            return;
                        }
                    }
                    double aCapacity = cPPLMain.CurrentPoleLoadInfo.CapacitySummaryMCU();
                    List<double> aNumList = new List<double>();
                    double aSum = 0;
                    PPLAnchor aAnchor = elemOver as PPLAnchor;
                    foreach (PPLGuyBrace guyBrace in aAnchor.Children)
                    {
                        double aNum = cPPLMain.CurrentPoleLoadInfo.GetGuyBraceReportingSummary(guyBrace).cMaxTensionApplied;
                        aNumList.Add(aNum);
                    }
                    for (int i = 0; i < aNumList.Count; i++)
                    {
                        aSum += aNumList[i];
                    }
                    double holdingStrength = aSum / aCapacity;

                    // assigning version name in working data store
                    int aMaxNum = 0;
                    foreach (PPLElement pole in cPPLMain.GetPole().Parent.Children)
                    {
                        if (pole.ReadWorkingDataStore("PoleVersionNumber") != null && pole.ReadWorkingDataStore("PoleVersionNumber") != "")
                        {
                            int aVerNum;
                            bool res = int.TryParse(pole.ReadWorkingDataStore("PoleVersionNumber"), out aVerNum);
                            if (res && aVerNum >= aMaxNum) { aMaxNum = aVerNum + 1; }
                        }
                        else
                        {
                            pole.WriteWorkingDataStore("PoleVersionNumber", aMaxNum.ToString());
                            aMaxNum++;
                        }
                    }

                    elemOver.WriteWorkingDataStore("PoleVersionNumber", aMaxNum.ToString()); // assigning version name in working data store
                    elemOver.WriteWorkingDataStore("StubOrParent", "Stub");

                    PPLSchema schema = new PPLSchema();
                    schema.BuildSchema();
                    PPLSteelPole steelPole = new PPLSteelPole(schema);
                    // The new steel pole seeds the dialog; on OK the pole in the form's Tag
                    // replaces it, and a Tag that is not a PPLSteelPole leaves null.
                    using (PPLNewElementForm form = new PPLNewElementForm(cPPLMain, steelPole, true))
                    {
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            steelPole = form.Tag as PPLSteelPole;
                        }
                        else
                        {
                            return;
                        }
                    }
                    
                    cPPLMain.BuildStubPole(elemOver as PPLAnchor, steelPole, true);

                    // capacity transfer to parent anchors
                    List<double> manualTensionList = new List<double>();
                    double manualTension = 0;
                    foreach (PPLElement pole in cPPLMain.GetPole().Parent.Children)  // span/head calculations application
                    {
                        if (pole.ReadWorkingDataStore("PoleVersionNumber") == null)
                        {
                            pole.WriteWorkingDataStore("PoleVersionNumber", aMaxNum.ToString());

                            foreach (PPLElement element2 in pole.Children)  // span/head calculations application
                            {
                                if (element2 is PPLAnchor && isStubPoleCandidate(element2))
                                {
                                    PPLAnchor anchor = element2 as PPLAnchor;
                                    double tension = -1;
                                    foreach (PPLGuyBrace guyBrace2 in anchor.Children)
                                    {
                                        if (guyBrace2.GetValueString("Tension Mode").Equals("Manual"))
                                        {
                                            tension = guyBrace2.GetValueDouble("Tension");
                                        }
                                        else
                                        {
                                            return;
                                        }
                                        manualTensionList.Add(tension);
                                    }
                                    for (int i = 0; i < manualTensionList.Count; i++)
                                    {
                                        manualTension += manualTensionList[i];
                                    }
                                    aSum = Math.Round(aSum);  // stub pole
                                    manualTension = Math.Round(manualTension); // created version
                                    element2.WriteWorkingDataStore("PoleVersionNumber", elemOver.GetPole().ReadWorkingDataStore("PoleVersionNumber"));
                                    element2.SetValue("HoldingStrength", holdingStrength);
                                    element2.WriteWorkingDataStore("StubOrParent", "Parent");
                                }
                            }
                        }
                    }
                }
            }

            // Entries for an anchor that is one end of a live link: this block serves the Parent
            // end on the stub pole version, the next one the Stub end on the original pole. Both
            // use item 3999, told apart by the StubOrParent mark, and both return once their entry
            // is added while the menu is being built.
            if (elemOver is PPLAnchor && elemOver.ReadWorkingDataStore("PoleVersionNumber") != null && elemOver.ReadWorkingDataStore("StubOrParent").Equals("Parent") && elemOver.GetPole().ActiveVersion && isAlreadyLinked(elemOver))
            // this block is applying all parent version capacities to latest stub pole that user sees, according to ver num
            {
                if (pItemIndex == -1)
                {
                    pMenu.AppendString(3999, "Apply Capacity to Termination on Parent Pole", true);
                    return;
                }
                else if (pItemIndex == 3999)
                {
                    // Holding strength from this Parent anchor's guys is pushed back to the
                    // original pole. This anchor's number names the original pole and its own
                    // pole's number names the version, so the search finds the pole numbered like
                    // this anchor and, on it, the anchor numbered like this pole: the Stub anchor
                    // that started the link.
                    double aCapacity = cPPLMain.CurrentPoleLoadInfo.CapacitySummaryMCU();
                    List<double> aNumList = new List<double>();
                    double aSum = 0;
                    PPLAnchor aAnchor = elemOver as PPLAnchor;
                    foreach (PPLGuyBrace guyBrace in aAnchor.Children)
                    {
                        double aNum = cPPLMain.CurrentPoleLoadInfo.GetGuyBraceReportingSummary(guyBrace).cMaxTensionApplied;
                        aNumList.Add(aNum);
                    }
                    for (int i = 0; i < aNumList.Count; i++)
                    {
                        aSum += aNumList[i];
                    }
                    double holdingStrength = aSum / aCapacity;
                    int aVerCalcPole = -1;
                    int aCurSelPole = -1;
                    // A number that does not parse leaves 0 in the out value, not -1, so the -1
                    // starting values do not survive a failed parse.
                    int.TryParse(elemOver.ReadWorkingDataStore("PoleVersionNumber"), out aVerCalcPole);
                    int.TryParse(elemOver.GetPole().ReadWorkingDataStore("PoleVersionNumber"), out aCurSelPole);
                    foreach (PPLPole pole in elemOver.GetPole().Parent.Children)
                    {
                        int aPoleNum = -1;
                        int.TryParse(pole.ReadWorkingDataStore("PoleVersionNumber"), out aPoleNum);
                        if (aPoleNum == aVerCalcPole)
                        {
                            foreach (PPLElement element2 in pole.Children)
                            {
                                int aElem = -1;
                                if (element2 is PPLAnchor && element2.ReadWorkingDataStore("PoleVersionNumber") != null)
                                {
                                    int.TryParse(element2.ReadWorkingDataStore("PoleVersionNumber"), out aElem);
                                    if (aElem == aCurSelPole) { element2.SetValue("HoldingStrength", holdingStrength); }
                                }
                            }
                        }
                    }
                }
            }
            else if (elemOver is PPLAnchor && elemOver.ReadWorkingDataStore("PoleVersionNumber") != null && elemOver.ReadWorkingDataStore("StubOrParent").Equals("Stub") && elemOver.GetPole().ActiveVersion && isAlreadyLinked(elemOver))
            // this block is applying parent version capacities to the original pole from which the pole version creation is invoked, acc to ver num
            {
                if (pItemIndex == -1)
                {
                    pMenu.AppendString(3999, "Recalculate tension and capacity to stub pole", true);  
                    return;
                }
                else if (pItemIndex == 3999)
                {
                    // Mirror of the block above: from the Stub anchor, the search finds the
                    // version pole, numbered like this anchor, and its Parent anchors, numbered
                    // like the original pole, then sets their holding strength and tensions from
                    // this anchor's results.
                    double aCapacity = cPPLMain.CurrentPoleLoadInfo.CapacitySummaryMCU();
                    List<double> aNumList = new List<double>();
                    double aSum = 0;
                    PPLAnchor aAnchor = elemOver as PPLAnchor;
                    foreach (PPLGuyBrace guyBrace in aAnchor.Children)
                    {
                        double aNum = cPPLMain.CurrentPoleLoadInfo.GetGuyBraceReportingSummary(guyBrace).cMaxTensionApplied;
                        aNumList.Add(aNum);
                    }
                    for (int i = 0; i<aNumList.Count; i++)
                    {
                        aSum += aNumList[i];
                    }
                    double holdingStrength = aSum / aCapacity;
                    int aVerCalcPole = -1;
                    int aCurSelPole = -1;
                    int.TryParse(elemOver.ReadWorkingDataStore("PoleVersionNumber"), out aVerCalcPole);
                    int.TryParse(elemOver.GetPole().ReadWorkingDataStore("PoleVersionNumber"), out aCurSelPole);
                    foreach (PPLPole pole in elemOver.GetPole().Parent.Children)
                    {
                        int aPoleNum = -1;
                        int.TryParse(pole.ReadWorkingDataStore("PoleVersionNumber"), out aPoleNum);
                        if (aPoleNum == aVerCalcPole)
                        {
                            foreach (PPLElement element2 in pole.Children)
                            {
                                int aElem = -1;
                                if (element2 is PPLAnchor && element2.ReadWorkingDataStore("PoleVersionNumber") != null )
                                {
                                    int.TryParse(element2.ReadWorkingDataStore("PoleVersionNumber"), out aElem); // this is for parent span GB so that capacity is transferred to anchor
                                    if (aElem == aCurSelPole) { element2.SetValue("HoldingStrength", holdingStrength);
                                        int i = 0;
                                        // Tensions are copied by position, so the target anchor's
                                        // guys must line up in order with this anchor's guys; its
                                        // guys past this anchor's count keep their tension.
                                        foreach (PPLGuyBrace guyBrace in element2.Children)
                                        {
                                            if (i >= aNumList.Count) { break; }
                                            guyBrace.SetValue("Tension", aNumList[i]); 
                                            i++;
                                        }
                                    } 
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An anchor counts as a candidate only when its first guy brace is of type Span/Head;
        /// later guys are never checked, and an anchor with no guys, or any element that is not an
        /// anchor, gives false.
        /// </summary>
        private bool isStubPoleCandidate(PPLElement pCheck)
        {
            if (pCheck is PPLAnchor)
            {
                foreach (PPLGuyBrace gc in pCheck.Children) 
                {
                    if (gc.GetValueString("Type") == "Span/Head")
                    {
                        return true;
                    }
                    else
                    { return false; }
                }
            }
            return false;
        }

        /// <summary>
        /// Asks before a new stub replaces a link. On Yes, each pole beside the anchor's pole,
        /// found under the anchor's grandparent, whose number equals the anchor's loses that
        /// number, and its numbered children lose their number and Stub/Parent mark. The anchor's
        /// own number is left for the caller to overwrite. Returns true on Yes even when the
        /// anchor's number does not parse, and false on No.
        /// </summary>
        private bool ShowContinueDialog(PPLElement elemOver)
        {
           
            DialogResult result = PPLMessageBox.Show("This span/head termination already has a stub pole version created. If you create another stub pole version, it will destroy the link to the current stub version (capacity will not be able to be applied to/from that version any longer). Do you with to continue?", "Version Created", MessageBoxButtons.YesNo);
          
            if (result == DialogResult.Yes) // if it contains a linked stub pole, do this
            {
                int num = 0;
                int num2 = 0;
                bool res =int.TryParse(elemOver.ReadWorkingDataStore("PoleVersionNumber"), out num);
                if (res)
                {
                    foreach (PPLPole pole in elemOver.Parent.Parent.Children)
                    {
                        bool res2 = int.TryParse(pole.ReadWorkingDataStore("PoleVersionNumber"), out num2);
                        if(res2 && num == num2) // change the ver num if it matches
                        {
                            pole.WriteWorkingDataStore("PoleVersionNumber", "");
                            foreach (PPLElement ele in pole.Children)
                            {
                                if (ele.ReadWorkingDataStore("PoleVersionNumber") != null)
                                {
                                    ele.WriteWorkingDataStore("PoleVersionNumber", "");
                                    ele.WriteWorkingDataStore("StubOrParent", "");
                                }
                            }
                        }
                    }

                }
                
                return true;

            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reports whether an element still has a partner with the same version number: an anchor
        /// looks for a pole under the parent of its own pole, own pole included, and a pole looks
        /// for an anchor on any pole under its parent. When none is found, the checked element's
        /// number is cleared, so a call can change what later reads see. Other element types and
        /// unnumbered elements give false.
        /// </summary>
        private bool isAlreadyLinked(PPLElement pCheck)
        {
           string aCheck = null;
           bool aOK = false;
            if (pCheck is PPLAnchor)
            {
                if (pCheck.ReadWorkingDataStore("PoleVersionNumber") != null && pCheck.ReadWorkingDataStore("PoleVersionNumber") != "" ) 
                {
                   aCheck = pCheck.ReadWorkingDataStore("PoleVersionNumber");
 
                   foreach (PPLPole pole in pCheck.Parent.Parent.Children)
                       {
                           if (pole.ReadWorkingDataStore("PoleVersionNumber") != null && pole.ReadWorkingDataStore("PoleVersionNumber").Equals(aCheck))
                           {
                               aOK = true;
                               return true;
                           } 
                       }
                       if (!aOK)
                       {
                          pCheck.WriteWorkingDataStore("PoleVersionNumber", "");
                          return false;
                       }
                } 
                else
                {return false;}
            } else if (pCheck is PPLPole)
            {
                if (pCheck.ReadWorkingDataStore("PoleVersionNumber") != null && pCheck.ReadWorkingDataStore("PoleVersionNumber") != "")
                {
                    aCheck = pCheck.ReadWorkingDataStore("PoleVersionNumber");
                    foreach (PPLPole pole in pCheck.Parent.Children)
                    {
                        foreach (PPLAnchor anchor in pole.Children)
                        {
                            if (anchor.ReadWorkingDataStore("PoleVersionNumber") != null && anchor.ReadWorkingDataStore("PoleVersionNumber").Equals(aCheck))
                            {
                                aOK = true;
                                return true;
                            }
                        }
                    }
                    if (!aOK)
                    {
                        pCheck.WriteWorkingDataStore("PoleVersionNumber", "");
                        return false;
                    }
                }
            }
            return false;
            
        }
        
        // Enable / disable the menu item of the plugin
        // based on whether the mainstructure has been created.
        void tsb_DropDownOpened(object sender, EventArgs e)
        {
            bool thereIsAStructure = false;

            if (cPPLMain != null)
            {
               thereIsAStructure = cPPLMain.GetMainStructure() != null;
            }

            // With no host window stored, the item stays disabled.
            cToolStripMenuItemButton.Enabled = thereIsAStructure;
        }

        void button_Click(object sender, EventArgs e)
        {
            try
            {
                // The user has pressed the button 
                DoPluginOperation(); 
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
		}

        /// <summary>
        /// This method will be run when the user presses the menu button.
        /// </summary>
        void DoPluginOperation()
        {
            // One capacity summary for the current pole is shared by every anchor. Each anchor's
            // guy tensions are summed afresh, with the list and sum reset per anchor, divided by
            // it and shown in a separate message box. Anchors that are not span/head candidates
            // report 0, or NaN when the capacity is 0.
            double aCapacity = cPPLMain.CurrentPoleLoadInfo.CapacitySummaryMCU();
            List<double> aNumList = new List<double>();
            double aSum = 0;
            foreach (PPLElement aElement in cPPLMain.GetPole().Children)
            {
                if (aElement is PPLAnchor)
                {
                    aNumList.Clear();
                    aSum = 0;

                    PPLAnchor aAnchor = aElement as PPLAnchor;
                    if(isStubPoleCandidate(aElement))
                    {
                        foreach (PPLGuyBrace guyBrace in aAnchor.Children)
                        {
                            double aNum = cPPLMain.CurrentPoleLoadInfo.GetGuyBraceReportingSummary(guyBrace).cMaxTensionApplied;
                            aNumList.Add(aNum);
                        }
                    }
                    
                    
                    for (int i=0; i<aNumList.Count; i++)
                    {
                        aSum += aNumList[i];
                    }
                    double holdingStrength = aSum / aCapacity ;
                    // CoordinateA is held in radians and shown in degrees.
                    PPLMessageBox.Show("Stub Pole Capacity of " + aElement.GetValueString("Description") + " at " + PPL_Lib.PPLGridModel.Attribute.RadiansToDegrees(aElement.GetValueDouble("CoordinateA")) + "°: " + holdingStrength.ToString());
                }

            }

        }

        #endregion

        /// <summary>
        /// Placeholder dockable document holding one label; its only tie to the rest of the plugin
        /// is cGuid, which AddForm sets.
        /// </summary>
        class PluginForm : WeifenLuo.WinFormsUI.Docking.DockContent
        {
            public Guid cGuid;
           
            public PluginForm()
            {
                base.Name = "pluginForm";
                this.Text = "Plugin"; // Title of the Form when it's building in a dockable window
                

                System.Windows.Forms.Label label = new System.Windows.Forms.Label();
                label.AutoSize = true;
                label.Name = "helloLabel";
                label.Text = "Hello World";
                label.Location = new System.Drawing.Point(20, 20);
                label.Visible = true;

                base.Controls.Add(label);
            }

            /// <summary>
            /// DockPanel Suite stores this string in saved layouts to identify the content; it is
            /// the same GUID AddForm used as the docked-panel key.
            /// </summary>
            protected override string GetPersistString()
            {
                return cGuid.ToString();
            }
        }
    }
}
