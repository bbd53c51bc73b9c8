using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using PPL_Lib;

namespace ET_Truss_Selector
{
    /// <summary>
    /// The truss catalog (ET_Trusses.csv beside the host, in order of preference) and the
    /// figures a truss is chosen by, recomputed from the loaded pole, its load, the truss length
    /// and the truss count on each read. Moments are in ft-lbs, lengths in inches, rigidity in
    /// lb-in^2, moments of inertia in in^4.
    /// </summary>
    public class TrussCalcs
    {
        /// <summary>Modulus of elasticity of the truss steel, psi.</summary>
        const double SteelModulus = 29e6;

        private PPLMain cPPLMain;
        private PPLWoodPole cPole;
        private ET_Truss_Selector cForm;
        public List<Truss> cTrusses = new List<Truss>();

        public TrussCalcs(PPLMain pPPLMain, PPLWoodPole pPole, ET_Truss_Selector pForm)
        {
            cPPLMain = pPPLMain;
            cPole = pPole;
            cForm = pForm;
            string lFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ET_Trusses.csv");
            string[] lLines = File.ReadAllLines(lFile);
            for (int l = 1; l < lLines.Length; l++)
            {
                string[] lCells = lLines[l].Split(',');
                if (lCells.Length < 8) continue;
                Func<int, double> lNumber = i => double.Parse(lCells[i], CultureInfo.InvariantCulture);
                cTrusses.Add(new Truss
                {
                    cCalcs = this, Size = lCells[0].Trim(), BaseGLInsideWidth = lNumber(1), TopGLInsideWidth = lNumber(2), Taper = lNumber(3),
                    MaxLengthFt = lNumber(4), WorkingMoment = lNumber(5), UltimateCapacity = lNumber(6), MOI = lNumber(7)
                });
            }
            cSelectedTruss = cTrusses[0];
        }

        public Truss cSelectedTruss { get; set; }
        public int cLengthFt { get; set; } = 18;

        public double cNumTrusses_C19 { get { return (double)cForm.trussCount.Value; } }

        /// <summary>The bare pole's allowable moment at groundline.</summary>
        public double cBoleBendingMomentCapacityAtGL_C29 { get { return cPPLMain.CurrentPoleLoadInfo.BendingMomentCapacityAtHeight(0); } }

        public double cMomentAppliedAtGL_C31 { get { return cPPLMain.CurrentPoleLoadInfo.PoleBendingMomentAtHeight(0).BendingMagnitude; } }

        /// <summary>The moment at groundline the pole cannot carry, for all trusses together.</summary>
        public double cMinTrussWorkingCapacityRequired_C39 { get { return Math.Max(0, cMomentAppliedAtGL_C31 - cBoleBendingMomentCapacityAtGL_C29); } }

        /// <summary>The working requirement without the load case's strength factor.</summary>
        public double cMinTrussUltimateCapacityRequired_C40 { get { return cMinTrussWorkingCapacityRequired_C39 / cPPLMain.CurrentPoleLoadInfo.cLAC.WoodStructureSF; } }

        /// <summary>E·I of the pole's solid section at groundline.</summary>
        public double cPoleRigidity_C43 { get { return cPole.ModulusOfElasticity * Math.PI * Math.Pow(cPole.RadiusGL, 4) / 4; } }

        /// <summary>
        /// Pole and trusses share the moment by stiffness, so the trusses take the share they must
        /// carry when Es·It / (Es·It + E·I) reaches C39 / C31.
        /// </summary>
        public double cMinimumTotalTrussMomentOfInertiaRequired_C45
        {
            get
            {
                double lShare = cMomentAppliedAtGL_C31 <= 0 ? 0 : cMinTrussWorkingCapacityRequired_C39 / cMomentAppliedAtGL_C31;
                return lShare / (1 - lShare) * cPoleRigidity_C43 / SteelModulus;
            }
        }

        /// <summary>The pole's groundline capacity with the selected trusses' working moments added.</summary>
        public double cStructureMaxRatedCapacity_C84 { get { return cBoleBendingMomentCapacityAtGL_C29 + cNumTrusses_C19 * cSelectedTruss.WorkingMoment; } }

        public class Truss
        {
            internal TrussCalcs cCalcs;
            public string Size { get; set; }
            /// <summary>Inside width at the base and at the top at groundline, in; Taper narrows the top, in per foot of length.</summary>
            public double BaseGLInsideWidth { get; set; }
            public double TopGLInsideWidth { get; set; }
            public double Taper { get; set; }
            public double MaxLengthFt { get; set; }
            public double WorkingMoment { get; set; }
            public double UltimateCapacity { get; set; }
            public double MOI { get; set; }

            /// <summary>The share of its groundline moment the truss carries at a height (in): all of it at groundline, none at its top.</summary>
            public double CapacityPercentAtHeight(double pHeightInches)
            {
                return Math.Max(0, Math.Min(1, 1 - pHeightInches / (cCalcs.cLengthFt * 12.0)));
            }

            public override string ToString() { return Size; }
        }
    }
}
