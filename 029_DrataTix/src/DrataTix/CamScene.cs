/*
 * Turns pixel positions on a photo into real-world heights and distances by comparing them with
 * calibration points whose real heights are known. SolveScene must be called first: it sets the
 * padded image rectangle (sourceRect) and searches for the perspective factor (cPerspective) that
 * best keeps the spacing ratios of the auto-marked calibration points. PerspectiveWarp or
 * FlattenedWarp reshape that rectangle into a trapezoid set by cPerspective and pass points
 * through PerspectiveMap. GetHeight and GetDistanceStandardCamera scale warped pixel distances by
 * the known target span, while GetHeightByRule uses raw Y differences alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.Win32;

namespace DrataTix
{
    public class CamScene
    {
        /// <summary>
        /// Supplies a pole length; the base version returns a fixed 420, and a subclass can
        /// override PoleLengthAGL and be stored in gPoleInfoProvider to supply another.
        /// </summary>
        public class PoleInfoProvider
        {
            public virtual Double PoleLengthAGL()
            {
                return 420;
            }
        }
        /// <summary>
        /// Static, so one provider is shared by every CamScene; replacing it changes the value seen
        /// by anything that reads it.
        /// </summary>
        public static PoleInfoProvider gPoleInfoProvider = new PoleInfoProvider();

        /// <summary>
        /// Target geometry in real-world units: cTargetHeight is the height of the lower point, and
        /// the two distances stack the middle and upper points above it (see TargetLower,
        /// TargetMiddle, TargetUpper).
        /// </summary>
        public double cTargetDistMiddleToUpper;
        public double cTargetDistMiddleToLower;
        public double cTargetHeight;
        /// <summary>
        /// -1 marks an auxiliary distance as unset; SolveScene only uses an auxiliary point when
        /// its distance is above zero.
        /// </summary>
        public double cTargetDistAuxToUpper = -1;
        public double cTargetDistAux2ToUpper = -1;

        /// <summary>
        /// Calibration points in image coordinates, where a larger Y lies lower on the picture, as
        /// GetHeight assumes; each point's AorE mark decides whether SolveScene uses it.
        /// </summary>
        public FPOINT cCalibrationUpperBC;
        public FPOINT cCalibrationAuxBC;
        public FPOINT cCalibrationAux2BC;
        public FPOINT cCalibrationMiddleBC;
        public FPOINT cCalibrationLowerBC;

        /// <summary>
        /// Top-left and bottom-right corners of the image area; SolveScene turns them into
        /// sourceRect.
        /// </summary>
        public FPOINT cImageOriginBC;
        public FPOINT cImageExtentsBC;

        public double cImage_Width;
        public double cImage_Height;
        /// <summary>
        /// Sensor size in millimetres; SetCCDorientation may swap the two values so they match the
        /// image's orientation.
        /// </summary>
        public double cCCDwidthMM;
        public double cCCDheightMM;
        public double cFocalLengthMM;

        /// <summary>
        /// Padded image rectangle that both warps map from; it stays empty until SolveScene runs,
        /// so SolveScene must come before any warp or measurement.
        /// </summary>
        private RectangleF sourceRect;
        /// <summary>
        /// Vertical pull of the warp as a fraction of sourceRect's height; its sign picks which
        /// edge of the trapezoid narrows, and zero leaves every point where it was.
        /// </summary>
        private double cPerspective;
        private SMGeoFunctions cGeoFunctions = new SMGeoFunctions();
        /// <summary>
        /// When true, PerspectiveWarp hands off to FlattenedWarp, which also spreads the opposite
        /// edge outward.
        /// </summary>
        public Boolean cUseFlattening = true;

        /// <summary>
        /// Puts the longer sensor side on the longer image side. Example: a 15.6 x 23.6 mm sensor
        /// with a 4000 x 3000 image gives width 23.6 and height 15.6; a 3000 x 4000 image gives
        /// 15.6 and 23.6. A square image takes the else branch and gets the shorter side as width.
        /// </summary>
        public void SetCCDorientation()
        {
            double width = Math.Max(cCCDwidthMM, cCCDheightMM);
            double height = Math.Min(cCCDwidthMM, cCCDheightMM);

            if (cImage_Width > cImage_Height)
            {
                cCCDwidthMM = width;
                cCCDheightMM = height;
            }
            else
            {
                cCCDwidthMM = height;
                cCCDheightMM = width;
            }
        }

        /// <summary>
        /// Target points sit on the line X = 0 and differ only in Y. Example: height 100,
        /// middle-to-lower 50 and middle-to-upper 50 give lower 100, middle 150, upper 200.
        /// </summary>
        public FPOINT TargetUpper
        {
            get
            {
                FPOINT retPt = new FPOINT(0, cTargetHeight + cTargetDistMiddleToLower + cTargetDistMiddleToUpper);

                return retPt;
            }
        }
        public FPOINT TargetMiddle
        {
            get
            {
                FPOINT retPt = new FPOINT(0, cTargetHeight + cTargetDistMiddleToLower);

                return retPt;
            }
        }
        public FPOINT TargetLower
        {
            get
            {
                FPOINT retPt = new FPOINT(0, cTargetHeight);

                return retPt;
            }
        }
        public FPOINT TargetAux
        {
            get
            {
                //target Y = CVTheight + target distance from middle to lower + target distance from middle to upper - target distance from AUX to upper)
                FPOINT retPt = new FPOINT(0, cTargetHeight + cTargetDistMiddleToLower + cTargetDistMiddleToUpper - cTargetDistAuxToUpper);

                return retPt;
            }
        }
        public FPOINT TargetAux2
        {
            get
            {
                //target Y = CVTheight + target distance from middle to lower + target distance from middle to upper - target distance from AUX2 to upper)
                FPOINT retPt = new FPOINT(0, cTargetHeight + cTargetDistMiddleToLower + cTargetDistMiddleToUpper - cTargetDistAux2ToUpper);

                return retPt;
            }
        }

        /// <summary>
        /// All three target values equal to 1 mark a scene with no calibration target; SolveScene
        /// then stops after setting sourceRect, and GetDistanceStandardCamera uses the pole length
        /// instead.
        /// </summary>
        public Boolean NoCVT
        {
            get
            {
                return (cTargetHeight == 1 &&
                cTargetDistMiddleToLower == 1 &&
                cTargetDistMiddleToUpper == 1);
            }
        }

        /// <summary>
        /// Pairs one calibration point as seen in the image with the real-world target point it
        /// stands for; the constructor keeps what Copy() returns for each.
        /// </summary>
        public class SolverItem
        {
            public FPOINT cCallibrationPoint;
            public FPOINT cTargetPoint;

            public SolverItem(FPOINT pCallibrationPoint, FPOINT pTargetPoint)
            {
                cCallibrationPoint = pCallibrationPoint.Copy();
                cTargetPoint = pTargetPoint.Copy();
            }
        }

	    //auto adjusting perspective adjustment
        public void SolveScene()
        {
            // Orientation is fixed first, and sourceRect is set before the NoCVT exit because
            // every warp needs it even when no perspective is solved.
            SetCCDorientation();
            PointF myOrigin = new PointF((float)cImageOriginBC.X, (float)cImageOriginBC.Y);
            PointF myExtens = new PointF((float)cImageExtentsBC.X, (float)cImageExtentsBC.Y);
            sourceRect = new RectangleF(myOrigin, new SizeF(myExtens.X - myOrigin.X, myExtens.Y - myOrigin.Y));
            // Pads the rectangle by 10 on each side. Example: origin (0,0) and extents (4000,3000)
            // give X -10, Y -10, width 4020, height 3020.
            sourceRect.X -= 10;
            sourceRect.Y -= 10;
            sourceRect.Width += 20;
            sourceRect.Height += 20;

            if (NoCVT)
            {
                return;
            }
            // BestValue starts far above any usual sum, so the first step's sum replaces it.
            double BestValue = 999999;
            double BestPerspective = 0;
            List<SolverItem> solverList = new List<SolverItem>();

            // Only points marked AorEauto take part; the order of this list is what ties each
            // solver item to its warped point by index further down.
            if (cCalibrationUpperBC.AorE == eAorE.AorEauto)
            {
                solverList.Add(new SolverItem(cCalibrationUpperBC, TargetUpper));
            }
            if (cCalibrationMiddleBC.AorE == eAorE.AorEauto)
            {
                solverList.Add(new SolverItem(cCalibrationMiddleBC, TargetMiddle));
            }
            if (cCalibrationLowerBC.AorE == eAorE.AorEauto)
            {
                solverList.Add(new SolverItem(cCalibrationLowerBC, TargetLower));
            }
            if (cCalibrationAuxBC.AorE == eAorE.AorEauto && cTargetDistAuxToUpper > 0)
            {
                solverList.Add(new SolverItem(cCalibrationAuxBC, TargetAux));
            }
            if (cCalibrationAux2BC.AorE == eAorE.AorEauto && cTargetDistAux2ToUpper > 0)
            {
                solverList.Add(new SolverItem(cCalibrationAux2BC, TargetAux2));
            }
            // Tries about 300 perspective factors 0.005 apart from -0.75 to 0.75 and keeps the one
            // with the smallest sum; the strict less-than keeps the earliest on ties. With fewer
            // than three points no triple exists, every sum is 0, and -0.75 is kept.
            for (double adj = -0.75; adj <= 0.75; adj += 0.005)
            {
                GraphicsPath myTestPathBC = new GraphicsPath();
                List<PointF> currentSetOfPoints = new List<PointF>();
                List<PointF> pointList;
                double TotalSlopeDifference = 0;

                                foreach (SolverItem item in solverList)
                {
                    currentSetOfPoints.Add(new PointF((float)item.cCallibrationPoint.X, (float)item.cCallibrationPoint.Y));
                }

                // cPerspective is overwritten on each step because the warp reads it; the line
                // after the loop puts the best value back.
                cPerspective = adj;
                // The warp has to return one point per input in the same order, or pointList[i]
                // would not belong to solverList[i]; the Count check avoids building a path from
                // no points.
                pointList = currentSetOfPoints.Count > 0 ? PerspectiveWarp(currentSetOfPoints.ToArray()) : new List<PointF>();

                for (int i = 0; i < solverList.Count; i++)
                {
                    for (int j = 0; j < solverList.Count; j++)
                    {
                        for (int k = 0; k < solverList.Count; k++)
                        {
                            // Each unordered triple is counted once: the Y test below only passes
                            // when i is the highest target, j the middle one and k the lowest.
                            if ((i != j) && (i != k) && (j != k))
                            {
                                if ((solverList[i].cTargetPoint.Y > solverList[j].cTargetPoint.Y) &&
                                    (solverList[j].cTargetPoint.Y > solverList[k].cTargetPoint.Y) &&
                                    (solverList[i].cTargetPoint.Y > solverList[k].cTargetPoint.Y))
                                {
                                    // Compares, for the real targets and for the warped image, how
                                    // many times each part span fits into the whole span. Example:
                                    // targets at 200, 150 and 100 give 100/50 = 2 for both parts;
                                    // warped distances 90, 110 and 200 give 2.222 and 1.818,
                                    // adding 0.222 + 0.182 = 0.404.
                                    Double VerticalSlope = Distance(solverList[i].cTargetPoint, solverList[j].cTargetPoint);
                                    Double VerticalSlope2 = Distance(solverList[j].cTargetPoint, solverList[k].cTargetPoint);
                                    Double IdealSlope = Distance(solverList[i].cTargetPoint, solverList[k].cTargetPoint);

                                    Double CalculatedSlope = Distance(pointList[i], pointList[j]);
                                    Double CalculatedSlope2 = Distance(pointList[j], pointList[k]);
                                    Double CalculatedIdealSlope = Distance(pointList[i], pointList[k]);

                                    TotalSlopeDifference += Math.Abs(IdealSlope / VerticalSlope - CalculatedIdealSlope / CalculatedSlope);
                                    TotalSlopeDifference += Math.Abs(IdealSlope / VerticalSlope2 - CalculatedIdealSlope / CalculatedSlope2);
                                }
                            }
                        }
                    }
                }
                if (TotalSlopeDifference < BestValue)
                {
                    BestValue = TotalSlopeDifference;
                    BestPerspective = adj; //also set the perspective
                }
            }
            cPerspective = BestPerspective;
       }
        /// <summary>
        /// Straight-line (Euclidean) distance; the FPOINT overload below does the same for target
        /// points.
        /// </summary>
        double Distance(PointF p1, PointF p2)
        {
            return Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
        }

        double Distance(FPOINT p1, FPOINT p2)
        {
            return Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
        }

        /// <summary>
        /// Returns the points moved by the trapezoid warp that cPerspective sets inside sourceRect.
        /// The input must hold at least one point, since its first entry is marked as the path
        /// start.
        /// </summary>
        public List<PointF> PerspectiveWarp(PointF[] pPointsToWarp)
        {
            if (cUseFlattening)
            {
                return FlattenedWarp(pPointsToWarp);
            }

            List<PointF> retList = new List<PointF>();

            byte[] myTypes = new byte[pPointsToWarp.Length];
            GraphicsPath myTestPath;
            PointF[] destPts;

            myTypes[0] = (byte)PathPointType.Start; // Move to this point
            for (int i = 1; i < pPointsToWarp.Length; i++)
            {
                myTypes[i] = (byte)PathPointType.Line; //lines
            }

            myTestPath = new GraphicsPath(pPointsToWarp, myTypes);

            // Destinations start at sourceRect's own corners, which would map every point onto
            // itself; the branches below pull one edge inward.
            destPts = new PointF[] { 
				new PointF(sourceRect.X, sourceRect.Y),// destination for upper-left point of original
            new PointF(sourceRect.X+sourceRect.Width, sourceRect.Y),// destination for upper-right point of original
            new PointF(sourceRect.X, sourceRect.Y+sourceRect.Height), // destination for lower-left point of original
            new PointF(sourceRect.X+sourceRect.Width, sourceRect.Y+sourceRect.Height)  // destination for lower-right point of original
        };

            // Positive values pull the lower corners inward by width times cPerspectiveHorizontal
            // and upward by height times cPerspective. Example: width 4020, height 3020 and
            // cPerspective 0.2 move them about 378 across and 604 up; negative values do the same
            // to the upper corners, moving them down.
            if (cPerspective > 0)
            {
                destPts[2].X += (float)(sourceRect.Width * Math.Abs(cPerspectiveHorizontal));
                destPts[2].Y -= (float)(sourceRect.Height * Math.Abs(cPerspective));

                destPts[3].X -= (float)(sourceRect.Width * Math.Abs(cPerspectiveHorizontal));
                destPts[3].Y -= (float)(sourceRect.Height * Math.Abs(cPerspective));
            }
            else if (cPerspective < 0)
            {
                destPts[0].X += (float)(sourceRect.Width * Math.Abs(cPerspectiveHorizontal));
                destPts[0].Y += (float)(sourceRect.Height * Math.Abs(cPerspective));

                destPts[1].X -= (float)(sourceRect.Width * Math.Abs(cPerspectiveHorizontal));
                destPts[1].Y += (float)(sourceRect.Height * Math.Abs(cPerspective));
            }
            
            foreach (PointF p in PerspectiveMap(myTestPath.PathPoints, destPts, sourceRect))
            {
                retList.Add(p);
            }
            return retList;
        }

		/// <summary>
		/// Horizontal pull is the vertical pull divided by 2.125, so the sides move in less than
		/// the edge moves vertically.
		/// </summary>
		private Double cPerspectiveHorizontal
		{
			get
			{
				return cPerspective/2.125;
			}
		}
		
        /// <summary>
        /// Same warp as PerspectiveWarp, but the path is flattened first and, besides pulling one
        /// edge inward, the opposite edge is widened by the same horizontal amount, so the sloping
        /// sides tilt twice as far.
        /// </summary>
        public List<PointF> FlattenedWarp(PointF[] pPointsToWarp)
        {
            float flatness = .25f;
            Matrix m = new Matrix();
            List<PointF> retList = new List<PointF>();

            byte[] myTypes = new byte[pPointsToWarp.Length];
            GraphicsPath myTestPath;
            PointF[] destPts;

            myTypes[0] = (byte)PathPointType.Start; // Move to this point
            for (int i = 1; i < pPointsToWarp.Length; i++)
            {
                myTypes[i] = (byte)PathPointType.Line; //lines
            }

            myTestPath = new GraphicsPath(pPointsToWarp, myTypes);
            // Flattens with an identity matrix and a flatness of 0.25; SolveScene's index matching
            // needs the point count and order to come through this step unchanged.
            myTestPath.Flatten(m, flatness);

            destPts = new PointF[] { 
				new PointF(sourceRect.X, sourceRect.Y),// destination for upper-left point of original
            new PointF(sourceRect.X+sourceRect.Width, sourceRect.Y),// destination for upper-right point of original
            new PointF(sourceRect.X, sourceRect.Y+sourceRect.Height), // destination for lower-left point of original
            new PointF(sourceRect.X+sourceRect.Width, sourceRect.Y+sourceRect.Height)  // destination for lower-right point of original
        };

            if (cPerspective > 0)
            {
                destPts[2].X += (float)(sourceRect.Width * Math.Abs(cPerspectiveHorizontal));
                destPts[2].Y -= (float)(sourceRect.Height * Math.Abs(cPerspective));

                destPts[3].X -= (float)(sourceRect.Width * Math.Abs(cPerspectiveHorizontal));
                destPts[3].Y -= (float)(sourceRect.Height * Math.Abs(cPerspective));

                destPts[0].X -= (float)(sourceRect.Width * Math.Abs(cPerspectiveHorizontal));
                destPts[1].X += (float)(sourceRect.Width * Math.Abs(cPerspectiveHorizontal));
            }
            else if (cPerspective < 0)
            {
                destPts[0].X += (float)(sourceRect.Width * Math.Abs(cPerspectiveHorizontal));
                destPts[0].Y += (float)(sourceRect.Height * Math.Abs(cPerspective));

                destPts[1].X -= (float)(sourceRect.Width * Math.Abs(cPerspectiveHorizontal));
                destPts[1].Y += (float)(sourceRect.Height * Math.Abs(cPerspective));

                destPts[2].X -= (float)(sourceRect.Width * Math.Abs(cPerspectiveHorizontal));
                destPts[3].X += (float)(sourceRect.Width * Math.Abs(cPerspectiveHorizontal));
            }

            foreach (PointF p in PerspectiveMap(myTestPath.PathPoints, destPts, sourceRect))
            {
                retList.Add(p);
            }
            return retList;
        }

        /// <summary>
        /// The perspective warp of GraphicsPath.Warp (which libgdiplus leaves undone under Mono):
        /// the projective map taking pSource's corners to pDest (upper-left, upper-right,
        /// lower-left, lower-right), applied to each point.
        /// </summary>
        private static PointF[] PerspectiveMap(PointF[] pPoints, PointF[] pDest, RectangleF pSource)
        {
            // Names the quad corners in the order the square-to-quad formulas use: 0 upper-left, 1
            // upper-right, 2 lower-right, 3 lower-left, so pDest[2] and pDest[3] trade places
            // here.
            double x0 = pDest[0].X, y0 = pDest[0].Y, x1 = pDest[1].X, y1 = pDest[1].Y;
            double x2 = pDest[3].X, y2 = pDest[3].Y, x3 = pDest[2].X, y3 = pDest[2].Y;
            // sx and sy are zero when the quad is a parallelogram; g and h then stay 0 and the map
            // is affine, with w = 1 for every point.
            double sx = x0 - x1 + x2 - x3, sy = y0 - y1 + y2 - y3, g = 0, h = 0;
            if (sx != 0 || sy != 0)
            {
                double den = (x1 - x2) * (y3 - y2) - (x3 - x2) * (y1 - y2);
                g = (sx * (y3 - y2) - (x3 - x2) * sy) / den;
                h = ((x1 - x2) * sy - sx * (y1 - y2)) / den;
            }
            // These coefficients send unit-square corner (1,0) to (x1,y1) and (0,1) to (x3,y3).
            // Example: with pDest equal to pSource's corners, g = h = 0, a = width, e = height and
            // b = d = 0, so each point maps to itself.
            double a = x1 - x0 + g * x1, b = x3 - x0 + h * x3, d = y1 - y0 + g * y1, e = y3 - y0 + h * y3;
            PointF[] ret = new PointF[pPoints.Length];
            for (int i = 0; i < pPoints.Length; i++)
            {
                // u and v place the point inside pSource on a 0 to 1 scale; pSource needs non-zero
                // width and height, and points outside it extrapolate.
                double u = (pPoints[i].X - pSource.X) / pSource.Width, v = (pPoints[i].Y - pSource.Y) / pSource.Height;
                // w is the projective divisor; it differs from 1 only when the quad is not a
                // parallelogram.
                double w = g * u + h * v + 1;
                ret[i] = new PointF((float)((a * u + b * v + x0) / w), (float)((d * u + e * v + y0) / w));
            }
            return ret;
        }

        /// <summary>
        /// Height of a point, found as the lower calibration point's known height plus or minus a
        /// scaled distance; SolveScene must run first.
        /// </summary>
        public Double GetHeight(FPOINT pPointToMeasureBC)
        {

            PointF[] pointList = new PointF[4];
            pointList[0] = new PointF((float)cCalibrationUpperBC.X, (float)cCalibrationUpperBC.Y);
            pointList[1] = new PointF((float)cCalibrationMiddleBC.X, (float)cCalibrationMiddleBC.Y);
            pointList[2] = new PointF((float)cCalibrationLowerBC.X, (float)cCalibrationLowerBC.Y);

            pointList[3] = new PointF((float)pPointToMeasureBC.X, (float)pPointToMeasureBC.Y);

            // All four points go through one warp so they share the same perspective.
            List<PointF> camPointsBC = PerspectiveWarp(pointList);

            if (camPointsBC.Count < 4)
            {
                return 0;
            }

            // The warped upper-to-lower distance stands for the known span middle-to-upper plus
            // middle-to-lower. Example: a span of 100 over 400 px and 100 px from the lower point
            // to the test point give 25.
            double CalibratedDistance = DistanceBetweenPoints(camPointsBC[0], camPointsBC[2]);
            double MeasurementDistance = DistanceBetweenPoints(camPointsBC[2], camPointsBC[3]);

            double retDistance = ((cTargetDistMiddleToUpper + cTargetDistMiddleToLower) / CalibratedDistance) * MeasurementDistance;
            // A larger Y lies lower in the image, so a point below the lower calibration point
            // subtracts from cTargetHeight. The distance is straight-line, so a horizontal offset
            // adds to it too.
            if (pPointToMeasureBC.Y > cCalibrationLowerBC.Y)
            {
                return cTargetHeight - retDistance;
            }
            else
            {
                return cTargetHeight + retDistance;
            }
        }

        /// <summary>
        /// Camera tilt in degrees, read from a per-user registry value; a missing key is created
        /// holding 0, and a value that cannot be converted gives 0.
        /// </summary>
        private Double NoCVTinclinationDegrees
        {
            get
            {
                Double retValue = 0;

                String keyName = "Software\\Prometheus\\NoCVT";
                String valueName = "NoCVTinclinationDegrees";

                RegistryKey myRegKey = Registry.CurrentUser.OpenSubKey(keyName);
                if (myRegKey == null)
                {
                    myRegKey = Registry.CurrentUser.CreateSubKey(keyName);
                    myRegKey.SetValue(valueName, 0);
                }
                try
                {
                    retValue = Convert.ToDouble(myRegKey.GetValue(valueName, retValue));
                }
                catch
                {
                    retValue = 0;
                }
                return retValue;
            }
        }

        /// <summary>
        /// Height relative to the lower calibration point, scaled by pole length over the
        /// upper-to-lower pixel rise; only Y is used and nothing is warped, so SolveScene is not
        /// needed. Example: pole 420, rise 600 px and a test point 150 px above lower give 105; 150
        /// px below gives -105. Upper and lower need different Y values.
        /// </summary>
        public Double GetHeightByRule(FPOINT pPointToMeasureBC, Double pPoleLengthInInches)
        {
            FPOINT upPt = cCalibrationUpperBC;
            FPOINT lowPt = cCalibrationLowerBC;
            FPOINT testPt = pPointToMeasureBC;

            Double cAngle = NoCVTinclinationDegrees;
            //Inclination Angle
            Double CosOfCamAngle = Math.Cos((Math.PI * cAngle) / (180));

            Double BaseHeightBC = Math.Abs(upPt.Y - lowPt.Y);

            Double TestHeightBC = Math.Abs(testPt.Y - lowPt.Y);
            TestHeightBC = TestHeightBC * CosOfCamAngle;

            Double retVal = (pPoleLengthInInches * TestHeightBC) / BaseHeightBC;
            retVal = retVal / CosOfCamAngle;


            if (testPt.Y > lowPt.Y)
            {
                return -retVal;
            }
            else
            {
                return retVal;
            }
        }

        /// <summary>
        /// Real distance between two image points: the warped upper-to-lower distance is matched to
        /// the known span, or to the pole length when NoCVT, and that scale is applied to the
        /// warped distance between the two points. Example: a span of 100 over 400 px and 300 px
        /// between the points give 75.
        /// </summary>
        public Double GetDistanceStandardCamera(FPOINT pPoint1BC, FPOINT pPoint2BC, Double pPoleLengthInInches)
        {
            PointF[] pointList = new PointF[4];
            pointList[0] = new PointF((float)cCalibrationUpperBC.X, (float)cCalibrationUpperBC.Y);
            pointList[1] = new PointF((float)pPoint1BC.X, (float)pPoint1BC.Y);
            pointList[2] = new PointF((float)cCalibrationLowerBC.X, (float)cCalibrationLowerBC.Y);
            pointList[3] = new PointF((float)pPoint2BC.X, (float)pPoint2BC.Y);

            List<PointF> camPointsBC = PerspectiveWarp(pointList);

            if (camPointsBC.Count < 4)
            {
                return 0;
            }
            double CalibratedVerticalDistance = DistanceBetweenPoints(camPointsBC[0], camPointsBC[2]);
            double MeasurementDistance = DistanceBetweenPoints(camPointsBC[1], camPointsBC[3]);
            double retDistance;

            double calibratedHeight = cTargetDistMiddleToUpper + cTargetDistMiddleToLower;

            if (this.NoCVT == true)
            {
                calibratedHeight = pPoleLengthInInches;
            }

            retDistance = (calibratedHeight / CalibratedVerticalDistance) * MeasurementDistance;

            return retDistance;
        }
        private Double DistanceBetweenPoints(PointF p1, PointF p2)
        {
            return Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
        }
    }
}
