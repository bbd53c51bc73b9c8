using System;
using System.Drawing;

namespace DrataTix
{
    /// <summary>
    /// A point in image pixels, double precision, carrying whether it was picked on its target
    /// (ACTUAL, fitted by the solver) or estimated.
    /// </summary>
    public class FPOINT
    {
        public double X;
        public double Y;
        public CorvusImageControl.CalibrationPoint.ActualOrEstimated AorE = eAorE.AorEauto;

        public FPOINT(double pX, double pY)
        {
            X = pX;
            Y = pY;
        }
        public FPOINT(PointF pPoint) : this(pPoint.X, pPoint.Y)
        {
        }
        public FPOINT Copy()
        {
            FPOINT retPoint = new FPOINT(X, Y);
            retPoint.AorE = AorE;
            return retPoint;
        }
    }

    /// <summary>
    /// The solver fits only points picked on their target.
    /// </summary>
    public static class eAorE
    {
        public const CorvusImageControl.CalibrationPoint.ActualOrEstimated AorEauto = CorvusImageControl.CalibrationPoint.ActualOrEstimated.ACTUAL;
    }

    public class SMGeoFunctions
    {
        public double PtPtDist(FPOINT p1, FPOINT p2)
        {
            return Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
        }
    }
}
