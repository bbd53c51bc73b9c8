/*
 * Stores a height on the pole in inches, measured either up from the groundline (CLIP) or down
 * from the tip (TIP), along with an accuracy flag. The feet and meter properties are computed from
 * the inch value, so setting any one of them changes what the others return. The AbsHeight methods
 * turn the stored value into a height above groundline using the Analysis's above-ground length.
 * The setters convert back while keeping the current Type. Save and Restore take an optional block
 * name, so the same type can appear under more than one name, such as "StrutHeight".
 */
using System;

namespace LoadCalc
{
    public class HeightSpecification : Serializer
    {

        // CLIP is measured up from the groundline, TIP down from the tip.
        public enum MeasurementType { CLIP, TIP };
        public enum MeasurementAccuracy { MEASURED, ESTIMATED };


        public HeightSpecification()
            : base()
        {
            Type = MeasurementType.CLIP;
            Accuracy = MeasurementAccuracy.ESTIMATED;
            DistanceInFeet = 0.0;
        }

        /// <summary>
        /// Copies all three stored values into a new, independent object.
        /// </summary>
        public HeightSpecification Copy()
        {
            HeightSpecification vHS = new HeightSpecification();
            vHS.Type = Type;
            vHS.Accuracy = Accuracy;
            vHS.DistanceInInches = DistanceInInches;
            return vHS;
        }

        public MeasurementType Type { get; set; }
        public MeasurementAccuracy Accuracy { get; set; }
        public double DistanceInInches { get; set; }

        public double DistanceInFeet
        {
            get
            {
                return DistanceInInches / 12.0;
            }
            set
            {
                DistanceInInches = value * 12.0;
            }
        }

        public double DistanceInMeters
        {
            get
            {
                // Uses 39.3701 inches per meter, so 2 m is stored as 78.7402 in.
                return DistanceInInches / 39.3701;
            }
            set
            {
                DistanceInInches = value * 39.3701;
            }
        }

        public override void Save(SerializationWriter pWriter)
        {
            Save(pWriter, SerializationKey);
        }

        /// <summary>
        /// The caller's name must match the name later passed to Restore, or Restore's search for
        /// the block start will not find it.
        /// </summary>
        public void Save(SerializationWriter pWriter, string pSeriaizationKey)
        {
            pWriter.StartBlock(pSeriaizationKey);
            pWriter.SetAttr("Dist", DistanceInInches.ToString());
            pWriter.SetAttr("Type", Type.ToString());
            pWriter.SetAttr("Accuracy", Accuracy.ToString());
            pWriter.EndBlock();
        }

        public override void Restore(SerializationReader pReader)
        {
            Restore(pReader, SerializationKey);
        }

        public void Restore(SerializationReader pReader, string pSeriaizationKey)
        {
            while ((pReader.State != SerializationReader.ReaderState.BlockStart) || (pReader.BlockName != pSeriaizationKey))
            {
                pReader.Read();
            }
            DistanceInInches = pReader.GetAttrDouble("Dist");
            // Type is required and Enum.Parse throws on unknown text. Accuracy below is optional
            // and keeps its current value when absent.
            Type = (MeasurementType)Enum.Parse(typeof(MeasurementType), pReader.GetAttr("Type"));
            string AccuracyAttr = pReader.GetAttr("Accuracy");
            if ((AccuracyAttr != null) && (AccuracyAttr.Length > 0))
            {
                Accuracy = (MeasurementAccuracy)Enum.Parse(typeof(MeasurementAccuracy), AccuracyAttr);
            }
            pReader.Read();
        }

        /// <summary>
        /// TIP is converted using the pole's length above groundline. With 480 in above ground
        /// and 60 in down from the tip, this returns 420 in.
        /// </summary>
        public double AbsHeightInches(Analysis pAnalysis)
        {
            if (Type == MeasurementType.CLIP)
            {
                return DistanceInInches;
            }
            else
            {
                return pAnalysis.LengthAboveGroundlineIn - DistanceInInches;
            }
        }

        public double AbsHeightFeet(Analysis pAnalysis)
        {
            // Feet are the inch result divided by 12. For example, 420 in is 35 ft.
            return AbsHeightInches(pAnalysis) / 12;
        }

        public void SetAbsHeightInches(Analysis pAnalysis, double pHeightInIn)
        {
            // Converts to feet and delegates, so both setters share the CLIP/TIP handling.
            SetAbsHeightFeet(pAnalysis, pHeightInIn / 12);
        }

        /// <summary>
        /// The result keeps the current Type. For TIP on 480 in above ground, setting 35 ft
        /// stores 480 - 420 = 60 in.
        /// </summary>
        public void SetAbsHeightFeet(Analysis pAnalysis, double pHeightInFt)
        {
            if (Type == MeasurementType.CLIP)
            {
                DistanceInInches = pHeightInFt * 12;
            }
            else
            {
                DistanceInInches = pAnalysis.LengthAboveGroundlineIn - (pHeightInFt * 12);
            }

        }

    }
}
