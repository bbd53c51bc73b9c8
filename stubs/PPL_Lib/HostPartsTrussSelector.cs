// Stand-in for the host pieces the ET truss tool (008) calls (PPL_Lib): check box states kept in the registry, the
// chart style, e-mail of the pole, the wood pole's geometry, the bending moment and capacity along the pole, chart
// heights, the report form of a MigraDoc document, unit conversions, and the pole class solver over the host's
// master pole catalogue (which the stand-in does not hold). Plain: moments come from the elements' tensions at
// their heights (as ReportItems takes them), capacities from the pole's circumference, fibre strength and the load
// case's strength factor. Written from how the parts call it; not the host's own code.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using MigraDocCore.DocumentObjectModel;
using ZedGraph;

namespace PPL_Lib
{
    public partial class PPLMain
    {
        /// <summary>Keeps a check box's state under "Checked", by the control's name.</summary>
        public void SaveCheckedState(CheckBox pCheckBox)
        {
            PPLRegistry.SetValue("Checked", pCheckBox.Name, pCheckBox.Checked);
        }

        /// <summary>Leaves the box as it is when nothing was kept for it.</summary>
        public void RestoreCheckedState(CheckBox pCheckBox)
        {
            pCheckBox.Checked = PPLRegistry.GetValueBool("Checked", pCheckBox.Name, pCheckBox.Checked);
        }

        /// <summary>The host's look of its charts: white chart, legend below.</summary>
        public void SetChartStyle(GraphPane pPane)
        {
            pPane.Chart.Fill = new Fill(System.Drawing.Color.White);
            pPane.Legend.Position = LegendPos.Bottom;
        }

        public void RebuildAllDisplays()
        {
            RebuildInventory();
        }

        /// <summary>Opens the user's mail program with a message to the address naming the pole file.</summary>
        public void EmailPole(string pAddress)
        {
            Process.Start(new ProcessStartInfo { UseShellExecute = true, FileName = "mailto:" + pAddress + "?subject=" + Uri.EscapeDataString(System.IO.Path.GetFileName(LoadedPolePath)) });
        }

        /// <summary>The host's idle timer (auto-save) starts over; the stand-in has none.</summary>
        public void KickIdleTimer()
        {
        }
    }

    public partial class PPLElement
    {
        /// <summary>Sets CoordinateA so that the element's real-world direction is the given one (radians).</summary>
        public void SetRealWorldCoordinateA(double pAngle)
        {
            SetValue("CoordinateA", pAngle - (Parent == null || Parent is PPLPole ? 0 : Parent.GetRealWorldCoordinateA()));
        }
    }

    public partial class PPLPole
    {
        public double PoleLengthAboveGroundline { get { return LengthInInches - SettingDepth; } }
    }

    public partial class PPLWoodPole
    {
        public double RadiusGL { get { return RadiusAtHeight(0); } }
        public double RadiusAtHeight(double pHeight) { return ReportItems.Diameter(this, pHeight) / 2; }
        public double ModulusOfElasticity { get { return ValueOr("ModulusOfElasticity", 1.6e6); } }
    }

    public partial class LoadAnalysisCase
    {
        /// <summary>The strength factor of wood structures ("Strength Factor" of the environment, else 1).</summary>
        public double WoodStructureSF
        {
            get { return cEnvironment == null ? 1 : cEnvironment.ValueOr("Strength Factor", 1); }
        }
    }

    /// <summary>The bending moment at one height of the pole, ft-lbs.</summary>
    public partial class BendingComponent
    {
        public double BendingMagnitude;
    }

    public partial class PoleLoadInfo
    {
        /// <summary>A height (in above the ground line) the host charts values at.</summary>
        public class ChartHeight : IComparable<ChartHeight>
        {
            public double cHeight;
            public int cIndex;

            public int CompareTo(ChartHeight pOther) { return cHeight.CompareTo(pOther.cHeight); }
        }

        /// <summary>The moment (ft-lbs) at a height (in) of the tensions of every element above it.</summary>
        public BendingComponent PoleBendingMomentAtHeight(double pHeight)
        {
            double lX = 0, lY = 0;
            foreach (ReportItems.ElementInfo lInfo in LoadedElements())
            {
                if (lInfo.HeightInInches <= pHeight) continue;
                lX += lInfo.ForceX * (lInfo.HeightInInches - pHeight) / 12;
                lY += lInfo.ForceY * (lInfo.HeightInInches - pHeight) / 12;
            }
            return new BendingComponent { BendingMagnitude = Math.Sqrt(lX * lX + lY * lY) };
        }

        /// <summary>The allowable moment (ft-lbs) of the pole at a height (in) under the load case's strength factor.</summary>
        public double BendingMomentCapacityAtHeight(double pHeight)
        {
            return ReportItems.AllowableMoment(cPole, pHeight, cLAC.WoodStructureSF);
        }

        /// <summary>The pole's fibre strength (psi) applied at a height.</summary>
        public double GetAppliedModulusOfRuptureAtHeight(double pHeight)
        {
            return cPole.ValueOr("FiberStrengthPsi", 8000);
        }

        /// <summary>Every foot from the ground line to the pole top and the height of each loaded element, in order.</summary>
        public List<ChartHeight> GetChartHeights()
        {
            List<ChartHeight> lHeights = new List<ChartHeight>();
            double lTop = cPole.LengthInInches - cPole.SettingDepth;
            for (double lHeight = 0; lHeight < lTop; lHeight += 12) lHeights.Add(new ChartHeight { cHeight = lHeight });
            lHeights.Add(new ChartHeight { cHeight = lTop });
            foreach (ReportItems.ElementInfo lInfo in LoadedElements()) lHeights.Add(new ChartHeight { cHeight = lInfo.HeightInInches });
            lHeights.Sort();
            for (int i = 0; i < lHeights.Count; i++) lHeights[i].cIndex = i;
            return lHeights;
        }

        private List<ReportItems.ElementInfo> LoadedElements()
        {
            List<ReportItems.ElementInfo> lInfos = new List<ReportItems.ElementInfo>();
            foreach (PPLElement lElement in cPole.GetElementList())
            {
                ReportItems.ElementInfo lInfo = new ReportItems.ElementInfo();
                if (!(lElement is PPLEnvironment) && lElement.FillElementInfo(lInfo, this) && lInfo.ShearLoad != 0) lInfos.Add(lInfo);
            }
            return lInfos;
        }
    }

    public partial class ReportItems
    {
        /// <summary>The pole's length, rule and structure type; lengths in m and cm under the metric convention.</summary>
        private static void SetPoleDetails(PPLPole pPole, PPLElement pCase, ReportParameters pRP)
        {
            pRP.Pole_Actual_length = pPole.GetValueDouble("LengthInInches") / 12;
            pRP.Pole_NESC_Rule = pCase.GetValueString("Rule");
            pRP.Pole_Structure_Type = pPole.GetValueString("Structure Type");
            if (PPLGridModel.Attribute.UnitsConvention != PPLGridModel.Attribute.UNITS_CONVENTION.METRIC) return;
            pRP.Units_Len_Large_Abrev = "m";
            pRP.Units_Len_Small_Abrev = "cm";
            pRP.Pole_Actual_length *= 0.3048;
            pRP.Pole_Mfg_Length *= 0.3048;
            pRP.Pole_SettingDepth *= 0.3048;
            pRP.Pole_Circum_GL_Applied *= 2.54;
        }

        public partial class ReportParameters
        {
            public string Units_Len_Small_Abrev = "in", Pole_NESC_Rule, Pole_Structure_Type;
            public double Pole_Actual_length;
        }

        public static class ReportingUnitsConversion
        {
            public static double InchesAsFeetOrMeters(double pInches)
            {
                return PPLGridModel.Attribute.UnitsConvention == PPLGridModel.Attribute.UNITS_CONVENTION.METRIC ? pInches * 0.0254 : pInches / 12;
            }
        }
    }

    public partial class PPLGridModel
    {
        public partial class Attribute
        {
            public static double FeetToMeters(double pFeet) { return pFeet * 0.3048; }
            public static double FeetToInches(double pFeet) { return pFeet * 12; }
            public static double MetersToInches(double pMeters) { return pMeters / 0.0254; }
            public static double IN2toCM2(double pValue) { return pValue * 6.4516; }
            public static double FootPoundsToNewtonMeters(double pFootPounds) { return pFootPounds * 1.3558179483314004; }
        }
    }

    public partial class PPLNewWoodPoleForm
    {
        /// <summary>The catalogue poles by name; the stand-in host ships no master pole catalogue.</summary>
        public IDictionary<string, PPLPoleClassSolver.SolverPoleData> GetMasterCatalogPoles()
        {
            return new Dictionary<string, PPLPoleClassSolver.SolverPoleData>();
        }
    }

    /// <summary>Finds the catalogue poles whose allowable ground line moment holds the pole's load.</summary>
    public class PPLPoleClassSolver
    {
        private readonly List<SolverPoleData> cCandidates = new List<SolverPoleData>();

        public PPLPoleClassSolver(IDictionary<string, SolverPoleData> pCatalog, PPLWoodPole pPole, PoleLoadInfo pPoleLoadInfo)
        {
            double lApplied = pPoleLoadInfo.PoleBendingMomentAtHeight(0).BendingMagnitude;
            foreach (SolverPoleData lData in pCatalog.Values)
                if (ReportItems.AllowableMoment(lData.PPLPole, 0, pPoleLoadInfo.cLAC.WoodStructureSF) >= lApplied) cCandidates.Add(lData);
        }

        public IEnumerable<SolverPoleData> CandidatePoleData { get { return cCandidates; } }

        /// <summary>A catalogue pole with its circumferences at the tip and 6 ft from the butt (in).</summary>
        public class SolverPoleData
        {
            public PPLPole PPLPole;
            public double TipCircum, SixFtCircum;
        }
    }

    /// <summary>The host's report window: shows a report document's title and saves it as a PDF.</summary>
    public class MigraDocReportForm : Form
    {
        public readonly Document cDocument;

        public MigraDocReportForm(Document pDocument, string pTitle, PPLMain pPPLMain, object pOptions)
        {
            cDocument = pDocument;
            Text = pTitle;
            Width = 360;
            Height = 120;
            Button lSave = new Button { Text = "Save PDF...", Dock = DockStyle.Left, Width = 170 };
            lSave.Click += delegate
            {
                using (SaveFileDialog lDialog = new SaveFileDialog { Filter = "PDF (.pdf)|*.pdf", FileName = pTitle + ".pdf" })
                    if (lDialog.ShowDialog(this) == DialogResult.OK) PPLMain.SaveReportPdf(cDocument, lDialog.FileName);
            };
            Button lClose = new Button { Text = "Close", Dock = DockStyle.Right, Width = 170, DialogResult = DialogResult.Cancel };
            Controls.Add(lSave);
            Controls.Add(lClose);
        }
    }
}
