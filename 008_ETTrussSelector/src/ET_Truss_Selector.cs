/*
 * Runs a Windows Forms dialog that chooses a truss restoration for the host's current wood pole.
 * It charts bending capacity and applied load against height, can add restoration elements to the
 * pole, and can build a printable report. On load it builds a TrussCalcs helper for the pole,
 * fills a two-column property list, finds the highest overloaded height, presets the truss length
 * from it and runs auto-selection. FindTruss and the user's control changes both lead to
 * ShowTrussInfo, which refreshes the list rows and redraws the chart. The shared cProcChanges flag
 * stops the change handlers from reacting while code sets controls itself.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ZedGraph;
using PPL_Lib;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;


namespace ET_Truss_Selector
{
    /// <summary>
    /// Form that holds the selection state between events. cTrussCalcs carries the chosen truss,
    /// its length in feet and the derived capacities that the chart, the pole update and the report
    /// all read.
    /// </summary>
    public class ET_Truss_Selector : Form
    {
        /// <summary>
        /// Report styling values. CreateReport passes them to Cell, and MakeCell sorts each
        /// argument by its runtime type.
        /// </summary>
        MigraDocCore.DocumentObjectModel.Color Yellow = Colors.LightYellow;
        MigraDocCore.DocumentObjectModel.Color White = Colors.White;
        MigraDocCore.DocumentObjectModel.Font cSmallFont = new MigraDocCore.DocumentObjectModel.Font("Arial", Unit.FromPoint(7.85));
        MigraDocCore.DocumentObjectModel.Font cStandardFont = new MigraDocCore.DocumentObjectModel.Font("Arial", Unit.FromPoint(9.75));
        /// <summary>
        /// The alignments are consts so they read as short arguments in the long AddRow calls of
        /// CreateReport.
        /// </summary>
        const ParagraphAlignment JustifyRight = ParagraphAlignment.Right;
        const ParagraphAlignment JustifyLeft = ParagraphAlignment.Left;
        const ParagraphAlignment JustifyCenter = ParagraphAlignment.Center;

        /// <summary>
        /// Catalog poles of a lower class string than the current pole, keyed by class. It is
        /// filled only on the first drop-down of effectivePoleClass, and SortedDictionary keeps the
        /// keys in string order for the combo box.
        /// </summary>
        SortedDictionary<string, PPLPoleClassSolver.SolverPoleData> similarPoles = new SortedDictionary<string, PPLPoleClassSolver.SolverPoleData>();

        /// <summary>
        /// NaN means no height was found where applied moment exceeds capacity. Otherwise it holds
        /// the highest such height in the same units as the pole load heights, which the code
        /// divides by 12 to get feet.
        /// </summary>
        double cHeightOfOverload = double.NaN;
        private PPLMain cPPLMain;
        private PPLWoodPole cPole;
        private TrussCalcs cTrussCalcs;
        /// <summary>
        /// Widest chord angle, in whole degrees, between the truss inside width and the pole,
        /// checked at groundline and at the truss top. CalcTrussFitAngle sets it and the list and
        /// the report read it.
        /// </summary>
        private double cTrussFitAngleDeg;
        private double cTransWindLF = 1;
        /// <summary>
        /// While false, the control change handlers return at once. Code clears it before setting
        /// combo boxes or numeric controls so those sets do not start a second recalculation.
        /// </summary>
        private bool cProcChanges = true;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private ZedGraph.ZedGraphControl zedGraphControl1;
        private System.Windows.Forms.ComboBox selectedTruss;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown trussLength;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button runReport;
        private System.Windows.Forms.Button applyToPole;
        private System.Windows.Forms.Button trussInfo;
        private System.Windows.Forms.Button autoSelectTruss;
        private System.Windows.Forms.ComboBox effectivePoleClass;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button calculatedValues;
        public System.Windows.Forms.NumericUpDown trussCount;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown maxFitAngle;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox allowDoubleTrusses;
        private System.Windows.Forms.Button button1;

        /// <summary>
        /// InitializeComponent has to run first so that the checkbox exists before the host
        /// restores its saved checked state.
        /// </summary>
        public ET_Truss_Selector(PPLMain pPPLMain)
        {
            this.cPPLMain = pPPLMain;
            InitializeComponent();
            cPPLMain.RestoreCheckedState(this.allowDoubleTrusses);
        }

        /// <summary>
        /// True only when the user's Windows domain, upper-cased and trimmed, equals one fixed name
        /// and the registry flag Hide_ET_Truss_Extra_Info is not set. It decides whether the
        /// diagnostic buttons and the rigidity row appear.
        /// </summary>
        bool ShowCalculations
        {
            get
            {
                string lDomainName;

                // Reading the domain name can throw. The placeholder used instead never matches,
                // so the property then returns false.
                try
                {
                    lDomainName = Environment.UserDomainName.ToUpper().Trim();
                }
                catch
                {
                    lDomainName = "DomainNA";
                }

                if (lDomainName == "GALROVIK")
                {
                    if (cPPLMain.GetRegistryValueBool("Checked", "Hide_ET_Truss_Extra_Info", false))
                        return false;

                    return true;
                }
                else return false;
            }
        }

        // Form handlers
        #region Event Handlers

        private void ET_Truss_Selector_Load(object sender, EventArgs e)
        {

            // The effective class selector is always hidden. Its handlers can still run from code,
            // because autoSelectTruss_Click sets its index.
            label6.Visible = false;
            effectivePoleClass.Visible = false;

            // Hidden buttons are also disabled, so they cannot be triggered by keyboard either.
            if (!this.ShowCalculations)
            {
                trussInfo.Visible = false;
                this.calculatedValues.Visible = false;

                trussInfo.Enabled = false;
                this.calculatedValues.Enabled = false;

            }

            // Handlers are held off here because trussLength is set below before cTrussCalcs
            // exists, and trussLength_ValueChanged would otherwise use it.
            cProcChanges = false;
            if (PPLGridModel.Attribute.UnitsConvention == PPLGridModel.Attribute.UNITS_CONVENTION.UC_METRIC)
            {
                label4.Text = "Meters";

                // The metric range matches the imperial one, 9 to 45 feet in 3 foot steps, in
                // meters. For example, 18 feet becomes about 5.49 m.
                this.trussLength.Minimum = (decimal)PPLGridModel.Attribute.FeetToMeters(9);
                this.trussLength.Maximum = (decimal)PPLGridModel.Attribute.FeetToMeters(45);
                this.trussLength.Increment = (decimal)PPLGridModel.Attribute.FeetToMeters(3);
                this.trussLength.Value = (decimal)(PPLGridModel.Attribute.FeetToMeters(18));
            }
            else
            {
                this.trussLength.Minimum = 9;
                this.trussLength.Maximum = 45;
                this.trussLength.Increment = 3;
                this.trussLength.Value = 18;
            }

            effectivePoleClass.Items.Add("Not set");
            this.effectivePoleClass.SelectedIndex = 0;

            // If the pole is not a PPLWoodPole, the as-cast gives null.
            cPole = cPPLMain.GetPole() as PPLWoodPole;

            cTrussCalcs = new TrussCalcs(cPPLMain, cPole, this);

            selectedTruss.Sorted = false;

            // "None" takes index 0, so combo index n maps to cTrussCalcs.cTrusses[n - 1]
            // everywhere in this form.
            selectedTruss.Items.Add("None");

            foreach (TrussCalcs.Truss lTruss in cTrussCalcs.cTrusses)
            {
                selectedTruss.Items.Add(lTruss.Size);
            }

            // A pole that already carries any PPLRestoration child is refused. The form closes and
            // loading stops before the list and chart are filled.
            foreach (PPLElement lCheckRestorationEntry in cPole.Children)
            {
                if (lCheckRestorationEntry is PPLRestoration)
                {
                    PPLMessageBox.Show("Pole already has a restoration applied.  " + lCheckRestorationEntry.DisplayedName(PPLElement.DISPLAY_NAME_MODE.DNM_SHORT));
                    this.Close();
                    return;
                }
            }

            // Each column takes half the client width minus 2 pixels. listView1_SizeChanged keeps
            // to the same rule later.
            listView1.Columns.Add("Property", (listView1.ClientRectangle.Width / 2) - 2);
            listView1.Columns.Add("Value", listView1.ClientRectangle.Width / 2 - 2);

            string lPolePath = cPPLMain.LoadedPolePath;

            // If GetFileName throws, the full path is kept. The path is only passed to
            // ReportItems.
            try
            {
                lPolePath = System.IO.Path.GetFileName(lPolePath);
            }
            catch
            {
            }

            ReportItems lReporter;
            ReportItems.ReportParameters lParams;

            lReporter = new ReportItems(cPPLMain.CurrentPoleLoadInfo, cPPLMain, lPolePath);
            lParams = lReporter.cReportParameters;

            // Runs before any list rows exist, so its UpdateInfo calls match nothing. Here it only
            // draws the first chart.
            ShowTrussInfo();
            // Must come before the "Height of Overload" row and the length preset below, because
            // both read cHeightOfOverload.
            FindOverloadHeight();
            ShowInfo("Length " + lParams.Units_Len_Large_Abrev + ":", Math.Round(lParams.Pole_Actual_length, 2).ToString("0.##"));
            ShowInfo("Class:", lParams.Pole_Class);
            ShowInfo("Species:", lParams.Pole_Species);
            ShowInfo("Code:", lParams.Pole_Code);
            ShowInfo("Rule:", lParams.Pole_NESC_Rule);
            ShowInfo("Load District:", lParams.Pole_Loading_District);
            ShowInfo("Structure Type:", lParams.Pole_Structure_Type);
            ShowInfo("Setting Depth " + lParams.Units_Len_Large_Abrev + ":", Math.Round(lParams.Pole_SettingDepth, 2).ToString("0.##"));
            ShowInfo("Const. Grade:", lParams.Pole_Construction_Grade);
            ShowInfo("G/L Circum " + lParams.Units_Len_Small_Abrev + ":", Math.Round(lParams.Pole_Circum_GL_Applied, 2).ToString("0.##"));
            ShowInfo("Selected Truss:", "None");
            ShowInfo("Truss Count:", "1");
            ShowInfo("Fit Angle:", "N/A");

            if (this.ShowCalculations)
            {
                if (PPLGridModel.Attribute.UnitsConvention == PPLGridModel.Attribute.UNITS_CONVENTION.UC_METRIC)
                {
                    // In metric mode the rigidity goes through PoundsToNewtons and IN2toCM2 and is
                    // shown in scientific form with at least three significant digits.
                    ShowInfo("Rigidity N-cm^2:", PPLGridModel.Attribute.IN2toCM2(PPLGridModel.Attribute.PoundsToNewtons(cTrussCalcs.cPoleRigidity_C43)).ToString("0.00###E+0"));
                }
                else
                {
                    // In imperial mode it is shown in millions. For example, 2,345,678,901 becomes
                    // 2345.678901 after dividing by 1,000,000, rounds to 2345.68 and displays as
                    // "2345.68E+6".
                    ShowInfo("Rigidity lb-in^2:", Math.Round((cTrussCalcs.cPoleRigidity_C43 / 1000000), 2).ToString("0.##") + "E+6");
                }
            }
            // The label text includes the unit abbreviation. ShowTrussInfo must build the same
            // string, or its UpdateInfo call finds no row.
            ShowInfo("Height of Overload " + lParams.Units_Len_Large_Abrev + ":", HeightOfOverloadString());
            ShowInfo("Original MCU", Math.Round(lParams.Sum_MCU, 1).ToString() + "% @" + lParams.Sum_MCU_Height.ToString());

            PPL_Lib.BendingComponent lBendingAtGL = this.cPPLMain.CurrentPoleLoadInfo.PoleBendingMomentAtHeight(0);
            double lDisplayBending = lBendingAtGL.BendingMagnitude;

            // Percent of the structure's maximum rated capacity used by the groundline moment. For
            // example, 40,000 over 50,000 gives 80%.
            ShowInfo("Restored GCU", (Math.Round(lDisplayBending / cTrussCalcs.cStructureMaxRatedCapacity_C84 * 100, 1)).ToString() + "%");

            // Set while cProcChanges is still false, so selectedTruss_SelectedIndexChanged returns
            // without recalculating.
            selectedTruss.SelectedIndex = 0;

            selectedTruss.BackColor = System.Drawing.Color.LightGray ;



            if (!double.IsNaN(cHeightOfOverload))
            {
                bool lLengthApplied = false;
                // Converts the overload height to feet, rounds up and adds one foot of margin. For
                // example, 200 becomes ceil(16.67) + 1 = 18, and the loop then picks 18, the first
                // step of 9, 12, ... 45 that is at least 18. 230 gives 20 + 1 = 21, which picks
                // 21.
                double lOverloadHeightFt = Math.Ceiling(cHeightOfOverload / 12) + 1;

                for (int l = 9; l <= 45; l += 3)
                {
                    if (l >= lOverloadHeightFt)
                    {
                        cTrussCalcs.cLengthFt = l;
                        lLengthApplied = true;
                        if (PPLGridModel.Attribute.UnitsConvention == PPLGridModel.Attribute.UNITS_CONVENTION.UC_METRIC)
                        {
                            this.trussLength.Value = (decimal)PPLGridModel.Attribute.FeetToMeters(l);
                        }
                        else
                        {
                            this.trussLength.Value = (decimal)l;
                        }
                        break;
                    }
                }
                // An overload needing more than 45 feet falls back to the control's maximum.
                if (!lLengthApplied)
                {
                    this.trussLength.Value = this.trussLength.Maximum;
                    cTrussCalcs.cLengthFt = (int)this.trussLength.Maximum;
                }
            }

            // Handlers are live again before auto-selection. autoSelectTruss_Click manages the
            // flag itself for its own sets.
            cProcChanges = true;

            this.autoSelectTruss_Click(this, new EventArgs());
        }


        /// <summary>
        /// Appends one row with the label as item text and the value as its only subitem.
        /// UpdateInfo later finds the row again by that exact label.
        /// </summary>
        private void ShowInfo(string pLabel, string pValue)
        {
            ListViewItem lListViewItem;

            lListViewItem = listView1.Items.Add(pLabel);
            lListViewItem.SubItems.Add(pValue);
        }

        /// <summary>
        /// Matches rows by exact label text and updates every match. An unknown label does nothing.
        /// An alert paints the row pink; otherwise the row goes back to the list background.
        /// </summary>
        private void UpdateInfo(string pLabel, string pValue, bool pAlert)
        {
            foreach (ListViewItem lListViewItem in listView1.Items)
            {
                if (lListViewItem.Text == pLabel)
                {
                    lListViewItem.SubItems[1].Text = pValue;
                    if (pAlert)
                    {
                        lListViewItem.BackColor = System.Drawing.Color.Pink;
                    }
                    else
                    {
                        lListViewItem.BackColor = listView1.BackColor;
                    }
                }
            }
        }

        /// <summary>
        /// Checks every whole height from 1 up to the pole length above groundline. Because later
        /// hits overwrite earlier ones, the field ends at the highest overloaded height. The field
        /// is never reset to NaN here, so it is only meaningful after one call on a fresh form.
        /// </summary>
        private void FindOverloadHeight()
        {
            PPL_Lib.PoleLoadInfo lLoadInfo = cPPLMain.CurrentPoleLoadInfo;

            for (int l = 1; l <= cPole.PoleLengthAboveGroundline; l++)
            {
                PPL_Lib.BendingComponent lBending = lLoadInfo.PoleBendingMomentAtHeight(l);
                double lAppliedMoment = lBending.BendingMagnitude;
                double lCapacity = lLoadInfo.BendingMomentCapacityAtHeight(l);

                if (lAppliedMoment > lCapacity)
                {
                    cHeightOfOverload = l;
                }
            }
        }

        
        /// <summary>
        /// Converts through InchesAsFeetOrMeters and trims trailing zeros, so a height of 216 shows
        /// as "18" in feet mode.
        /// </summary>
        private string HeightOfOverloadString()
        {
            double lHeight = cHeightOfOverload;

            if (double.IsNaN(lHeight))
                return "Not Overloaded";

            return Math.Round(ReportItems.ReportingUnitsConversion.InchesAsFeetOrMeters(lHeight), 2).ToString("0.##");

        }

        /// <summary>
        /// The inside width of the truss is treated as a chord of the pole circle. The fit angle is
        /// 2·asin((width/2)/radius), or 180 when half the width reaches the radius. For example,
        /// width 10 and radius 6 give asin(0.8333) = 56.4°, times 2 is 112.9, which rounds to 113.
        /// With no truss selected the field keeps its old value.
        /// </summary>
        private void CalcTrussFitAngle()
        {
            if (selectedTruss.SelectedIndex > 0)
            {
                TrussCalcs.Truss lTruss = cTrussCalcs.cTrusses[selectedTruss.SelectedIndex - 1];
                double lWidth = lTruss.BaseGLInsideWidth;
                double lPoleRadius = cPole.RadiusGL;
                double lAngle;

                if (lWidth / 2 >= lPoleRadius)
                {
                    cTrussFitAngleDeg = 180;
                }
                else
                {
                    lAngle = Math.Asin(lWidth / 2 / lPoleRadius) * 2;
                    cTrussFitAngleDeg = Math.Round(PPLGridModel.Attribute.RadiansToDegrees(Math.Abs(lAngle)));
                }

                // The top check uses the inside width narrowed by Taper times the length in feet,
                // and the pole radius at that length converted to inches. The larger of the two
                // angles is kept, and a 180 at the top replaces the groundline value.
                lWidth = lTruss.TopGLInsideWidth - ((double)cTrussCalcs.cLengthFt) * lTruss.Taper;
                lPoleRadius = cPole.RadiusAtHeight(((double)cTrussCalcs.cLengthFt) * 12);
                if (lWidth / 2 >= lPoleRadius)
                {
                    cTrussFitAngleDeg = 180;
                }
                else
                {
                    lAngle = Math.Asin(lWidth / 2 / lPoleRadius) * 2;
                    double lTopAngle = Math.Round(PPLGridModel.Attribute.RadiansToDegrees(Math.Abs(lAngle)));
                    if (lTopAngle > cTrussFitAngleDeg)
                        cTrussFitAngleDeg = lTopAngle;
                }
            }
        }

        private void ShowTrussInfo()
        {
            if (selectedTruss.SelectedIndex > 0)
            {
                // Copies the combo selection into cTrussCalcs before the angle and rigidity values
                // are read, because those depend on the selected truss.
                if (selectedTruss.SelectedIndex > 0)
                    cTrussCalcs.cSelectedTruss = cTrussCalcs.cTrusses[selectedTruss.SelectedIndex - 1];

                CalcTrussFitAngle();

                UpdateInfo("Selected Truss:", selectedTruss.Text, false);
                UpdateInfo("Truss Count:", trussCount.Text, false);
                // The fit-angle row turns pink when the angle exceeds the user's maximum fit
                // angle.
                UpdateInfo("Fit Angle:", cTrussFitAngleDeg.ToString("0.##"), cTrussFitAngleDeg > (double)maxFitAngle.Value);
                if (ShowCalculations)
                { 
                    if (PPLGridModel.Attribute.UnitsConvention == PPLGridModel.Attribute.UNITS_CONVENTION.UC_METRIC)
                    {
                        UpdateInfo("Rigidity N-cm^2:", PPLGridModel.Attribute.IN2toCM2(PPLGridModel.Attribute.PoundsToNewtons(cTrussCalcs.cPoleRigidity_C43)).ToString("0.00###E+0"), false);
                    }
                    else
                    {
                        UpdateInfo("Rigidity lb-in^2:", Math.Round((cTrussCalcs.cPoleRigidity_C43 / 1000000), 2).ToString("0.##") + "E+6", false);
                    }
                }
                string lPolePath = cPPLMain.LoadedPolePath;
                try
                {
                    lPolePath = System.IO.Path.GetFileName(lPolePath);
                }
                catch
                {
                }

                ReportItems lReporter;
                ReportItems.ReportParameters lParams;

                // A new ReportItems is built on every refresh, so the units and MCU values follow
                // the host's current load info.
                lReporter = new ReportItems(cPPLMain.CurrentPoleLoadInfo, cPPLMain, lPolePath);
                lParams = lReporter.cReportParameters;

                UpdateInfo("Height of Overload " + lParams.Units_Len_Large_Abrev + ":", HeightOfOverloadString(), false);
                UpdateInfo("Original MCU", Math.Round(lParams.Sum_MCU, 1).ToString() + "% @" + lParams.Sum_MCU_Height.ToString() , false);

                PPL_Lib.BendingComponent lBendingAtGL = this.cPPLMain.CurrentPoleLoadInfo.PoleBendingMomentAtHeight(0);
                double lDisplayBending = lBendingAtGL.BendingMagnitude;

                UpdateInfo("Restored GCU", Math.Round(lDisplayBending / cTrussCalcs.cStructureMaxRatedCapacity_C84 * 100, 1).ToString() + "%", false);

            }
            else
            {
                UpdateInfo("Selected Truss:", selectedTruss.Text, false);
                UpdateInfo("Truss Count:", trussCount.Text, false);
                UpdateInfo("Fit Angle:", "N/A", false);
            }

            // Done again here so the chart below always uses the combo's truss whenever one is
            // chosen.
            if (selectedTruss.SelectedIndex > 0)
                cTrussCalcs.cSelectedTruss = cTrussCalcs.cTrusses[selectedTruss.SelectedIndex - 1];


            GraphPane lGraphPane = zedGraphControl1.GraphPane;
            lGraphPane.CurveList.Clear();
            PPL_Lib.PoleLoadInfo lLoadInfo = cPPLMain.CurrentPoleLoadInfo;
            System.Drawing.Color lOriginalBendCapacity = System.Drawing.Color.Turquoise;
            System.Drawing.Color lLoadLine = System.Drawing.Color.Red;
            System.Drawing.Color lRestoredCapacity = System.Drawing.Color.Blue;
            System.Drawing.Color lTrussCap2 = System.Drawing.Color.Green;
            String lLabelLoadingLine = "Bending Load";

            lGraphPane.Title.Text = "Bending Moment vs Height";
            double lTrussLengthInChart = 0;
            if (PPLGridModel.Attribute.UnitsConvention == PPLGridModel.Attribute.UNITS_CONVENTION.UC_METRIC)
            {
                lGraphPane.XAxis.Title.Text = "Moment in Newton-Meters";
                lGraphPane.YAxis.Title.Text = "Height in Meters";

                // The truss length goes into the same inch units as the chart heights. Metric
                // meters and imperial feet are both converted to inches.
                lTrussLengthInChart = PPLGridModel.Attribute.MetersToInches((double)trussLength.Value);
            }
            else
            {
                lGraphPane.XAxis.Title.Text = "Moment in ft-lbs";
                lGraphPane.YAxis.Title.Text = "Height in Feet";

                lTrussLengthInChart = PPLGridModel.Attribute.FeetToInches((double)trussLength.Value);
            }


            SetupAxis();

            PointPairList lLoadingCurve = new PointPairList();
            List<PoleLoadInfo.ChartHeight> lHeightList = lLoadInfo.GetChartHeights();

            // Adds the truss top as an extra chart height so the restored curve has a point
            // exactly where the truss ends. Sorting puts it in order and the loop renumbers cIndex
            // to match.
            lHeightList.Add(new PPL_Lib.PoleLoadInfo.ChartHeight { cHeight = lTrussLengthInChart });
            lHeightList.Sort();

            for (int l = 0; l < lHeightList.Count; l++)
            {
                lHeightList[l].cIndex = l;
            }

            PointPairList lCapacityCurve = new PointPairList();
            PointPairList lRestoredCapacityCurve = new PointPairList();
            PointPairList lTrussCurve2 = new PointPairList();
            double lRestorationCapacity = 0;
            double lTrussCapacityFactor = 1;

            // Each truss's share of the added capacity is the structure's maximum rated capacity
            // minus the pole's own capacity at groundline, divided by the truss count. For
            // example, (90,000 − 60,000) / 2 = 15,000. With no truss selected it stays 0, so no
            // restored points are added.
            if (selectedTruss.SelectedIndex > 0)
                lRestorationCapacity = (cTrussCalcs.cStructureMaxRatedCapacity_C84 - lLoadInfo.BendingMomentCapacityAtHeight(0)) / cTrussCalcs.cNumTrusses_C19;

            foreach (PoleLoadInfo.ChartHeight lItem in lHeightList)
            {
                // Reads a factor for every height, even when no truss is selected. It uses
                // whatever cSelectedTruss holds at that moment.
                lTrussCapacityFactor = cTrussCalcs.cSelectedTruss.CapacityPercentAtHeight(lItem.cHeight);

                // At the first height above the truss top, a point at the previous height with the
                // original capacity drops the restored curve back onto the original one. The share
                // is then zeroed, so no later height adds restored points.
                if (lItem.cHeight > lTrussLengthInChart)
                {
                    if (lRestorationCapacity != 0)
                    {
                        int lIndex = lHeightList.IndexOf(lItem);

                        if (lIndex > 0)
                        {
                            double lPreviousHeight = lHeightList[lIndex - 1].cHeight;
                            double lPreviousCapacity = lLoadInfo.BendingMomentCapacityAtHeight(lPreviousHeight);

                            lRestoredCapacityCurve.Add(DisplayBending(lPreviousCapacity), DisplayHeight(lPreviousHeight / 12));
                            lTrussCurve2.Add(DisplayBending(lPreviousCapacity + lRestorationCapacity * lTrussCapacityFactor), DisplayHeight(lPreviousHeight / 12));
                            lRestorationCapacity = 0;
                        }
                    }
                }

                // The original capacity curve gets every height, including the added truss-top
                // height.
                double lCapacity = lLoadInfo.BendingMomentCapacityAtHeight(lItem.cHeight);

                lCapacityCurve.Add(DisplayBending(lCapacity), DisplayHeight(lItem.cHeight / 12));

                if (lRestorationCapacity != 0)
                {
                    // Blue adds one truss share times the height factor. Green adds two shares,
                    // giving the pair of curves drawn when the count is 2.
                    lRestoredCapacityCurve.Add(DisplayBending(lCapacity + (lRestorationCapacity * lTrussCapacityFactor)), DisplayHeight(lItem.cHeight / 12));
                    lTrussCurve2.Add(DisplayBending(lCapacity + (lRestorationCapacity * lTrussCapacityFactor * 2)), DisplayHeight(lItem.cHeight / 12));
                }
            }

            if (selectedTruss.SelectedIndex > 0)
            {
                LineItem myCurve = lGraphPane.AddCurve("Capacity (with truss)",
                  lRestoredCapacityCurve, lRestoredCapacity, SymbolType.None);
                myCurve.Line.Width = 4.0F;
                // The second-truss curve is drawn only when the count control is above 1, although
                // its points are always collected.
                if (trussCount.Value > 1)
                {
                    myCurve = lGraphPane.AddCurve("Capacity (2nd truss)",
                      lTrussCurve2, lTrussCap2, SymbolType.None);
                    myCurve.Line.Width = 4.0F;
                }
            }

            LineItem myCurveCap = lGraphPane.AddCurve("Capacity (original)",
                lCapacityCurve, lOriginalBendCapacity, SymbolType.None);
            myCurveCap.Line.Width = 4.0F;

            double lPoleLengthAboveGL = lLoadInfo.cPole.PoleLengthAboveGroundline;
            double lMaxHeight = 0;
            foreach (PoleLoadInfo.ChartHeight lItem in lHeightList)
            {
                PPL_Lib.BendingComponent lBending = lLoadInfo.PoleBendingMomentAtHeight(lItem.cHeight);
                double lAppliedMoment = DisplayBending(lBending.BendingMagnitude);
                // Heights above the pole top are clamped to the pole top, so the load line never
                // plots above the pole.
                double lPlotHeight = Math.Min(lPoleLengthAboveGL, lItem.cHeight);
                if (lPlotHeight > lMaxHeight)
                    lMaxHeight = lPlotHeight;

                lLoadingCurve.Add(lAppliedMoment, DisplayHeight(lPlotHeight / 12));
            }

            // Two zero-moment points carry the load line down to zero at the highest plotted
            // height and at the pole top.
            lLoadingCurve.Add(0, DisplayHeight(lMaxHeight / 12));
            lLoadingCurve.Add(0, DisplayHeight(lPoleLengthAboveGL / 12));
            LineItem myCurveLoad = lGraphPane.AddCurve(lLabelLoadingLine, lLoadingCurve, lLoadLine, SymbolType.None);
            myCurveLoad.Line.Width = 2.0F;

            cPPLMain.SetChartStyle(lGraphPane);
            lGraphPane.XAxis.MajorGrid.IsVisible = true;
            lGraphPane.YAxis.MajorGrid.IsVisible = true;
            lGraphPane.XAxis.MajorGrid.Color = System.Drawing.Color.Black;
            lGraphPane.YAxis.MajorGrid.Color = System.Drawing.Color.Black;

            // Fixes the height axis at zero so the groundline sits on the axis while the other
            // limits stay automatic.
            lGraphPane.YAxis.Scale.Min = 0;
            lGraphPane.YAxis.Scale.MinAuto = false;

            zedGraphControl1.MasterPane.IsAntiAlias = true;
            zedGraphControl1.AxisChange();
            zedGraphControl1.Invalidate();
        }

        /// <summary>
        /// RestoreScale drops any user zoom. Mag 0 and IsUseTenPower false make ZedGraph print full
        /// axis values without a power-of-ten label.
        /// </summary>
        private void SetupAxis()
        {
            GraphPane myPane = zedGraphControl1.GraphPane;
            zedGraphControl1.RestoreScale(myPane);

            // Make the Y axis scale linear
            myPane.YAxis.Type = AxisType.Linear;
            myPane.YAxis.Scale.Mag = 0;
            myPane.YAxis.Scale.MagAuto = false;
            myPane.YAxis.Scale.IsUseTenPower = false;

            // Make the X axis scale linear
            myPane.XAxis.Type = AxisType.Linear;
            myPane.XAxis.Scale.Mag = 0;
            myPane.XAxis.Scale.MagAuto = false;
            myPane.XAxis.Scale.IsUseTenPower = false;

            // Disable the minor grid lines
            myPane.XAxis.MinorGrid.IsVisible = false;
            myPane.YAxis.MinorGrid.IsVisible = false;
        }

        /// <summary>
        /// Takes feet and returns meters only in metric mode. Callers divide inch heights by 12
        /// before calling.
        /// </summary>
        private double DisplayHeight(double pFeet)
        {
            if (PPLGridModel.Attribute.UnitsConvention == PPLGridModel.Attribute.UNITS_CONVENTION.UC_METRIC)
            {
                return PPLGridModel.Attribute.FeetToMeters(pFeet);
            }
            return pFeet;
        }

        /// <summary>
        /// Takes foot-pounds and returns newton-meters only in metric mode.
        /// </summary>
        private double DisplayBending(double pFtLbs)
        {
            if (PPLGridModel.Attribute.UnitsConvention == PPLGridModel.Attribute.UNITS_CONVENTION.UC_METRIC)
            {
                return PPLGridModel.Attribute.FootPoundsToNewtonMeters(pFtLbs);
            }
            return pFtLbs;
        }


        #endregion




        private void listView1_SizeChanged(object sender, EventArgs e)
        {
            // The columns are added on Load; the list is scaled and sized before that.
            if (listView1.Columns.Count < 2) return;
            listView1.Columns[0].Width = listView1.ClientRectangle.Width / 2 - 2;
            listView1.Columns[1].Width = listView1.ClientRectangle.Width / 2 - 2;
        }

        /// <summary>
        /// Clears the flag so that resetting the class combo to "Not set" does not run its handler,
        /// which would reset this combo again.
        /// </summary>
        private void selectedTruss_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!cProcChanges) return;
            cProcChanges = false;

            if (effectivePoleClass.Items.Count > 0)
            {
                effectivePoleClass.SelectedIndex = 0;

                // Apply and Report need a chosen truss, so both buttons track whether the index is
                // above "None".
                this.applyToPole.Enabled = (selectedTruss.SelectedIndex > 0);
                this.runReport.Enabled   = (selectedTruss.SelectedIndex > 0);

                ShowTrussInfo();
            }
            cProcChanges = true;
        }

        /// <summary>
        /// Picking a class resets the truss to "None". With no class chosen, the chart and list are
        /// refreshed for "None".
        /// </summary>
        private void effectivePoleClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!cProcChanges) return;
            cProcChanges = false;

            if (selectedTruss.Items.Count > 0)
            {
                selectedTruss.SelectedIndex = 0;
                if (effectivePoleClass.SelectedIndex > 0)
                {
                    if (similarPoles.ContainsKey(effectivePoleClass.Text))
                    {
                        PPLPoleClassSolver.SolverPoleData lClassPole;
                        double lRadiusAtGL;
                        double lMomentOfInertiaAtGL;
                        double lModulusOfElasticity;
                        double lAppliedMOR;
                        double lBendingMomentCapacityAtGL;
                        
                        lClassPole = similarPoles[effectivePoleClass.Text];
                        lRadiusAtGL = RadiusAtDistanceFromButt(lClassPole, cPole.SettingDepth);
                        // Values for the chosen class at groundline: moment of inertia πr⁴/4, and
                        // capacity as structure factor × (applied MOR/12) × πr³/4.
                        lMomentOfInertiaAtGL = Math.PI * Math.Pow(lRadiusAtGL, 4) / 4.0;
                        lModulusOfElasticity = cPole.ModulusOfElasticity;

                        lAppliedMOR = cPPLMain.CurrentPoleLoadInfo.GetAppliedModulusOfRuptureAtHeight(0);
                        lBendingMomentCapacityAtGL = cPPLMain.CurrentPoleLoadInfo.cLAC.WoodStructureSF
                            * (lAppliedMOR / 12)
                            * Math.PI * Math.Pow(lRadiusAtGL, 3) / 4.0;
                    }

                }
                else
                {
                    ShowTrussInfo();
                }
            }
            cProcChanges = true;
        }

        /// <summary>
        /// Takes a linear taper between the tip radius and the radius 6 feet from the butt, each
        /// from its circumference divided by 2π, and applies it over the current pole's length in
        /// inches. For example, tip 22 and six-foot 40 give radii 3.50 and 6.37. Over 480 inches
        /// the taper is 2.87/408. At 72 from the butt the distance from the tip is 408, which
        /// returns 6.37.
        /// </summary>
        public double RadiusAtDistanceFromButt(PPLPoleClassSolver.SolverPoleData pPole, double pDistanceToButt)
        {
            double lRadTip = pPole.TipCircum / (2 * Math.PI);
            double l6ftRadius = pPole.SixFtCircum / (2 * Math.PI);

            const double lStripLengthIn = 6 * 12;

            double lLength = cPole.LengthInInches;

            double lTaper = (l6ftRadius - lRadTip) / (lLength - lStripLengthIn);
            double lDistFromTip = lLength - pDistanceToButt;
            double lRadiusAtGL = lRadTip + lDistFromTip * lTaper;

            return lRadiusAtGL;
        }

        /// <summary>
        /// Ignored during code-driven sets. Otherwise it keeps cTrussCalcs.cLengthFt in whole feet.
        /// A metric 5.49 m becomes MetersToFeet 18.01, which rounds to 18.
        /// </summary>
        private void trussLength_ValueChanged(object sender, EventArgs e)
        {
            if (!cProcChanges) return;

            if (PPLGridModel.Attribute.UnitsConvention == PPLGridModel.Attribute.UNITS_CONVENTION.UC_METRIC)
            {
                cTrussCalcs.cLengthFt = (int)Math.Round(PPLGridModel.Attribute.MetersToFeet((double)this.trussLength.Value));
            }
            else
            {
                cTrussCalcs.cLengthFt = (int)trussLength.Value;
            }
            // Only redraws when a truss is chosen. With "None" the new length takes effect at the
            // next refresh.
            if (selectedTruss.SelectedIndex > 0)
            ShowTrussInfo();
        }

        // Build an ET_Truss and add it to the current structure
        private void applyToPole_Click(object sender, EventArgs e)
        {
            // Remove any existing restorations at this structure
            List<PPLElement> lRestorationElements = new List<PPLElement>();

            foreach (PPLElement lCheckRestorationEntry in cPole.Children)
            {
                if (lCheckRestorationEntry is PPLRestoration)
                {
                    lRestorationElements.Add(lCheckRestorationEntry);
                }
            }

            
            if (lRestorationElements.Count > 0)
            {

                foreach (PPLElement lRestoration in lRestorationElements)
                {
                    cPole.Children.Remove(lRestoration);
                }

            }
                // Without a chosen truss there is nothing to build, so the method stops after the
                // message.
                if (selectedTruss.SelectedIndex <= 0)
            {
                PPLMessageBox.Show("No ET-Truss is selected.");
                return;
            }


            // Bail here if no truss was selected

            // OK, go ahead and add the element to the structure

            cPPLMain.SnapForUndo("Add ET-Truss", cPole);

            // Build a list of any existing restorations
            List<PPLElement> lExistingRestorations = new List<PPLElement>();

            // Scans again after the undo snapshot and removes any restoration children still
            // present, so only the new elements end up on the pole.
            foreach (PPLElement lCheckRestorationEntry in cPole.Children)
            {
                if (lCheckRestorationEntry is PPLRestoration)
                {
                    lExistingRestorations.Add(lCheckRestorationEntry);
                }
            }

            foreach (PPLElement lRestoration in lExistingRestorations)
            {
                cPole.Children.Remove(lRestoration);
            }

            PPLRestoration lRestorationElement;

            lRestorationElement = new PPLRestoration(cPPLMain.cSchema);

            string lType = "ET";
            lRestorationElement.SetValue("Type", lType);

            // The truss size string becomes the element description. The report shows the same
            // size.
            lRestorationElement.SetValue("Description", cTrussCalcs.cSelectedTruss.Size);

            double lInchesLenght;

            // The length is stored in whole inches. For example, 18 feet gives 216, and 5.49 m
            // gives MetersToInches rounded.
            if (PPLGridModel.Attribute.UnitsConvention == PPLGridModel.Attribute.UNITS_CONVENTION.UC_METRIC)
            {
                lInchesLenght = Math.Round(PPLGridModel.Attribute.MetersToInches((double)this.trussLength.Value));
            }
            else
            {
                lInchesLenght = Math.Round(PPLGridModel.Attribute.FeetToInches((double)trussLength.Value));
            }
            double lRestorationCapacity = 0;
            double lTrussCapacityFactor = 1;

            // Uses the same per-truss share formula as the chart, so the stored table agrees with
            // the blue curve.
            if (selectedTruss.SelectedIndex > 0)
                lRestorationCapacity = (cTrussCalcs.cStructureMaxRatedCapacity_C84 - cPPLMain.CurrentPoleLoadInfo.BendingMomentCapacityAtHeight(0)) / cTrussCalcs.cNumTrusses_C19;

            lRestorationElement.SetValue("LengthInInches", lInchesLenght + 0.5);
            lRestorationElement.CoordinateZ = lInchesLenght;
            StringBuilder sb = new StringBuilder();

            // Builds a string of "height,moment;" pairs after a "Moment;" prefix for 60 heights, 0
            // to 708 inches in 12-inch steps. With a share of 15,000 and a factor of 1 at height
            // 0, the first pair reads "0,15000;".
            sb.Append("Moment;");
            for (int l = 0; l < 60; l++)
            {
                lTrussCapacityFactor = cTrussCalcs.cSelectedTruss.CapacityPercentAtHeight(l * 12);
                sb.Append((l * 12).ToString());
                sb.Append(",");
                sb.Append(Math.Round(lRestorationCapacity * lTrussCapacityFactor).ToString());
                sb.Append(";");
            }
            lRestorationElement.SetValue("MomentCapacityTable",sb.ToString());
            lRestorationElement.SetValue("CoordinateZ", lInchesLenght + cPole.SettingDepth - 0.5);
            // The first truss is placed a quarter turn below the load case's wind angle, in
            // radians.
            lRestorationElement.SetRealWorldCoordinateA(cPPLMain.CurrentPoleLoadInfo.cLAC.cWindAngle - (Math.PI / 2));
            cPole.AddChild(lRestorationElement);
            if (trussCount.Value > 1)
            {
                // A second truss is a copy of the first, turned a half turn from it to the
                // opposite side of the wind angle.
                lRestorationElement = lRestorationElement.CopyElement() as PPLRestoration;
                lRestorationElement.SetRealWorldCoordinateA(cPPLMain.CurrentPoleLoadInfo.cLAC.cWindAngle + (Math.PI / 2));
                cPole.AddChild(lRestorationElement);
            }
            // The host rebuilds its inventory and views so the new child elements appear.
            cPPLMain.RebuildInventory();
            cPPLMain.RebuildAllDisplays();

        }

        // Runs a report using a MigraDoc document as the source
        private void runReport_Click(object sender, EventArgs e)
        {
            MigraDocReportForm lReportForm;

            // CreateReport builds a new document on each click. The modal viewer is disposed when
            // it closes.
            lReportForm = new MigraDocReportForm(CreateReport(), "ET-Truss Report", cPPLMain, null);

            cPPLMain.SetToolFormPosition(lReportForm);
            lReportForm.ShowDialog();

            lReportForm.Dispose();
            lReportForm = null;
        }


        private void autoSelectTruss_Click(object sender, EventArgs e)
        {
            // Holds off handlers while the combos and count are set from code. FindTruss handles
            // the flag itself and leaves it true.
            cProcChanges = false;

            // A pole that is not overloaded needs no truss, so the selection goes back to "None",
            // count 1.
            if (double.IsNaN(cHeightOfOverload))
            {
                selectedTruss.SelectedIndex = 0;
                effectivePoleClass.SelectedIndex = 0;
                trussCount.Value = 1;
                ShowTrussInfo();
            }
            else
            {
                this.effectivePoleClass.SelectedIndex = 0;
                FindTruss();
            }
            cProcChanges = true;

            // Done after the flag is restored, so the buttons match whatever FindTruss chose.
            this.applyToPole.Enabled = (selectedTruss.SelectedIndex > 0);
            this.runReport.Enabled   = (selectedTruss.SelectedIndex > 0);

        }
        /// <summary>
        /// Alias for cTrussCalcs.cLengthFt. Writing it changes the length the fit checks and
        /// TrussCalcs results use.
        /// </summary>
        private int cTargetLengthFt
        {
            get {
                return cTrussCalcs.cLengthFt;
            }
            set { 
                cTrussCalcs.cLengthFt = value; 
                }
        }

        /// <summary>
        /// Picks the first truss, in list order, that passes every check. All single-truss options
        /// are tried before doubles, so list order decides which truss is preferred. The search
        /// stops at the first match and then selects that truss and count.
        /// </summary>
        private void FindTruss()
        {
            cProcChanges = false;

            selectedTruss.SelectedIndex = 0;
            int lFoundIndex = -1;

            trussCount.Value = 1;

            // Compute minimum TrussLengthFt
            cTargetLengthFt = (int)(Math.Ceiling(cHeightOfOverload / 12) + 1);
            for (int l = 9; l <= 45; l += 3)
            {
                if (l >= cTargetLengthFt)
                {
                    cTargetLengthFt = l;

                    if (PPLGridModel.Attribute.UnitsConvention == PPLGridModel.Attribute.UNITS_CONVENTION.UC_METRIC)
                    {
                        trussLength.Value = (decimal)PPLGridModel.Attribute.FeetToMeters(l);
                    }
                    else
                    {
                        trussLength.Value = (decimal)l;
                    }
                    break;
                }
            }

            int lCount = 1;

            if (allowDoubleTrusses.Checked)
                lCount = 2;

            // The count control is set before each pass, so anything in TrussCalcs that reads the
            // count sees the pass being tested.
            for (int lTrusses = 1; lTrusses <= lCount; lTrusses++ )
            {
                trussCount.Value = (decimal)lTrusses;

                for (int l = 0; l < cTrussCalcs.cTrusses.Count; l++)
                {
                    cTrussCalcs.cSelectedTruss = cTrussCalcs.cTrusses[l];
                    // A candidate must reach the target length, and its working moment times the
                    // count must strictly exceed the required working capacity.
                    if (cTrussCalcs.cSelectedTruss.MaxLengthFt >= cTargetLengthFt)
                    {
                        if ((cTrussCalcs.cSelectedTruss.WorkingMoment * lTrusses) > cTrussCalcs.cMinTrussWorkingCapacityRequired_C39)
                        {
                            double lWidth = cTrussCalcs.cSelectedTruss.BaseGLInsideWidth;
                            double lPoleRadius = cPole.RadiusGL;
                            // Here, half the base inside width reaching the pole radius rejects
                            // the candidate through the empty branch. Otherwise the rounded
                            // groundline fit angle must not exceed the user's maximum.
                            if (lWidth / 2 >= lPoleRadius)
                            {
                            }
                            else
                            {
                                double lAngle = Math.Asin(lWidth / 2 / lPoleRadius) * 2;

                                if ((decimal)Math.Round(PPLGridModel.Attribute.RadiansToDegrees(Math.Abs(lAngle))) > maxFitAngle.Value)
                                {
                                }
                                else
                                {
                                    // Repeats the fit test at the truss top, using the tapered
                                    // width and the pole radius at the target length. Either
                                    // rejection path leaves lFoundIndex at −1 and moves to the
                                    // next truss.
                                    lWidth = cTrussCalcs.cSelectedTruss.TopGLInsideWidth - ((double)cTrussCalcs.cLengthFt) * cTrussCalcs.cSelectedTruss.Taper;
                                    lPoleRadius = cPole.RadiusAtHeight(((double)cTrussCalcs.cLengthFt) * 12);
                                    if (lWidth / 2 >= lPoleRadius)
                                    {
                                    }
                                    else
                                    {
                                        lAngle = Math.Asin(lWidth / 2 / lPoleRadius) * 2;

                                        if ((decimal)Math.Round(PPLGridModel.Attribute.RadiansToDegrees(Math.Abs(lAngle))) > maxFitAngle.Value)
                                        {
                                        }
                                        else if ((cTrussCalcs.cSelectedTruss.UltimateCapacity*lTrusses) < cTrussCalcs.cMinTrussUltimateCapacityRequired_C40)
                                        {
                                        }

                                        else if ((cTrussCalcs.cSelectedTruss.MOI*lTrusses) < cTrussCalcs.cMinimumTotalTrussMomentOfInertiaRequired_C45)
                                        { }

                                        else if (cTrussCalcs.cStructureMaxRatedCapacity_C84 <= cPPLMain.CurrentPoleLoadInfo.PoleBendingMomentAtHeight(0).BendingMagnitude)
                                        {
                                        }

                                        else
                                        {
                                            lFoundIndex = l;

                                            break;
                                        }
                                    }
                                }
                            }
                        }

                    }
                }

                if (lFoundIndex >= 0)
                {
                    trussCount.Value = (decimal)lTrusses;
                    // Set while the flag is still false, so the combo handler is skipped.
                    // ShowTrussInfo is then called directly after the flag is restored.
                    selectedTruss.SelectedIndex = lFoundIndex + 1;

                    cProcChanges = true;

                    ShowTrussInfo();
                    return;
                }
            }

            // Reached only when both passes find nothing. The combo stays on "None" and the
            // refresh draws the chart without a truss.
            PPLMessageBox.Show("No truss solution found.");
            cProcChanges = true;

            ShowTrussInfo();
        }

        // Shows a form that lists available trusses
        private void trussesInfo_Click(object sender, EventArgs e)
        {
            TrussInfo lTrussInfo;

            // Shows the full truss list from cTrussCalcs in a modal form and disposes it on close.
            lTrussInfo = new TrussInfo(cTrussCalcs.cTrusses);

            cPPLMain.SetToolFormPosition(lTrussInfo);
            lTrussInfo.ShowDialog();

            lTrussInfo.Dispose();
            lTrussInfo = null;
        }
        #region writeStuffForTheBGreport
        /// <summary>
        /// Describes one report cell before AddRow writes it into the table. The width counts grid
        /// columns, and a white background means no shading.
        /// </summary>
        class CellDefinition
        {
            public bool cFontBold;
            public bool cFontUnderline;
            public bool cFontItalic;
            public ParagraphAlignment cAllignment;
            public string cText= string.Empty;
            public int cWidthInCells = 1;
            public MigraDocCore.DocumentObjectModel.Font cFont = new MigraDocCore.DocumentObjectModel.Font("Arial", Unit.FromPoint(10.0));
            public MigraDocCore.DocumentObjectModel.Color cTextColor = Colors.Black;
            public MigraDocCore.DocumentObjectModel.Color cBackgroundColor = Colors.White;

            public CellDefinition(int pWidthInCells) { cWidthInCells = pWidthInCells; }
        }

        /// <summary>
        /// Wraps the three style flags in one type so MakeCell can tell them apart from other
        /// arguments.
        /// </summary>
        class FontModifier
        {
            public bool cFontBold;
            public bool cFontUnderline;
            public bool cFontItalic;

            public FontModifier(bool pFontBold, bool pFontUnderline, bool pFontItalic)
            {
                cFontBold = pFontBold;
                cFontUnderline = pFontUnderline;
                cFontItalic = pFontItalic;
            }

        }

        /// <summary>
        /// Wraps a text color so MakeCell can tell it from a background Color, which it takes bare.
        /// </summary>
        class TextColor
        {
            public MigraDocCore.DocumentObjectModel.Color cColor = Colors.Black;

            public TextColor(MigraDocCore.DocumentObjectModel.Color pColor) { cColor = pColor; }
        }

        /// <summary>
        /// Working state for the report builder. It is valid only while CreateReport runs and is
        /// cleared before that method returns.
        /// </summary>
        MigraDocCore.DocumentObjectModel.Document cDocument;
        Section cSection = null;
        MigraDocCore.DocumentObjectModel.Tables.Table cCurrentTable = null;
        MigraDocCore.DocumentObjectModel.Tables.Row cCurrentRow = null;

        /// <summary>
        /// Numeric strings longer than 8 characters are reformatted. CellStrictString keeps the
        /// text exactly as given.
        /// </summary>
        CellDefinition Cell(params object[] pParams)
        {
            return MakeCell(pParams, false);
        }

        CellDefinition CellStrictString(params object[] pParams)
        {
            return MakeCell(pParams, true);
        }

        /// <summary>
        /// Handles each argument by its runtime type: int sets the width, string sets the text,
        /// Color sets the background, and alignment, font, FontModifier and TextColor set their own
        /// fields. Unknown types are ignored and later arguments override earlier ones. A boxed
        /// enum alignment is not an int, so it is never taken as a width.
        /// </summary>
        CellDefinition MakeCell(object[] pParams, bool pStrictString)
        {
            CellDefinition lPending = new CellDefinition(1);

            foreach (object lParams in pParams)
            {
                if (lParams is int)
                {
                    lPending.cWidthInCells = (int)lParams;
                    continue;
                }
                if (lParams is string)
                {
                    double lValue = 0;
                    string lString = (string)lParams;
                    // If the caller used 'CellStrictString' then
                    // don't mess with the formatting.
                    if (lString.Length > 8 && !pStrictString && double.TryParse(lString, out lValue))
                    {
                        if (lValue < 0)
                        {
                            lString = lValue.ToString("0.0e+0");
                        }
                        else
                        {

                            lString = lValue.ToString("0.00e+0");
                        }
                    }

                    lPending.cText = lString;

                    continue;
                }
                if (lParams is MigraDocCore.DocumentObjectModel.Color)
                {
                    lPending.cBackgroundColor = (MigraDocCore.DocumentObjectModel.Color)lParams;
                    continue;
                }
                if (lParams is ParagraphAlignment)
                {
                    lPending.cAllignment = (ParagraphAlignment)lParams;
                    continue;
                }
                if (lParams is MigraDocCore.DocumentObjectModel.Font)
                {
                    lPending.cFont = (MigraDocCore.DocumentObjectModel.Font)lParams;
                    continue;
                }
                if (lParams is FontModifier)
                {
                    FontModifier lFM = (FontModifier)lParams;

                    lPending.cFontBold = lFM.cFontBold;
                    lPending.cFontUnderline = lFM.cFontUnderline;
                    lPending.cFontItalic = lFM.cFontItalic;

                    continue;
                }
                if (lParams is TextColor)
                {
                    lPending.cTextColor = ((TextColor)lParams).cColor;
                    continue;
                }
            }

            return lPending;
        }

        /// <summary>
        /// Adds a table to the last section with equal columns. For example, 6.75 inches over 18
        /// columns gives 0.375 inch each. The table becomes the target of later AddRow calls.
        /// </summary>
        private void CreateTable(double pWidth, int pColumns)
        {
            cCurrentTable = cDocument.LastSection.AddTable();

            for (int l = 0; l < pColumns; l++)
            {
                cCurrentTable.AddColumn(new Unit((pWidth / pColumns), UnitType.Inch));
            }
        }

        /// <summary>
        /// Keeps the first row on the same page as up to pKeepWith following rows, capped at the
        /// rows actually present. The 13-row report table gets min(20, 12) = 12. The table needs at
        /// least one row, because Rows[0] is read.
        /// </summary>
        private void FinalizeTable(int pKeepWith = 20)
        {
            cCurrentTable.Rows[0].KeepWith = Math.Min(pKeepWith, cCurrentTable.Rows.Count - 1);

            // Release the 'current' value
            cCurrentTable = null;
        }

        /// <summary>
        /// Places each definition at a running column index. A cell of width 3 merges the next 2
        /// cells into it, and the following cell starts 3 columns later. The widths in one row must
        /// not exceed the table's column count.
        /// </summary>
        private Table AddRow(params CellDefinition[] pItems)
        {
            int lItemCount = 0;

            foreach (CellDefinition lItemCell in pItems)
            {
                lItemCount += lItemCell.cWidthInCells;
            }

            cCurrentRow = cCurrentTable.AddRow();

            int lCellIndex = 0;

            foreach (CellDefinition lItemCell in pItems)
            {
                if (lItemCell.cWidthInCells > 1)
                {
                    cCurrentRow.Cells[lCellIndex].MergeRight = lItemCell.cWidthInCells - 1;
                }
                MigraDocCore.DocumentObjectModel.FormattedText lFText = cCurrentRow.Cells[lCellIndex].AddParagraph().AddFormattedText(lItemCell.cText);

                lFText.Bold = lItemCell.cFontBold;
                lFText.Italic = lItemCell.cFontItalic;
                if (lItemCell.cFontUnderline)
                {
                    lFText.Underline = Underline.Single;
                }
                lFText.Font.Size = lItemCell.cFont.Size;
                lFText.Font.Name = lItemCell.cFont.Name;
                // A shaded cell is also forced bold, which is how the yellow section headings get
                // their weight.
                if (lItemCell.cBackgroundColor != Colors.White)
                {
                    cCurrentRow.Cells[lCellIndex].Shading.Color = lItemCell.cBackgroundColor;
                    lFText.Bold = true;
                }
                if (lItemCell.cFontUnderline)
                {
                    lFText.Underline = Underline.Single;
                }
                else
                {
                    lFText.Underline = Underline.None;
                }
                // Text color and alignment go on the cell's own paragraph format, so each cell can
                // differ from the table default.
                lFText.Color = lItemCell.cTextColor;
                cCurrentRow.Cells[lCellIndex].Format.Alignment = lItemCell.cAllignment;

                lCellIndex += lItemCell.cWidthInCells;
            }

            return cCurrentTable;
        }

        private MigraDocCore.DocumentObjectModel.Document CreateReport()
        {
            // Each logical column spans 3 grid columns, giving 18 in all. Cells of width 3, 6 or 9
            // then fill a row, such as 6 + 3 + 6 + 3 = 18.
            int lStretch = 3;

            // Document and section
            double lWidth = 6.75; // inches
            cDocument = new MigraDocCore.DocumentObjectModel.Document();

            // The host builds the standard header and the first section. The table and chart below
            // go into cDocument.LastSection.
            cSection = cPPLMain.BuildStandardReportHeader(cDocument, this.Name, true);

            // The report's one section, the standard header section, is set to portrait.
            cDocument.LastSection.PageSetup.Orientation = MigraDocCore.DocumentObjectModel.Orientation.Portrait;

            string lPolePath = cPPLMain.LoadedPolePath;

            try
            {
                lPolePath = System.IO.Path.GetFileName(lPolePath);
            }
            catch
            {
            }


            ReportItems lReporter;
            ReportItems.ReportParameters lParams;

            lReporter = new ReportItems(cPPLMain.CurrentPoleLoadInfo, cPPLMain, lPolePath);
            lParams = lReporter.cReportParameters;

            CreateTable(lWidth, lStretch * 6);

            // Sets the default font for the whole table. Each cell's formatted text still sets its
            // own size and name in AddRow.
            cCurrentTable.Format.Font = cSmallFont.Clone();

            AddRow(
                Cell("Original Line Construction", lStretch * 3, Yellow, JustifyCenter),
                Cell("Pole Data", lStretch * 3, Yellow, JustifyCenter));

            AddRow(
                Cell("Structure ID: ", lStretch*2, JustifyLeft),
                CellStrictString(lParams.Pole_ID, lStretch, JustifyRight),
                Cell("Pole Length:", lStretch*2, JustifyLeft),
                Cell(lParams.Pole_Actual_length.ToString(), lStretch, JustifyRight)); 
            
            AddRow(
                Cell("Latitude:", lStretch*2, JustifyLeft), 
                CellStrictString(lParams.Pole_Latitude.ToString(), lStretch, JustifyRight),
                Cell("Pole Class:", lStretch*2, JustifyLeft),
                CellStrictString(lParams.Pole_Class, lStretch, JustifyRight));

            AddRow(
                Cell("Longitude:", lStretch * 2, JustifyLeft),
                CellStrictString(lParams.Pole_Longitude.ToString(), lStretch, JustifyRight),
                Cell("Species:", lStretch, JustifyLeft),
                Cell(lParams.Pole_Species, lStretch*2, JustifyRight));

            AddRow(
                Cell("Code:", lStretch, JustifyLeft),
                Cell(lParams.Pole_Code, lStretch*2, JustifyRight),
                Cell("GL Circum:", lStretch * 2, JustifyLeft),
                Cell(lParams.Pole_Circum_GL_Applied.ToString(), lStretch, JustifyRight));

            // This row ends a left-side pair and starts the "Truss Data" heading across the right
            // half, with widths 6 + 3 + 9.
            AddRow(
                Cell("Rule:", lStretch * 2, JustifyLeft),
                Cell(lParams.Pole_NESC_Rule, lStretch, Yellow, JustifyRight),
                Cell("Truss Data", lStretch * 3, JustifyCenter, Yellow));
            
            AddRow(
                Cell("Loading District:", lStretch*2 , JustifyLeft),
                Cell(lParams.Pole_Loading_District, lStretch, JustifyRight),
                Cell("Truss Count:", lStretch*2 , JustifyLeft),
                Cell(cTrussCalcs.cNumTrusses_C19.ToString(), lStretch, JustifyRight));

            AddRow(
                Cell("Const. Grade:", lStretch*2 , JustifyLeft),
                Cell(lParams.Pole_Construction_Grade, lStretch, JustifyRight),
                Cell("ET Truss Size:", lStretch * 2, JustifyLeft),
                CellStrictString(cTrussCalcs.cSelectedTruss.Size, lStretch, JustifyRight));
            
            AddRow(
                Cell("Struc Type:", lStretch, JustifyLeft),
                Cell(lParams.Pole_Structure_Type, lStretch*2, JustifyRight),
                Cell("ET Truss Len:", lStretch, JustifyLeft),
                Cell(cTrussCalcs.cLengthFt.ToString(), lStretch*2, JustifyRight));
            
            // Rounded to a whole number and passed as a strict string so MakeCell does not turn a
            // long value into scientific form.
            double lNumber = Math.Round(cTrussCalcs.cMomentAppliedAtGL_C31);
            AddRow(
                Cell("Pole Load at GL:", lStretch*2 , JustifyLeft),
                CellStrictString(lNumber.ToString(), lStretch, JustifyRight),
                Cell("Engineered Structure Data", lStretch * 3, JustifyCenter, Yellow));

            AddRow(
                Cell("Overload Height:", lStretch*2 , JustifyLeft),
                Cell(HeightOfOverloadString(), lStretch, JustifyRight),
                Cell("Fit Angle:", lStretch* 2, JustifyLeft),
                Cell(Math.Round(cTrussFitAngleDeg).ToString(), lStretch, JustifyRight));


            lNumber = Math.Round(cTrussCalcs.cBoleBendingMomentCapacityAtGL_C29);
            double lCapacity = Math.Round(cTrussCalcs.cStructureMaxRatedCapacity_C84);
            AddRow(
                Cell("Pole Capacity at GL:", lStretch*2 , JustifyLeft),
                CellStrictString(lNumber.ToString(), lStretch, JustifyRight),
                Cell("Structure Cap at GL:", lStretch * 2, JustifyLeft),
                CellStrictString(lCapacity.ToString(), lStretch, JustifyRight));

            PPL_Lib.BendingComponent lBendingAtGL = this.cPPLMain.CurrentPoleLoadInfo.PoleBendingMomentAtHeight(0);
            double lDisplayBending = lBendingAtGL.BendingMagnitude;

            AddRow(
                Cell("Original MCU %:", lStretch*2 , JustifyLeft),
                Cell(lParams.Sum_MCU.ToString(), lStretch, JustifyRight),
                Cell("Structure GCU %:", lStretch * 2, JustifyLeft),
                Cell((Math.Round(lDisplayBending / cTrussCalcs.cStructureMaxRatedCapacity_C84 * 100, 1)).ToString(), lStretch, JustifyRight));

            // Inner borders are turned off, and one box edge is drawn around all rows and columns.
            cCurrentTable.Borders.Visible = false;
            cCurrentTable.SetEdge(0, 0, cCurrentTable.Columns.Count, cCurrentTable.Rows.Count, Edge.Box, MigraDocCore.DocumentObjectModel.BorderStyle.Single, 1, Colors.Black);
            cCurrentTable.BottomPadding = Unit.FromInch(0.03);
            cCurrentTable.TopPadding = Unit.FromInch(0.03);

            FinalizeTable();

            // The current chart is taken as a bitmap and saved under a temporary name with ".jpg"
            // added, so the report embeds what the user last saw.
            System.Drawing.Image lChartImage = zedGraphControl1.GetImage();

            string lTempFileName = System.IO.Path.GetTempFileName() + ".jpg";
            lChartImage.Save(lTempFileName);

            // Any failure while loading or placing the image is swallowed, and the report is
            // returned without the chart.
            try
            {
                int lImageWidth = 0;
                int lImageHeight = 0;

                using (System.Drawing.Image lImage = DrataTix.CorvusBitmap.FromFile(lTempFileName))
                {
                    lImageWidth = lImage.Width;
                    lImageHeight = lImage.Height;
                    lImage.Dispose();
                }
                MigraDocCore.DocumentObjectModel.Paragraph lParagraph = cDocument.LastSection.AddParagraph();


                double lTargetWidth = lWidth;
                // The height is three quarters of the 6.75-inch page width, which is 5.0625
                // inches.
                double lTargetHeight = lTargetWidth * 3 / 4;
                MigraDocCore.DocumentObjectModel.Shapes.Image lImage1 = lParagraph.AddImage(MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource.FromFile(lTempFileName));

                lParagraph.Format.Alignment = ParagraphAlignment.Center;

                lImage1.Height = new Unit(lTargetHeight, UnitType.Inch);

            }
            catch
            { }

            // Clears the working fields so the next CreateReport call starts fresh, then returns
            // the built document.
            MigraDocCore.DocumentObjectModel.Document lRetDocument;

            lRetDocument = cDocument;
            cSection = null;
            cCurrentTable = null;
            cCurrentRow = null;
            cDocument = null;

            return lRetDocument;
        }

        #endregion

        /// <summary>
        /// Fills the class list only once, while it holds just "Not set". Candidates must match the
        /// pole's species, species code and manufactured length and have a class string that sorts
        /// before the current one. For example, "1".CompareTo("2") is negative, so class 1 is
        /// offered for a class 2 pole.
        /// </summary>
        private void effectivePoleClass_DropDown(object sender, EventArgs e)
        {

            if (cPole == null)
                return;
            if (effectivePoleClass.Items.Count == 1)
            {
                using (PPLNewWoodPoleForm lNewPoleForm = new PPLNewWoodPoleForm(cPPLMain, cPole, false))
                {
                    
                    IDictionary<string, PPLPoleClassSolver.SolverPoleData> lCatalogPoles = lNewPoleForm.GetMasterCatalogPoles();
                    PPLPoleClassSolver lPoleSolver;

                    lPoleSolver = new PPLPoleClassSolver(lCatalogPoles, cPole, cPPLMain.CurrentPoleLoadInfo);

                    // Build a selection of reasonably similar poles

                    foreach (PPLPoleClassSolver.SolverPoleData lCandidateData in lPoleSolver.CandidatePoleData)
                    {
                        if (lCandidateData.PPLPole.GetValueString("Species") == cPole.GetValueString("Species") &&
                            lCandidateData.PPLPole.GetValueString("Species Code") == cPole.GetValueString("Species Code") &&
                            lCandidateData.PPLPole.GetValueDouble("PoleMfgLength") == cPole.GetValueDouble("PoleMfgLength") &&
                            lCandidateData.PPLPole.GetValueString("Class").CompareTo(cPole.GetValueString("Class")) < 0)
                        {

                            String lKeyName = lCandidateData.PPLPole.GetValueString("Class");
                            // When several candidates share a class string, the first one kept
                            // stays in the dictionary.
                            if (!similarPoles.ContainsKey(lKeyName))
                                similarPoles.Add(lKeyName, lCandidateData);
                        }
                    }

                    foreach (KeyValuePair<string, PPLPoleClassSolver.SolverPoleData> lItem in similarPoles)
                    {
                        effectivePoleClass.Items.Add(lItem.Key);
                    }

                }
            }

        }

        private void calculatedValues_Click(object sender, EventArgs e)
        {
            PPLPopupMenu lPopup;
            System.Drawing.Point lPoint;
            int lCommandItem;
            Dictionary<string, Object> lValueList = new Dictionary<string, object>();

            // Collects the list rows by label. Dictionary.Add throws if a label repeats.
            foreach (ListViewItem lItem in listView1.Items)
            {
                lValueList.Add(lItem.Text, lItem.SubItems[1].Text);
            }

            lValueList.Add("HeightOfOverload", cHeightOfOverload);
            foreach (System.Reflection.PropertyInfo lPropInfo in cTrussCalcs.GetType().GetProperties(
                        System.Reflection.BindingFlags.Instance |
                        System.Reflection.BindingFlags.Public |
                        System.Reflection.BindingFlags.GetProperty |
                        System.Reflection.BindingFlags.SetProperty))
            {

                string lName = lPropInfo.Name;
                object lValue = lPropInfo.GetValue(cTrussCalcs, null);

                // Each TrussCalcs property name loses its first character before it becomes a key,
                // so a property "cFoo" is listed as "Foo".
                lValueList.Add(lName.Substring(1), lValue);
            }

            if (selectedTruss.SelectedIndex > 0)
            {
                // The selected truss's public properties are added under their full names. A name
                // that matches an existing key would throw.
                TrussCalcs.Truss lTruss = cTrussCalcs.cTrusses[selectedTruss.SelectedIndex - 1];

                foreach (System.Reflection.PropertyInfo lPropInfo in lTruss.GetType().GetProperties(
                            System.Reflection.BindingFlags.Instance |
                            System.Reflection.BindingFlags.Public |
                            System.Reflection.BindingFlags.GetProperty |
                            System.Reflection.BindingFlags.SetProperty))
                {

                    string lName = lPropInfo.Name;
                    object lValue = lPropInfo.GetValue(lTruss, null);

                    lValueList.Add(lName, lValue);
                }

            }

            lPopup = new PPLPopupMenu();
            lPopup.AppendString(200, "Show Values");
            lPopup.AppendString(300, "Open for Printing");
            lPopup.AppendSeparator();
            lPopup.AppendString(0, "&Cancel");
            lPoint = System.Windows.Forms.Cursor.Position;

            // Returns the chosen item's id: 200 shows the values, 300 writes them to a file, and 0
            // or any other value does nothing.
            lCommandItem = lPopup.TrackPopupMenu(lPoint, this);

            lPopup.DestroyMenu();

            if (lCommandItem == 200)
            {
                using (Info lInfo = new Info(lValueList))
                {
                    lInfo.ShowDialog();
                }
            }
            else if (lCommandItem == 300)
            {
                try
                {
                    // Writes "key  :  value" lines to a temporary text file and opens it with the
                    // shell's default program. Any exception, such as a null value in ToString, is
                    // swallowed.
                    string lFile = System.IO.Path.GetTempFileName() + ".txt";

                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(lFile))
                    {
                        foreach (KeyValuePair<string, object> lValue in lValueList)
                        {
                            sw.Write(lValue.Key);
                            sw.Write("  :  ");
                            sw.WriteLine(lValue.Value.ToString());
                        }
                    }
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { UseShellExecute = true, FileName = lFile });
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Ignored while code sets the count. A user change redraws the chart and list with the
        /// second-truss curve shown or hidden.
        /// </summary>
        private void trussCount_ValueChanged(object sender, EventArgs e)
        {
            if (!cProcChanges) return;

            ShowTrussInfo();
        }

        /// <summary>
        /// A user change only re-evaluates the pink alert on the fit-angle row. The auto-selection
        /// reads the limit only when it runs.
        /// </summary>
        private void maxFitAngle_ValueChanged(object sender, EventArgs e)
        {
            if (!cProcChanges) return;

            ShowTrussInfo();
        }

        /// <summary>
        /// Saves the checkbox through the host. The constructor restores it through the matching
        /// RestoreCheckedState call.
        /// </summary>
        private void allowDoubleTrusses_CheckedChanged(object sender, EventArgs e)
        {
            cPPLMain.SaveCheckedState(this.allowDoubleTrusses);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Stops unless the host's save check succeeds. The pole is then passed to the host's
            // e-mail routine with a fixed recipient.
            if (!cPPLMain.TestAndPromptSave())
                return;
            cPPLMain.EmailPole("analysis@truss-review.example");
        }

        /// <summary>
        /// Restarts the host's idle timer once the dialog has closed.
        /// </summary>
        private void ET_Truss_Selector_FormClosed(object sender, FormClosedEventArgs e)
        {
            cPPLMain.KickIdleTimer();
        }

        /// <summary>
        /// Releases the designer's component container and then the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. trussLength gets no range or value here, because Load sets them by
        /// units. trussCount is limited to 1 or 2, which matches the two-pass search in FindTruss.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ET_Truss_Selector));
            this.label1 = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.button1 = new System.Windows.Forms.Button();
            this.allowDoubleTrusses = new System.Windows.Forms.CheckBox();
            this.maxFitAngle = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.trussCount = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.calculatedValues = new System.Windows.Forms.Button();
            this.effectivePoleClass = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.trussInfo = new System.Windows.Forms.Button();
            this.autoSelectTruss = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.runReport = new System.Windows.Forms.Button();
            this.applyToPole = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.trussLength = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.selectedTruss = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.zedGraphControl1 = new ZedGraph.ZedGraphControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.maxFitAngle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trussCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trussLength)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(6, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Pole Information";
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.GridLines = true;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView1.Location = new System.Drawing.Point(3, 31);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Scrollable = false;
            this.listView1.ShowGroups = false;
            this.listView1.Size = new System.Drawing.Size(301, 311);
            this.listView1.TabIndex = 3;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SizeChanged += new System.EventHandler(this.listView1_SizeChanged);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.button1);
            this.splitContainer1.Panel1.Controls.Add(this.allowDoubleTrusses);
            this.splitContainer1.Panel1.Controls.Add(this.maxFitAngle);
            this.splitContainer1.Panel1.Controls.Add(this.label7);
            this.splitContainer1.Panel1.Controls.Add(this.trussCount);
            this.splitContainer1.Panel1.Controls.Add(this.label8);
            this.splitContainer1.Panel1.Controls.Add(this.calculatedValues);
            this.splitContainer1.Panel1.Controls.Add(this.effectivePoleClass);
            this.splitContainer1.Panel1.Controls.Add(this.label6);
            this.splitContainer1.Panel1.Controls.Add(this.trussInfo);
            this.splitContainer1.Panel1.Controls.Add(this.autoSelectTruss);
            this.splitContainer1.Panel1.Controls.Add(this.label5);
            this.splitContainer1.Panel1.Controls.Add(this.runReport);
            this.splitContainer1.Panel1.Controls.Add(this.applyToPole);
            this.splitContainer1.Panel1.Controls.Add(this.label4);
            this.splitContainer1.Panel1.Controls.Add(this.trussLength);
            this.splitContainer1.Panel1.Controls.Add(this.label3);
            this.splitContainer1.Panel1.Controls.Add(this.selectedTruss);
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel1.Controls.Add(this.listView1);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.zedGraphControl1);
            this.splitContainer1.Size = new System.Drawing.Size(923, 584);
            this.splitContainer1.SplitterDistance = 307;
            this.splitContainer1.TabIndex = 4;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(29, 519);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(254, 25);
            this.button1.TabIndex = 24;
            this.button1.Text = "Send to Galrovik for Analysis";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // allowDoubleTrusses
            // 
            this.allowDoubleTrusses.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.allowDoubleTrusses.AutoSize = true;
            this.allowDoubleTrusses.Location = new System.Drawing.Point(220, 383);
            this.allowDoubleTrusses.Name = "allowDoubleTrusses";
            this.allowDoubleTrusses.Size = new System.Drawing.Size(67, 17);
            this.allowDoubleTrusses.TabIndex = 23;
            this.allowDoubleTrusses.Text = "Allow 2X";
            this.allowDoubleTrusses.UseVisualStyleBackColor = true;
            this.allowDoubleTrusses.CheckedChanged += new System.EventHandler(this.allowDoubleTrusses_CheckedChanged);
            // 
            // maxFitAngle
            // 
            this.maxFitAngle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.maxFitAngle.DecimalPlaces = 1;
            this.maxFitAngle.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.maxFitAngle.Location = new System.Drawing.Point(227, 436);
            this.maxFitAngle.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.maxFitAngle.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.maxFitAngle.Name = "maxFitAngle";
            this.maxFitAngle.Size = new System.Drawing.Size(56, 20);
            this.maxFitAngle.TabIndex = 22;
            this.maxFitAngle.Value = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.maxFitAngle.ValueChanged += new System.EventHandler(this.maxFitAngle_ValueChanged);
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(162, 438);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(62, 13);
            this.label7.TabIndex = 21;
            this.label7.Text = "Max fit deg:";
            // 
            // trussCount
            // 
            this.trussCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.trussCount.Location = new System.Drawing.Point(56, 434);
            this.trussCount.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.trussCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.trussCount.Name = "trussCount";
            this.trussCount.Size = new System.Drawing.Size(66, 20);
            this.trussCount.TabIndex = 20;
            this.trussCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.trussCount.ValueChanged += new System.EventHandler(this.trussCount_ValueChanged);
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(13, 436);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(38, 13);
            this.label8.TabIndex = 19;
            this.label8.Text = "Count:";
            // 
            // calculatedValues
            // 
            this.calculatedValues.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.calculatedValues.Location = new System.Drawing.Point(253, 350);
            this.calculatedValues.Name = "calculatedValues";
            this.calculatedValues.Size = new System.Drawing.Size(30, 20);
            this.calculatedValues.TabIndex = 18;
            this.calculatedValues.Text = "?";
            this.calculatedValues.UseVisualStyleBackColor = true;
            this.calculatedValues.Click += new System.EventHandler(this.calculatedValues_Click);
            // 
            // effectivePoleClass
            // 
            this.effectivePoleClass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.effectivePoleClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.effectivePoleClass.FormattingEnabled = true;
            this.effectivePoleClass.Location = new System.Drawing.Point(56, 460);
            this.effectivePoleClass.Name = "effectivePoleClass";
            this.effectivePoleClass.Size = new System.Drawing.Size(66, 21);
            this.effectivePoleClass.TabIndex = 17;
            this.effectivePoleClass.DropDown += new System.EventHandler(this.effectivePoleClass_DropDown);
            this.effectivePoleClass.SelectedIndexChanged += new System.EventHandler(this.effectivePoleClass_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(13, 463);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 13);
            this.label6.TabIndex = 16;
            this.label6.Text = "Class:";
            // 
            // trussInfo
            // 
            this.trussInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.trussInfo.Location = new System.Drawing.Point(161, 350);
            this.trussInfo.Name = "trussInfo";
            this.trussInfo.Size = new System.Drawing.Size(86, 20);
            this.trussInfo.TabIndex = 15;
            this.trussInfo.Text = "Available Trusses";
            this.trussInfo.UseVisualStyleBackColor = true;
            this.trussInfo.Click += new System.EventHandler(this.trussesInfo_Click);
            // 
            // autoSelectTruss
            // 
            this.autoSelectTruss.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.autoSelectTruss.Location = new System.Drawing.Point(178, 380);
            this.autoSelectTruss.Name = "autoSelectTruss";
            this.autoSelectTruss.Size = new System.Drawing.Size(37, 20);
            this.autoSelectTruss.TabIndex = 14;
            this.autoSelectTruss.Text = "Auto";
            this.autoSelectTruss.UseVisualStyleBackColor = true;
            this.autoSelectTruss.Click += new System.EventHandler(this.autoSelectTruss_Click);
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(6, 352);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(127, 16);
            this.label5.TabIndex = 13;
            this.label5.Text = "Truss Information";
            // 
            // runReport
            // 
            this.runReport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.runReport.Location = new System.Drawing.Point(29, 548);
            this.runReport.Name = "runReport";
            this.runReport.Size = new System.Drawing.Size(254, 25);
            this.runReport.TabIndex = 12;
            this.runReport.Text = "ET Truss Report";
            this.runReport.UseVisualStyleBackColor = true;
            this.runReport.Click += new System.EventHandler(this.runReport_Click);
            // 
            // applyToPole
            // 
            this.applyToPole.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.applyToPole.Location = new System.Drawing.Point(29, 490);
            this.applyToPole.Name = "applyToPole";
            this.applyToPole.Size = new System.Drawing.Size(254, 25);
            this.applyToPole.TabIndex = 11;
            this.applyToPole.Text = "Apply ET Truss to Pole";
            this.applyToPole.UseVisualStyleBackColor = true;
            this.applyToPole.Click += new System.EventHandler(this.applyToPole_Click);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(130, 409);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(28, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Feet";
            // 
            // trussLength
            // 
            this.trussLength.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.trussLength.Location = new System.Drawing.Point(56, 407);
            this.trussLength.Name = "trussLength";
            this.trussLength.Size = new System.Drawing.Size(66, 20);
            this.trussLength.TabIndex = 9;
            this.trussLength.ValueChanged += new System.EventHandler(this.trussLength_ValueChanged);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 409);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(43, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Length:";
            // 
            // selectedTruss
            // 
            this.selectedTruss.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.selectedTruss.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectedTruss.FormattingEnabled = true;
            this.selectedTruss.Location = new System.Drawing.Point(56, 380);
            this.selectedTruss.Name = "selectedTruss";
            this.selectedTruss.Size = new System.Drawing.Size(116, 21);
            this.selectedTruss.TabIndex = 5;
            this.selectedTruss.SelectedIndexChanged += new System.EventHandler(this.selectedTruss_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 383);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(30, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Size:";
            // 
            // zedGraphControl1
            // 
            this.zedGraphControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedGraphControl1.Location = new System.Drawing.Point(0, 0);
            this.zedGraphControl1.Name = "zedGraphControl1";
            this.zedGraphControl1.ScrollGrace = 0D;
            this.zedGraphControl1.ScrollMaxX = 0D;
            this.zedGraphControl1.ScrollMaxY = 0D;
            this.zedGraphControl1.ScrollMaxY2 = 0D;
            this.zedGraphControl1.ScrollMinX = 0D;
            this.zedGraphControl1.ScrollMinY = 0D;
            this.zedGraphControl1.ScrollMinY2 = 0D;
            this.zedGraphControl1.Size = new System.Drawing.Size(612, 584);
            this.zedGraphControl1.TabIndex = 0;
            // 
            // ET_Truss_Selector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(923, 584);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(939, 623);
            this.Name = "ET_Truss_Selector";
            this.Text = "Galrovik ET Truss Selector";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ET_Truss_Selector_FormClosed);
            this.Load += new System.EventHandler(this.ET_Truss_Selector_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.maxFitAngle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trussCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trussLength)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
