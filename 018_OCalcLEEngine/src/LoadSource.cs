/*
 * Base for anything that puts load on a pole: it stores the pole a load hangs on and the load's
 * height, converting between height above groundline, height from the butt and distance from the
 * tip using that pole's length and setting depth. Subclasses supply BuildForceSummary, which turns
 * the load into a ForceSummary for a given LoadCase.
 */
using System;

namespace OCalcLE_Engine
{
    public abstract class LoadSource
    {
        /// <summary>
        /// A null pole is replaced by a default Pole so the height conversions below have geometry
        /// to read.
        /// </summary>
        public LoadSource(Pole pPoleAttachedTo)
        {
            cPoleAttachedTo = pPoleAttachedTo;
            if (cPoleAttachedTo == null)
                cPoleAttachedTo = new Pole();
        }
        private Pole cPoleAttachedTo;
        public virtual void SetPole(Pole pPole)
        {
            cPoleAttachedTo = pPole;
        }

        public virtual string Name { get; set; }

        public virtual int Quantity { get; set; }

        public override string ToString()
        {
            return Name;
        }

        public virtual double HeightFromButtInInches()
        {
            return HeightFromGroundlineInInches + cPoleAttachedTo.SettingDepthInInches;
        }

        public virtual double HeightFromGroundlineInInches { get; set; }

        /// <summary>
        /// Getter and setter are inverses: on a 480-inch pole set 72 inches deep, a height of 300
        /// gives 108 from the tip, and setting 108 stores 300 again.
        /// </summary>
        public virtual double DistanceFromTipInInches
        {
            get
            {
                return cPoleAttachedTo.LengthInInches - cPoleAttachedTo.SettingDepthInInches - HeightFromGroundlineInInches;
            }
            set
            {
                HeightFromGroundlineInInches = cPoleAttachedTo.LengthInInches - cPoleAttachedTo.SettingDepthInInches - value;
            }
        }

        public virtual double WindDragCoefficient { get; set; }

        public double PoleLengthAglInInches
        {
            get
            {
                return (cPoleAttachedTo.LengthInInches - cPoleAttachedTo.SettingDepthInInches);
            }
        }

        public virtual bool Selected { get; set; }

        public virtual ZONE Zone { get; set; }

        public enum ZONE
        {
            Distribution,
            Service,
            Communications,
            All
        }

        public abstract ForceSummary BuildForceSummary(LoadCase pLoadCase);

        /// <summary>
        /// Rounds inches/12 with Math.Round's default to-even rule (18 gives 2, 30 also gives 2)
        /// and appends a quote character.
        /// </summary>
        protected string SFeet(double pInches)
        {
            return Math.Round(pInches / 12).ToString() + "\"";
        }
        /// <summary>
        /// Wraps the rounded degrees into 0–359: −90.4 becomes 270 and 360 becomes 0.
        /// </summary>
        protected string SAngle(double pDegrees)
        {
            int _n = (int)Math.Round(pDegrees);
            while (_n < 0) _n += 360;
            while (_n >= 360) _n -= 360;
            return _n.ToString() + "°";
        }
    }
}
