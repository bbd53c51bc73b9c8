/*
 * Groups guys whose lead angles lie close together and checks whether the group can carry a
 * bending moment. A guy joins when it is within 5 degrees of any current member, and the group
 * direction is the circular mean of the lead angles. The overload test splits the moment evenly
 * over the guys and compares each share with a capacity worked out from the guy's type, height,
 * lead and allowed tension.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OCalcLE_Engine
{
    public class GuyGroup
    {
        public double AngleDegrees;
        public List<Guy> Guys = new List<Guy>();

        /// <summary>
        /// Compares against every member rather than the mean, so a chain such as 0, 4 and 8
        /// degrees can end up in one group; an empty group accepts no guy.
        /// </summary>
        public bool BelongsInGroup(Guy pGuy)
        {
            foreach (Guy lGuy in Guys)
            {
                double lDiffDegrees = Guy.AngleDiff(pGuy.LeadAngleDegrees, lGuy.LeadAngleDegrees);
                // Test if guy is less than 5 degres apart
                if (lDiffDegrees <= 5.0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Averages as unit vectors so 350 and 10 degrees give 0 rather than 180. An empty
        /// group divides by zero and gives NaN.
        /// </summary>
        public double MeanAngleDegrees()
        {
            double sum_sin = 0;
            double sum_cos = 0;
            int lCount = 0;

            foreach (Guy lGuy in Guys)
            {
                double angle_r = lGuy.LeadAngleDegrees * Math.PI / 180;
                sum_cos += Math.Cos(angle_r);
                sum_sin += Math.Sin(angle_r);
                lCount++;
            }
            // The result lies between −180 and 180, so the mean of 350 and 340 reads as −15.
            return (Math.Atan2(sum_sin / lCount, sum_cos / lCount)) * 180 / Math.PI;
        }

        public bool TestGuysOverloaded(double pBendingMomentTotal)
        {
            // Each guy takes an even share; with no guys the loop never runs and the method
            // returns false.
            double lBendingMomentPerGuy = pBendingMomentTotal / Guys.Count();

            foreach (Guy lGuy in Guys)
            {
                switch (lGuy.Type)
                {
                    default:
                        {
                            // Example: a height and lead of 360 inches each give 45 degrees, so an
                            // allowed tension of 10000 lb yields 10000 × 30 × 0.707, about 212132
                            // ft-lb.
                            double lAngle = Math.Atan2(lGuy.HeightIn, lGuy.LeadLengthIn);
                            double lBendingMomentCapacity = lGuy.AllowedTension * (lGuy.HeightIn / 12D);
                            lBendingMomentCapacity = lBendingMomentCapacity * Math.Abs(Math.Cos(lAngle));

                            if (lBendingMomentPerGuy > lBendingMomentCapacity)
                            {
                                return true;
                            }
                            break;
                        }
                    case Guy.GuyType.SIDEWALK:
                        {
                            // The angle uses the height above the strut, while the lever arm still
                            // uses the full height.
                            double lAngle = Math.Atan2(lGuy.HeightIn - lGuy.StrutHeightIn, lGuy.LeadLengthIn);
                            double lBendingMomentCapacity = lGuy.AllowedTension * (lGuy.HeightIn / 12D);
                            lBendingMomentCapacity = lBendingMomentCapacity * Math.Abs(Math.Cos(lAngle));

                            if (lBendingMomentPerGuy > lBendingMomentCapacity)
                            {
                                return true;
                            }

                            break;
                        }
                    case Guy.GuyType.SPAN_OR_HEAD:
                        {
                            // This type has no angle reduction, so the full allowed tension acts
                            // at the guy height.
                            double lBendingMomentCapacity = lGuy.AllowedTension * ((lGuy.HeightIn) / 12D);

                            if (lBendingMomentPerGuy > lBendingMomentCapacity)
                            {
                                return true;
                            }
                            break;
                        }
                    // A push brace never reports overload.
                    case Guy.GuyType.PUSHBRACE:
                        {
                            break;
                        }
                }
            }
            return false;
        }

        public class Guy
        {
            public GuyType Type;
            public double HeightIn;
            public double StrutHeightIn;
            public double LeadLengthIn;
            public double LeadAngleDegrees;
            public double AllowedTension;
            public string Key = String.Empty;

            public static double AngleDiff(double pAngleOneDegrees, double pAngleTwoDegrees)
            {
                // Returns the smaller separation of two angles, from 0 to 180: 350 and 10 differ
                // by 340, which folds to 20.
                double lDiffAngle = Math.Abs(pAngleOneDegrees - pAngleTwoDegrees) % 360.0;
                if (lDiffAngle > 180)
                {
                    lDiffAngle = 360 - lDiffAngle;
                }
                return Math.Abs(lDiffAngle);
            }

            public enum GuyType
            {
                DOWN,
                SIDEWALK,
                SPAN_OR_HEAD,
                PUSHBRACE
            }
        }
    }
}
