/*
 * Hosts the wizard control in a dockable form and adds a "Create Pole" item to the drop-down of
 * the first item in the first ToolStrip inside that control. Clicking the item writes the
 * control's schema and analysis to fixed files in the temp folder. It hands those files to a
 * ModelGenerator, schema first and model second, and then tells the main object a pole was
 * created. Each time the drop-down opens, the item is enabled only if the analysis has a non-empty
 * ProjectID.
 */
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using PPL_Lib;
using OCalcLE_ModelGen;
using LoadCalc;
using System.Xml;

namespace OCalcLE_Wizard
{
    public partial class OCalcLE_WizardForm : DockContent
    {
        private PPLMain cPPLMain;
        private OCalcLE_Test.OCalcLE_Control oCalcLE_Control1;
        public Guid cGuid;
        private ToolStripMenuItem createPoleMenuItem;

        /// <summary>
        /// Returns the Guid the plugin assigns after construction, so the form's persisted identity
        /// is that Guid's string.
        /// </summary>
        protected override string GetPersistString()
        {
            return cGuid.ToString();
        }

        public OCalcLE_WizardForm(PPLMain pPPLMain)
        {
            cPPLMain = pPPLMain;
            this.InitializeComponent();
        }

        private void OCalcLE_WizardForm_Load(object sender, EventArgs e)
        {
            ToolStrip lTS;
            ToolStripMenuItem lDD;
            foreach(Control lC in oCalcLE_Control1.Controls)
            {
                if(lC is ToolStrip)
                {
                    lTS = lC as ToolStrip;
                    lDD = lTS.Items[0] as ToolStripMenuItem;

                    lDD.DropDownOpening += new System.EventHandler(this.fileMenu_DropDownOpening); 
                    lDD.DropDownItems.Add(new ToolStripSeparator());

                    createPoleMenuItem = new ToolStripMenuItem("Create &Pole");
                    createPoleMenuItem.Click += new System.EventHandler(this.createPole_Click);
                    lDD.DropDownItems.Add(createPoleMenuItem);

                    // Only the first ToolStrip found is extended; without the break, every
                    // ToolStrip would get a separator and item, and createPoleMenuItem would refer
                    // to the last one added.
                    break;
                }
            }

        }

        private void createPole_Click(object sender, EventArgs e)
        {
            // Stops here if the save prompt for the current pole is not passed; otherwise the open
            // pole is closed before a new one is generated.
            if (!cPPLMain.TestAndPromptSave())
                return;

            this.cPPLMain.DoClosePole();

            try
            {
                ModelGenerator lMG = new ModelGenerator(cPPLMain);

                string lSchemaDotGetTempPath = System.IO.Path.GetTempPath();
                // The name is fixed, so each run overwrites the previous file; GetTempPath ends
                // with a directory separator, which makes plain concatenation give a valid path.
                string lSchemaFilename = lSchemaDotGetTempPath + "WizardSchema" + ".lccfg";

                using (XmlTextWriter lXTW1 = new XmlTextWriter(lSchemaFilename, System.Text.Encoding.UTF8))
                {
                    lXTW1.Formatting = Formatting.Indented;
                    lXTW1.Indentation = 4;

                    LoadCalc.SerializationWriterXml lXSW1 = new LoadCalc.SerializationWriterXml(lXTW1);
                    this.oCalcLE_Control1.cSchema.Save(lXSW1);

                    lXTW1.Flush();
                }

                // The writer has been disposed by now, so the schema file is complete on disk
                // before it is read.
                lMG.LoadSchema(lSchemaFilename);

                string lModelDotGetTempPath = System.IO.Path.GetTempPath();
                string lModelFilename = lModelDotGetTempPath + "WizardAnalysis" + ".lcanx";

                using (XmlTextWriter lXTW2 = new XmlTextWriter(lModelFilename, System.Text.Encoding.UTF8))
                {
                    lXTW2.Formatting = Formatting.Indented;
                    lXTW2.Indentation = 4;

                    LoadCalc.SerializationWriterXml lXSW2 = new LoadCalc.SerializationWriterXml(lXTW2);
                    this.oCalcLE_Control1.cAnalysis.Save(lXSW2);

                    lXTW2.Flush();
                }

                lMG.BuildPoleModel(lModelFilename);

                this.cPPLMain.PoleCreatedOrVersioned(false, true);
            }
            catch (Exception lEx)
            {
                // Any failure in writing either file or in generation is only reported, and no
                // pole notification is sent.
                MessageBox.Show(lEx.Message);
                return;
            }


        }

        private void fileMenu_DropDownOpening(object sender, EventArgs e)
        {
            // Runs on every opening, so the state follows the current analysis: a null or ""
            // ProjectID disables the item.
            this.createPoleMenuItem.Enabled = oCalcLE_Control1.cAnalysis.ProjectID != null && !(oCalcLE_Control1.cAnalysis.ProjectID == string.Empty);
        }
    }
}
