/*
 * Models one mounted piece of equipment, by default a 24 by 24 inch, 500 lb unit held 36 inches
 * off the pole, and turns a load case into a ForceSummary. Wind on its face becomes a horizontal
 * force and, acting through the offset, a torque about the pole. Its weight becomes an offset
 * bending moment along the mount angle. Kz and Grf supply height factors that are used only when
 * the load case applies Rule 250C.
 */
using System;
using System.Linq;

namespace OCalcLE_Engine
{
    public class EquipmentLoadSource : LoadSource
    {
        public EquipmentLoadSource(Pole pPoleAttachedTo) : base(pPoleAttachedTo)
        {
            Name = "Transformer";
            Quantity = 1;

            AngleInDegrees = 0;
            OffsetInInches = 36.0;
            WidthInInches = 24.0;
            HeightInInches = 24.0;
            WeightPerUnitInLbs = 500.0;
            WindDragCoefficient = 1.6;
        }

        public double OffsetInInches { get; set; }
        public double WidthInInches { get; set; }
        public double HeightInInches { get; set; }
        public double AngleInDegrees { get; set; }

        public double WeightPerUnitInLbs { get; set; }

        #region Calculated Properties

        private double WindAreaIn2()
        {
            return WidthInInches * HeightInInches;
        }
        #endregion

        public override ForceSummary BuildForceSummary(LoadCase pLoadCase)
        {
            ForceSummary lForceSummary = new ForceSummary();

            lForceSummary.cElement = this;
            lForceSummary.cElement = this;
            lForceSummary.cHeightOfForceApplicationAboveGLinInches = HeightFromGroundlineInInches;
            lForceSummary.cHeightOfActualForceAboveGLinInches = HeightFromGroundlineInInches;

            double lWeight = WeightPerUnitInLbs;
            double lOffsetInInches = OffsetInInches;

            double lFS = pLoadCase.PoleWindLoadFactor;
            // Face area in square feet: the default 24 × 24 inches is 576 in², which is 4 ft².
            double lDragArea = WindAreaIn2() / 144.0;
            double lWindPressureForceLbs = 0.0;

            if (pLoadCase.WindRuleToApply == LoadCase.WIND_RULE_TO_APPLY.Rule_250C)
            {
                double lHeightFromGL = lForceSummary.cHeightOfForceApplicationAboveGLinInches ;
                // Kz uses the attachment height, but Grf uses whichever is larger: the attachment
                // height or the pole length above ground.
                var lHeight = Math.Max(lHeightFromGL, PoleLengthAglInInches);
                var lKz = Kz(lHeightFromGL);
                var lGrf = Grf(lHeight);
                lWindPressureForceLbs = GlobalOverrides.DfPress * lDragArea * Math.Pow(pLoadCase.WindSpeedMPH, 2) * lKz * lGrf * WindDragCoefficient * lFS;
                lForceSummary.cWindLoadComponent.cKz = lKz;
                lForceSummary.cWindLoadComponent.cGrf = lGrf;
            }
            else
            {
                // Example: 4 ft² at 9 psf with a drag coefficient of 1.6 and a factor of 1.0 gives
                // 57.6 lb.
                lWindPressureForceLbs = lDragArea * pLoadCase.WindPressurePSF * WindDragCoefficient * lFS;
            }
            lForceSummary.cWindLoadComponent.SetHorizontalForce(pLoadCase.GetWindAngleRadians(), lWindPressureForceLbs, lFS);

            // With the default 36 inch offset, 57.6 lb gives 172.8 ft-lb. A mount angle of 0 with
            // wind at 90 degrees makes the sine −1, so the stored torque is +172.8.
            double lTorqueFt = lWindPressureForceLbs * (lOffsetInInches / 12.0);
            double lLoadAngle = pLoadCase.GetWindAngleRadians();
            double lMountAngleRad = this.AngleInDegrees * Math.PI / 180.0;
            lForceSummary.cOffsetBendingLoadComponent.SetBendingLoadVerticalTorsion(lTorqueFt * (Math.Sin(lMountAngleRad - lLoadAngle)) * -1, 1.0);

            double lLoadFactor = pLoadCase.VerticalLoadFactor;

            // Weight bending is added once per unit, so Quantity multiplies the offset moment,
            // which is scaled by the vertical load factor.
            for (int lStep = 0; lStep < Quantity; lStep++)
            {
                // For the default unit: 3 ft × 500 lb × factor 1 is 1500 ft-lb per unit.
                lForceSummary.cOffsetBendingLoadComponent.AddBending(lMountAngleRad, this.OffsetInInches / 12 * lWeight * lLoadFactor, lLoadFactor);
            }

            return lForceSummary;
        }

        /// <summary>
        /// Converts height in inches to feet. Above 900 ft it returns 2.01; otherwise it returns
        /// the power curve floored at 0.85, so 30 ft gives about 0.98.
        /// </summary>
        public double Kz(double pHeightAboveGLinInches)
        {
            var lHeight = pHeightAboveGLinInches / 12.0;
            if (lHeight > 900)
            {
                return 2.01;
            }

            var lKz = 2.01 * Math.Pow(lHeight / 900.0, (2.0 / 9.5));
            return Math.Max(0.85, lKz);

        }

        /// <summary>
        /// Height is in inches; 30 ft gives about 0.967. A height of zero divides by zero inside
        /// the power term.
        /// </summary>
        public double Grf(double pHeightAboveGLinInches)
        {
            var lHeight = pHeightAboveGLinInches / 12.0;
            var lIzBar = .346 * Math.Pow((33.0 / (0.67 * lHeight)), 1.0 / 7.0);
            var lGbar = 1.0 / (1.0 + (.56 * (0.67 * lHeight)) / 220);
            var lGf = 1.43;
            var lGrf = (1 + (2.7 * lIzBar * Math.Pow(lGbar, 0.5))) / Math.Pow(lGf, 2.0);
            return lGrf;
        }
    }
}
