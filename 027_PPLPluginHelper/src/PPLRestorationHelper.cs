/*
 * Wraps a PPLRestoration element and presents its stored values as typed properties. Each getter
 * and setter forwards to the element by a fixed key string and caches nothing. The restoration
 * type is held on the element as text and mapped to and from Type_val by two switch methods. Those
 * methods must list the same names, including the spaced "FiberWrap II". Category and Description
 * attributes let a property grid group and label the entries.
 */
using PPL_Lib;

namespace PPL_Plugin_Helper
{
    public class PPLRestorationHelper
    {
        /// <summary>
        /// The wrapped element. The constructor assigns it once, and every property reads and
        /// writes through it.
        /// </summary>
        private PPLRestoration cElement = null;

        //Constructor
        public PPLRestorationHelper(PPLRestoration pElement)
        {
            // Stores the reference passed in, so changes made through this helper go to that same
            // object.
            this.cElement = pElement;
        }

        //Properties

        //Mandatory
        public PPLRestoration Element
        {
            get
            {
                return this.cElement;
            }
        }

        //category: Standard
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("Type")]
        public Type_val Type
        {
            get
            {
                // The stored text is parsed by String_to_Type_val, so any value outside the seven
                // known names makes this getter throw.
                return String_to_Type_val(cElement.GetValueString("Type"));
            }
            set
            {
                // Converts the enum to its exact stored text before writing it.
                cElement.SetValue("Type", Type_val_to_String(value));
            }
        }

        /// <summary>
        /// The members are numbered 0 to 6 in declaration order. The Description on each holds the
        /// stored text, which differs from the C# name only for FiberWrap_II.
        /// </summary>
        public enum Type_val
        {
            [System.ComponentModel.Description("C")]
            C,
            [System.ComponentModel.Description("C2")]
            C2,
            [System.ComponentModel.Description("ET")]
            ET,
            [System.ComponentModel.Description("FiberWrap")]
            FiberWrap,
            [System.ComponentModel.Description("FiberWrap II")]
            FiberWrap_II,
            [System.ComponentModel.Description("Truss")]
            Truss,
            [System.ComponentModel.Description("Wrap")]
            Wrap
        }

        private Type_val String_to_Type_val(string pKey)
        {
            // The match is exact and case-sensitive, and each case maps one stored string to one
            // member.
            switch (pKey)
            {
                case "C":
                    return Type_val.C;
                case "C2":
                    return Type_val.C2;
                case "ET":
                    return Type_val.ET;
                case "FiberWrap":
                    return Type_val.FiberWrap;
                // Worked example: the stored text "FiberWrap II", with a space, maps to
                // Type_val.FiberWrap_II, because an identifier cannot contain a space.
                case "FiberWrap II":
                    return Type_val.FiberWrap_II;
                case "Truss":
                    return Type_val.Truss;
                case "Wrap":
                    return Type_val.Wrap;
                default:
                    // Unmatched text, such as "Fiberwrap" or "FiberWrap_II", raises a plain
                    // System.Exception.
                    throw (new System.Exception("string does not match enum value"));
            }
        }

        private string Type_val_to_String(Type_val pKey)
        {
            // This is the inverse of String_to_Type_val, and a new member needs a case in both
            // switches.
            switch (pKey)
            {
                case Type_val.C:
                    return "C";
                case Type_val.C2:
                    return "C2";
                case Type_val.ET:
                    return "ET";
                case Type_val.FiberWrap:
                    return "FiberWrap";
                case Type_val.FiberWrap_II:
                    // Writes the spaced form back, so a value read and then written again
                    // round-trips unchanged.
                    return "FiberWrap II";
                case Type_val.Truss:
                    return "Truss";
                case Type_val.Wrap:
                    return "Wrap";
                default:
                    // Reached only for a value cast from an integer outside 0 to 6, for example
                    // (Type_val)9.
                    throw (new System.Exception("enum value unexpected"));
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("Description")]
        public string Description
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
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("Owner")]
        public string Owner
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
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("LengthInInches")]
        public double LengthInInches
        {
            get
            {
                // The unit is named in the key, and the number is stored and returned without
                // conversion.
                return cElement.GetValueDouble("LengthInInches");
            }
            set
            {
                cElement.SetValue("LengthInInches", value);
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("MomentCapacityTable")]
        public string MomentCapacityTable
        {
            get
            {
                // The table is kept as one string, which this helper passes through without
                // parsing.
                return cElement.GetValueString("MomentCapacityTable");
            }
            set
            {
                cElement.SetValue("MomentCapacityTable", value);
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("CoordinateZ")]
        public double CoordinateZ
        {
            get
            {
                // CoordinateZ and CoordinateA are independent double keys with no range check in
                // this helper.
                return cElement.GetValueDouble("CoordinateZ");
            }
            set
            {
                cElement.SetValue("CoordinateZ", value);
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("CoordinateA")]
        public double CoordinateA
        {
            get
            {
                return cElement.GetValueDouble("CoordinateA");
            }
            set
            {
                cElement.SetValue("CoordinateA", value);
            }
        }

    }
}
