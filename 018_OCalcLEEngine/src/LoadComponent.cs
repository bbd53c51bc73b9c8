/*
 * Holds one horizontal force as two axis components plus a vertical force, each already multiplied
 * by a load factor that is stored alongside so the unfactored value can be recovered. Horizontal
 * forces go in by angle and magnitude through SetHorizontalForce or AddHorizontalForce, which
 * split them as B = cos·magnitude and A = sin·magnitude. ForceHorizontalAngle inverts that split
 * through GetVectorAngle, and RelativeMagnitude projects the horizontal resultant onto another
 * direction. The Plus methods accumulate factored values from other components or summaries, while
 * PlusRaw accumulates the unfactored ones.
 */
using System;
using System.Linq;

namespace OCalcLE_Engine
{
    public class LoadComponent
    {
        /// <summary>
        /// Copies every field, including the private factors, so the clone's raw getters return the
        /// same unfactored values as the source.
        /// </summary>
        public LoadComponent Clone()
        {
            LoadComponent _clone = new LoadComponent();
            _clone.cForceAxisA = cForceAxisA;
            _clone.cForceAxisB = cForceAxisB;
            _clone.cForceVertical = cForceVertical;
            _clone.cFactorApplied = cFactorApplied;
            _clone.cFactorAppliedVertical = cFactorAppliedVertical;
            _clone.cKz = cKz;
            _clone.cGrf = cGrf;
            return _clone;
        }

        public double cForceAxisA = 0;
        public double cForceAxisB = 0;
        public double cForceVertical = 0;

        /// <summary>
        /// NaN means no factor has been recorded yet; the raw getters then return 0 instead of
        /// dividing.
        /// </summary>
        private double cFactorApplied = double.NaN;
        private double cFactorAppliedVertical = double.NaN;

        public double cKz = double.NaN;
        public double cGrf = double.NaN;
        /// <summary>
        /// Rounds each component to 3 decimals first, so a leftover of 0.0004 from cancelling
        /// forces counts as no load.
        /// </summary>
        public bool HasValue
        {
            get
            {
                if (Math.Round(cForceAxisA, 3) != 0)
                    return true;
                if (Math.Round(cForceAxisB, 3) != 0)
                    return true;
                if (Math.Round(cForceVertical, 3) != 0)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Puts the object back into its constructed state, factors included, so the raw getters
        /// return 0 again.
        /// </summary>
        public void Reset()
        {
            cForceAxisA = 0;
            cForceAxisB = 0;
            cForceVertical = 0;
            cFactorApplied = double.NaN;
            cFactorAppliedVertical = double.NaN;
            cKz = double.NaN;
            cGrf = double.NaN;
        }

        /// <summary>
        /// Undoes the stored factor: with cForceAxisA 250 and a factor of 2.5 this returns 100.
        /// Both horizontal axes share the one horizontal factor.
        /// </summary>
        public double RawForceAxisA
        {
            get
            {
                if (double.IsNaN(cFactorApplied))
                    return 0;
                return cForceAxisA / cFactorApplied;
            }
        }
        public double RawForceAxisB
        {
            get
            {
                if (double.IsNaN(cFactorApplied))
                    return 0;
                return cForceAxisB / cFactorApplied;
            }
        }

        public double GetRawGravityLoad()
        {
            // Before SetForceVertical or AddVerticalForce has run no vertical factor is set, so
            // this returns 0, as the horizontal raw getters do.
            if (double.IsNaN(cFactorAppliedVertical))
                return 0;
            return cForceVertical / cFactorAppliedVertical;
        }

        public void SetForceVertical(double pForceVertical, double pFactorAppliedVertical)
        {
            cFactorAppliedVertical = pFactorAppliedVertical;
            cForceVertical = pForceVertical;
        }

        /// <summary>
        /// Adds factored components only; this object's own factors are kept, so the raw getters
        /// afterwards divide the summed forces by whichever factor was last set here.
        /// </summary>
        public void Plus(LoadComponent pVector2)
        {
            this.cForceAxisA += pVector2.cForceAxisA;
            this.cForceAxisB += pVector2.cForceAxisB;
            this.cForceVertical += pVector2.cForceVertical;
        }

        public void Plus(ForceSummary pSummary)
        {
            this.cForceAxisA += pSummary.ForceAxisA;
            this.cForceAxisB += pSummary.ForceAxisB;
            this.cForceVertical += pSummary.ForceVertical;
        }

        /// <summary>
        /// Adds the other component's unfactored values into this one's components, which keep
        /// whatever factor this object already has.
        /// </summary>
        public void PlusRaw(LoadComponent pVector2)
        {
            this.cForceAxisA += pVector2.RawForceAxisA;
            this.cForceAxisB += pVector2.RawForceAxisB;
            this.cForceVertical += pVector2.GetRawGravityLoad();
        }

        public double ForceHorizontalMagnitude
        {
            get
            {
                return Math.Sqrt(Math.Pow(cForceAxisA, 2) + Math.Pow(cForceAxisB, 2));
            }
        }
        /// <summary>
        /// Radians from the +B axis toward the +A axis within [0, 2π), matching the split in
        /// SetHorizontalForce, so an angle set there reads back unchanged.
        /// </summary>
        public double ForceHorizontalAngle
        {
            get
            {
                return GetVectorAngle(cForceAxisA, cForceAxisB, 0, 0);
            }
        }


        /// <summary>
        /// Projects the horizontal resultant onto pRelativeAngle: a force of 100 at angle 0 gives
        /// 100 at 0, about 70.7 at π/4, 0 at π/2 and −100 at π, so opposing directions come back
        /// negative.
        /// </summary>
        public double RelativeMagnitude(double pRelativeAngle)
        {
            double _mag = ForceHorizontalMagnitude;
            double _ang = ForceHorizontalAngle;

            return Math.Cos(pRelativeAngle - _ang) * _mag;
        }

        /// <summary>
        /// Both charting values negate the axis components, so a chart shows each force pointing
        /// the other way.
        /// </summary>
        public double ChartingEasting()
        {
            return -cForceAxisA;
        }

        public double ChartingNorthing()
        {
            return -cForceAxisB;
        }

        /// <summary>
        /// Replaces both horizontal components and the factor; the magnitude is rounded to 5
        /// decimals first, which AddHorizontalForce does not do.
        /// </summary>
        public void SetHorizontalForce(double pAngle, double pMagnitude, double pFactorApplied)
        {
            pMagnitude = Math.Round(pMagnitude, 5);
            cFactorApplied = pFactorApplied;
            cForceAxisB = (Math.Cos(pAngle) * pMagnitude);
            cForceAxisA = (Math.Sin(pAngle) * pMagnitude);
        }

        /// <summary>
        /// Accumulates onto the existing components but overwrites the factor with the newest one,
        /// so after mixing factors the raw getters use only the last.
        /// </summary>
        public void AddHorizontalForce(double pAngle, double pMagnitude, double pFactorApplied)
        {
            cFactorApplied = pFactorApplied;
            cForceAxisB += (Math.Cos(pAngle) * pMagnitude);
            cForceAxisA += (Math.Sin(pAngle) * pMagnitude);
        }
        public void AddVerticalForce(double pForceVertical, double pFactorAppliedVertical)
        {
            cFactorAppliedVertical = pFactorAppliedVertical;
            cForceVertical += pForceVertical;
        }

        #region Angle and Magnitude from Cartesian Coords

        /// <summary>
        /// Replaces an exact zero with 1e-26 so the quotient stays finite; in GetVectorAngle the
        /// divisor is nonzero in every branch that calls it.
        /// </summary>
        public static double legaldiv(double pValue)
        {
            if (pValue == 0)
                return 1e-26;
            return pValue;
        }

        /// <summary>
        /// With a zero centre, as ForceHorizontalAngle passes, the branches reproduce
        /// atan2(point_X, point_Y) normalised to [0, 2π). Traced: (1, 1) gives π/2 − atan(1) = π/4,
        /// (1, −1) gives 3π/4, (−1, 0) gives 3π/2, (0, −1) gives π, and (0, 0) gives 0.
        /// </summary>
        public static double GetVectorAngle(double point_X, double point_Y, double center_X, double center_Y)
        {
            point_Y = -point_Y;
            double _a;

            if (point_X > center_X)
            {
                if (point_Y == center_Y)
                    _a = (Math.PI / 2);
                else if (point_Y < center_Y)
                    _a = (Math.PI / 2) - Math.Atan((center_Y - point_Y) / legaldiv(point_X - center_X));
                else
                    _a = (Math.PI / 2) + Math.Atan((point_Y - center_Y) / legaldiv(point_X - center_X));
            }
            else if (point_X < center_X)
            {
                if (point_Y == center_Y)
                    _a = (Math.PI) + (Math.PI / 2);
                else if (point_Y < center_Y)
                    _a = (Math.PI) + (Math.PI / 2) + Math.Atan((center_Y - point_Y) / legaldiv(center_X - point_X));
                else
                    _a = (Math.PI) + (Math.PI / 2) - Math.Atan((point_Y - center_Y) / legaldiv(center_X - point_X));
            }
            else
            {
                // Point on the vertical line through the centre: above or below picks π or 0, and
                // the centre itself also gives 0.
                if (point_Y > center_Y)
                    _a = Math.PI;
                else if (point_Y < center_Y)
                    _a = 0;
                else
                    _a = 0;
            }

            // The wrap loops keep the result in [0, 2π) whatever the branch produced.
            while (_a < 0)
                _a += (Math.PI * 2);

            while (_a >= (Math.PI * 2))
                _a -= (Math.PI * 2);

            return _a;
        }
        #endregion
    }
}
