/*
 * Describes a pole's size, material strength and tapered shape, all in inches, and turns wind
 * pressure on its exposed length into a list of ForceSummary strips for a LoadCase. Radii are kept
 * at tip, groundline and butt; the SetCircum and SetRadiusAtGroundline helpers derive one from the
 * others by straight-line taper, and RadiusAtDistanceFromButt interpolates between tip and
 * groundline. Setting depth comes from length, so length has to be set before SetDefaultDepth and
 * depth before SetRadiusAtGroundline. Capacity methods convert modulus of rupture into an
 * allowable groundline moment, and Kz and Grf give the height factors used under Rule 250C. The
 * nested Geo classes model circles and conical frustums.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OCalcLE_Engine
{
    public class Pole
    {
        public Pole()
        {
            //DefaultValues...
            Name = "40 4 SP";
            LengthInInches = GlobalOverrides.InFt * 40;
            WindDragCoefficicent = 1;

            PoleClass = "4";
            SpeciesOrMaterial = "Southern Pine";
            ANSI_FsrRatio = 0.3;

            // Reads LengthInInches, so it must follow the length assignment; under NESC it gives
            // 10% of length plus 2 feet, 6 feet for this 40-foot default.
            SetDefaultDepth(LoadCase.STANDARDS_BODY.NESC, LoadCase.SOIL_CLASS.Class_4);
            UseUltimateCapacity = false;
            UltimateCapacyFtLbs = 50000;
            ModulusOfRupture = 8000;
            ElasticModulus = 1600000;

            RadiusAtTipInInches = 3.45;
            RadiusAtGroundlineInInches = 5.25;
            RadiusAtButtInInches = 6;

            // 60 lb per cubic foot divided by 1728 cubic inches per cubic foot.
            DensityLbsIn3 = 60.0 / 1728;
        }

        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
        public double LengthInInches { get; set; }
        public string PoleClass { get; set; }
        public string SpeciesOrMaterial { get; set; }
        public double ANSI_FsrRatio { get; set; }

        public double RadiusAtTipInInches { get; set; }
        public double RadiusAtButtInInches { get; set; }
        public double RadiusAtGroundlineInInches { get; set; }

        /// <summary>
        /// This and the caliper property both read and write through RadiusAtGroundlineInInches, so
        /// setting either changes the other.
        /// </summary>
        public double CircumferenceAtGroundlineInInches
        {
            get
            {
                return RadiusAtGroundlineInInches * 2 * Math.PI;
            }
            set
            {
                RadiusAtGroundlineInInches = value / (2 * Math.PI);
            }
        }
        public double CalliperReadingAtGroundlineInInches
        {
            get
            {
                return RadiusAtGroundlineInInches * 2;
            }
            set
            {
                RadiusAtGroundlineInInches = value / 2;
            }
        }

        public double SettingDepthInInches { get; set; }
        public double ElasticModulus { get; set; }
        public double ModulusOfRupture { get; set; }
        public bool UseUltimateCapacity { get; set; }
        public double UltimateCapacyFtLbs { get; set; }
        public double WindDragCoefficicent { get; set; }

        private double DensityLbsIn3 { get; set; }

        /// <summary>
        /// With UseUltimateCapacity the fixed capacity minus the allowance is returned directly.
        /// Otherwise the result is strength factor × modulus of rupture × π r³/4, the section
        /// modulus of a solid circle in cubic inches, divided by InFt to go from inch-pounds to
        /// foot-pounds, minus the allowance. For r = 5.25 the section modulus is about 113.6 in³,
        /// so 8000 psi and factor 1 give about 909,000 in-lb before that division.
        /// </summary>
        public double BendingMomentCapacityAtGroundlineFtLbs(double pMorAtHeight, double pStructureSF, double pLinemanAllowance)
        {
            if (UseUltimateCapacity)
                return UltimateCapacyFtLbs - pLinemanAllowance;
            double _calc_ScaleRadius = RadiusAtGroundlineInInches;

            double _I = pStructureSF * (pMorAtHeight / GlobalOverrides.InFt) * Math.PI * Math.Pow(_calc_ScaleRadius, 3) / 4;
            double _Vallow = _I - pLinemanAllowance;    // Allowable bending moment (WSD) in FOOT LB
            return _Vallow;
        }
        /// <summary>
        /// Converts the moment capacity back to stress over the same section modulus; with no
        /// ultimate capacity and zero allowance it returns exactly strength factor × modulus of
        /// rupture.
        /// </summary>
        public virtual double AllowableBendingStressAtGroundlinePsi(double pMorAtHeight, double pStructureSF, double pLinemanAllowance)
        {
            double _Vallow = BendingMomentCapacityAtGroundlineFtLbs(pMorAtHeight, pStructureSF, pLinemanAllowance);
            double _radius = RadiusAtGroundlineInInches;
            return _Vallow * GlobalOverrides.InFt / (Math.PI * Math.Pow(_radius, 3) / 4);
        }

        public void SetDefaultDepth(LoadCase.STANDARDS_BODY pStandardsBody, LoadCase.SOIL_CLASS pSoilClass)
        {
            SettingDepthInInches = GetDefaultDepth(LengthInInches, pStandardsBody, pSoilClass);
        }

        /// <summary>
        /// Outside GO 95 the depth is 10% of length plus 2 feet; the soil class is accepted but
        /// does not change the result.
        /// </summary>
        public static double GetDefaultDepth(double pLengthInInches, LoadCase.STANDARDS_BODY pStandardsBody, LoadCase.SOIL_CLASS pSoilClass)
        {
            if (pStandardsBody == LoadCase.STANDARDS_BODY.GO_95)
                return GO95SettingDepth(pLengthInInches);
            return (pLengthInInches) * .1 + GlobalOverrides.InFt * 2;
        }

        #region GO95 Hardcoded Values
        /// <summary>
        /// Adds a shrinking allowance to 10% of length by band: up to 30 ft +2 ft, up to 55 ft +1.5
        /// ft, up to 65 ft +1 ft, up to 75 ft +0.5 ft, above that nothing. A 60-ft pole gets 6 + 1
        /// = 7 ft. The extra 0.1 inch puts a length that sits on a band edge, give or take
        /// rounding, into the lower band.
        /// </summary>
        private static double GO95SettingDepth(double pLengthInInches)
        {
            if (pLengthInInches <= GlobalOverrides.InFt * 30 + .1)
                return (pLengthInInches) * .1 + GlobalOverrides.InFt * 2;
            else if (pLengthInInches <= GlobalOverrides.InFt * 55 + .1)
                return (pLengthInInches) * .1 + GlobalOverrides.InFt * 1.5;
            else if (pLengthInInches <= GlobalOverrides.InFt * 65 + .1)
                return (pLengthInInches) * .1 + GlobalOverrides.InFt * 1;
            else if (pLengthInInches <= GlobalOverrides.InFt * 75 + .1)
                return (pLengthInInches) * .1 + GlobalOverrides.InFt * .5;
            return (pLengthInInches) * .1;
        }
        #endregion

        #region Load Component Gathering
        /// <summary>
        /// Walks the exposed height upward in three-foot strips, truncated to whole inches, making
        /// one ForceSummary per strip with only its wind component set. A zero or negative exposed
        /// height leaves the list empty. Kz and Grf are evaluated once for the full exposed height
        /// and applied to every strip.
        /// </summary>
        public List<ForceSummary> BuildForceSummaryFromPole(LoadCase pLoadCase)
        {
            List<ForceSummary> _lods = new List<ForceSummary>();

            double _poleLength = Math.Abs(LengthInInches);
            double _poleSettingdDepth = Math.Abs(SettingDepthInInches);

            double _windLoadFactor = pLoadCase.PoleWindLoadFactor;

            double _height = _poleLength - _poleSettingdDepth;
            double _poleKz = Kz(_height);
            double _poleGrf = Grf(_height);

            int i = 0;



            // i is an int while _height may be fractional; the Math.Min below cuts the last strip
            // at _height, so a 34.5-ft exposure ends with a 1.5-ft strip.
            while (i < _height)
            {
                double _heightBottom = i;

                i += (int)(GlobalOverrides.InFt*3);

                // This is the top of the strip, and the force is applied there.
                double _heightTop = Math.Min(i,_height);

                double _avgSpan = _heightTop - _heightBottom;

                // Projected area uses the diameter at the strip's lower edge across the whole
                // strip height; dividing by 144 square inches per square foot gives ft².
                double _surface = ((RadiusAtDistanceFromButt(_poleSettingdDepth+_heightBottom) * 2) * _avgSpan) / 144; //in^2 to ft^2 total surface area in square feet

                ForceSummary _forceSummary = new ForceSummary();

                _forceSummary.cHeightOfForceApplicationAboveGLinInches = _heightTop;
                _forceSummary.cHeightOfActualForceAboveGLinInches = _forceSummary.cHeightOfForceApplicationAboveGLinInches;
                _forceSummary.cElement = this;

                // GO 95 and NESC share one path. Rule 250C multiplies by Kz, Grf, drag coefficient
                // and the wind load factor; other wind rules drop Kz and Grf. Other standards
                // bodies use surface × pressure only yet still record the factor, so
                // RawForceAxisA/B divide it back out.
                switch (pLoadCase.StandardsBody)
                {
                    case LoadCase.STANDARDS_BODY.GO_95:
                    case LoadCase.STANDARDS_BODY.NESC:
                        //Test for the appropriate wind forces.
                        if (pLoadCase.WindRuleToApply == LoadCase.WIND_RULE_TO_APPLY.Rule_250C)
                        {
                            double _rule250CForce = _surface * pLoadCase.WindPressurePSF * _poleKz * _poleGrf * WindDragCoefficicent * _windLoadFactor;
                            _forceSummary.cWindLoadComponent.SetHorizontalForce(pLoadCase.GetWindAngleRadians(), _rule250CForce, _windLoadFactor);
                            _lods.Add(_forceSummary);
                        }
                        else
                        {
                            double _forceToApply = _surface * pLoadCase.WindPressurePSF * WindDragCoefficicent * _windLoadFactor;
                            _forceSummary.cWindLoadComponent.SetHorizontalForce(pLoadCase.GetWindAngleRadians(), _forceToApply, _windLoadFactor);
                            _lods.Add(_forceSummary);
                        }
                        break;
                    default:

                        _forceSummary.cWindLoadComponent.SetHorizontalForce(pLoadCase.GetWindAngleRadians(), _surface * pLoadCase.WindPressurePSF, _windLoadFactor);

                        _lods.Add(_forceSummary);

                        break;
                }

            }

            return _lods;
        }
        #endregion

        public void SetCircumAtTipIn(double pCircumAtTipIn)
        {
            RadiusAtTipInInches = pCircumAtTipIn / (2 * Math.PI);
        }

        /// <summary>
        /// Takes the radius at the 6-ft mark from the butt and extrapolates the taper from the tip
        /// through it to the butt; it reads RadiusAtTipInInches, so SetCircumAtTipIn must run
        /// first. Tip radius 3 and 5.5 at the mark on a 40-ft pole give 3 + 2.5 × 40/34 ≈ 5.94.
        /// </summary>
        public void SetCircumAt6FtMarkIn(double pCircumAt6FtMarkIn)
        {
            double _rtr = RadiusAtTipInInches;
            double _rt6 = pCircumAt6FtMarkIn / (2 * Math.PI);
            double _len = LengthInInches;
            double _taperPerInch = (_rt6 - _rtr) / (_len - 6 * GlobalOverrides.InFt);
            double _rbu = _rtr + _len * _taperPerInch;

            RadiusAtButtInInches = _rbu;
        }

        /// <summary>
        /// Interpolates from tip to butt at the groundline, which lies (length − setting depth)
        /// from the tip: the default radii 3.45 and 6 on a 40-ft pole set 6 ft deep give 3.45 +
        /// 2.55 × 34/40 ≈ 5.62. Depth must be final before calling.
        /// </summary>
        public void SetRadiusAtGroundline()
        {
            double _rtr = RadiusAtTipInInches;
            double _rbu = RadiusAtButtInInches;
            double _len = LengthInInches;
            double _taperPerInch = (_rbu - _rtr) / _len;
            double _lengthAboveGround = _len - SettingDepthInInches;
            double _rgl = _rtr + _lengthAboveGround * _taperPerInch;

            RadiusAtGroundlineInInches = _rgl;
        }

        /// <summary>
        /// Uses the taper between tip and groundline radii, not the butt radius: a distance equal
        /// to the setting depth returns the groundline radius, one equal to the length returns the
        /// tip radius, and points below ground extrapolate the same slope.
        /// </summary>
        public double RadiusAtDistanceFromButt(double pDistanceToButt)
        {

            double _rtr = RadiusAtTipInInches;
            double _rgl = RadiusAtGroundlineInInches;
            double _settingDepth = SettingDepthInInches;
            double _len = LengthInInches;
            double _taperPerInch = (_rgl - _rtr) / (_len - _settingDepth);
            double _distanceFromTip = _len - pDistanceToButt;
            double _radius = _rtr + _distanceFromTip * _taperPerInch;
            return _radius;
        }

        /// <summary>
        /// Height goes to feet; above 900 ft a fixed 1.85 is returned, otherwise
        /// 2.01·(0.67h/900)^(2/9.5) with a floor of 0.85. At 30 ft: 20.1/900 ≈ 0.0223, raised to
        /// ≈0.2105 gives ≈0.449, times 2.01 ≈ 0.90. Height 0 hits the 0.85 floor.
        /// </summary>
        public double Kz(double pHeightAboveGLinInches)
        {
            double _heightFt = pHeightAboveGLinInches / GlobalOverrides.InFt;
            if (_heightFt > 900)
                return 1.85;

            double _kz = 2.01 * Math.Pow(((0.67 * _heightFt) / 900), 2 / 9.5);
            return Math.Max(0.85, _kz);
        }

        /// <summary>
        /// Evaluates (1 + 2.7·z·√y)/1.43² with z = 0.346·(33/(0.67h))^(1/7) and y = 1/(1 +
        /// 0.56·0.67h/220), h in feet. At 34 ft: z ≈ 0.365 and √y ≈ 0.972, giving 1.958/2.045 ≈
        /// 0.96.
        /// </summary>
        public double Grf(double pHeightAboveGLinInches)
        {
            double _heightFt = pHeightAboveGLinInches / GlobalOverrides.InFt;

            double _z = 0.346 * Math.Pow(33 / (0.67 * _heightFt), 1.0 / 7.0);
            double _y = 1 / (1 + (.56 * ((.67 * _heightFt) / 220)));

            double _G = 1.43;

            return (1 + 2.7 * _z * Math.Pow(_y, 0.5)) / Math.Pow(_G, 2);
        }

        #region Geometry Stuff -- Tapered Structure
        public class Geo
        {
            public Geo()
            {
            }

            #region "CIRCLE CLASS"
            /// <summary>
            /// Stores only the radius; diameter and circumference are derived on each read.
            /// </summary>
            public class Circle
            {
                private double _radius;

                public enum CIRCLE_DEFINITION_TYPE
                {
                    RADIUS,
                    DIAMETER,
                    CIRCUMFERENCE
                }

                /// <summary>
                /// Assigns _radius directly, so values passed here skip the clamp in the Radius
                /// setter; an enum value outside the three names throws.
                /// </summary>
                public Circle(CIRCLE_DEFINITION_TYPE pMeasurement, double pValue)
                {
                    switch (pMeasurement)
                    {
                        case CIRCLE_DEFINITION_TYPE.RADIUS:
                            _radius = pValue;
                            break;
                        case CIRCLE_DEFINITION_TYPE.DIAMETER:
                            _radius = ConvertDiameterToRadius(pValue);
                            break;
                        case CIRCLE_DEFINITION_TYPE.CIRCUMFERENCE:
                            _radius = ConvertCircumferenceToRadius(pValue);
                            break;
                        default:
                            throw new System.Exception("Unsupported Circle.Measurements.");
                    }
                }

                public double Radius
                {
                    get
                    {
                        return _radius;
                    }
                    // Anything not greater than zero, NaN included, becomes 0.001.
                    set
                    {
                        if (!(value > 0))
                            _radius = .001;
                        else
                            _radius = value;
                    }
                }

                public double Diameter
                {
                    get
                    {
                        return ConvertRadiusToDiameter(_radius);
                    }
                }

                public double Circumference
                {
                    get
                    {
                        return ConvertRadiusToCircumference(_radius);
                    }
                }


                private static double ConvertDiameterToRadius(double pDiameter)
                {
                    return pDiameter / 2;
                }

                private static double ConvertRadiusToDiameter(double pRadius)
                {
                    return pRadius * 2;
                }

                private static double ConvertCircumferenceToRadius(double pCircumference)
                {
                    return pCircumference / (2 * Math.PI);
                }

                private static double ConvertRadiusToCircumference(double pRadius)
                {
                    return pRadius * 2 * Math.PI;
                }

            }
            #endregion

            #region "RightCircularConicalFrustrum CLASS"
            /// <summary>
            /// A conical frustum defined by two end circles and a length, with distances measured
            /// from the butt.
            /// </summary>
            public class RightCircularConicalFrustum
            {
                public enum FRUSTUM_END
                {
                    BUTT_END,
                    TIP_END,
                }

                public Circle Butt { get; set; }
                public Circle Tip { get; set; }

                public double Length
                {
                    get;
                    private set;
                }

                public RightCircularConicalFrustum(Circle pButt, Circle pTip, double pLength)
                {
                    Butt = pButt;
                    Tip = pTip;
                    Length = pLength;
                }
                /// <summary>
                /// π·L/3·(R² + Rr + r²); equal radii reduce it to a cylinder's πR²L.
                /// </summary>
                public double Volume
                {
                    get
                    {
                        return (Math.Pow(Butt.Radius, 2) + Butt.Radius * Tip.Radius + Math.Pow(Tip.Radius, 2)) * Length * Math.PI / 3;
                    }
                }

                public double RadialTaper
                {
                    get
                    {
                        return (Butt.Radius - Tip.Radius) / Length;
                    }
                }

                /// <summary>
                /// Distance 0 returns the butt radius and Length returns the tip radius. With butt
                /// 6, tip 3 and length 400, distance 100 gives 3 + 300 × 0.0075 = 5.25.
                /// </summary>
                public double RadiusAtLength(double pDistanceToButt)
                {
                    return (Tip.Radius) + (Length - pDistanceToButt) * RadialTaper;
                }
            }
            #endregion
        }
        #endregion

    }
}
