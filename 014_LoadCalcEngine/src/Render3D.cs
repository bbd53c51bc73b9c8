/*
 * Builds a simple wireframe model of a pole from a load analysis and draws it in perspective
 * through an abstract line callback. The constructor fills a vertex list and an edge list that
 * refers to vertices by index. It adds the pole, an optional compass on the ground plane, then
 * lines for each span, guy and equipment item, all scaled so the pole's height above ground spans
 * 2.25 view units. Render rotates copies of the vertices, projects them to the viewport, sorts the
 * lines far to near and passes each to RenderLine, which a subclass implements to draw.
 */
using System;
using System.Collections.Generic;

namespace LoadCalcEngine
{
	/// <summary>
	/// Subclasses supply only RenderLine. The constructor builds the scene and the public Add
	/// methods can append more. Render leaves the stored vertices unchanged, so it can be called
	/// again and again with different angles.
	/// </summary>
	public abstract class Render3D
	{
        /// <summary>
        /// Source of spans, guys, equipment and pole height; the load case supplies template
        /// colors.
        /// </summary>
        LoadCalc.Analysis cAnalysis;
        LoadCalc.LoadCase cLoadCase; 
        /// <summary>
        /// Fixed palette; Blue and Silver are fallbacks when a span or equipment type has no
        /// template.
        /// </summary>
        Color Color_Blue = new Color(0, 0, 255);
        Color Color_Pink = new Color(250, 200, 200);
        Color Color_Brown = new Color(165, 42, 42);
        Color Color_Silver = new Color(192, 192, 192);
        Color Color_Gray = new Color(128, 128, 128);
        Color Color_DarkGray = new Color(105, 105, 105);
        /// <summary>
        /// BuildScene reads this from inside the constructor, so changing it afterwards does not
        /// add or remove the compass.
        /// </summary>
        public bool cDrawCompass = true;
        /// <summary>
        /// The pole's height above ground in view units; the pole is drawn from -1.125 to +1.125.
        /// </summary>
        const double cPoleViewHeight = 2.25;
        /// <summary>
        /// Replaced by the analysis value at the start of BuildScene, before any scaling happens;
        /// it is the divisor in FeetToView.
        /// </summary>
        double cPoleRealHeighFt = 408;
        /// <summary>
        /// Last crossarm span seen, kept across AddSpanToScene calls so SAME spans can attach to
        /// it.
        /// </summary>
        LoadCalc.CollectedSpan cPreviousArm;

        /// <summary>
        /// Edges hold indices into vertex, so vertices must only be appended, never removed or
        /// reordered.
        /// </summary>
        List<Point3D> vertex;
		List<Edge> edge;
		/// <summary>
		/// The bounding box maps view coordinates to pixels; eyeZ and screenZ set the perspective
		/// in Project2D.
		/// </summary>
		double minX, minY, minZ, maxX, maxY, maxZ, eyeZ, screenZ;

        public Render3D(LoadCalc.Analysis pAnalysis, LoadCalc.LoadCase pLoadCase)
        {
            cAnalysis = pAnalysis;
            cLoadCase = pLoadCase;
            vertex = new List<Point3D>();
            edge = new List<Edge>();
            // Every axis spans -2 to 2, so a region 4 units wide fills the smaller viewport side.
            SetBoundingBox(-2, 2, -2, 2, -2, 2);
            eyeZ = -20;
            screenZ = -10;
            // Must run after the lists and analysis fields are set, since it reads all of them.
            BuildScene();
        }

        private void BuildScene()
        {
            // Set first so every FeetToView call below scales against this pole.
            cPoleRealHeighFt = cAnalysis.GetLengthAboveGroundlineFt();

            // Pole centered on the origin: groundline at -1.125, top at +1.125. AddVertex returns
            // the index of the new point, so the next point is centerPoleId + 1.
            int centerPoleId = AddVertex(0, -1.125, 0);   // VERTEX
            AddVertex(0, 1.125, 0);   // VERTEX
            AddEdge(centerPoleId, centerPoleId + 1, 5, Color_Brown);   // EDGE

            if (cDrawCompass == true)
            {
                AddComapssToScene();
            }

            // Spans are added in the order the analysis yields them, which decides which arm a
            // SAME span attaches to.
            foreach (LoadCalc.CollectedSpan s in cAnalysis.Spans)
            {
                AddSpanToScene(s);
            }

            foreach (LoadCalc.CollectedGuy guy in cAnalysis.Guys)
            {
                AddGuyToScene(guy);
            }

            foreach (LoadCalc.CollectedEquipment e in cAnalysis.Equipment)
            {
                AddEquipmentToScene(e);
            }
        }

        /// <summary>
        /// Draws four flat triangles around the pole: a longer pink one at bearing 0 and silver
        /// ones at 90, 180 and 270. Scale .004 turns the base distance of 100 into 0.4 view units
        /// and the north length of 410 into 1.64.
        /// </summary>
        private void AddComapssToScene()
        {
            double offsetAngle = 0;
            double scale = .004;

            AddCompassPoint(Color_Pink, 0 + offsetAngle, 100 * scale, 410 * scale, 30 * scale);
            // e takes only 90, 180 and 270; bearing 0 is the pink point above.
            for (int e = 90; e < 360; e += 90)
            {
                AddCompassPoint(Color_Silver, e + offsetAngle, 100 * scale, 200 * scale, 20 * scale);
            }
        }

        /// <summary>
        /// Builds a triangle pointing outward along the given bearing, with its base
        /// pDistFromCenter from the pole, and closes it with three edges among three consecutive
        /// vertices.
        /// </summary>
        private void AddCompassPoint(Color pColor, double pAngleInDegrees, double pDistFromCenter, double pLength, double pBaseWidth)
        {
            double fi = pAngleInDegrees * Math.PI / 180.0f;  // // convert Degree value into Radians

            // The quarter turn lines up with RotatePoint so bearing 0 points to +Z and 90 to +X,
            // matching spans and guys, which use sin for X and cos for Z. Example: 0 degrees gives
            // fi = pi/2, sin 1 and cos 0, so the tip (0, -(d+L)) lands at X 0, Z d+L.
            fi += Math.PI / 2.0f;

            // The three vertices must be added back to back so p2, p2 + 1 and p2 + 2 are one base
            // corner, the tip and the other base corner.
            int p2 = AddVertex(RotatePoint(-pBaseWidth, -pDistFromCenter, fi));   // VERTEX
            AddVertex(RotatePoint(0, -(pDistFromCenter + pLength), fi));   // VERTEX
            AddVertex(RotatePoint(pBaseWidth, -pDistFromCenter, fi));   // VERTEX

            AddEdge(p2, p2 + 1, 2, pColor);   // EDGE
            AddEdge(p2 + 1, p2 + 2, 2, pColor);   // EDGE
            AddEdge(p2 + 2, p2, 2, pColor);   // EDGE
        }

        /// <summary>
        /// Rotates a point in the ground plane and places it at Y -1, slightly above the pole's
        /// groundline at -1.125.
        /// </summary>
        private Point3D RotatePoint(double pX, double pY, double pAngle)
        {
            double local_sin = Math.Sin(pAngle);
            double local_cos = Math.Cos(pAngle);

            double newX = local_sin * pX + local_cos * pY;
            double newZ = local_cos * pX - local_sin * pY;
            double newY = -1.0f;

            return new Point3D { X = newX, Z = newZ, Y = newY };
        }

        /// <summary>
        /// Draws each unit as a short, thick vertical bar near the pole, fanned around the
        /// equipment's bearing so several units do not overlap.
        /// </summary>
        public void AddEquipmentToScene(LoadCalc.CollectedEquipment pEquipment)
        {
            double height = HeightToView(pEquipment.HeightSpecification.AbsHeightFeet(cAnalysis));
            int count = pEquipment.Count;
            Color equipColor = Color_Silver;
            LoadCalc.LoadCase.EquipmentTemplateCollection equipTemplates;
            // Unknown type keys keep the silver default.
            if (cLoadCase.AvailableEquipment.TryGet(pEquipment.EquipmentTypeKey, out equipTemplates))
            {
                equipColor = new Color(equipTemplates.Symbol.Color.R, equipTemplates.Symbol.Color.G, equipTemplates.Symbol.Color.B);
            }

            for (int c = 0; c < count; c++)
            {
                double bearingBy = 0;
                // Even counts spread evenly around the bearing in 10-degree steps starting at ±5;
                // two units sit at -5 and +5. Indexes above 5 fall to default and reuse -5.
                if (count % 2 == 0)
                {
                    switch (c)
                    {
                        case 0:
                        default:
                            bearingBy -= 5;
                            break;
                        case 1:
                            bearingBy += 5;
                            break;
                        case 2:
                            bearingBy -= 15;
                            break;
                        case 3:
                            bearingBy += 15;
                            break;
                        case 4:
                            bearingBy -= 25;
                            break;
                        case 5:
                            bearingBy += 25;
                            break;
                    }
                }
                else
                {
                    // Odd counts put the first unit on the bearing and alternate outward by 10
                    // degrees: three units sit at 0, +10 and -10. Indexes above 6 match no case
                    // and stay at 0.
                    switch (c)
                    {
                        case 0:
                            bearingBy += 0;
                            break;
                        case 1:
                            bearingBy += 10;
                            break;
                        case 2:
                            bearingBy -= 10;
                            break;
                        case 3:
                            bearingBy += 20;
                            break;
                        case 4:
                            bearingBy -= 20;
                            break;
                        case 5:
                            bearingBy += 30;
                            break;
                        case 6:
                            bearingBy -= 30;
                            break;
                    }
                }

                // Bearing plus fan offset, in radians; x uses sin and z uses cos, so 0 degrees
                // points to +Z.
                double angle = (pEquipment.BearingDeg + bearingBy) * Math.PI / 180.0f;
                // Bars sit 1.25 ft out, capped at 1 view unit; on a 40 ft pole that is 1.25 / 40 *
                // 2.25 ≈ 0.07.
                double distance = Math.Min(1, FeetToView(1.25));
                bool drawArm = false;
                double halfBoxSize = FeetToView(1.5);
                // Lights are placed 15 ft out (capped at 1.25) with a smaller bar and an arm back
                // to the pole. The match ignores case and accepts the word anywhere in the key.
                if (pEquipment.EquipmentTypeKey.ToUpper().Contains("LIGHT"))
                {
                    distance = Math.Min(1.25, FeetToView(15));
                    halfBoxSize = FeetToView(.25);
                    drawArm = true;
                }

                double x1 = distance * Math.Sin(angle);
                double z1 = distance * Math.Cos(angle);
                // The bar runs from height - halfBoxSize to height + halfBoxSize at width 11.
                int v1 = AddVertex(x1, height - halfBoxSize, z1);   // VERTEX
                AddVertex(x1, height + halfBoxSize, z1);   // VERTEX
                AddEdge(v1, v1 + 1, 11, equipColor);   // EDGE

                if (drawArm == true)
                {
                    v1 = AddVertex(x1, height, z1);   // VERTEX
                    // The arm ends on the pole's axis at the same height.
                    AddVertex(0, height, 0);   // VERTEX
                    AddEdge(v1, v1 + 1, 1, Color_Gray);   // EDGE
                }
            }
        }

        /// <summary>
        /// Each branch starts on the pole axis at the attachment height and reaches out along the
        /// bearing. The reach is capped differently per type so long distances stay inside the
        /// view.
        /// </summary>
        public void AddGuyToScene(LoadCalc.CollectedGuy pGuy)
        {
            switch (pGuy.Type)
            {
                case LoadCalc.CollectedGuy.GuyType.SIDEWALK:
                    double height = HeightToView(pGuy.HeightSpecification.AbsHeightFeet(cAnalysis));
                    LoadCalc.DistanceBearingPair loc = pGuy.DistanceAndBearing;

                    double x = 0;
                    double z = 0;
                    double distToGuy = Math.Min(1.9, FeetToView(loc.DistanceFt));
                    int v = AddVertex(x, height, z);
                    x = distToGuy * Math.Sin(loc.BearingRadians());   // VERTEX
                    z = distToGuy * Math.Cos(loc.BearingRadians());   // VERTEX
                    // A sidewalk guy runs from the attachment height down to the strut height at the
                    // guy's location, then a post runs from there to groundline, then a horizontal
                    // strut runs back to the pole.
                    height = HeightToView(pGuy.StrutHeightSpecification.AbsHeightFeet(cAnalysis));
                    AddVertex(x, height, z);   // VERTEX
                    AddEdge(v, v + 1, 1, Color_Gray);   // EDGE
                    // Post from strut height down to groundline at the guy's location.
                    AddVertex(x, -1.125, z);   // VERTEX
                    AddEdge(v + 1, v + 2, 1, Color_Gray);   // EDGE

                    // A fresh vertex pair at strut height keeps the v, v + 1 pattern for the strut
                    // edge.
                    v = AddVertex(x, height, z);   // VERTEX
                    x = 0;
                    z = 0;
                    AddVertex(x, height, z);   // VERTEX
                    AddEdge(v, v + 1, 2, Color_DarkGray);   // EDGE
                    break;
                // Span or head guys are drawn as a level line at the attachment height, with reach
                // capped at 1.9.
                case LoadCalc.CollectedGuy.GuyType.SPAN_OR_HEAD:
                    double height2 = HeightToView(pGuy.HeightSpecification.AbsHeightFeet(cAnalysis));
                    LoadCalc.DistanceBearingPair loc2 = pGuy.DistanceAndBearing;

                    double x2 = 0;
                    double z2 = 0;
                    double distToGuy2 = Math.Min(1.9, FeetToView(loc2.DistanceFt));
                    int v22 = AddVertex(x2, height2, z2);
                    x2 = distToGuy2 * Math.Sin(loc2.BearingRadians());   // VERTEX
                    z2 = distToGuy2 * Math.Cos(loc2.BearingRadians());   // VERTEX
                    AddVertex(x2, height2, z2);   // VERTEX
                    AddEdge(v22, v22 + 1, 1, Color_Gray);   // EDGE
                    break;
                // A push brace is drawn as a thick brown line from the attachment down to groundline
                // at its location.
                case LoadCalc.CollectedGuy.GuyType.PUSHBRACE:
                    double height3 = HeightToView(pGuy.HeightSpecification.AbsHeightFeet(cAnalysis));
                    LoadCalc.DistanceBearingPair loc3 = pGuy.DistanceAndBearing;

                    double x3 = 0;
                    double z3 = 0;
                    // Push brace reach is capped at 1.5.
                    double distToGuy3 = Math.Min(1.5, FeetToView(loc3.DistanceFt));
                    int v3 = AddVertex(x3, height3, z3);
                    x3 = distToGuy3 * Math.Sin(loc3.BearingRadians());   // VERTEX
                    z3 = distToGuy3 * Math.Cos(loc3.BearingRadians());   // VERTEX
                    AddVertex(x3, -1.125, z3);   // VERTEX
                    AddEdge(v3, v3 + 1, 4, Color_Brown);   // EDGE
                    break;
                // Any other guy type runs from the attachment down to groundline at its location,
                // with reach capped at 1.2.
                default:
                    double height4 = HeightToView(pGuy.HeightSpecification.AbsHeightFeet(cAnalysis));
                    LoadCalc.DistanceBearingPair loc4 = pGuy.DistanceAndBearing;

                    double x4 = 0;
                    double z4 = 0;
                    double distToGuy4 = Math.Min(1.2, FeetToView(loc4.DistanceFt));
                    int v4 = AddVertex(x4, height4, z4);
                    x4 = distToGuy4 * Math.Sin(loc4.BearingRadians());   // VERTEX
                    z4 = distToGuy4 * Math.Cos(loc4.BearingRadians());   // VERTEX
                    AddVertex(x4, -1.125, z4);   // VERTEX
                    AddEdge(v4, v4 + 1, 1, Color_Gray);   // EDGE
                    break;
            }
        }

        /// <summary>
        /// Adds one line per conductor and per distance-bearing pair. The lines either fan out from
        /// a 6 ft crossarm or step down the pole, and take their color from the span or drop
        /// template.
        /// </summary>
        public void AddSpanToScene(LoadCalc.CollectedSpan pSpan)
        {
            Color col = Color_Blue;
            LoadCalc.LoadCase.SpanTemplateCollection spanTemplate;
            // Span templates are checked before drop templates; a key found in neither keeps blue.
            if (cLoadCase.AvaliableSpans.TryGet(pSpan.SpanTypeKey, out spanTemplate))
            {
                col = new Color(spanTemplate.Symbol.Color.R, spanTemplate.Symbol.Color.G, spanTemplate.Symbol.Color.B);
            }
            else if (cLoadCase.AvaliableDrops.TryGet(pSpan.SpanTypeKey, out spanTemplate))
            {
                col = new Color(spanTemplate.Symbol.Color.R, spanTemplate.Symbol.Color.G, spanTemplate.Symbol.Color.B);
            }


            switch (pSpan.Construction)
            {
                case LoadCalc.CollectedSpan.ConstructionCode.CROSSARM:
                case LoadCalc.CollectedSpan.ConstructionCode.CROSSARM_X2:
                case LoadCalc.CollectedSpan.ConstructionCode.CROSSARM_ALLEY:
                case LoadCalc.CollectedSpan.ConstructionCode.CROSSARM_COMM:
                case LoadCalc.CollectedSpan.ConstructionCode.CROSSARM_X2_COMM:
                case LoadCalc.CollectedSpan.ConstructionCode.CROSSARM_EXTEN:
                case LoadCalc.CollectedSpan.ConstructionCode.SAME:
                    // A SAME span reuses the most recent crossarm's height and angle,
                    // so it shares that crossarm. If no arm has been seen yet, it starts its own.
                    // cPreviousArm persists across spans in the order Spans yields them.
                    if (pSpan.Construction != LoadCalc.CollectedSpan.ConstructionCode.SAME || cPreviousArm == null)
                    {
                        cPreviousArm = pSpan;
                    }

                    // For SAME spans this is the earlier arm's height, not the span's own.
                    double height = HeightToView(cPreviousArm.HeightSpecification.AbsHeightFeet(cAnalysis));

                    double angle = cPreviousArm.MeanAngleDegrees() * Math.PI / 180.0f;  // VERTEX

                    // The arm is 6 ft long, centered on the pole and turned to the arm span's mean
                    // angle; last and first are its two ends.
                    double half_common_arm_len = FeetToView(6) / 2.0f;
                    Point3D last = new Point3D(half_common_arm_len * Math.Sin(angle), height, half_common_arm_len * Math.Cos(angle));
                    Point3D first = new Point3D(-half_common_arm_len * Math.Sin(angle), height, -half_common_arm_len * Math.Cos(angle));

                    int v1 = AddVertex(last);   // VERTEX
                    AddVertex(first);   // VERTEX
                    AddEdge(v1, v1 + 1, 3, Color_Brown);   // EDGE

                    // Each j is a conductor position and gets a line for every distance-bearing
                    // pair.
                    for (int j = 0; j < pSpan.Count; j++)
                    {
                        foreach (LoadCalc.DistanceBearingPair loc in pSpan.DistancesAndBearings)
                        {
                            double x = 0;
                            double z = 0;
                            // Conductors are spaced evenly from first (j = 0) to last (j = Count -
                            // 1). With Count 3, j = 1 gives (last.X + first.X) / 2, the arm's
                            // center. A single conductor stays on the pole axis, which also avoids
                            // dividing by zero.
                            if (pSpan.Count > 1)
                            {
                                x = (last.X * j + first.X * (pSpan.Count - (j + 1))) / (pSpan.Count - 1);
                                z = (last.Z * j + first.Z * (pSpan.Count - (j + 1))) / (pSpan.Count - 1);
                            }

                            double distToGround = Math.Min(1.9, FeetToView(loc.DistanceFt));
                            v1 = AddVertex(x, height, z);	// VERTEX

                            double x2 = distToGround * Math.Sin(loc.BearingRadians());
                            double z2 = distToGround * Math.Cos(loc.BearingRadians());

                            // The wire is level, drawn from its point on the arm out along the
                            // bearing, with reach capped at 1.9.
                            AddVertex(x + x2, height, z + z2);	// VERTEX

                            AddEdge(v1, v1 + 1, 1, col);	// EDGE
                        }
                    }
                    break;
                case LoadCalc.CollectedSpan.ConstructionCode.TIE:
                case LoadCalc.CollectedSpan.ConstructionCode.POLETOP:
                // Non-arm constructions start each conductor on the pole axis.
                default:
                    double height1 = HeightToView(pSpan.HeightSpecification.AbsHeightFeet(cAnalysis));

                    for (int j = 0; j < pSpan.Count; j++)
                    {
                        foreach (LoadCalc.DistanceBearingPair loc in pSpan.DistancesAndBearings)
                        {
                            double distToGround = Math.Min(1.9, FeetToView(loc.DistanceFt));
                            // v1 is the variable declared in the crossarm section; switch sections
                            // share one scope in C#, and it is assigned here before being read.
                            v1 = AddVertex(0, height1, 0);    // VERTEX

                            double x = distToGround * Math.Sin(loc.BearingRadians());
                            double z = distToGround * Math.Cos(loc.BearingRadians());
                            AddVertex(x, height1, z);    // VERTEX
                            AddEdge(v1, v1 + 1, 1, col);    // EDGE
                        }
                        // Each further conductor drops 1 ft: with Count 3 at 30 ft they are drawn
                        // at 30, 29 and 28 ft.
                        height1 -= FeetToView(1);
                    }
                    break;
            }
        }

        /// <summary>
        /// Scales feet to view units so the full pole height equals 2.25. On a 40 ft pole, 10 ft
        /// becomes 10 / 40 * 2.25 = 0.5625. A zero pole height gives infinite or NaN results.
        /// </summary>
        private double FeetToView(double pFeet)
        {
            return pFeet / cPoleRealHeighFt * cPoleViewHeight;
        }

        /// <summary>
        /// Shifts by the pole's bottom so 0 ft maps to groundline at -1.125 and the pole height
        /// maps to +1.125. On a 40 ft pole, 30 ft gives 1.6875 - 1.125 = 0.5625.
        /// </summary>
        private double HeightToView(double pHeightFt)
        {
            return FeetToView(pHeightFt) -1.125;
        }

        private void SetBoundingBox(double Xmin, double Xmax, double
        Ymin, double Ymax, double Zmin, double Zmax)
        {
            minX = Xmin; maxX = Xmax;
            minY = Ymin; maxY = Ymax;
            minZ = Zmin; maxZ = Zmax;
        }
        private int AddVertex(double x, double y, double z)
        {
            return AddVertex(new Point3D(x, y, z));
        }

        /// <summary>
        /// Returns the new point's index; callers add points in sequence and address them as that
        /// index plus 0, 1 or 2.
        /// </summary>
        private int AddVertex(Point3D pPt)
        {
            int s = vertex.Count;
            vertex.Add(pPt);
            return s;
        }
        private void AddEdge(int v1, int v2, double pWidth, Color pColor)
        {
            edge.Add(new Edge(v1, v2, pWidth, pColor));
        }

		/// <summary>
		/// Called once per projected line, from farthest to nearest, so later calls should paint
		/// over earlier ones.
		/// </summary>
		public abstract void RenderLine(PointPair pLine);

        public void Render(int pWidth, int pHeight, double rho, double phi, double zoom)
		{
            RectangleGeometry viewport = new RectangleGeometry();
            viewport.Width = pWidth;
            viewport.Height = pHeight;
            // Viewports under 10 px on either side draw nothing.
            if (viewport.Width < 10 || viewport.Height < 10)
                return;
            // Rotation works on new lists, so the stored vertices keep their positions between
            // calls. Y (phi) is applied before X (rho), and swapping the order changes the view.
            List<Point3D> rotatedVertices = RotateY(phi, vertex);
            rotatedVertices = RotateX(rho, rotatedVertices);
            List<PointPair> newEdge = Project2D(rotatedVertices, viewport, zoom);
            for (int k = 0; k < newEdge.Count; k++)
			{
				RenderLine(newEdge[k]);
			}
		}

        /// <summary>
        /// Rotates about the X axis, changing only Y and Z.
        /// </summary>
        private List<Point3D> RotateX(double degrees, List<Point3D> vertIn)
        {
            double radians = Math.PI * degrees / 180.0f;  // convert Degree value into Radians
            double sin = Math.Sin(radians);
            double cos = Math.Cos(radians);

            List<Point3D> retVert = new List<Point3D>();
            foreach (Point3D pt in vertIn)
            {
                double z = pt.Z * cos - pt.Y * sin; // apply Rx
                double y = pt.Z * sin + pt.Y * cos;
                retVert.Add(new Point3D(pt.X, y, z));
            }

            return retVert;
        }

        /// <summary>
        /// Rotates about the Y axis, changing only X and Z; at 90 degrees a point at X 1 moves to Z
        /// 1.
        /// </summary>
        private List<Point3D> RotateY(double degrees, List<Point3D> vertIn)
        {
            double radians = Math.PI * degrees / 180.0f;  // convert Degree value into Radians
            double sin = Math.Sin(radians);
            double cos = Math.Cos(radians);

            List<Point3D> retVert = new List<Point3D>();
            foreach (Point3D pt in vertIn)
            {
                double x = pt.X * cos - pt.Z * sin; // apply Ry
                double z = pt.X * sin + pt.Z * cos;
                retVert.Add(new Point3D(x, pt.Y, z));
            }

            return retVert;
        }

        /// <summary>
        /// Projects every vertex once, builds one screen line per edge by index, and returns the
        /// lines sorted far to near.
        /// </summary>
        private List<PointPair> Project2D(List<Point3D> newVertex, RectangleGeometry viewport, double zoom)
		{
            List<PointPair> retEdge = new List<PointPair>();
            List<Point> worldv = new List<Point>();
			// The effective eye depth is -10, the same as screenZ.
			double eyez = eyeZ / 2.0f;

			// Scale 3d structure to fit on display
			foreach (Point3D p in newVertex)
			{
				// The perspective scale screenZ / (eyez - Z) is 1 at Z 0 and shrinks as Z grows: Z
				// 2 gives -10 / -12 ≈ 0.83. A Z of -10 makes the divisor zero.
				double x = p.X * screenZ / (eyez	- p.Z);
				double y = p.Y * screenZ / (eyez		- p.Z);

				double vx = ViewPortX(x, viewport);
				double vy = ViewPortY(y, viewport);


				// Depth keeps the rotated Z for the sort below.
				worldv.Add(new Point(vx, vy, p.Z));
			}

			// Build each line segment to draw
			foreach (Edge e in edge)
			{
				// e.p1 and e.p2 index worldv, which lines up with the vertex list because vertices
				// were projected in order.
				Point pp1 = worldv[e.p1];
				Point pp2 = worldv[e.p2];

                retEdge.Add(new PointPair(pp1, pp2, e.cWidth, e.cColor));
			}

            // Sorts by each line's nearest endpoint, largest Z first, so far lines are drawn
            // before near ones. List.Sort is not stable, so lines of equal depth may come in any
            // order.
            retEdge.Sort(
                delegate(PointPair p1, PointPair p2)
                {
                    return Math.Min(p2.p1.Dist, p2.p2.Dist).CompareTo(Math.Min(p1.p1.Dist, p1.p2.Dist));
                }
                );

            return retEdge;
		}

		/// <summary>
		/// Maps -2..2 onto a square as wide as the smaller viewport side, starting at Left. For a
		/// 400 × 300 viewport, x 0 gives (0 + 2) / 4 * 300 = 150; the fraction is truncated to
		/// whole pixels.
		/// </summary>
		double ViewPortX(double x, RectangleGeometry viewport)
		{
            double ss_dim = viewport.Width > viewport.Height ? viewport.Height : viewport.Width;
            return viewport.Left + (int)(((x - minX) / (maxX - minX)) * ss_dim);
		}

		/// <summary>
		/// Y is flipped so maxY lands at Top: in a 300 px square, y 1 gives (2 - 1) / 4 * 300 = 75.
		/// </summary>
		double ViewPortY(double y, RectangleGeometry viewport)
		{
            double ss_dim = viewport.Width > viewport.Height ? viewport.Height : viewport.Width;
            return viewport.Top + (int)(((maxY - y) / (maxY - minY)) * ss_dim);
		}

        /// <summary>
        /// Plain RGB triple; values come from the fixed palette or from template symbol colors.
        /// </summary>
        public struct Color
        {
            public int R;
            public int G;
            public int B;

            public Color(int pR, int pG, int pB)
            {
                R = pR; G = pG; B = pB;
            }
        }

        /// <summary>
        /// Line between two vertex indices, with drawing width and color.
        /// </summary>
        public struct Edge
        {
            public int p1;
            public int p2;
            public double cWidth;
            public Color cColor;

            public Edge(int one, int two, double pWidth, Color pColor)
            {
                p1 = one;
                p2 = two;
                cWidth = pWidth;
                cColor = pColor;
            }
        }

        /// <summary>
        /// A projected line as handed to RenderLine.
        /// </summary>
        public struct PointPair
        {
            public Point p1;
            public Point p2;
            public double cWidth;
            public Color cColor;

            public PointPair(Point one, Point two, double pWidth, Color pColor)
            {
                p1 = one;
                p2 = two;
                cWidth = pWidth;
                cColor = pColor;
            }
        }

        /// <summary>
        /// Screen position plus the rotated depth used for sorting.
        /// </summary>
        public struct Point
		{
			public double X;
			public double Y;
			public double Dist;

			public Point(double pX, double pY, double dist)
			{
				X = pX;
				Y = pY;
				Dist = dist;
			}
		}

        public struct Point3D
        {
            public double X;
            public double Y;
            public double Z;

            public Point3D(double pX, double pY, double pZ)
            {
                X = pX;
                Y = pY;
                Z = pZ;
            }
        }

        /// <summary>
        /// Render never sets Left and Top, so they stay 0 and drawing starts at the top-left
        /// corner.
        /// </summary>
        public class RectangleGeometry
        {
            public double Left;
            public double Top;
            public double Width;
            public double Height;

            public RectangleGeometry()
            {
            }
        }
    }
}
