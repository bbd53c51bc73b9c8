// Stand-in for the host's report data (PPL_Lib.ReportItems): the report parameters of a pole and a data set of its
// anchors, guys, struts and loaded elements. Plain: the figures come from the structure and the load case given.
// An element's load is its line tension (spans and guys, in their direction, at their height above the ground line)
// and its weight; moments are taken at the ground line and along the pole, capacities from the pole's circumference,
// fibre strength and the load case's strength factor.
using System;
using System.Collections.Generic;
using System.Data;

namespace PPL_Lib
{
    public partial class ReportItems
    {
        public ReportParameters cReportParameters = new ReportParameters();
        public DataSet cDataSet = new DataSet();

        public ReportItems(PoleLoadInfo pPoleLoadInfo, PPLMain pPPLMain, string pPoleFileName)
        {
            PPLPole lPole = pPPLMain.GetMainStructure();
            LoadAnalysisCase lLAC = pPoleLoadInfo == null ? null : pPoleLoadInfo.cLAC;
            PPLElement lCase = lLAC == null || lLAC.cEnvironment == null ? new PPLElement(null) : lLAC.cEnvironment;
            ReportParameters lRP = cReportParameters;
            lRP.Pole_ID = lPole.GetValueString("Pole Number");
            lRP.Pole_Code = lCase.GetValue("Code") == null ? "N/A" : lCase.GetValueString("Code");
            lRP.Pole_Class = lPole.GetValueString("Class");
            lRP.Pole_Species = lPole.GetValueString("Species");
            lRP.Pole_Installation_Or_Replacement = lPole.GetValueString("Installation");
            lRP.Pole_Construction_Grade = lCase.GetValueString("Construction Grade");
            lRP.Pole_Loading_District = lCase.GetValueString("District");
            for (int i = 1; i <= 8; i++)
            {
                string lLabel = lPole.GetValueString("Aux Data " + i + " Label");
                typeof(ReportParameters).GetField("Pole_Aux_Data_" + i).SetValue(lRP, lPole.GetValueString("Aux Data " + i));
                typeof(ReportParameters).GetField("Pole_Aux_Data_" + i + "_Label").SetValue(lRP, lLabel == "" ? "Aux Data " + i : lLabel);
            }
            if (pPPLMain.cCurrentGroundlineElement != null)
            {
                PPLGroundLine.PoleLocation lLocation = pPPLMain.cCurrentGroundlineElement.cPoleLocation;
                lRP.Pole_Latitude = lLocation.Latitude;
                lRP.Pole_Longitude = lLocation.Longitude;
                lRP.Pole_Elevation = lLocation.Elevation;
            }
            lRP.Pole_Mfg_Length = lPole.GetValueDouble("LengthInInches") / 12;
            lRP.Pole_SettingDepth = lPole.GetValueDouble("BuryDepthInInches") / 12;
            lRP.Pole_Circum_GL_Applied = lPole.GetValueDouble("CircumferenceGLInInches");
            lRP.Pole_Overturn_Moment = lPole.GetValueDouble("OverturnMoment");
            lRP.Pole_Strength_Factor = lCase.ValueOr("Strength Factor", 1);
            lRP.Pole_Bending_Factor_Of_Safety = 1 / lRP.Pole_Strength_Factor;
            lRP.Pole_Vertical_Factor_Of_Safety = 1 / lRP.Pole_Strength_Factor;
            lRP.Pole_Allowable_Moment_GL = AllowableMoment(lPole, 0, lRP.Pole_Strength_Factor);
            SetPoleDetails(lPole, lCase, lRP);

            if (lLAC != null) SetWindPressure(pPoleLoadInfo);
            BuildTables(lPole, pPoleLoadInfo, lLAC, lRP);
        }

        /// <summary>Allowable bending moment (ft-lbs) of the pole at a height (in) above the ground line.</summary>
        public static double AllowableMoment(PPLPole pPole, double pHeight, double pStrengthFactor)
        {
            double lDiameter = Diameter(pPole, pHeight);
            double lFibre = pPole.ValueOr("FiberStrengthPsi", 8000);
            return lFibre * pStrengthFactor * Math.PI * Math.Pow(lDiameter, 3) / 32 / 12;
        }

        /// <summary>Diameter (in) at a height (in) above the ground line, tapering from the ground line circumference (else the one at 6 ft) to the top one.</summary>
        internal static double Diameter(PPLPole pPole, double pHeight)
        {
            double lAbove = pPole.GetValueDouble("LengthInInches") - pPole.GetValueDouble("BuryDepthInInches");
            double lGL = pPole.ValueOr("CircumferenceGLInInches", pPole.GetValueDouble("Circum6ft"));
            double lTop = pPole.ValueOr("CircumferenceTopInInches", lGL);
            double lShare = lAbove <= 0 ? 0 : Math.Max(0, Math.Min(1, pHeight / lAbove));
            return (lGL + (lTop - lGL) * lShare) / Math.PI;
        }

        private void BuildTables(PPLPole pPole, PoleLoadInfo pPoleLoadInfo, LoadAnalysisCase pLAC, ReportParameters pRP)
        {
            DataTable lAnchors = Table("Anchor", "Guid", "Owner", "Description", "Capacity_Consumed", "Capacity_Consumed_Max", "Capacity_Allowable", "Offset", "Angle");
            DataTable lGuys = Table("Guy", "Guid", "GuidOfAnchor", "Owner", "Description", "Type", "Wind_Angle", "Height", "TensionAppliedTotal", "Capacity_Consumed_Max", "Capacity_Allowable");
            Table("Strut", "GuidOfGuy", "StrutTotalAppliedLoad", "StrutMaxAppliedLoad", "StrutCapacity", "StrutLength", "StrutHeight");
            DataTable lElements = Table("Element", "Type", "Owner", "ShearLoad", "MomentSumAtGL", "PercentPoleMomentCapacity", "BendingStress", "VerticalLoad", "VerticalStress", "TotalStress", "PercentPoleStressCapacity");

            // Every loaded element: its horizontal force (lbs) as a vector, its height (in), its weight (lbs).
            List<PPLElement> lLoaded = new List<PPLElement>();
            List<ElementInfo> lInfos = new List<ElementInfo>();
            Collect(pPole, pPoleLoadInfo, lLoaded, lInfos);
            double lMomentX = 0, lMomentY = 0, lVertical = 0, lTopHeight = 0;
            foreach (ElementInfo lInfo in lInfos)
            {
                lMomentX += lInfo.ForceX * lInfo.HeightInInches / 12;
                lMomentY += lInfo.ForceY * lInfo.HeightInInches / 12;
                lVertical += lInfo.VerticalLoad;
                lTopHeight = Math.Max(lTopHeight, lInfo.HeightInInches);
            }
            double lMomentGL = Math.Sqrt(lMomentX * lMomentX + lMomentY * lMomentY);
            double lLoadAngle = lMomentGL == 0 ? 0 : Math.Atan2(lMomentY, lMomentX);
            double lWindAngle = pLAC == null ? 0 : pLAC.cWindAngle * 180 / Math.PI;
            pRP.Sum_Bending_Moment_GL = lMomentGL;
            pRP.Sum_GLCU = pRP.Pole_Allowable_Moment_GL <= 0 ? 0 : lMomentGL / pRP.Pole_Allowable_Moment_GL * 100;
            pRP.Sum_GLCU_Load_Angle = pRP.Sum_MCU_Load_Angle = lLoadAngle * 180 / Math.PI;
            pRP.Sum_GLCU_Wind_Angle = pRP.Sum_MCU_Wind_Angle = pRP.Sum_Vertical_Buckling_Wind_Angle = lWindAngle;

            // The most used height: the ground line or any attachment height, where the moment of the loads above
            // meets the pole's capacity there.
            pRP.Sum_MCU = pRP.Sum_GLCU;
            pRP.Sum_Bending_Moment_Max = lMomentGL;
            foreach (ElementInfo lAt in lInfos)
            {
                double lX = 0, lY = 0;
                foreach (ElementInfo lInfo in lInfos)
                {
                    if (lInfo.HeightInInches <= lAt.HeightInInches) continue;
                    lX += lInfo.ForceX * (lInfo.HeightInInches - lAt.HeightInInches) / 12;
                    lY += lInfo.ForceY * (lInfo.HeightInInches - lAt.HeightInInches) / 12;
                }
                double lMoment = Math.Sqrt(lX * lX + lY * lY);
                double lAllowable = AllowableMoment(pPole, lAt.HeightInInches, pRP.Pole_Strength_Factor);
                double lUsed = lAllowable <= 0 ? 0 : lMoment / lAllowable * 100;
                if (lUsed > pRP.Sum_MCU) { pRP.Sum_MCU = lUsed; pRP.Sum_MCU_Height = lAt.HeightInInches / 12; }
            }

            // Buckling of the pole above the ground line as a column fixed at its foot (Euler, length 2L).
            double lDiameter = Diameter(pPole, 0);
            double lE = pPole.ValueOr("ModulusOfElasticity", 1.6e6);
            double lAbove = pPole.GetValueDouble("LengthInInches") - pPole.GetValueDouble("BuryDepthInInches");
            double lBuckling = lAbove <= 0 ? 0 : Math.PI * Math.PI * lE * Math.PI * Math.Pow(lDiameter, 4) / 64 / Math.Pow(2 * lAbove, 2) * pRP.Pole_Strength_Factor;
            pRP.Sum_Vertical_Buckling_CU = lBuckling <= 0 ? 0 : lVertical / lBuckling * 100;
            pRP.Sum_Vertical_Buckling_Column_Height = lTopHeight / 12;
            // Utilisations are reported to a tenth of a percent.
            pRP.Sum_MCU = Math.Round(pRP.Sum_MCU, 1);
            pRP.Sum_GLCU = Math.Round(pRP.Sum_GLCU, 1);
            pRP.Sum_Vertical_Buckling_CU = Math.Round(pRP.Sum_Vertical_Buckling_CU, 1);

            // Element rows: each element's share of the ground line moment is its moment along the resultant.
            double lSection = Math.PI * Math.Pow(lDiameter, 3) / 32;
            double lArea = Math.PI * lDiameter * lDiameter / 4;
            double lFibre = pPole.ValueOr("FiberStrengthPsi", 8000);
            for (int i = 0; i < lInfos.Count; i++)
            {
                ElementInfo lInfo = lInfos[i];
                lInfo.MomentSumAtGL = (lInfo.ForceX * Math.Cos(lLoadAngle) + lInfo.ForceY * Math.Sin(lLoadAngle)) * lInfo.HeightInInches / 12;
                double lBending = lSection <= 0 ? 0 : lInfo.MomentSumAtGL * 12 / lSection;
                double lVerticalStress = lArea <= 0 ? 0 : lInfo.VerticalLoad / lArea;
                lElements.Rows.Add(lInfo.Type, lInfo.Owner, lInfo.ShearLoad, lInfo.MomentSumAtGL,
                    pRP.Pole_Allowable_Moment_GL <= 0 ? 0 : lInfo.MomentSumAtGL / pRP.Pole_Allowable_Moment_GL * 100,
                    lBending, lInfo.VerticalLoad, lVerticalStress, lBending + lVerticalStress, (lBending + lVerticalStress) / lFibre * 100);
            }

            double lGuyFactor = pLAC == null || pLAC.cEnvironment == null ? 0.9 : pLAC.cEnvironment.ValueOr("Guy Strength Factor", 0.9);
            foreach (PPLElement lElement in lLoaded)
            {
                if (!(lElement is PPLGuyBrace)) continue;
                double lAllowable = lElement.GetValueDouble("RTS Strength") * lGuyFactor;
                double lTension = lElement.GetValueDouble("Tension");
                lGuys.Rows.Add(lElement.Guid.ToString(), lElement.Parent.Guid.ToString(), lElement.GetValueString("Owner"), lElement.GetValueString("Description"), lElement.TypeString,
                    lWindAngle, lElement.GetRealWorldHeightFromGL() / 12, lTension, lTension, lAllowable);
            }
            foreach (PPLElement lElement in pPole.Children)
            {
                if (!(lElement is PPLAnchor)) continue;
                double lConsumed = 0;
                foreach (PPLElement lGuy in lElement.Children) if (lGuy is PPLGuyBrace) lConsumed += lGuy.GetValueDouble("Tension");
                lAnchors.Rows.Add(lElement.Guid.ToString(), lElement.GetValueString("Owner"), lElement.GetValueString("Description"), lConsumed, lConsumed,
                    lElement.GetValueDouble("Capacity"), lElement.GetValueDouble("DistanceInInches") / 12, lElement.GetRealWorldCoordinateA() * 180 / Math.PI);
            }
        }

        private void Collect(PPLElement pElement, PoleLoadInfo pPoleLoadInfo, List<PPLElement> pLoaded, List<ElementInfo> pInfos)
        {
            foreach (PPLElement lChild in pElement.Children)
            {
                ElementInfo lInfo = new ElementInfo();
                if (!(lChild is PPLEnvironment) && lChild.FillElementInfo(lInfo, pPoleLoadInfo) && (lInfo.ShearLoad != 0 || lInfo.VerticalLoad != 0))
                {
                    pLoaded.Add(lChild);
                    pInfos.Add(lInfo);
                }
                Collect(lChild, pPoleLoadInfo, pLoaded, pInfos);
            }
        }

        private DataTable Table(string pName, params string[] pColumns)
        {
            DataTable lTable = cDataSet.Tables.Add(pName);
            foreach (string lColumn in pColumns)
                lTable.Columns.Add(lColumn, lColumn.StartsWith("Guid") || lColumn == "Owner" || lColumn == "Description" || lColumn == "Type" ? typeof(string) : typeof(double));
            return lTable;
        }

        public partial class ReportParameters
        {
            public string Pole_ID, Pole_Code, Pole_Class, Pole_Species, Pole_Installation_Or_Replacement, Pole_Construction_Grade, Pole_Loading_District;
            public string Pole_Aux_Data_1, Pole_Aux_Data_2, Pole_Aux_Data_3, Pole_Aux_Data_4, Pole_Aux_Data_5, Pole_Aux_Data_6, Pole_Aux_Data_7, Pole_Aux_Data_8;
            public string Pole_Aux_Data_1_Label, Pole_Aux_Data_2_Label, Pole_Aux_Data_3_Label, Pole_Aux_Data_4_Label, Pole_Aux_Data_5_Label, Pole_Aux_Data_6_Label, Pole_Aux_Data_7_Label, Pole_Aux_Data_8_Label;
            public string Units_Len_Large_Abrev = "ft", Units_Moment_Abrev = "ft-lbs", Units_Load_Abrev = "lbs";
            public double Pole_Mfg_Length, Pole_Circum_GL_Applied, Pole_Elevation, Pole_Latitude, Pole_Longitude, Pole_SettingDepth, Pole_Overturn_Moment;
            public double Pole_Strength_Factor, Pole_Bending_Factor_Of_Safety, Pole_Vertical_Factor_Of_Safety, Pole_Allowable_Moment_GL;
            public double Sum_Bending_Moment_GL, Sum_Bending_Moment_Max, Sum_Vertical_Buckling_CU, Sum_Vertical_Buckling_Column_Height, Sum_Vertical_Buckling_Wind_Angle;
            public double Sum_MCU, Sum_MCU_Height, Sum_MCU_Wind_Angle, Sum_MCU_Load_Angle, Sum_GLCU, Sum_GLCU_Height, Sum_GLCU_Wind_Angle, Sum_GLCU_Load_Angle;
        }

        /// <summary>One element's load: filled by PPLElement.FillElementInfo.</summary>
        public class ElementInfo
        {
            public string Description = "", Type = "", Owner = "";
            public double ForceX, ForceY, ShearLoad, VerticalLoad, HeightInInches, MomentSumAtGL;
        }
    }

    public partial class PPLElement
    {
        /// <summary>Fills the element's own load: the tension of a span or guy pulling along its direction at its
        /// height above the ground line, and its weight. False for an element that carries no load of its own.</summary>
        public virtual bool FillElementInfo(ReportItems.ElementInfo pInfo, PoleLoadInfo pPoleLoadInfo)
        {
            pInfo.Description = GetValueString("Description");
            pInfo.Type = TypeString;
            pInfo.Owner = GetValueString("Owner");
            pInfo.HeightInInches = GetRealWorldHeightFromGL();
            pInfo.VerticalLoad = ElementWeightInLbs(pPoleLoadInfo == null ? null : pPoleLoadInfo.cLAC, false);
            if (this is PPLSpan || this is PPLGuyBrace)
            {
                double lAngle = GetRealWorldCoordinateA();
                pInfo.ShearLoad = GetValueDouble("Tension");
                pInfo.ForceX = pInfo.ShearLoad * Math.Cos(lAngle);
                pInfo.ForceY = pInfo.ShearLoad * Math.Sin(lAngle);
            }
            pInfo.MomentSumAtGL = pInfo.ShearLoad * pInfo.HeightInInches / 12;
            return !(this is PPLPole);
        }

        /// <summary>Weight in lbs: a span carries half its length of conductor, anything else its "Weight".</summary>
        public double ElementWeightInLbs(LoadAnalysisCase pLAC, bool pIncludeChildren)
        {
            double lWeight = this is PPLSpan ? GetValueDouble("PoundsPerInch") * GetValueDouble("SpanDistanceInInches") / 2 : GetValueDouble("Weight");
            if (pIncludeChildren)
                foreach (PPLElement lChild in Children) lWeight += lChild.ElementWeightInLbs(pLAC, true);
            return lWeight;
        }
    }

    public partial class PPLSpan
    {
        /// <summary>The largest tension the span applies: its "Tension".</summary>
        public double MaxAppliedTension
        {
            get { return GetValueDouble("Tension"); }
        }

        /// <summary>Mid-span sag of a span of length pLength (in), weight pWeight (lb/in), tension pTension (lb), in inches.</summary>
        public static double CatenarySag(double pLength, double pWeight, double pTension)
        {
            if (pWeight <= 0 || pTension <= 0) return 0;
            double lParameter = pTension / pWeight;
            return lParameter * (Math.Cosh(pLength / (2 * lParameter)) - 1);
        }

        public SpanSags GetSagsForClearanceAnalysis(LoadAnalysisCase pLAC)
        {
            SpanSags lSags = new SpanSags();
            lSags.cNominalCatenary.SagInFeet = CatenarySag(GetValueDouble("SpanDistanceInInches"), GetValueDouble("PoundsPerInch"), GetValueDouble("Tension")) / 12;
            return lSags;
        }

        public class SpanSags
        {
            public Catenary cNominalCatenary = new Catenary();
        }

        public class Catenary
        {
            public double SagInFeet;
        }
    }
}
