/*
 * Describes one bay from a pole. It holds a distance in feet, a bearing in degrees, an accuracy,
 * an optional key, and three optional parts (midspan height, delta height and control points) that
 * stay null when unused. Copy deep-copies whichever parts are present. Save first writes a "Y"
 * flag for each present part, then writes the control point block, the midspan height and the
 * delta height, in that order. Restore reads the flags to learn which nested blocks follow and
 * reads them in the same order. Helpers give the distance in inches and the bearing as normalized
 * radians.
 */
using System;
using System.Collections.Generic;

namespace LoadCalc
{
    public class DistanceBearingPair : Serializer
    {
        public enum MeasurementAccuracy { MEASURED, ESTIMATED_BEARING, ESTIMATED_DISTANCE, ESTIMATED_BOTH };

        public string BayKey { get; set; }
        public double DistanceFt { get; set; }
        public double BearingDeg { get; set; }
        public MeasurementAccuracy Accuracy { get; set; }

        /// <summary>
        /// Null means the part is absent. Copy, Save and Restore all test for null before touching
        /// these.
        /// </summary>
        public HeightSpecification MidspanHeight = null;
        public HeightSpecification DeltaHeight = null;
        public List<ControlPoint> ControlPoints = null;

        public DistanceBearingPair(double pDistanceFt = 0.0, double pBearingDeg = 0.0, MeasurementAccuracy pAccuracy = MeasurementAccuracy.MEASURED)
        {
            BayKey = string.Empty;
            DistanceFt = pDistanceFt;
            BearingDeg = pBearingDeg;
            Accuracy = pAccuracy;
        }

        public DistanceBearingPair(string pBayKey, double pDistanceFt = 0.0, double pBearingDeg = 0.0, MeasurementAccuracy pAccuracy = MeasurementAccuracy.MEASURED)
        {
            BayKey = pBayKey;
            DistanceFt = pDistanceFt;
            BearingDeg = pBearingDeg;
            Accuracy = pAccuracy;
        }

        /// <summary>
        /// Adds an offset to the bearing, rounds to 0.1° and wraps the result into 0 ≤ bearing &lt;
        /// 360. For example, 350 + 15.04 gives 365.04, rounds to 365.0, then wraps to 5.0. The
        /// final rounding keeps one decimal after the wrap subtraction.
        /// </summary>
        public void SetLOL(double pLOL)
        {
            BearingDeg = Math.Round(BearingDeg + pLOL, 1);
            while (BearingDeg < 0.0)
            {
                BearingDeg += 360.0;
            }
            while (BearingDeg >= 360.0)
            {
                BearingDeg -= 360.0;
            }
            BearingDeg = Math.Round(BearingDeg, 1);
        }

        public DistanceBearingPair Copy()
        {
            DistanceBearingPair vCopy = new DistanceBearingPair();
            vCopy.BayKey = BayKey;
            vCopy.BearingDeg = BearingDeg;
            vCopy.DistanceFt = DistanceFt;
            vCopy.Accuracy = Accuracy;
            if (MidspanHeight != null)
            {
                vCopy.MidspanHeight = MidspanHeight.Copy();
            }
            if (DeltaHeight != null)
            {
                vCopy.DeltaHeight = DeltaHeight.Copy();
            }
            if (ControlPoints != null)
            {
                vCopy.ControlPoints = new List<ControlPoint>();
                foreach (ControlPoint vCP in ControlPoints)
                {
                    vCopy.ControlPoints.Add(vCP.Copy());
                }
            }
            return vCopy;
        }

        public bool IsValid()
        {
            // NaN needs its own test because NaN <= 0.0 is false and would pass the next check.
            if (double.IsNaN(DistanceFt))
            {
                return false;
            }
            if (DistanceFt <= 0.0)
            {
                return false;
            }
            return true;
        }

        public double DistanceInches()
        {
            return DistanceFt * 12.0d;
        }

        /// <summary>
        /// Normalizes to 0 ≤ r &lt; 2π. For example, -90° gives -π/2 + 2π = 3π/2.
        /// </summary>
        public double BearingRadians()
        {
            double vBearing = BearingDeg * Math.PI / 180.0;
            while (vBearing < 0.0)
            {
                vBearing += 2.0 * Math.PI;
            }
            while (vBearing >= 2.0 * Math.PI)
            {
                vBearing -= 2.0 * Math.PI;
            }
            return vBearing;
        }

        public override void Save(SerializationWriter pWriter)
        {
            pWriter.StartBlock(SerializationKey);
            pWriter.SetAttr("BayKey", BayKey);
            pWriter.SetAttr("DistanceFt", DistanceFt.ToString());
            pWriter.SetAttr("BearingDeg", BearingDeg.ToString());
            pWriter.SetAttr("Accuracy", Accuracy.ToString());
            // The flags are attributes of this block, so Restore can read them while still on the
            // block start, before any nested block.
            if (ControlPoints != null)
            {
                pWriter.SetAttr("ControlPoints", "Y");
            }
            if (MidspanHeight != null)
            {
                pWriter.SetAttr("Midspan", "Y");
            }
            if (DeltaHeight != null)
            {
                pWriter.SetAttr("Delta", "Y");
            }
            if (ControlPoints != null)
            {
                pWriter.StartBlock("ControlPoints");
                pWriter.SetAttr("Count", ControlPoints.Count.ToString());
                foreach (ControlPoint vCP in ControlPoints)
                {
                    vCP.Save(pWriter);
                }
                pWriter.EndBlock();
            }
            if (MidspanHeight != null)
            {
                MidspanHeight.Save(pWriter);
            }
            if (DeltaHeight != null)
            {
                DeltaHeight.Save(pWriter);
            }

            pWriter.EndBlock();
        }

        public override void Restore(SerializationReader pReader)
        {
            while ((pReader.State != SerializationReader.ReaderState.BlockStart) || (pReader.BlockName != SerializationKey))
            {
                pReader.Read();
            }
            BayKey = pReader.GetAttr("BayKey");
            DistanceFt = pReader.GetAttrDouble("DistanceFt");
            BearingDeg = pReader.GetAttrDouble("BearingDeg");
            string AccuracyAttr = pReader.GetAttr("Accuracy");
            if ((AccuracyAttr != null) && (AccuracyAttr.Length > 0))
            {
                Accuracy = (MeasurementAccuracy)Enum.Parse(typeof(MeasurementAccuracy), AccuracyAttr);
            }

            // These flags decide which nested blocks Restore expects. A part whose flag is absent
            // stays null.
            bool vControlPoints = BVal(pReader, "ControlPoints");
            bool vMidSpan = BVal(pReader, "Midspan");
            bool vDelta = BVal(pReader, "Delta");

            if (vControlPoints)
            {
                ControlPoints = new List<ControlPoint>();
                while ((pReader.State != SerializationReader.ReaderState.BlockStart) || (pReader.BlockName != "ControlPoints"))
                {
                    pReader.Read();
                }
                // The count written by Save tells how many ControlPoint blocks to read.
                int vCount = pReader.GetAttrInt("Count");
                for (int vIndex = 0; vIndex < vCount; vIndex++)
                {
                    ControlPoint vCP = new ControlPoint();
                    vCP.Restore(pReader);
                    ControlPoints.Add(vCP);
                }
            }
            if (vMidSpan)
            {
                MidspanHeight = new HeightSpecification();
                MidspanHeight.Restore(pReader);
            }
            if (vDelta)
            {
                DeltaHeight = new HeightSpecification();
                DeltaHeight.Restore(pReader);
            }
            if (!(vMidSpan || vDelta))
            {
                pReader.Read();  // eat the end of block tag
            }
        }

        /// <summary>
        /// Returns true only for the exact text "Y". A missing attribute, or any exception while
        /// reading it, gives false.
        /// </summary>
        private bool BVal(SerializationReader pReader, string pKey)
        {
            try
            {
                string vValue = pReader.GetAttr(pKey);
                if (vValue == null)
                {
                    return false;
                }
                else
                {
                    return vValue == "Y";
                }
            }
            catch
            {
                return false;
            }
        }

        public override string ToString()
        {
            // Without a bay key, shows "( distance,  bearing)". Otherwise it shows the key alone.
            if (BayKey == string.Empty)
            {
                return ("( " + DistanceFt.ToString() + ",  " + BearingDeg.ToString() + ")").Trim();
            }
            else
            {
                return BayKey;
            }
        }
    }
}
