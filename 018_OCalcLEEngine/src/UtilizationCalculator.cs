/*
 * Computes how much of a pole's groundline bending capacity is used and how much wind it could
 * take, working on a pole, load case, load sources and guy groups held in fields this class does
 * not declare. Forces gathers ForceSummary objects from the pole's wind strips and from each load
 * source, and BendingMomentSum turns them into one groundline BendingComponent.
 * GetMaxGroundlineCapacityUtilization sweeps the load case's wind angle, offsets moment with guy
 * groups and records the worst angle and moment, which CalculateMaxWind then reads, so the sweep
 * has to run first. Both wind-limit calculations split groundline stress into gravity, wire, wind
 * and axial parts and solve for the wind pressure that uses up what is left.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OCalcLE_Engine
{
    public class UtilizationCalculator : Analysis
    {
        /// <summary>
        /// State written by the utilisation sweep; capacity and applied moment are in foot-pounds
        /// and stay NaN until the sweep runs.
        /// </summary>
        public double cMomentCapacity = double.NaN;  //FTLB
        public double cMomentApplied = double.NaN;   //FTLB
        public bool cGuysOverloaded = false;
        public int cWorstWindAngleDegrees = 0;
        public bool cHasCrossarms = false;

        /// <summary>
        /// Poles shorter than 60 ft get no ANSI strength reduction.
        /// </summary>
        private const double FsrMinimumLengthInInches = 60 * GlobalOverrides.InFt; 

        /// <summary>
        /// Steps cLoadCase.cWindAngleDegrees from 0 by LoadCase.cWindIncrementDegrees while below
        /// 360 and leaves it at the first value at or past 360; each pass rebuilds every force for
        /// that angle. The return is worst applied moment over capacity, so 60,000 against 80,000
        /// gives 0.75.
        /// </summary>
        public double GetMaxGroundlineCapacityUtilization()
        {
            cMomentCapacity = double.NaN;  //FTLB
            cMomentApplied = double.NaN;   //FTLB
            cWorstWindAngleDegrees = 0;
            cGuysOverloaded = false;
            cMomentCapacity = BendingMomentCapacityAtGroundlineFtLbs();
            cLoadCase.cWindAngleDegrees = 0;
            while (cLoadCase.cWindAngleDegrees < 360)
            {
                BendingComponent _moment = BendingMomentAtGroundlineFtLbs;

                foreach (GuyGroup _group in cGuyGroups)
                {
                    // A guy group only acts when the moment projected on its mean angle is
                    // negative. It then adds that magnitude along the guy angle, cancelling the
                    // component, plus a second push along the bisector of the moment and guy
                    // directions scaled by half the sine of the difference GuyGroup.Guy.AngleDiff
                    // reports between them.
                    double _ggAngle = _group.MeanAngleDegrees() * Math.PI / 180;

                    double _guyProjectedMoment = _moment.RelativeMagnitude(_ggAngle);

                    if (_guyProjectedMoment < 0)
                    {
                        double _initAngle = _moment.BendingAngle;

                        double _referenceMultiplier = Math.Sin(GuyGroup.Guy.AngleDiff(_ggAngle * 180 / Math.PI, _initAngle * 180 / Math.PI) * Math.PI / 180) / 2;
                        double _mxxAngle = Math.Cos(_initAngle) + Math.Cos(_ggAngle);
                        double _mxyAngle = Math.Sin(_initAngle) + Math.Sin(_ggAngle);
                        double _resultAngle = Math.Atan2(_mxyAngle / 2, _mxxAngle / 2);
                        _moment.AddBending(_ggAngle, Math.Abs(_guyProjectedMoment), 1);
                        _moment.AddBending(_resultAngle, Math.Abs(_guyProjectedMoment) * _referenceMultiplier, 1);

                        // Once any group reports overload the flag stays set and later groups are
                        // not tested.
                        if (!cGuysOverloaded)
                            if (_group.TestGuysOverloaded(Math.Abs(_guyProjectedMoment)))
                                cGuysOverloaded = true;
                    }
                }

                double _bm = _moment.BendingMagnitude;

                // P-delta amplification uses at least 2: a PDelta of 1 scales the moment by 1 +
                // 2/97.5 ≈ 1.021, a PDelta of 5 by 1 + 5/97.5 ≈ 1.051; zero or negative skips it.
                if (cLoadCase.PDelta > 0)
                    _bm += _bm * (Math.Max(cLoadCase.PDelta, 2) / 97.5);

                // Only a strictly larger moment replaces the record, so on ties the earliest angle
                // is kept.
                if (double.IsNaN(cMomentApplied) || _bm > cMomentApplied)
                {
                    cMomentApplied = _bm;
                    cWorstWindAngleDegrees = cLoadCase.cWindAngleDegrees;
                }

                cLoadCase.cWindAngleDegrees += LoadCase.cWindIncrementDegrees;
            }
            return cMomentApplied / cMomentCapacity;

        }

        public BendingComponent BendingMomentAtGroundlineFtLbs
        {
            get
            {
                return BendingMomentSum(Forces());
            }
        }

        /// <summary>
        /// Pole strips come first, then one summary per load source; with no pole or no load case
        /// the list is empty.
        /// </summary>
        public List<ForceSummary> Forces()
        {
            List<ForceSummary> _forceSummaries = new List<ForceSummary>();

            if (cPole != null && cLoadCase != null)
            {
                foreach (ForceSummary _pfs in cPole.BuildForceSummaryFromPole(cLoadCase))
                {
                    _forceSummaries.Add(_pfs);
                }
                foreach (LoadSource _ls in cLoadSources)
                {
                    _forceSummaries.Add(_ls.BuildForceSummary(cLoadCase));
                }
            }


            return _forceSummaries;
        }

        /// <summary>
        /// Each summary contributes its bending at an arm equal to its own actual height above
        /// groundline.
        /// </summary>
        public BendingComponent BendingMomentSum(List<ForceSummary> pForces)
        {
            BendingComponent _bc = new BendingComponent();
            foreach (ForceSummary _fs in pForces)
            {
                double _fsArm = _fs.cHeightOfActualForceAboveGLinInches;
                _bc.AddBending(_fs.BendingAngle(_fsArm), _fs.BendingMagnitude(_fsArm), 1);
            }
            return _bc;
        }

        /// <summary>
        /// The allowance is 3.5 times the load case's crossarm allowance, and only when
        /// cHasCrossarms is set.
        /// </summary>
        public double GetLinemanAllowance()
        {
            if (cHasCrossarms)
                return cLoadCase.CrossarmAllowance * 3.5;
            return 0;
        }

        /// <summary>
        /// With the ANSI option on and a pole of at least 60 ft, the rupture modulus falls linearly
        /// from full strength at groundline to (1 − FSR/2) at half the exposed height and stays
        /// there above it. For FSR 0.3 and 8000 psi: a quarter of the way up gives 8000 × 0.925 =
        /// 7400, anywhere in the upper half 8000 × 0.85 = 6800.
        /// </summary>
        public double GetAppliedModulusOfRuptureAtHeight(double pHeightAboveGLinInches)
        {
            double _mor = cPole.ModulusOfRupture;

            //Allow for no strength reduction for small poles
            if (cPole.LengthInInches >= FsrMinimumLengthInInches && cLoadCase.ApplyFSR_Per_ANSI)
            {

                double _fsr = cPole.ANSI_FsrRatio;
                double _exh = cPole.LengthInInches - cPole.SettingDepthInInches;

                double _exhHalf = _exh / 2;

                if (pHeightAboveGLinInches >= _exhHalf)    //top 1/2 as per figure R261.3-1
                {
                    _mor *= 1 - _fsr * (_exhHalf / (_exh));
                }
                else                                        // bottom 1/2 as per figure R261.3-1
                {
                    _mor *= 1 - _fsr * (pHeightAboveGLinInches / _exh);
                }
            }
            return _mor;
        }

        public double PoleHeightAboveGLinInches
        {
            get
            {
                return cPole.LengthInInches - cPole.SettingDepthInInches;
            }
        }

        /// <summary>
        /// Uses the rupture modulus at height 0, where the FSR formula leaves it unreduced; returns
        /// 0 when the pole or load case is missing.
        /// </summary>
        public double BendingMomentCapacityAtGroundlineFtLbs()
        {
            if (cPole == null || cLoadCase == null)
                return 0;


            double _mo = GetAppliedModulusOfRuptureAtHeight(0);
            

            double _ssf = cLoadCase.PoleStrengthFactor;

            double _lmc = GetLinemanAllowance();

            return cPole.BendingMomentCapacityAtGroundlineFtLbs(_mo, _ssf, _lmc);
        }

        /// <summary>
        /// Temporarily sets all strength and load factors to 1 and the wind angle to the worst one
        /// from the last sweep, then restores them before any later return. Outputs start at 0; if
        /// the solved speed is NaN or infinite, the two pressure outputs stay 0 while
        /// maxWindSpeedMPH keeps that value.
        /// </summary>
        public void CalculateMaxWind(out double appliedMoment, out double maxWindSpeedMPH,out double maxWindPressurePSF, out double maxWindPressurePSI)
        {
            appliedMoment = 0;
            maxWindSpeedMPH = 0;
            maxWindPressurePSF = 0;
            maxWindPressurePSI = 0;

            if (cPole == null || cLoadCase == null)
                return;
            double _mo = GetAppliedModulusOfRuptureAtHeight(0);

            #region Setup Load Cases to 100%
            double _ssfOriginal = cLoadCase.PoleStrengthFactor;
            double _ssf = cLoadCase.PoleStrengthFactor;

            double _lfOriginal = cLoadCase.VerticalLoadFactor;

            double _wfOriginal = cLoadCase.WireUnguyedTangentLoadFactor;
            double _wgOriginal = cLoadCase.WireGuyedAngleOrJunctionTensionLF;
            double _wdOriginal = cLoadCase.WireGuyedDeadendLoadFactor;
            // The wire factor reapplied under Combined is the one the structure type uses.
            double _wsOriginal = cLoadCase.StructureType == LoadCase.STRUCTURE_TYPE.GuyedAngleOrJunction ? _wgOriginal
                : cLoadCase.StructureType == LoadCase.STRUCTURE_TYPE.GuyedDeadend ? _wdOriginal : _wfOriginal;

            double _pfOriginal = cLoadCase.PoleWindLoadFactor;

            int _windAngleDegsOriginal = cLoadCase.cWindAngleDegrees;

            cLoadCase.PoleStrengthFactor = 1;
            cLoadCase.VerticalLoadFactor = 1;
            cLoadCase.WireUnguyedTangentLoadFactor = 1;
            cLoadCase.WireGuyedAngleOrJunctionTensionLF = 1;
            cLoadCase.WireGuyedDeadendLoadFactor = 1;
            cLoadCase.PoleWindLoadFactor = 1;
            // _ssf is 1 from here, so the allowable stress below is unfactored; under Combined,
            // dividing the loads by the original strength factor later plays the part of that
            // factor.
            _ssf = 1;


            cLoadCase.cWindAngleDegrees = cWorstWindAngleDegrees;

            #endregion


            double _linemanAllowance = GetLinemanAllowance();

            double _cffDist = 0;

            //Set Up results..
            double _allowableStress = cPole.AllowableBendingStressAtGroundlinePsi(_mo, _ssf, _linemanAllowance);

            //set up wind pressures
            double _windPressure = cLoadCase.WindPressurePSF;

            //Get Area of base
            double _radius = cPole.RadiusAtGroundlineInInches;
            // This is the section modulus in cubic inches used to turn moments
            // into stress.
            double _sectionModulus = Math.PI * Math.Pow(_radius, 3) / 4;

            double _gravityBending = 0;
            double _wireBending = 0;
            double _windBending = 0;
            double _gravitySurface = 0;
            // Every force is resolved onto the wind direction. The offset bending component is
            // already a moment, so it is only turned into stress; wire and wind forces are
            // multiplied by their full height in feet as arm, since _cffDist is 0, then converted
            // to inch-pounds and divided by the section modulus. Vertical gravity load over the
            // cross-section area adds an axial stress.
            foreach (ForceSummary _fs in Forces())
            {
                double _resolvedForce = ResolveToReportingAngle(_fs.cOffsetBendingLoadComponent);
                double _axialMoment_InLb = _resolvedForce * GlobalOverrides.InFt / _sectionModulus;

                _gravityBending += _axialMoment_InLb;

                double _resolvedWireForce = ResolveToReportingAngle(_fs.cTensionLoadComponent);
                double _netArmWire = (_fs.cHeightOfActualForceAboveGLinInches - _cffDist) / GlobalOverrides.InFt;
                double _wireMoment_InLb = _netArmWire * _resolvedWireForce * GlobalOverrides.InFt / _sectionModulus;

                _wireBending += _wireMoment_InLb;

                double _resolvedWindForce = ResolveToReportingAngle(_fs.cWindLoadComponent);
                double _resolvedWindArm = (_fs.cHeightOfActualForceAboveGLinInches - _cffDist) / GlobalOverrides.InFt;
                double _windMoment_InLb = _resolvedWindArm * _resolvedWindForce * GlobalOverrides.InFt / _sectionModulus;

                _windBending += _windMoment_InLb;



                double _gravityVerticalAxialLoad = _fs.cGravityLoadComponent.cForceVertical / (Math.PI * Math.Pow(_radius, 2));
                _gravitySurface += _gravityVerticalAxialLoad;
            }

            // Combined reapplies each original load factor over the original strength factor; Rule
            // 250C divides by a fixed 0.75, with Grade C also multiplying wind by 0.87.
            if (cLoadCase.WindRuleToApply == LoadCase.WIND_RULE_TO_APPLY.Combined)
            {
                _windBending *= _pfOriginal / _ssfOriginal;

                _gravityBending *= _lfOriginal / _ssfOriginal;

                _gravitySurface *= _lfOriginal / _ssfOriginal;

                _wireBending *= _wsOriginal / _ssfOriginal;
            }
            else if (cLoadCase.WindRuleToApply == LoadCase.WIND_RULE_TO_APPLY.Rule_250C) // wind rules should use 2012 factor for now.
            {
                double _2012WindFactor = 0.75;
                double _2012ConditionGrade = 1.0;
                if (cLoadCase.ConstructionGrade == LoadCase.CONSRUCTION_GRADE.GradeC)
                    _2012ConditionGrade = 0.87;

                _windBending *= _2012ConditionGrade / _2012WindFactor;

                _gravityBending *= 1 / _2012WindFactor;

                _gravitySurface *= 1 / _2012WindFactor;

                _wireBending *= 1 / _2012WindFactor;
            }

            // Stress left for wind after everything else, never below 0. Wind stress is taken as
            // proportional to pressure: 8000 psi allowable less 2050 of other stress leaves 5950,
            // and 2000 psi of wind stress at 9 psf scales to 9 × 5950/2000 ≈ 26.8 psf. Zero wind
            // stress makes the ratio infinite or NaN, which the checks after the restore catch.
            double _balancingStress = Math.Max(0, _allowableStress - _gravityBending - _wireBending - _gravitySurface);
            double _balancingPressure = _windPressure * (_balancingStress / _windBending); //dp over dm

            // Inverts pressure = DfPress × speed², the same relation ConvertMPHtoPSF uses.
            maxWindSpeedMPH = Math.Sqrt(Math.Abs(_balancingPressure) / GlobalOverrides.DfPress);
            // appliedMoment reports the sweep's worst moment, not anything computed in this
            // method.
            appliedMoment = cMomentApplied;

            #region Reset Load Cases to 100%
            cLoadCase.PoleStrengthFactor = _ssfOriginal;

            cLoadCase.VerticalLoadFactor = _lfOriginal;

            cLoadCase.WireUnguyedTangentLoadFactor = _wfOriginal;
            cLoadCase.WireGuyedAngleOrJunctionTensionLF = _wgOriginal;
            cLoadCase.WireGuyedDeadendLoadFactor = _wdOriginal;

            cLoadCase.PoleWindLoadFactor = _pfOriginal;

            cLoadCase.cWindAngleDegrees = _windAngleDegsOriginal;
            #endregion


            if (double.IsNaN(maxWindSpeedMPH))
                return;
            if (double.IsInfinity(maxWindSpeedMPH))
                return;
            maxWindPressurePSF = ConvertMPHtoPSF(maxWindSpeedMPH);
            maxWindPressurePSI = ConvertPSFtoPSI(maxWindPressurePSF);
        }


        #region RULE 250C METRICS
        /// <summary>
        /// Same balancing calculation as CalculateMaxWind, but with the load case's current factors
        /// and wind angle left as they are and no rescaling afterwards. NaN or infinite results
        /// return 0, which also makes the derived pressure properties 0.
        /// </summary>
        public double PoleRule250C_MaxWindSpeedMPH
        {
            get
            {
                if (cPole == null || cLoadCase == null)
                    return 0;
                double _mo = GetAppliedModulusOfRuptureAtHeight(0);

                #region Setup Load Cases to 100%
                double _ssf = cLoadCase.PoleStrengthFactor;
                #endregion


                double _linemanAllowance = GetLinemanAllowance();

                double _cffDist = 0;

                //Set Up results..
                double _allowableStress = cPole.AllowableBendingStressAtGroundlinePsi(_mo, _ssf, _linemanAllowance);

                //set up wind pressures
                double _windPressure = cLoadCase.WindPressurePSF;

                //Get Area of base
                double _radius = cPole.RadiusAtGroundlineInInches;
                double _sectionModulus = Math.PI * Math.Pow(_radius, 3) / 4;

                double _gravityBending = 0;
                double _wireBending = 0;
                double _windBending = 0;
                double _gravitySurface = 0;
                foreach (ForceSummary _fs in Forces())
                {
                    double _resolvedForce = ResolveToReportingAngle(_fs.cOffsetBendingLoadComponent);
                    double _axialMoment_InLb = _resolvedForce * GlobalOverrides.InFt / _sectionModulus;

                    _gravityBending += _axialMoment_InLb;

                    double _resolvedWireForce = ResolveToReportingAngle(_fs.cTensionLoadComponent);
                    double _netArmWire = (_fs.cHeightOfActualForceAboveGLinInches - _cffDist) / GlobalOverrides.InFt;
                    double _wireMoment_InLb = _netArmWire * _resolvedWireForce * GlobalOverrides.InFt / _sectionModulus;

                    _wireBending += _wireMoment_InLb;

                    double _resolvedWindForce = ResolveToReportingAngle(_fs.cWindLoadComponent);
                    double _resolvedWindArm = (_fs.cHeightOfActualForceAboveGLinInches - _cffDist) / GlobalOverrides.InFt;
                    double _windMoment_InLb = _resolvedWindArm * _resolvedWindForce * GlobalOverrides.InFt / _sectionModulus;

                    _windBending += _windMoment_InLb;



                    double _gravityVerticalAxialLoad = _fs.cGravityLoadComponent.cForceVertical / (Math.PI * Math.Pow(_radius, 2));
                    _gravitySurface += _gravityVerticalAxialLoad;
                }

                double _balancingStress = Math.Max(0, _allowableStress - _gravityBending - _wireBending - _gravitySurface);
                double _balancingPressure = _windPressure * (_balancingStress / _windBending); //dp over dm

                double _windSpeed = Math.Sqrt(Math.Abs(_balancingPressure) / GlobalOverrides.DfPress);

                if (double.IsNaN(_windSpeed))
                    return 0;
                if (double.IsInfinity(_windSpeed))
                    return 0;
                return _windSpeed;
            }
        }

        /// <summary>
        /// Speed squared times DfPress; ConvertPSFtoPSI then divides by 144 square inches per
        /// square foot.
        /// </summary>
        double ConvertMPHtoPSF(double mph)
        {
            return Math.Pow(mph, 2) * GlobalOverrides.DfPress;
        }
        double ConvertPSFtoPSI(double psf)
        {
            return psf / 144;
        }
        public double PoleRule250C_MaxWindPressurePSF
        {
            get
            {
                return ConvertMPHtoPSF(PoleRule250C_MaxWindSpeedMPH);
            }
        }
        public double PoleRule250C_MaxWindPressurePSI
        {
            get
            {
                return ConvertPSFtoPSI(PoleRule250C_MaxWindPressurePSF);
            }
        }
        #endregion

        /// <summary>
        /// Each overload rebuilds the component at factor 1 and projects it onto the load case's
        /// wind angle, so parts pointing against the wind come back negative; without a load case
        /// the plain magnitude is returned.
        /// </summary>
        internal double ResolveToReportingAngle(BendingComponent bendingComponent)
        {
            if (cLoadCase == null)
            {
                return bendingComponent.BendingMagnitude;
            }
            else
            {
                BendingComponent _bend = new BendingComponent();
                _bend.SetBending(bendingComponent.BendingAngle, bendingComponent.BendingMagnitude, 1);
                _bend.SetBendingLoadVerticalTorsion(bendingComponent.GetBendingLoadVerticalTorsion(), 1);

                return _bend.RelativeMagnitude(cLoadCase.GetWindAngleRadians());
            }
        }

        internal double ResolveToReportingAngle(LoadComponent loadComponent)
        {
            if (cLoadCase == null)
            {
                return loadComponent.ForceHorizontalMagnitude;
            }
            else
            {
                LoadComponent _force = new LoadComponent();
                // SetHorizontalForce rounds the magnitude to 5 decimals before the projection.
                _force.SetHorizontalForce(loadComponent.ForceHorizontalAngle, loadComponent.ForceHorizontalMagnitude, 1);
                _force.SetForceVertical(loadComponent.cForceVertical, 1);
                return _force.RelativeMagnitude(cLoadCase.GetWindAngleRadians());
            }
        }

        internal double ResolveToReportingAngle(ForceSummary forceSummary)
        {
            if (cLoadCase == null)
            {
                return forceSummary.ForceHorizontalMagnitude;
            }
            else
            {
                LoadComponent _force = new LoadComponent();
                _force.SetHorizontalForce(forceSummary.ForceHorizontalAngle, forceSummary.ForceHorizontalMagnitude, 1);
                _force.SetForceVertical(forceSummary.ForceVertical, 1);
                return _force.RelativeMagnitude(cLoadCase.GetWindAngleRadians());
            }
        }
    }
}
