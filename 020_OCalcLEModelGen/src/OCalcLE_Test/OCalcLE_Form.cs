using System;
using System.Windows.Forms;

namespace OCalcLE_Test
{
    /// <summary>
    /// The LE collection window: an OCalcLE_Control that opens with the configuration InitialSchemaPath and,
    /// if given, the analysis InitialAnalysisPath; QuickStart runs the analysis as soon as the window shows.
    /// </summary>
    public class OCalcLE_Form : Form
    {
        public string InitialSchemaPath = string.Empty;
        public string InitialAnalysisPath = string.Empty;
        public bool QuickStart;
        public readonly OCalcLE_Control cControl = new OCalcLE_Control { Dock = DockStyle.Fill };

        /// <summary>pQuickStart: run the analysis at once (as QuickStart).</summary>
        public OCalcLE_Form(bool pQuickStart)
        {
            QuickStart = pQuickStart;
            Text = "LoadCalc Analysis";
            Width = 700;
            Height = 600;
            Controls.Add(cControl);
            Load += delegate
            {
                try
                {
                    if (!string.IsNullOrEmpty(InitialSchemaPath)) cControl.LoadSchema(InitialSchemaPath);
                    if (!string.IsNullOrEmpty(InitialAnalysisPath)) cControl.LoadAnalysis(InitialAnalysisPath);
                    if (QuickStart) cControl.RunAnalysis();
                }
                catch (Exception ex) { MessageBox.Show(ex.Message); }
            };
        }
    }
}
