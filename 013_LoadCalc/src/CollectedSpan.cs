/*
 * Records a group of identical spans on a pole. It holds a type key and a size key looked up in a
 * LoadCase's span or drop templates, a count, construction and orientation codes, an insulator,
 * owner and aux text, one attachment height and a list of bays. An instance is built from
 * defaults, from a template, or as a deep copy of another span. TestValid checks it against a
 * LoadCase, and MeanAngleDegrees reduces the bay bearings to one direction. Save writes one block
 * holding the height block and a nested "Bays" block whose count precedes the bays. Restore reads
 * in that order and uses the count to know how many bays follow.
 */
using System;
using System.Collections.Generic;

namespace LoadCalc
{
    public class CollectedSpan : Serializer
    {
        public enum ConstructionCode { TIE, CROSSARM, CROSSARM_X2, CROSSARM_ALLEY, CROSSARM_COMM, CROSSARM_X2_COMM, POLETOP, CROSSARM_EXTEN, SAME };
        public enum OrientationCode { UNSET, CURB_SIDE, STREET_SIDE, DIAGONAL };

        public string SpanTypeKey { get; set; }
        public string SpanSizeKey { get; set; }
        public int Count { get; set; }  // number of spans of this type
        public ConstructionCode Construction { get; set; }
        public OrientationCode Orientation { get; set; }
        public string Insulator { get; set; }
        public string Owner { get; set; }
        public string Aux { get; set; }
        /// <summary>
        /// Each entry is one bay. MeanAngleDegrees needs at least one entry to give a number.
        /// </summary>
        public List<DistanceBearingPair> DistancesAndBearings = new List<DistanceBearingPair>();
        public HeightSpecification HeightSpecification = new HeightSpecification();

        public CollectedSpan()
            : base()
        {

            SpanTypeKey = string.Empty;
            SpanSizeKey = string.Empty;
            Count = 0;
            Construction = ConstructionCode.TIE;
            Orientation = OrientationCode.UNSET;
            Insulator = "Unset";
            Owner = string.Empty;
            Aux = string.Empty;
        }

        /// <summary>
        /// The type key comes from the name of the template's parent collection, and the height
        /// from the template's default. No bays are added, so the list starts empty.
        /// </summary>
        public CollectedSpan(LoadCase.SpanTemplate pTemplate)
        {
            SpanTypeKey = pTemplate.Parent.Name;
            SpanSizeKey = pTemplate.SizeKey;
            Count = 1;
            Construction = ConstructionCode.TIE;
            Orientation = OrientationCode.UNSET;
            Insulator = "Unset";

            // set initial height of span to the default height
            HeightSpecification.DistanceInInches = pTemplate.DefaultHeight.DistanceInInches;
            HeightSpecification.Type = pTemplate.DefaultHeight.Type;
            Owner = string.Empty;
            Aux = string.Empty;
        }

        /// <summary>
        /// Deep copy. Each bay is copied with Copy, so editing the copy's bays leaves the original
        /// untouched. The height's accuracy is not copied and stays ESTIMATED.
        /// </summary>
        public CollectedSpan(CollectedSpan pOriginal)
        {
            SpanTypeKey = pOriginal.SpanTypeKey;
            SpanSizeKey = pOriginal.SpanSizeKey;
            Count = pOriginal.Count;
            Construction = pOriginal.Construction;
            Orientation = pOriginal.Orientation;
            Insulator = pOriginal.Insulator;

            HeightSpecification.DistanceInInches = pOriginal.HeightSpecification.DistanceInInches;
            HeightSpecification.Type = pOriginal.HeightSpecification.Type;
            Owner = pOriginal.Owner;
            Aux = pOriginal.Aux;
            foreach (DistanceBearingPair vDBPair in pOriginal.DistancesAndBearings)
            {
                DistancesAndBearings.Add(vDBPair.Copy());
            }
        }

        // throws an exception on invalidation
        public void TestValid(LoadCase pLoadCase)
        {
            LoadCase.SpanTemplateCollection val;
            // Spans are searched first and drops only if that fails. The val that is found is the
            // collection the size key is then checked against below.
            if ((SpanTypeKey == null) 
                || ((!pLoadCase.AvaliableSpans.TryGet(SpanTypeKey, out val)) && (!pLoadCase.AvaliableDrops.TryGet(SpanTypeKey, out val))))
            {
                throw new Exception("SpanTypeKey invalid");
            }
            if ((SpanSizeKey == null) || (!val.ContainsKey(SpanSizeKey)))
            {
                throw new Exception("SpanSizeKey invalid");
            }
            // The default constructor leaves Count at 0, so such an instance fails here until
            // Count is set.
            if (Count < 1)
            {
                throw new Exception("Span count invalid");
            }

            // An empty bay list passes. Only a bay whose distance is zero or negative fails.
            foreach (DistanceBearingPair vDBPair in DistancesAndBearings)
            {
                if (vDBPair.DistanceFt <= 0.0)
                {
                    throw new Exception("SpanLength too short");
                }
            }
        }

        // This function averages the angles so as to produce an angle that is realistic and usable.
        public double MeanAngleDegrees()
        {
            // Bearings are averaged as unit vectors rather than as raw degrees so that values
            // around north combine correctly. For 350° and 10°, X = 2cos10° and Y = 0, giving 0°,
            // where a plain mean would give 180°. With no bays, both sums are divided by 0 and the
            // result is NaN.
            double X = 0;
            double Y = 0;
            int vNumPairs = 0;
            foreach (DistanceBearingPair vDBPair in DistancesAndBearings)
            {
                double vRadians = vDBPair.BearingRadians();
                X += Math.Cos(vRadians);
                Y += Math.Sin(vRadians);
                vNumPairs++;
            }
            // Atan2 returns -π..π, so the result lies between -180 and 180. A single bay at 270°
            // returns -90, not 270.
            return Math.Atan2(Y / vNumPairs, X / vNumPairs) * 180.0 / Math.PI;
        }

        public override string ToString()
        {
            return SpanTypeKey + " - " + SpanSizeKey;
        }

        public override void Save(SerializationWriter pWriter)
        {
            pWriter.StartBlock(SerializationKey);
            pWriter.SetAttr("SpanType", SpanTypeKey.ToString());
            pWriter.SetAttr("SpanSize", SpanSizeKey.ToString());
            pWriter.SetAttr("Count", Count.ToString());
            pWriter.SetAttr("Construction", Construction.ToString());
            // Omitted when UNSET. Restore then keeps the object's current Orientation.
            if (Orientation != OrientationCode.UNSET)
            {
                pWriter.SetAttr("Orientation", Orientation.ToString());
            }
            pWriter.SetAttr("Insulator", Insulator.ToString());
            pWriter.SetAttr("Owner", Owner.ToString());
            pWriter.SetAttr("Aux", Aux.ToString());
            HeightSpecification.Save(pWriter);
            pWriter.StartBlock("Bays");
            // The count is written before the bays because Restore reads exactly this many
            // DistanceBearingPair blocks.
            pWriter.SetAttr("Count", DistancesAndBearings.Count.ToString());
            foreach (DistanceBearingPair vDBPair in DistancesAndBearings)
            {
                vDBPair.Save(pWriter);
            }
            pWriter.EndBlock(); // bays;
            pWriter.EndBlock(); // block key
        }
        public override void Restore(SerializationReader pReader)
        {
            while ((pReader.State != SerializationReader.ReaderState.BlockStart) || (pReader.BlockName != SerializationKey))
            {
                pReader.Read();
            }
            SpanTypeKey = pReader.GetAttr("SpanType");
            SpanSizeKey = pReader.GetAttr("SpanSize");
            Count = pReader.GetAttrInt("Count");
            // Construction, Orientation and Insulator are each parsed inside a try block. A value
            // that can't be read falls back to TIE, UNSET or "Unset" instead of stopping the
            // restore, and a missing value keeps the current one.
            try
            {
                string val = pReader.GetAttr("Construction");
                if (val != null)
                {
                    Construction = (ConstructionCode)Enum.Parse(typeof(ConstructionCode), val);
                }
            }
            catch
            {
                Construction = ConstructionCode.TIE;
            }
            try
            {
                string val = pReader.GetAttr("Orientation");
                if ((val != null) && (val != string.Empty))
                {
                    Orientation = (OrientationCode)Enum.Parse(typeof(OrientationCode), val);
                }
            }
            catch
            {
                Orientation = OrientationCode.UNSET;
            }
            try
            {
                string val = pReader.GetAttr("Insulator");
                if ((val != null) && (val != string.Empty))
                {
                    Insulator = val;
                }
            }
            catch
            {
                Insulator = "Unset";
            }
            Owner = pReader.GetAttr("Owner");
            Aux = pReader.GetAttr("Aux");
            HeightSpecification.Restore(pReader);
            // Skips past whatever the height block left behind until the nested "Bays" block is
            // reached.
            while ((pReader.State != SerializationReader.ReaderState.BlockStart) || (pReader.BlockName != "Bays"))
            {
                pReader.Read();
            }
            // Cleared first so that restoring into a used instance replaces its bays instead of
            // appending to them.
            DistancesAndBearings.Clear();
            int vCount = pReader.GetAttrInt("Count");
            for (int vIndex = 0; vIndex < vCount; vIndex++)
            {
                DistanceBearingPair vDBPair = new DistanceBearingPair();
                vDBPair.Restore(pReader);
                DistancesAndBearings.Add(vDBPair);
            }

        }

    }
}
