/*
 * Models a run of one or more identical wires or cables leaving the pole, and turns a load case
 * into a ForceSummary with tension, wind and gravity parts. Tension acts along the span angle,
 * scaled by the structure's wire factor, and is split into vertical and horizontal shares when the
 * far end is higher or lower. Wind acts perpendicular to the span on half the span's iced
 * projected area. Gravity is half the bare weight plus ice, and both wind and gravity are
 * multiplied by Quantity. Kz and Grf give height factors used only under Rule 250C.
 */
using System;
using System.Linq;

namespace OCalcLE_Engine
{
    public class SpanLoadSource : LoadSource
    {
        /// <summary>
        /// The defaults describe a 100 ft level span of 0.25 inch diameter, with no weight, at 1000
        /// lb tension.
        /// </summary>
        public SpanLoadSource(Pole pPoleAttachedTo) : base(pPoleAttachedTo)
        {
            Name = "unset";
            Quantity = 1;
            SpanLengthInInches = 1200.0;
            SpanAngleInDegrees = 0.0;
            SpanEndHeightDeltaInInches = 0.0;
            DiameterInInches = 0.250;
            WeightLbsPerIn = 0.0;
            TensionInLbs = 1000.0;
            WindDragCoefficient = 1.0;
            Zone = LoadSource.ZONE.Communications;
        }

        /// <summary>
        /// Tension is printed with at most one decimal; SFeet and SAngle format the other values.
        /// </summary>
        public override string ToString()
        {
            return Name + " X" + Quantity.ToString() + " Hgt:" + SFeet(HeightFromGroundlineInInches) + " Len:" + SFeet(SpanLengthInInches) + " Ang:" + SAngle(SpanAngleInDegrees) + " Ten:" + TensionInLbs.ToString("0.#");
        }

        public double DiameterInInches { get; set; }
        public double SpanLengthInInches { get; set; }
        public double SpanAngleInDegrees { get; set; }
        public double WeightLbsPerIn { get; set; }
        public double TensionInLbs { get; set; }
        public double SpanEndHeightDeltaInInches { get; set; }

        public override ForceSummary BuildForceSummary(LoadCase pLoadCase)
        {
            ForceSummary lForceSummary = new ForceSummary();

            lForceSummary.cElement = this;
            lForceSummary.cHeightOfForceApplicationAboveGLinInches = HeightFromGroundlineInInches;
            lForceSummary.cHeightOfActualForceAboveGLinInches = HeightFromGroundlineInInches;

            double lDiameterInInches = this.DiameterInInches;
            double lSpanAngleRadians = SpanAngleInDegrees * Math.PI / 180.0;
            double lSpanLengthIn = SpanLengthInInches;
            double lSpanEndHeightDelta = SpanEndHeightDeltaInInches;
            double lLoadAdditionalFactor = 0;
            double lWindForce = 0;
            #region Tension Load

            lLoadAdditionalFactor = 1.0;

            // Guyed angle or junction and guyed deadend use their own factors; Tangent, the
            // default, uses the unguyed tangent factor.
            switch (pLoadCase.StructureType)
            {
                case LoadCase.STRUCTURE_TYPE.GuyedAngleOrJunction:
                    lLoadAdditionalFactor = pLoadCase.WireGuyedAngleOrJunctionTensionLF;
                    break;

                case LoadCase.STRUCTURE_TYPE.GuyedDeadend:
                    lLoadAdditionalFactor = pLoadCase.WireGuyedDeadendLoadFactor;
                    break;

                default:
                    lLoadAdditionalFactor = pLoadCase.WireUnguyedTangentLoadFactor;
                    break;
            }

            // Example: 1000 lb × 2 wires × a tangent factor of 1.1 sets 2200 lb along the span
            // angle.
            double lTensionLoadLbs = TensionInLbs * Quantity;

            lForceSummary.cTensionLoadComponent.SetHorizontalForce(lSpanAngleRadians, lTensionLoadLbs * lLoadAdditionalFactor, lLoadAdditionalFactor);

            // Adjust for span end height difference
            double lSpanEndHeightDeltaInInches = SpanEndHeightDeltaInInches;
            double lFactor = 0.0;

            // The difference is rounded to whole inches, so a height difference under half an inch
            // leaves the tension fully horizontal.
            if (Math.Round(lSpanEndHeightDeltaInInches) != 0.0)
            {
                // The cosine of this angle becomes the vertical share and its absolute sine scales
                // both horizontal axes, dividing the factored tension between vertical and
                // horizontal.
                double lDeltaXYAngle = LoadComponent.GetVectorAngle(Math.Abs(lSpanLengthIn), (-1) * lSpanEndHeightDeltaInInches, 0, 0);

                lFactor = Math.Cos(lDeltaXYAngle);

                // The vertical share of tension.
                double lVerticalTensionLbs = lTensionLoadLbs * lFactor * lLoadAdditionalFactor;

                lForceSummary.cTensionLoadComponent.SetForceVertical(lVerticalTensionLbs, lLoadAdditionalFactor);

                var lSinLDeltaXY = Math.Abs(Math.Sin(lDeltaXYAngle));

                lForceSummary.cTensionLoadComponent.cForceAxisA = lForceSummary.cTensionLoadComponent.cForceAxisA * lSinLDeltaXY;
                lForceSummary.cTensionLoadComponent.cForceAxisB = lForceSummary.cTensionLoadComponent.cForceAxisB * lSinLDeltaXY;

            }
            #endregion

            #region Wind Load

            double lLoadMemberAngle = pLoadCase.GetWindAngleRadians();  // Transmission Load Angle Relative To Pole
            // Wind is resolved perpendicular to the span, 90 degrees past the span angle.
            double lAngleSpanToLoad = lSpanAngleRadians + (Math.PI / 2.0);
            // Raises the wind angle by whole turns until it is no longer below the perpendicular,
            // so the difference falls from 0 up to 2π. With span 0, wind 0 gives 3π/2 and a cosine
            // near 0, while wind 90 gives 0 and a cosine of 1.
            while (lLoadMemberAngle < lAngleSpanToLoad)
            {
                lLoadMemberAngle += 2.0 * Math.PI;
            }
            double lLoadToSpanAngle = lLoadMemberAngle - lAngleSpanToLoad;  // Angle On Side Of Load Creating Drag Perpendicular To Line
            double lPerpendicularEffective = Math.Cos(lLoadToSpanAngle);    // Fraction Of Drag Creating Perpendicular Load
            double lSpanProjectedArea = 0;

            // For the default span: (0.25 + 2 × 0.25 ice) × 1200 inches × 1 wire, halved and
            // divided by 144, is 3.125 ft².
            lSpanProjectedArea = lDiameterInInches;
            lSpanProjectedArea = lSpanProjectedArea + (pLoadCase.IceThicknessIn * 2.0);
            lSpanProjectedArea = lSpanProjectedArea * lSpanLengthIn;
            lSpanProjectedArea = lSpanProjectedArea * Quantity;
            lSpanProjectedArea = lSpanProjectedArea / 2.0;     // Half Load Goes To The Leading Pole Half To The Trailing Pole
            lSpanProjectedArea = lSpanProjectedArea / 144.0;            // 144 Inches Squared = 1 Foot Squared

            lLoadAdditionalFactor = pLoadCase.PoleWindLoadFactor;

            #region Vertical Wind Load Component

            // Requires more than one inch of height difference, a stricter test than the tension's
            // rounding; the sine of the slope angle scales the vertical wind.
            if (Math.Abs(lSpanEndHeightDelta) > 1.0 && lSpanLengthIn > 1.0)
            {
                double lEffectiveDiameterFactor = Math.Sin(Math.Atan(lSpanEndHeightDelta / lSpanLengthIn));

                double lVWindForce = (0 - Math.Sin(lLoadToSpanAngle)) * lEffectiveDiameterFactor * lSpanProjectedArea * pLoadCase.WindPressurePSF * lLoadAdditionalFactor;

                lForceSummary.cWindLoadComponent.SetForceVertical(lVWindForce, lLoadAdditionalFactor);
            }

            #endregion


            double lWeightLbs = 0.0;
            double lWindDragCoefficient = 0.0;
            lWindDragCoefficient = WindDragCoefficient;
            if (pLoadCase.WindRuleToApply == LoadCase.WIND_RULE_TO_APPLY.Rule_250C)
            {
                var lHeightFromGL = lForceSummary.cHeightOfForceApplicationAboveGLinInches;
                var lKz = Kz(lHeightFromGL);
                var lGrf = Grf(lHeightFromGL);
                // Kz and Grf both use the attachment height, and Grf also uses the span length.
                lWindForce = GlobalOverrides.DfPress * lSpanProjectedArea * Math.Pow(pLoadCase.WindSpeedMPH, 2.0) * lKz * lGrf * lWindDragCoefficient * lLoadAdditionalFactor * lPerpendicularEffective;
                lForceSummary.cWindLoadComponent.cKz = lKz;
                lForceSummary.cWindLoadComponent.cGrf = lGrf;
            }
            else
            {
                lWindForce = lSpanProjectedArea * pLoadCase.WindPressurePSF * lLoadAdditionalFactor * lPerpendicularEffective;
            }

            // The direction stays the perpendicular angle; a negative cosine makes the force
            // negative rather than turning the angle.
            lForceSummary.cWindLoadComponent.SetHorizontalForce(lAngleSpanToLoad, lWindForce, lLoadAdditionalFactor);

            #endregion

            #region Gravity Load

            // Weight for the whole group is the per-wire half-span weight × Quantity × the
            // vertical load factor.
            lWeightLbs = ElementWeightInLbs(pLoadCase, false);
            lWeightLbs = lWeightLbs * Quantity;
            lLoadAdditionalFactor = pLoadCase.VerticalLoadFactor;

            lWeightLbs = lWeightLbs * lLoadAdditionalFactor;

            lForceSummary.cGravityLoadComponent.SetForceVertical(lWeightLbs, lLoadAdditionalFactor);

            #endregion

            return lForceSummary;
        }

        /// <summary>
        /// Converts height in inches to feet and returns 2.01 above 900 ft; otherwise it returns
        /// the power curve floored at 0.85, about 0.98 at 30 ft.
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
        /// At a height of 30 ft on the default 100 ft span this gives about 0.886; longer spans
        /// lower Gbar and so lower the result.
        /// </summary>
        public double Grf(double pHeightAboveGLinInches)
        {
            var lLength = SpanLengthInInches / 12.0;
            var lHeight = pHeightAboveGLinInches / 12.0;
            var lIzBar = .346 * Math.Pow(33.0 / lHeight, 1.0 / 7.0);
            var lGbar = 1.0 / (1.0 + (.8 * lLength) / 220.0);
            var lGf = 1.43;
            var lGrf = (1 + 2.7 * lIzBar * Math.Pow(lGbar, 0.5)) / Math.Pow(lGf, 2.0);
            return lGrf;
        }

        /// <summary>
        /// Adds the bare weight per inch times the span length to the ice annulus volume times ice
        /// density, then halves the total for this pole's share. With the defaults and 0.25 inch
        /// ice: 0.3927 in² × 1200 in × 0.032986 is 15.54 lb, halved to 7.77 lb.
        /// </summary>
        public double ElementWeightInLbs(LoadCase pLAC, bool pIncludeChildren)
        {
            double lWeightLbsPerIn = WeightLbsPerIn;

            double lSpanLengthInInches = SpanLengthInInches;

            double lResult = lWeightLbsPerIn * lSpanLengthInInches;

            // Ice adds weight only when the thickness is positive; zero or negative thickness
            // leaves the bare weight.
            if (pLAC.IceThicknessIn > 0.0)
            {
                double lD = DiameterInInches;

                double lAreaC = Math.PI * Math.Pow((lD / 2.0), 2.0);

                double lAreaA = Math.PI * Math.Pow(((lD / 2.0) + pLAC.IceThicknessIn), 2.0);

                double lIceLoad = ((lAreaA - lAreaC) * lSpanLengthInInches * pLAC.IceDensityLbsIn3);

                lResult += lIceLoad;
            }

            return lResult * 0.500;
        }
    }
}
