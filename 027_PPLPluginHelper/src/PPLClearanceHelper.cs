/*
 * Wraps a PPLClearance element so that its named values can be read and edited as typed .NET
 * properties. Each getter and setter passes a fixed key string to the element's GetValue* or
 * SetValue call. The helper keeps no copy of any value, so every read comes from the element. The
 * System.ComponentModel Category and Description attributes group and label the properties for a
 * property-grid editor. Values typed as enums are stored on the element as text and translated in
 * both directions by paired private switch methods.
 */
using PPL_Lib;

namespace PPL_Plugin_Helper
{
    public class PPLClearanceHelper
    {
        /// <summary>
        /// The wrapped element. Only the constructor assigns it, and every property reads or writes
        /// through it.
        /// </summary>
        private PPLClearance cElement = null;

        //Constructor
        public PPLClearanceHelper(PPLClearance pElement)
        {
            // Keeps the reference passed in, so edits made through this helper land on that same
            // element object.
            this.cElement = pElement;
        }

        //Properties

        //Mandatory
        public PPLClearance Element
        {
            get
            {
                // Returns the same instance that was given to the constructor, for callers who
                // need members this helper does not expose.
                return this.cElement;
            }
        }

        //category: Standard
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("Description")]
        public string Description
        {
            get
            {
                // The key passed here must match the element's stored key exactly; for this
                // property the key and the C# name happen to be the same.
                return cElement.GetValueString("Description");
            }
            set
            {
                cElement.SetValue("Description", value);
            }
        }
        /// <summary>
        /// Stored as a string under the key "Group" and converted through the Group_val helper
        /// methods below.
        /// </summary>
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("Group")]
        public Group_val Group
        {
            get
            {
                return String_to_Group_val(cElement.GetValueString("Group"));
            }
            set
            {
                cElement.SetValue("Group", Group_val_to_String(value));
            }
        }

        public enum Group_val
        {
        }

        private Group_val String_to_Group_val(string pKey)
        {
            throw (new System.Exception("string does not match enum value"));
        }

        private string Group_val_to_String(Group_val pKey)
        {
            throw (new System.Exception("enum value unexpected"));
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("Render")]
        public bool Render
        {
            get
            {
                // Read with GetValueBoolean and written by passing the bool straight to SetValue,
                // so no text conversion happens in this helper.
                return cElement.GetValueBoolean("Render");
            }
            set
            {
                cElement.SetValue("Render", value);
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("Mode")]
        public Mode_val Mode
        {
            get
            {
                // The stored text is parsed by String_to_Mode_val, so a stored value other than
                // the three names makes this getter throw instead of returning a default.
                return String_to_Mode_val(cElement.GetValueString("Mode"));
            }
            set
            {
                // The value is turned into its text first, so this setter only ever hands the
                // element one of the three exact names.
                cElement.SetValue("Mode", Mode_val_to_String(value));
            }
        }

        /// <summary>
        /// The members take the default values 0, 1 and 2 in declaration order, and the Description
        /// text on each equals the string written to the element.
        /// </summary>
        public enum Mode_val
        {
            [System.ComponentModel.Description("Manual")]
            Manual,
            [System.ComponentModel.Description("Automatic")]
            Automatic,
            [System.ComponentModel.Description("External")]
            External
        }

        private Mode_val String_to_Mode_val(string pKey)
        {
            // Matching is exact and case-sensitive: "Automatic" maps to Mode_val.Automatic, while
            // "automatic" or " Automatic" falls through to the default branch.
            switch (pKey)
            {
                case "Manual":
                    return Mode_val.Manual;
                case "Automatic":
                    return Mode_val.Automatic;
                case "External":
                    return Mode_val.External;
                default:
                    // Unknown text raises a plain System.Exception, which surfaces to whoever read
                    // the Mode property.
                    throw (new System.Exception("string does not match enum value"));
            }
        }

        private string Mode_val_to_String(Mode_val pKey)
        {
            // This is the inverse of String_to_Mode_val, and both switches must list the same
            // names when a member is added.
            switch (pKey)
            {
                case Mode_val.Manual:
                    return "Manual";
                case Mode_val.Automatic:
                    return "Automatic";
                case Mode_val.External:
                    return "External";
                default:
                    // Reached only for a value cast from an integer outside 0 to 2, for example
                    // (Mode_val)5.
                    throw (new System.Exception("enum value unexpected"));
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("SagMinimum")]
        public double SagMinimum
        {
            get
            {
                // SagMinimum, SagNominal and SagMaximum are stored under independent keys, and
                // this helper neither relates nor orders the three values.
                return cElement.GetValueDouble("SagMinimum");
            }
            set
            {
                cElement.SetValue("SagMinimum", value);
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("SagNominal")]
        public double SagNominal
        {
            get
            {
                return cElement.GetValueDouble("SagNominal");
            }
            set
            {
                cElement.SetValue("SagNominal", value);
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("SagMaximum")]
        public double SagMaximum
        {
            get
            {
                return cElement.GetValueDouble("SagMaximum");
            }
            set
            {
                cElement.SetValue("SagMaximum", value);
            }
        }

    }
}
