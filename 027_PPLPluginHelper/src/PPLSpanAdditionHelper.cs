/*
 * Wraps a PPLSpanAddition so its values can be edited as typed properties in a Standard and a Loop
 * category. Strings, doubles and booleans go directly through the element's getters and SetValue
 * under fixed keys. Five keys (Type, LoopOrientation, LoopPosition, LeadOnePosition and
 * LeadTwoPosition) hold text that is shown as an enum. Each of these has its own enum and a
 * private pair of switch methods: one turns the stored string into the enum on get, and the other
 * turns the enum back into the exact stored string on set. Nothing is cached, so each read
 * reflects the element's current value.
 */
using System;
using System.ComponentModel;
using PPL_Lib;

namespace PPL_Plugin_Helper
{
    public class PPLSpanAdditionHelper
    {
        /// <summary>
        /// The span addition being edited. The helper only forwards to it and holds no other state.
        /// </summary>
        private PPLSpanAddition cElement;

        public PPLSpanAdditionHelper(PPLSpanAddition pElement)
        {
            this.cElement = pElement;
        }

        public PPLSpanAddition Element
        {
            get { return this.cElement; }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("Description")]
        public String Description
        {
            get
            {
                return cElement.GetValueString("Description");
            }
            set
            {
                cElement.SetValue("Description", value);
            }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("Owner")]
        public String Owner
        {
            get
            {
                return cElement.GetValueString("Owner");
            }
            set
            {
                cElement.SetValue("Owner", value);
            }
        }

        /// <summary>
        /// Both get and set convert. Reading parses the element's text into Type_val, and writing
        /// stores the text for the chosen member, so SetValue receives a string rather than the
        /// enum.
        /// </summary>
        [CategoryAttribute("Standard"),
         DescriptionAttribute("Type")]
        public Type_val Type
        {
            get
            {
                return String_to_Type_val(cElement.GetValueString("Type"));
            }
            set
            {
                cElement.SetValue("Type", Type_val_to_String(value));
            }
        }

        /// <summary>
        /// The member names replace spaces and hyphens with underscores, so an enum name cannot
        /// serve as the stored text. The converters below hold the real strings, such as "Cut-Out"
        /// for Cut_Out. The Description attributes repeat that text, but the conversion does not
        /// consult them.
        /// </summary>
        public enum Type_val
        {
            [Description("Cut-Out")] Cut_Out,
            [Description("Splice")] Splice,
            [Description("Damper")] Damper,
            [Description("Aviation Ball")] Aviation_Ball,
            [Description("Perch Stopper")] Perch_Stopper,
            [Description("Maintenance Loop")] Maintenance_Loop,
            [Description("Other")] Other,
        }

        /// <summary>
        /// Exact, case-sensitive match on the stored text. "Aviation Ball" yields Aviation_Ball,
        /// while "Aviation ball", an unlisted type or null reaches the default and throws a plain
        /// Exception, which makes the Type getter throw.
        /// </summary>
        private Type_val String_to_Type_val(String pKey)
        {
            switch (pKey)
            {
                case "Cut-Out": return Type_val.Cut_Out;
                case "Splice": return Type_val.Splice;
                case "Damper": return Type_val.Damper;
                case "Aviation Ball": return Type_val.Aviation_Ball;
                case "Perch Stopper": return Type_val.Perch_Stopper;
                case "Maintenance Loop": return Type_val.Maintenance_Loop;
                case "Other": return Type_val.Other;
                default: throw new Exception("string does not match enum value");
            }
        }

        /// <summary>
        /// Inverse of String_to_Type_val: Perch_Stopper becomes "Perch Stopper". The default is
        /// reached only by an integer cast outside the seven members, for example (Type_val)7. In
        /// that case the setter throws before SetValue is called.
        /// </summary>
        private String Type_val_to_String(Type_val pKey)
        {
            switch (pKey)
            {
                case Type_val.Cut_Out: return "Cut-Out";
                case Type_val.Splice: return "Splice";
                case Type_val.Damper: return "Damper";
                case Type_val.Aviation_Ball: return "Aviation Ball";
                case Type_val.Perch_Stopper: return "Perch Stopper";
                case Type_val.Maintenance_Loop: return "Maintenance Loop";
                case Type_val.Other: return "Other";
                default: throw new Exception("enum value unexpected");
            }
        }

        /// <summary>
        /// Read and written as a raw double, with no unit conversion in the helper. The value is
        /// passed to SetValue as given.
        /// </summary>
        [CategoryAttribute("Standard"),
         DescriptionAttribute("OffsetInches")]
        public double OffsetInches
        {
            get
            {
                return cElement.GetValueDouble("OffsetInches");
            }
            set
            {
                cElement.SetValue("OffsetInches", value);
            }
        }

        /// <summary>
        /// Size, Weight and WindDragCoef are plain doubles passed through unchanged. No range is
        /// checked here, so zero or negative values reach the element as given.
        /// </summary>
        [CategoryAttribute("Standard"),
         DescriptionAttribute("Size")]
        public double Size
        {
            get
            {
                return cElement.GetValueDouble("Size");
            }
            set
            {
                cElement.SetValue("Size", value);
            }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("Weight")]
        public double Weight
        {
            get
            {
                return cElement.GetValueDouble("Weight");
            }
            set
            {
                cElement.SetValue("Weight", value);
            }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("WindDragCoef")]
        public double WindDragCoef
        {
            get
            {
                return cElement.GetValueDouble("WindDragCoef");
            }
            set
            {
                cElement.SetValue("WindDragCoef", value);
            }
        }

        [CategoryAttribute("Loop"),
         DescriptionAttribute("LoopOrientation")]
        public LoopOrientation_val LoopOrientation
        {
            get
            {
                return String_to_LoopOrientation_val(cElement.GetValueString("LoopOrientation"));
            }
            set
            {
                cElement.SetValue("LoopOrientation", LoopOrientation_val_to_String(value));
            }
        }

        /// <summary>
        /// Only two orientations are defined, so any other stored text makes the LoopOrientation
        /// getter throw through the converter below.
        /// </summary>
        public enum LoopOrientation_val
        {
            [Description("Vertical")] Vertical,
            [Description("Horizontal")] Horizontal,
        }

        private LoopOrientation_val String_to_LoopOrientation_val(String pKey)
        {
            switch (pKey)
            {
                case "Vertical": return LoopOrientation_val.Vertical;
                case "Horizontal": return LoopOrientation_val.Horizontal;
                default: throw new Exception("string does not match enum value");
            }
        }

        private String LoopOrientation_val_to_String(LoopOrientation_val pKey)
        {
            switch (pKey)
            {
                case LoopOrientation_val.Vertical: return "Vertical";
                case LoopOrientation_val.Horizontal: return "Horizontal";
                default: throw new Exception("enum value unexpected");
            }
        }

        [CategoryAttribute("Loop"),
         DescriptionAttribute("LoopPosition")]
        public LoopPosition_val LoopPosition
        {
            get
            {
                return String_to_LoopPosition_val(cElement.GetValueString("LoopPosition"));
            }
            set
            {
                cElement.SetValue("LoopPosition", LoopPosition_val_to_String(value));
            }
        }

        /// <summary>
        /// LoopPosition_val, LeadOnePosition_val and LeadTwoPosition_val have the same three
        /// members and store the same words "Plus", "Center" and "Minus". They are still distinct
        /// types, so a value of one must be cast or mapped before it can be assigned to another.
        /// </summary>
        public enum LoopPosition_val
        {
            [Description("Plus")] Plus,
            [Description("Center")] Center,
            [Description("Minus")] Minus,
        }

        /// <summary>
        /// Like the other parsers, this maps "Center" to Center and throws for any text outside the
        /// three words, including null.
        /// </summary>
        private LoopPosition_val String_to_LoopPosition_val(String pKey)
        {
            switch (pKey)
            {
                case "Plus": return LoopPosition_val.Plus;
                case "Center": return LoopPosition_val.Center;
                case "Minus": return LoopPosition_val.Minus;
                default: throw new Exception("string does not match enum value");
            }
        }

        private String LoopPosition_val_to_String(LoopPosition_val pKey)
        {
            switch (pKey)
            {
                case LoopPosition_val.Plus: return "Plus";
                case LoopPosition_val.Center: return "Center";
                case LoopPosition_val.Minus: return "Minus";
                default: throw new Exception("enum value unexpected");
            }
        }

        /// <summary>
        /// LeadOne is a separate boolean key. Changing it sends no write to LeadOnePosition or
        /// LeadOneOffset, and the helper does not check LeadOne before those two are read or
        /// written.
        /// </summary>
        [CategoryAttribute("Loop"),
         DescriptionAttribute("LeadOne")]
        public Boolean LeadOne
        {
            get
            {
                return cElement.GetValueBoolean("LeadOne");
            }
            set
            {
                cElement.SetValue("LeadOne", value);
            }
        }

        [CategoryAttribute("Loop"),
         DescriptionAttribute("LeadOnePosition")]
        public LeadOnePosition_val LeadOnePosition
        {
            get
            {
                return String_to_LeadOnePosition_val(cElement.GetValueString("LeadOnePosition"));
            }
            set
            {
                cElement.SetValue("LeadOnePosition", LeadOnePosition_val_to_String(value));
            }
        }

        public enum LeadOnePosition_val
        {
            [Description("Plus")] Plus,
            [Description("Center")] Center,
            [Description("Minus")] Minus,
        }

        /// <summary>
        /// Same mapping as String_to_LoopPosition_val but returns LeadOnePosition_val. For example,
        /// stored "Minus" gives LeadOnePosition_val.Minus.
        /// </summary>
        private LeadOnePosition_val String_to_LeadOnePosition_val(String pKey)
        {
            switch (pKey)
            {
                case "Plus": return LeadOnePosition_val.Plus;
                case "Center": return LeadOnePosition_val.Center;
                case "Minus": return LeadOnePosition_val.Minus;
                default: throw new Exception("string does not match enum value");
            }
        }

        private String LeadOnePosition_val_to_String(LeadOnePosition_val pKey)
        {
            switch (pKey)
            {
                case LeadOnePosition_val.Plus: return "Plus";
                case LeadOnePosition_val.Center: return "Center";
                case LeadOnePosition_val.Minus: return "Minus";
                default: throw new Exception("enum value unexpected");
            }
        }

        [CategoryAttribute("Loop"),
         DescriptionAttribute("LeadOneOffset")]
        public double LeadOneOffset
        {
            get
            {
                return cElement.GetValueDouble("LeadOneOffset");
            }
            set
            {
                cElement.SetValue("LeadOneOffset", value);
            }
        }

        /// <summary>
        /// LeadTwo mirrors the LeadOne group with its own keys, so the two leads' settings are
        /// stored independently.
        /// </summary>
        [CategoryAttribute("Loop"),
         DescriptionAttribute("LeadTwo")]
        public Boolean LeadTwo
        {
            get
            {
                return cElement.GetValueBoolean("LeadTwo");
            }
            set
            {
                cElement.SetValue("LeadTwo", value);
            }
        }

        [CategoryAttribute("Loop"),
         DescriptionAttribute("LeadTwoPosition")]
        public LeadTwoPosition_val LeadTwoPosition
        {
            get
            {
                return String_to_LeadTwoPosition_val(cElement.GetValueString("LeadTwoPosition"));
            }
            set
            {
                cElement.SetValue("LeadTwoPosition", LeadTwoPosition_val_to_String(value));
            }
        }

        public enum LeadTwoPosition_val
        {
            [Description("Plus")] Plus,
            [Description("Center")] Center,
            [Description("Minus")] Minus,
        }

        private LeadTwoPosition_val String_to_LeadTwoPosition_val(String pKey)
        {
            switch (pKey)
            {
                case "Plus": return LeadTwoPosition_val.Plus;
                case "Center": return LeadTwoPosition_val.Center;
                case "Minus": return LeadTwoPosition_val.Minus;
                default: throw new Exception("string does not match enum value");
            }
        }

        /// <summary>
        /// Returns the stored word for a LeadTwoPosition_val. An out-of-range cast such as
        /// (LeadTwoPosition_val)3 throws, and the LeadTwoPosition setter then never reaches
        /// SetValue.
        /// </summary>
        private String LeadTwoPosition_val_to_String(LeadTwoPosition_val pKey)
        {
            switch (pKey)
            {
                case LeadTwoPosition_val.Plus: return "Plus";
                case LeadTwoPosition_val.Center: return "Center";
                case LeadTwoPosition_val.Minus: return "Minus";
                default: throw new Exception("enum value unexpected");
            }
        }

        [CategoryAttribute("Loop"),
         DescriptionAttribute("LeadTwoOffset")]
        public double LeadTwoOffset
        {
            get
            {
                return cElement.GetValueDouble("LeadTwoOffset");
            }
            set
            {
                cElement.SetValue("LeadTwoOffset", value);
            }
        }
    }
}
