/*
 * Holds a bending moment as two horizontal axis parts plus a separate vertical torsion, together
 * with the load factor that was applied so that unfactored values can be recovered. Moments are
 * set or accumulated from an angle and a magnitude, summed across sources with Plus, and read back
 * as a magnitude, an angle, a projection or raw values. A NaN factor marks that no factor has been
 * recorded yet, and Reset returns to that state.
 */
using System;

namespace OCalcLE_Engine
{
    public class BendingComponent
    {
        public double cBendingLoadAxisA;
        public double cBendingLoadAxisB;

        /// <summary>
        /// Stays NaN until SetBending, AddBending or Plus records a factor; until then
        /// FactorApplied reports 1 and the raw axis values report 0.
        /// </summary>
        private double cFactorApplied = double.NaN;

        private double cBendingLoadVerticalTorsion;
        /// <summary>
        /// Torsion keeps its own factor, which is set only together with the torque in
        /// SetBendingLoadVerticalTorsion.
        /// </summary>
        private double cFactorAppliedTorsional = double.NaN;

        public double FactorApplied
        {
            get
            {
                if (double.IsNaN(cFactorApplied))
                {
                    return 1;
                }
                return cFactorApplied;
            }
        }

        public BendingComponent Clone()
        {
            BendingComponent lClone = new BendingComponent();
            lClone.Copy(this);
            return lClone;
        }

        public void Reset()
        {
            cBendingLoadAxisA = 0;
            cBendingLoadAxisB = 0;
            cFactorApplied = double.NaN;
            cBendingLoadVerticalTorsion = 0;
            cFactorAppliedTorsional = double.NaN;
        }

        public void Copy(BendingComponent pOther)
        {
            this.cBendingLoadAxisA = pOther.cBendingLoadAxisA;
            this.cBendingLoadAxisB = pOther.cBendingLoadAxisB;
            this.cBendingLoadVerticalTorsion = pOther.cBendingLoadVerticalTorsion;
            this.cFactorApplied = pOther.cFactorApplied;
            this.cFactorAppliedTorsional = pOther.cFactorAppliedTorsional;
        }
        /// <summary>
        /// Adds all three moment parts. This instance keeps its own factor if one is recorded;
        /// otherwise it takes the other's factor, which may itself be NaN.
        /// </summary>
        public void Plus(BendingComponent pOther)
        {
            this.cBendingLoadAxisA += pOther.cBendingLoadAxisA;
            this.cBendingLoadAxisB += pOther.cBendingLoadAxisB;
            this.cBendingLoadVerticalTorsion += pOther.cBendingLoadVerticalTorsion;
            if (double.IsNaN(cFactorApplied))
            {
                cFactorApplied = pOther.cFactorApplied;
            }
        }

        /// <summary>
        /// Each part is rounded to three decimals first, so a value under 0.0005, such as 0.0004,
        /// counts as no load.
        /// </summary>
        public bool HasValue
        {
            get
            {
                if (Math.Round(this.cBendingLoadAxisA, 3) != 0)
                {
                    return true;
                }
                if (Math.Round(this.cBendingLoadAxisB, 3) != 0)
                {
                    return true;
                }
                if (Math.Round(this.cBendingLoadVerticalTorsion, 3) != 0)
                {
                    return true;
                }
                return false;
            }
        }

        public double RawBendingLoadAxisA
        {
            get
            {
                if (double.IsNaN(cFactorApplied))
                {
                    return 0;
                }
                // Divides out the recorded factor, so 150 with a factor of 1.5 gives 100; a factor
                // of zero divides by zero.
                return cBendingLoadAxisA / cFactorApplied;
            }
        }

        public double RawBendingLoadAxisB
        {
            get
            {
                if (double.IsNaN(cFactorApplied))
                {
                    return 0;
                }
                return cBendingLoadAxisB / cFactorApplied;
            }
        }

        public void SetBendingLoadVerticalTorsion(double pTorque, double pFactorAppliedTorsional)
        {
            this.cFactorAppliedTorsional = pFactorAppliedTorsional;
            this.cBendingLoadVerticalTorsion = pTorque;
        }

        public double GetBendingLoadVerticalTorsion()
        {
            return this.cBendingLoadVerticalTorsion;
        }

        /// <summary>
        /// This is the horizontal resultant of the two axes only and leaves torsion out; axis
        /// values of 3 and 4 give 5.
        /// </summary>
        public double BendingMagnitude
        {
            get
            {
                return Math.Sqrt((Math.Pow(cBendingLoadAxisA, 2) + Math.Pow(cBendingLoadAxisB, 2)));
            }
        }
        public double BendingMagnitudeSquared
        {
            get
            {
                return (Math.Pow(cBendingLoadAxisA, 2) + Math.Pow(cBendingLoadAxisB, 2));
            }
        }

        public double RawBendingMagnitude
        {
            get
            {
                return Math.Sqrt((Math.Pow(RawBendingLoadAxisA, 2) + Math.Pow(RawBendingLoadAxisB, 2)));
            }
        }

        /// <summary>
        /// Projects the moment onto pRelativeAngle as the cosine of its difference from
        /// BendingAngle times the magnitude; the result is negative when the two angles are more
        /// than 90 degrees apart.
        /// </summary>
        public double RelativeMagnitude(double pRelativeAngle)
        {
            var lMagnitude = this.BendingMagnitude;
            var lBendingAngle = BendingAngle;
            return Math.Cos(pRelativeAngle - lBendingAngle) * lMagnitude;
        }

        /// <summary>
        /// For charting, both axes are plotted with their signs reversed.
        /// </summary>
        public double ChartingEasting()
        {
            return -1 * cBendingLoadAxisA;
        }

        public double ChartingNorthing()
        {
            return -1 * cBendingLoadAxisB;
        }

        public double BendingAngle
        {
            get
            {
                return LoadComponent.GetVectorAngle(this.cBendingLoadAxisA, this.cBendingLoadAxisB, 0, 0);
            }
        }

        /// <summary>
        /// Angle is in radians, measured from axis B toward axis A: pAngle π/2 with magnitude 10
        /// gives A of 10 and B of almost 0. This replaces earlier values and rounds the magnitude
        /// to five decimals first.
        /// </summary>
        public void SetBending(double pAngle, double pMagnitude, double pFactorApplied)
        {
            pMagnitude = Math.Round(pMagnitude, 5);
            cFactorApplied = pFactorApplied;
            this.cBendingLoadAxisB = Math.Cos(pAngle) * pMagnitude;
            this.cBendingLoadAxisA = Math.Sin(pAngle) * pMagnitude;
        }

        /// <summary>
        /// Accumulates without rounding, and each call's factor replaces any factor recorded
        /// before.
        /// </summary>
        public void AddBending(double pAngle, double pMagnitude, double pFactorApplied)
        {
            cFactorApplied = pFactorApplied;
            this.cBendingLoadAxisB += Math.Cos(pAngle) * pMagnitude;
            this.cBendingLoadAxisA += Math.Sin(pAngle) * pMagnitude;
        }

    }
}
