// Stand-in for what the host's load case and load info (PPL_Lib) give the report parts:
// the GO 95 crossarm allowance of a load case (from its environment's "GO95 Arm Deduction" in lbs) and the vertical
// load on the pole above a height. Plain: taken from the elements' weights.
namespace PPL_Lib
{
    public partial class LoadAnalysisCase
    {
        public bool cApplyGO95ArmDeduction
        {
            get { return cEnvironment != null && cEnvironment.GetValue("GO95 Arm Deduction") != null; }
        }

        public double cGO95ArmVerticalDeduction
        {
            get { return cEnvironment == null ? 0 : cEnvironment.GetValueDouble("GO95 Arm Deduction"); }
        }
    }

    public partial class PoleLoadInfo
    {
        /// <summary>Weight (lbs) of everything on the pole above pHeight inches over the ground line.</summary>
        public double TotalVerticalLoadAtHeight(double pHeight)
        {
            double lLoad = 0;
            foreach (PPLElement lElement in cPole.Children) lLoad += VerticalLoadAbove(lElement, pHeight);
            return lLoad;
        }

        private double VerticalLoadAbove(PPLElement pElement, double pHeight)
        {
            double lLoad = pElement.GetRealWorldHeightFromGL() > pHeight ? pElement.ElementWeightInLbs(cLAC, false) : 0;
            foreach (PPLElement lChild in pElement.Children) lLoad += VerticalLoadAbove(lChild, pHeight);
            return lLoad;
        }
    }
}
