/*
 * Holds one guy's type, lookup key, owner, auxiliary text and three geometry parts: an attachment
 * height, a strut height and a distance with bearing. An instance can be copied field by field,
 * checked against a LoadCase's available guys, and written to or read from the serializer as a
 * single block. Save and Restore must stay in step. Both write or read the strut height block only
 * when Type is SIDEWALK, so Type has to be known before that point.
 */
using System;

namespace LoadCalc
{
    public class CollectedGuy : Serializer
    {
        public enum GuyType { DOWN, SIDEWALK, SPAN_OR_HEAD, PUSHBRACE };

        public GuyType Type { get; set; }
        public string Key { get; set; }
        public string Owner

        { get; set; }
        public string Aux { get; set; }

        public HeightSpecification HeightSpecification = new HeightSpecification();
        /// <summary>
        /// Defaults to 10 ft (120 in) measured up from the groundline. It is saved and restored
        /// only for SIDEWALK guys, so other types reload with this default.
        /// </summary>
        public HeightSpecification StrutHeightSpecification = new HeightSpecification() { DistanceInFeet=10, Type=HeightSpecification.MeasurementType.CLIP };
        public DistanceBearingPair DistanceAndBearing = new DistanceBearingPair();

        public CollectedGuy()
            : base()
        {
            Key = string.Empty;
            Type = GuyType.DOWN;
            Aux = string.Empty;
            Owner = string.Empty;
        }

        /// <summary>
        /// Copies values into this instance's own height objects instead of sharing the original's.
        /// Only distance and type are copied, so both heights keep the default ESTIMATED accuracy.
        /// The new DistanceBearingPair gets only distance and bearing, so BayKey stays empty,
        /// Accuracy stays MEASURED and the optional heights and control points stay null.
        /// </summary>
        public CollectedGuy(CollectedGuy pOriginal)
        {
            Key = pOriginal.Key;
            Type = pOriginal.Type;
            HeightSpecification.DistanceInInches = pOriginal.HeightSpecification.DistanceInInches;
            HeightSpecification.Type = pOriginal.HeightSpecification.Type;
            StrutHeightSpecification.DistanceInInches = pOriginal.StrutHeightSpecification.DistanceInInches;
            StrutHeightSpecification.Type = pOriginal.StrutHeightSpecification.Type;
            DistanceAndBearing = new DistanceBearingPair(pOriginal.DistanceAndBearing.DistanceFt, pOriginal.DistanceAndBearing.BearingDeg);
            Owner = pOriginal.Owner;
            Aux = pOriginal.Aux;
        }

        public void TestValid(LoadCase pLoadCase)
        {
            // Throws only when all three conditions hold. A PUSHBRACE passes with any key, and
            // when cAllowBlankKey is set, every key passes.
            if ((!pLoadCase.AvailableGuys.ContainsKey(Key)) && (Type != GuyType.PUSHBRACE) && (!pLoadCase.AvailableGuys.cAllowBlankKey))
            {
                throw new Exception("Invalid guy key : \"" + Key + "\"");
            }
        }

        public override string ToString()
        {
            return Type.ToString() + " " + Key;
        }

        public override void Save(SerializationWriter pWriter)
        {
            pWriter.StartBlock(SerializationKey);
            pWriter.SetAttr("Type", Type.ToString());
            pWriter.SetAttr("Key", Key);
            pWriter.SetAttr("Owner", Owner);
            pWriter.SetAttr("Aux", Aux);
            HeightSpecification.Save(pWriter);
            if (Type == GuyType.SIDEWALK)
            {
               StrutHeightSpecification.Save(pWriter, "StrutHeight");
            }
            DistanceAndBearing.Save(pWriter);
            pWriter.EndBlock();
        }

        public override void Restore(SerializationReader pReader)
        {
            // Skips forward until the reader sits on the start of this object's own block, so the
            // attribute reads below apply to it.
            while ((pReader.State != SerializationReader.ReaderState.BlockStart) || (pReader.BlockName != SerializationKey))
            {
                pReader.Read();
            }
            // Enum.Parse throws if the stored text is not a GuyType name.
            Type = (GuyType)Enum.Parse(typeof(GuyType), pReader.GetAttr("Type"));
            Key = pReader.GetAttr("Key");
            Owner = pReader.GetAttr("Owner");
            Aux = pReader.GetAttr("Aux");
            HeightSpecification.Restore(pReader);
            // Type was restored just above, so this check matches the one Save made when writing.
            if (Type == GuyType.SIDEWALK)
            {
               StrutHeightSpecification.Restore(pReader, "StrutHeight");
            }
            DistanceAndBearing.Restore(pReader);

        }

    }
}
