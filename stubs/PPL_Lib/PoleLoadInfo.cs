// Stand-in for the host's load analysis (PPL_Lib): the current load case, the load info of the loaded pole and
// the force summary of an element with its children, computed plainly from the elements' own attributes
// (weights in lbs, wind areas, CoordinateZ heights from the pole butt, span length, diameter, weight and tension, CoordinateA
// bearings in radians), and the report parameters taken from them. Written from how the parts call it.
using System;
using System.Collections.Generic;

namespace PPL_Lib
{
    /// <summary>The weather of a load case: Name and Wind Pressure (psf).</summary>
    public partial class PPLEnvironment : PPLElement
    {
        public PPLEnvironment(PPLSchema pSchema) : base(pSchema) { }
    }

    /// <summary>A load analysis case: the environment and the direction the wind blows from (radians).</summary>
    public partial class LoadAnalysisCase
    {
        public PPLEnvironment cEnvironment;
        public double cWindAngle;

        public LoadAnalysisCase()
        {
            cEnvironment = new PPLEnvironment(null);
            cEnvironment.SetValue("Name", "NESC Light");
            cEnvironment.SetValue("Wind Pressure", 9.0);
        }

        public double WindPressurePsf
        {
            get { return cEnvironment.GetValueDouble("Wind Pressure"); }
        }
    }

    public partial class PoleLoadInfo
    {
        public LoadAnalysisCase cLAC;
        public PPLPole cPole;

        public PoleLoadInfo(PPLPole pPole, LoadAnalysisCase pLAC)
        {
            cPole = pPole;
            cLAC = pLAC;
        }
    }

    /// <summary>Horizontal force along the pole's axes A and B, vertical force, in lbs.</summary>
    public partial class LoadComponent
    {
        public double cForceAxisA;
        public double cForceAxisB;

        /// <summary>The part of the horizontal force along the direction pAngle (radians).</summary>
        public double RelativeMagnitude(double pAngle)
        {
            return cForceAxisA * Math.Cos(pAngle) + cForceAxisB * Math.Sin(pAngle);
        }
    }

    public partial class ForceSummary
    {
        public double ForceAxisA { get; set; }
        public double ForceAxisB { get; set; }
        public double ForceVertical { get; set; }
        public double cHeightOfForceApplicationAboveGLinInches;
    }

    public partial class PPLElement
    {
        public enum FORCE_SUMMARY_MODE
        {
            TRANSFORMED
        }

        /// <summary>The loads this element and everything on it put on the pole under the load case: weights down,
        /// span tensions along their bearings, wind on each span (pressure x diameter x half its length) across it
        /// and on each element's WindAreaInSquareInches.
        /// The height is the horizontal-force-weighted height of the loads, else this element's own.</summary>
        public ForceSummary BuildForceSummaryIncludingChildren(LoadAnalysisCase pLAC, FORCE_SUMMARY_MODE pMode)
        {
            ForceSummary lSummary = new ForceSummary();
            double lMomentSum = 0, lForceSum = 0;
            AddForces(this, pLAC, lSummary, ref lMomentSum, ref lForceSum);
            lSummary.cHeightOfForceApplicationAboveGLinInches = lForceSum > 0 ? lMomentSum / lForceSum : HeightAboveGroundInInches();
            return lSummary;
        }

        private static void AddForces(PPLElement pElement, LoadAnalysisCase pLAC, ForceSummary pSummary, ref double pMomentSum, ref double pForceSum)
        {
            double lVertical = pElement.GetValueDouble("Weight");
            double lArea = pLAC.WindPressurePsf * pElement.GetValueDouble("WindAreaInSquareInches") / 144.0;
            double lA = lArea * Math.Cos(pLAC.cWindAngle), lB = lArea * Math.Sin(pLAC.cWindAngle);
            if (pElement is PPLSpan)
            {
                double lHalfSpan = pElement.GetValueDouble("SpanDistanceInInches") / 2;
                double lBearing = pElement.GetValueDouble("CoordinateA");
                double lTension = pElement.GetValueDouble("Tension");
                double lWind = pLAC.WindPressurePsf * pElement.GetValueDouble("ConductorDiameter") * lHalfSpan / 144.0
                    * Math.Abs(Math.Sin(pLAC.cWindAngle - lBearing));
                lVertical += pElement.GetValueDouble("PoundsPerInch") * lHalfSpan;
                lA += lTension * Math.Cos(lBearing) + lWind * Math.Cos(pLAC.cWindAngle);
                lB += lTension * Math.Sin(lBearing) + lWind * Math.Sin(pLAC.cWindAngle);
            }
            pSummary.ForceAxisA += lA;
            pSummary.ForceAxisB += lB;
            pSummary.ForceVertical += lVertical;
            double lHorizontal = Math.Sqrt(lA * lA + lB * lB);
            pMomentSum += lHorizontal * pElement.HeightAboveGroundInInches();
            pForceSum += lHorizontal;
            foreach (PPLElement lChild in pElement.Children) AddForces(lChild, pLAC, pSummary, ref pMomentSum, ref pForceSum);
        }

        /// <summary>The height above the ground line (GetRealWorldHeightFromGL) of an element placed on the pole, itself or
        /// through an element it sits on; 0 for one with no CoordinateZ on its way to the pole.</summary>
        internal double HeightAboveGroundInInches()
        {
            for (PPLElement lElement = this; lElement != null && !(lElement is PPLPole); lElement = lElement.Parent)
                if (lElement.GetValue("CoordinateZ") != null) return GetRealWorldHeightFromGL();
            return 0;
        }
    }

    /// <summary>The values reports print for a pole under its load case.</summary>
    public partial class ReportItems
    {
        /// <summary>The load case's wind pressure in the units of the report.</summary>
        private void SetWindPressure(PoleLoadInfo pPoleLoadInfo)
        {
            bool lMetric = PPLGridModel.Attribute.UnitsConvention == PPLGridModel.Attribute.UNITS_CONVENTION.METRIC;
            cReportParameters.Units_Press_Large = lMetric ? "Pa" : "psf";
            cReportParameters.Pole_Wind_Pressure = pPoleLoadInfo.cLAC.WindPressurePsf * (lMetric ? 47.880258 : 1);
        }

        public partial class ReportParameters
        {
            public string Units_Press_Large = "";
            public double Pole_Wind_Pressure;
        }
    }

    public partial class PPLMain
    {
        /// <summary>The load case the loaded pole is analysed under.</summary>
        public LoadAnalysisCase cLoadCase = new LoadAnalysisCase();

        /// <summary>The loaded pole's load analysis; null when no pole is loaded.</summary>
        public PoleLoadInfo CurrentPoleLoadInfo
        {
            get
            {
                PPLPole lPole = GetMainStructure();
                return lPole == null ? null : PoleLoadInfo.For(lPole, CurrentLoadCase(lPole));
            }
        }

        /// <summary>The pole's own load case (a PPLEnvironment on it) chosen by the ground line's SelectedLoadCase,
        /// else the host's default case.</summary>
        private LoadAnalysisCase CurrentLoadCase(PPLPole pPole)
        {
            List<PPLEnvironment> lCases = new List<PPLEnvironment>();
            if (pPole != null)
                foreach (PPLElement lChild in pPole.Children)
                    if (lChild is PPLEnvironment) lCases.Add((PPLEnvironment)lChild);
            if (lCases.Count == 0) return cLoadCase;
            int lIndex = Math.Max(0, Math.Min(cCurrentGroundlineElement.GetValueInt("SelectedLoadCase"), lCases.Count - 1));
            return new LoadAnalysisCase { cEnvironment = lCases[lIndex], cWindAngle = cLoadCase.cWindAngle };
        }
    }
}
