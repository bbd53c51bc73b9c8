/*
 * Collects the forces one element puts on a pole for one load case, split into wind, tension and
 * gravity force components and an offset bending component. Load sources fill it in, and Combine
 * adds another summary's parts into this one. The getters total the force components per axis and
 * turn them into bending moments at a given height above ground. Some variants leave out tension
 * or use each component's raw, unfactored values.
 */
using System;

namespace OCalcLE_Engine
{
    public class ForceSummary
    {
        /// <summary>
        /// Both heights stay NaN until a load source sets them; the load sources here set both to
        /// the attachment height.
        /// </summary>
        public double cHeightOfForceApplicationAboveGLinInches = double.NaN;
        public double cHeightOfActualForceAboveGLinInches = double.NaN;

        /// <summary>
        /// The element that produced this summary, such as a span or an equipment load source.
        /// </summary>
        public object cElement;

        public LoadComponent cWindLoadComponent = new LoadComponent();
        public LoadComponent cTensionLoadComponent = new LoadComponent();
        public LoadComponent cGravityLoadComponent = new LoadComponent();
        public BendingComponent cOffsetBendingLoadComponent = new BendingComponent();

        public ForceSummary Clone()
        {
            return new ForceSummary()
            {
                cElement = cElement,
                cHeightOfForceApplicationAboveGLinInches = cHeightOfForceApplicationAboveGLinInches,
                cHeightOfActualForceAboveGLinInches = cHeightOfActualForceAboveGLinInches,
                cWindLoadComponent = cWindLoadComponent,
                cGravityLoadComponent = cGravityLoadComponent.Clone(),
                cOffsetBendingLoadComponent = cOffsetBendingLoadComponent,
                cTensionLoadComponent = cTensionLoadComponent
            };
        }

        /// <summary>
        /// Adds each component of pOther into this summary's own; the heights and cElement stay as
        /// they are in this summary.
        /// </summary>
        public void Combine(ForceSummary pOther)
        {
            cWindLoadComponent.Plus(pOther.cWindLoadComponent);
            cGravityLoadComponent.Plus(pOther.cGravityLoadComponent);
            cOffsetBendingLoadComponent.Plus(pOther.cOffsetBendingLoadComponent);
            cTensionLoadComponent.Plus(pOther.cTensionLoadComponent);
        }

        public double ForceAxisA
        {
            get
            {
                // ForceAxisA and ForceAxisB are factored totals; the Raw properties below call
                // each component's raw value instead.
                return cWindLoadComponent.cForceAxisA + cTensionLoadComponent.cForceAxisA + cGravityLoadComponent.cForceAxisA;
            }
        }
        public double ForceAxisANoTension
        {
            get
            {
                return cWindLoadComponent.cForceAxisA + cGravityLoadComponent.cForceAxisA;
            }
        }

        public double RawForceAxisB
        {
            get
            {
                return cWindLoadComponent.RawForceAxisB + cTensionLoadComponent.RawForceAxisB + cGravityLoadComponent.RawForceAxisB;
            }
        }

        public double RawForceAxisA
        {
            get
            {
                return cWindLoadComponent.RawForceAxisA + cTensionLoadComponent.RawForceAxisA + cGravityLoadComponent.RawForceAxisA;
            }
        }

        public double ForceAxisB
        {
            get
            {
                return cWindLoadComponent.cForceAxisB + cTensionLoadComponent.cForceAxisB + cGravityLoadComponent.cForceAxisB;
            }
        }

        public double ForceAxisBNoTension
        {
            get
            {
                return cWindLoadComponent.cForceAxisB + cGravityLoadComponent.cForceAxisB;
            }
        }

        public double ForceVertical
        {
            get
            {
                return cWindLoadComponent.cForceVertical + cTensionLoadComponent.cForceVertical + cGravityLoadComponent.cForceVertical;
            }
        }

        /// <summary>
        /// Resultant of the two factored axis totals, so 30 and 40 give 50.
        /// </summary>
        public double ForceHorizontalMagnitude
        {
            get
            {
                return Math.Sqrt(Math.Pow(ForceAxisA, 2) + Math.Pow(ForceAxisB, 2));
            }
        }

        public double RawForceHorizontalMagnitude
        {
            get
            {
                return Math.Sqrt(Math.Pow(RawForceAxisA, 2) + Math.Pow(RawForceAxisB, 2));
            }
        }

        public double ForceHorizontalAngle
        {
            get
            {
                return LoadComponent.GetVectorAngle(ForceAxisA, ForceAxisB, 0, 0);
            }
        }

        public double BendingAxisA
        {
            get
            {
                return cOffsetBendingLoadComponent.cBendingLoadAxisA;
            }
        }

        public double BendingAxisB
        {
            get
            {
                return cOffsetBendingLoadComponent.cBendingLoadAxisB;
            }
        }

        /// <summary>
        /// Converts height in inches to feet, then adds force × lever arm to the offset moment: 100
        /// lb at 360 inches with an offset of 50 gives 3050.
        /// </summary>
        public double BendingLoadAxisA(double pHeightInInches)
        {
            double lHeight = pHeightInInches / 12D;
            return ForceAxisA * lHeight + cOffsetBendingLoadComponent.cBendingLoadAxisA;
        }

        public double BendingLoadAxisB(double pHeightInInches)
        {
            double lHeight = pHeightInInches / 12D;
            return ForceAxisB * lHeight + cOffsetBendingLoadComponent.cBendingLoadAxisB;
        }

        /// <summary>
        /// Same as BendingLoadAxisA, but the tension component is left out of the force.
        /// </summary>
        public double BendingLoadAxisANoTension(double pHeightInInches)
        {
            double lHeight = pHeightInInches / 12D;
            return ForceAxisANoTension * lHeight + cOffsetBendingLoadComponent.cBendingLoadAxisA;
        }

        public double BendingLoadAxisBNoTension(double pHeightInInches)
        {
            double lHeight = pHeightInInches / 12D;
            return ForceAxisBNoTension * lHeight + cOffsetBendingLoadComponent.cBendingLoadAxisB;
        }

        /// <summary>
        /// The height is not used; torsion comes only from the offset bending component.
        /// </summary>
        public double BendingLoadVerticalTorsion(double pHeight)
        {
            return cOffsetBendingLoadComponent.GetBendingLoadVerticalTorsion();
        }

        /// <summary>
        /// Both axis moments are evaluated at pHeight in inches before they are combined, so 3000
        /// and 4000 give 5000.
        /// </summary>
        public double BendingMagnitude(double pHeight)
        {
            return Math.Sqrt((Math.Pow(BendingLoadAxisA(pHeight), 2) + Math.Pow(BendingLoadAxisB(pHeight), 2)));
        }

        /// <summary>
        /// Direction of the bending at that height, as LoadComponent.GetVectorAngle reports it for
        /// the two axis moments.
        /// </summary>
        public double BendingAngle(double pHeight)
        {
            return LoadComponent.GetVectorAngle(BendingLoadAxisA(pHeight), BendingLoadAxisB(pHeight), 0, 0);
        }

        public double BendingMagnitudeNoTension(double pHeight)
        {
            return Math.Sqrt((Math.Pow(BendingLoadAxisANoTension(pHeight), 2) + Math.Pow(BendingLoadAxisBNoTension(pHeight), 2)));
        }

        public double BendingAngleNoTension(double pHeight)
        {
            return LoadComponent.GetVectorAngle(BendingLoadAxisANoTension(pHeight), BendingLoadAxisBNoTension(pHeight), 0, 0);
        }

        /// <summary>
        /// The same torsion as BendingLoadVerticalTorsion, without a height argument.
        /// </summary>
        public double Torque
        {
            get
            {
                return cOffsetBendingLoadComponent.GetBendingLoadVerticalTorsion();
            }
        }
    }
}
