/*
 * Wraps a PPLGenericEquipment element and exposes its stored values as typed properties: position,
 * orientation, size, load and display settings. Every property forwards to the element by a fixed
 * key string. Doubles go through GetValueDouble, booleans through GetValueBoolean and text through
 * GetValueString, and each setter hands the value to SetValue. The helper holds only the element
 * reference, so reads always reflect the element's current state. The shape value is the one enum;
 * it is stored as text and mapped by a pair of switch methods that must stay in step. Category and
 * Description attributes decide how a property grid groups and labels each entry.
 */
using PPL_Lib;

namespace PPL_Plugin_Helper
{
    public class PPLGenericEquipmentHelper
    {
        /// <summary>
        /// The wrapped element. The constructor assigns it once, and every property below
        /// dereferences it.
        /// </summary>
        private PPLGenericEquipment cElement = null;
        //Constructor
        public PPLGenericEquipmentHelper(PPLGenericEquipment pElement)
        {
            // Stores the caller's reference as-is, so this helper and other holders of the element
            // see the same values.
            this.cElement = pElement;
        }

        //Properties

        //Mandatory
        public PPLGenericEquipment Element
        {
            get
            {
                // Gives back the exact instance passed to the constructor.
                return this.cElement;
            }
        }

        //category: Standard
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("CoordinateX")]
        public double CoordinateX
        {
            get
            {
                // Read with GetValueDouble and written by passing the double to SetValue. Neither
                // direction converts units or checks ranges here.
                return cElement.GetValueDouble("CoordinateX");
            }
            set
            {
                cElement.SetValue("CoordinateX", value);
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("Description")]
        public string Description
        {
            get
            {
                // Text is passed through unchanged in both directions.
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
                // Free text, returned and stored exactly as given.
                return cElement.GetValueString("Owner");
            }
            set
            {
                cElement.SetValue("Owner", value);
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("CoordinateZ")]
        public double CoordinateZ
        {
            get
            {
                // CoordinateZ is stored under its own key, separate from CoordinateZ_Rel, and
                // setting one does not touch the other in this helper.
                return cElement.GetValueDouble("CoordinateZ");
            }
            set
            {
                cElement.SetValue("CoordinateZ", value);
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("CoordinateZ_Rel")]
        public double CoordinateZ_Rel
        {
            get
            {
                // The key "CoordinateZ_Rel" contains an underscore, and the property name mirrors
                // it exactly.
                return cElement.GetValueDouble("CoordinateZ_Rel");
            }
            set
            {
                cElement.SetValue("CoordinateZ_Rel", value);
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("CoordinateA")]
        public double CoordinateA
        {
            get
            {
                // Another independent double key, passed through without conversion.
                return cElement.GetValueDouble("CoordinateA");
            }
            set
            {
                cElement.SetValue("CoordinateA", value);
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("Parent Gap")]
        public double Parent_Gap
        {
            get
            {
                // The stored key "Parent Gap" contains a space, so the C# name uses an underscore
                // instead; the Description attribute shows the key text.
                return cElement.GetValueDouble("Parent Gap");
            }
            set
            {
                cElement.SetValue("Parent Gap", value);
            }
        }

        //category: Specifications
        [System.ComponentModel.Category("Specifications")]
        [System.ComponentModel.Description("Shape")]
        public Shape_val Shape
        {
            get
            {
                // Parsed by String_to_Shape_val, so stored text other than "Box", "Cylinder" or
                // "Imported" makes this getter throw.
                return String_to_Shape_val(cElement.GetValueString("Shape"));
            }
            set
            {
                // The enum is converted to its exact text before storing, so this setter writes
                // only one of the three names.
                cElement.SetValue("Shape", Shape_val_to_String(value));
            }
        }

        /// <summary>
        /// The members are numbered 0, 1 and 2 in declaration order, and each Description string
        /// equals the text stored on the element.
        /// </summary>
        public enum Shape_val
        {
            [System.ComponentModel.Description("Box")]
            Box,
            [System.ComponentModel.Description("Cylinder")]
            Cylinder,
            [System.ComponentModel.Description("Imported")]
            Imported
        }

        private Shape_val String_to_Shape_val(string pKey)
        {
            // The comparison is an exact, case-sensitive string match; "box", for example, does
            // not map to Shape_val.Box.
            switch (pKey)
            {
                case "Box":
                    return Shape_val.Box;
                case "Cylinder":
                    return Shape_val.Cylinder;
                case "Imported":
                    return Shape_val.Imported;
                default:
                    // Any unmatched text raises a plain System.Exception to the caller of the
                    // Shape getter.
                    throw (new System.Exception("string does not match enum value"));
            }
        }

        private string Shape_val_to_String(Shape_val pKey)
        {
            // This is the inverse of String_to_Shape_val, and the names here must match those
            // cases letter for letter.
            switch (pKey)
            {
                case Shape_val.Box:
                    return "Box";
                case Shape_val.Cylinder:
                    return "Cylinder";
                case Shape_val.Imported:
                    return "Imported";
                default:
                    // Reached only for a value cast from an integer outside 0 to 2, for example
                    // (Shape_val)3.
                    throw (new System.Exception("enum value unexpected"));
            }
        }
        [System.ComponentModel.Category("Specifications")]
        [System.ComponentModel.Description("Points")]
        public string Points
        {
            get
            {
                // Kept as one string, which this helper passes through without parsing its
                // contents.
                return cElement.GetValueString("Points");
            }
            set
            {
                cElement.SetValue("Points", value);
            }
        }
        [System.ComponentModel.Category("Specifications")]
        [System.ComponentModel.Description("DiameterOrWidthInInches")]
        public double DiameterOrWidthInInches
        {
            get
            {
                // The unit is named in the key itself, and this helper stores and returns the
                // number unconverted.
                return cElement.GetValueDouble("DiameterOrWidthInInches");
            }
            set
            {
                cElement.SetValue("DiameterOrWidthInInches", value);
            }
        }
        [System.ComponentModel.Category("Specifications")]
        [System.ComponentModel.Description("DepthInInches")]
        public double DepthInInches
        {
            get
            {
                // This is a double in the same unit convention as DiameterOrWidthInInches, and it
                // is stored under its own key.
                return cElement.GetValueDouble("DepthInInches");
            }
            set
            {
                cElement.SetValue("DepthInInches", value);
            }
        }
        [System.ComponentModel.Category("Specifications")]
        [System.ComponentModel.Description("HeightInInches")]
        public double HeightInInches
        {
            get
            {
                // This is the third size dimension, passed through without conversion like the
                // other two.
                return cElement.GetValueDouble("HeightInInches");
            }
            set
            {
                cElement.SetValue("HeightInInches", value);
            }
        }
        /// <summary>
        /// Pitch, Roll and Yaw are tagged "Standard" even though they sit among the Specifications
        /// properties; a property grid groups them by this attribute, not by their order in the
        /// source.
        /// </summary>
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("Pitch")]
        public double Pitch
        {
            get
            {
                // Each of the three rotation values is an independent double key, and no angle
                // unit or normalisation is applied in this helper.
                return cElement.GetValueDouble("Pitch");
            }
            set
            {
                cElement.SetValue("Pitch", value);
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("Roll")]
        public double Roll
        {
            get
            {
                return cElement.GetValueDouble("Roll");
            }
            set
            {
                cElement.SetValue("Roll", value);
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("Yaw")]
        public double Yaw
        {
            get
            {
                return cElement.GetValueDouble("Yaw");
            }
            set
            {
                cElement.SetValue("Yaw", value);
            }
        }
        [System.ComponentModel.Category("Specifications")]
        [System.ComponentModel.Description("Weight")]
        public double Weight
        {
            get
            {
                // The value is passed straight through as a double, with no unit handling in this
                // helper.
                return cElement.GetValueDouble("Weight");
            }
            set
            {
                cElement.SetValue("Weight", value);
            }
        }
        [System.ComponentModel.Category("Specifications")]
        [System.ComponentModel.Description("WindDragCoef")]
        public double WindDragCoef
        {
            get
            {
                // This double is stored under its own key, separate from every other property
                // here.
                return cElement.GetValueDouble("WindDragCoef");
            }
            set
            {
                cElement.SetValue("WindDragCoef", value);
            }
        }
        [System.ComponentModel.Category("Specifications")]
        [System.ComponentModel.Description("Color")]
        public string Color
        {
            get
            {
                // The color is kept as a string in whatever format the element holds, and this
                // helper does not parse it.
                return cElement.GetValueString("Color");
            }
            set
            {
                cElement.SetValue("Color", value);
            }
        }
        [System.ComponentModel.Category("Specifications")]
        [System.ComponentModel.Description("ShowLabel")]
        public bool ShowLabel
        {
            get
            {
                // Read with GetValueBoolean and written by passing the bool directly to SetValue.
                return cElement.GetValueBoolean("ShowLabel");
            }
            set
            {
                cElement.SetValue("ShowLabel", value);
            }
        }
        [System.ComponentModel.Category("Specifications")]
        [System.ComponentModel.Description("TextColor")]
        public string TextColor
        {
            get
            {
                // This text is stored separately from Color, so changing one leaves the other as
                // it was.
                return cElement.GetValueString("TextColor");
            }
            set
            {
                cElement.SetValue("TextColor", value);
            }
        }
    }
}
