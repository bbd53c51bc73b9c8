/*
 * Wraps one PPL_Lib.PPLWoodPole and republishes its named values as typed, attributed properties
 * that component-model tooling can group and describe. Every property getter passes a fixed key
 * string to the wrapped element's GetValueString, GetValueDouble or GetValueBoolean. Every setter
 * passes the same key and the new value to SetValue. The helper therefore keeps no copy of any
 * value beyond the element reference set in the constructor. Three properties hold text drawn from
 * a closed set of choices; each pairs with a nested enum and two private switch methods that
 * convert between enum members and the exact stored strings, throwing when either side has no
 * match.
 */
using System;
using System.ComponentModel;

namespace PPL_Plugin_Helper
{
    /// <summary>
    /// Construct with the element to edit, then read or assign properties in any order; each
    /// property call stands alone against cElement, so no call depends on an earlier one.
    /// </summary>
    public class PPLWoodPoleHelper
    {
        /// <summary>
        /// The only state: the element reference, assigned once by the constructor and not
        /// reassigned anywhere in this class, so a helper edits the same pole object for its whole
        /// lifetime.
        /// </summary>
        private PPL_Lib.PPLWoodPole cElement;
        /// <summary>
        /// No null check is made here; a null pElement is stored as given, and the first property
        /// read or write then throws a NullReferenceException when it calls into cElement.
        /// </summary>
        public PPLWoodPoleHelper(PPL_Lib.PPLWoodPole pElement)
        {
            cElement = pElement;
        }
        /// <summary>
        /// Returns the very instance passed to the constructor, letting callers reach members of
        /// PPLWoodPole that this helper does not wrap; changes made through it and through the
        /// helper's properties land on the same object.
        /// </summary>
        public PPL_Lib.PPLWoodPole Element
        {
            get
            {
                return cElement;
            }
        }
        /// <summary>
        /// Category and Description come from System.ComponentModel and only matter to tools that
        /// read them by reflection, such as a property grid. The key string passed to the element
        /// is a separate literal. Renaming the property or editing the Description leaves storage
        /// untouched, while editing the key changes which value is read and written.
        /// </summary>
        [Category("Standard")]
        [Description("Pole Number")]
        public string Pole_Number
        {
            get
            {
                // The key keeps its space while the property name uses an underscore; the key
                // literal, not the property name, decides which element value is reached.
                return cElement.GetValueString("Pole Number");
            }
            set
            {
                cElement.SetValue("Pole Number", value);
            }
        }
        [Category("Standard")]
        [Description("Owner")]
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
        [Category("Standard")]
        [Description("Structure Type")]
        public Structure_Type_val Structure_Type
        {
            get
            {
                // Conversion happens on every read: the stored string goes through
                // String_to_Structure_Type_val, so a stored "Angle" yields
                // Structure_Type_val.Angle. Any text outside the five names makes this getter
                // throw rather than return a default.
                return String_to_Structure_Type_val(cElement.GetValueString("Structure Type"));
            }
            set
            {
                // The enum is turned back into its text before storing, so setting Deadend writes
                // the string "Deadend" under the "Structure Type" key. A read straight after
                // returns Deadend again, because the two converters are exact inverses over the
                // five members.
                cElement.SetValue("Structure Type", Structure_Type_val_to_String(value));
            }
        }
        /// <summary>
        /// The Description attributes here are not read by the converter methods below; each
        /// member's text is repeated as a case label in both switches. Adding or renaming a member
        /// means updating the enum and both switch statements together, or reads and writes of that
        /// member will throw.
        /// </summary>
        public enum Structure_Type_val
        {
            [Description("Auto")]
            Auto,
            [Description("Tangent")]
            Tangent,
            [Description("Angle")]
            Angle,
            [Description("Deadend")]
            Deadend,
            [Description("Junction")]
            Junction,
        }
        private Structure_Type_val String_to_Structure_Type_val(string pKey)
        {
            // Matching is ordinal and case-sensitive, so "tangent" or " Tangent" fall through to
            // the throw; a null key also matches no case and reaches the throw instead of failing
            // inside the switch.
            switch (pKey)
            {
                case "Auto": return Structure_Type_val.Auto;
                case "Tangent": return Structure_Type_val.Tangent;
                case "Angle": return Structure_Type_val.Angle;
                case "Deadend": return Structure_Type_val.Deadend;
                case "Junction": return Structure_Type_val.Junction;
            }
            // Raised as a plain System.Exception with a fixed message that does not carry the
            // unmatched string, so the stored value has to be inspected separately to see what
            // failed.
            throw new Exception("string does not match enum value");
        }
        private string Structure_Type_val_to_String(Structure_Type_val pKey)
        {
            // Every declared member has a case, so this switch only misses when pKey holds an
            // integer cast into the enum that names no member, for example (Structure_Type_val)5.
            switch (pKey)
            {
                case Structure_Type_val.Auto: return "Auto";
                case Structure_Type_val.Tangent: return "Tangent";
                case Structure_Type_val.Angle: return "Angle";
                case Structure_Type_val.Deadend: return "Deadend";
                case Structure_Type_val.Junction: return "Junction";
            }
            // Reached only for such undefined values; nothing is written to the element in that
            // case, because the setter evaluates this conversion before it calls SetValue.
            throw new Exception("enum value unexpected");
        }
        [Category("Standard")]
        [Description("Class")]
        public string Class
        {
            get
            {
                return cElement.GetValueString("Class");
            }
            set
            {
                cElement.SetValue("Class", value);
            }
        }
        /// <summary>
        /// Double-valued properties go through GetValueDouble and SetValue with a double. The name
        /// says inches, but no unit conversion happens here, so the number passes through exactly
        /// as given or returned.
        /// </summary>
        [Category("Standard")]
        [Description("LengthInInches")]
        public double LengthInInches
        {
            get
            {
                return cElement.GetValueDouble("LengthInInches");
            }
            set
            {
                cElement.SetValue("LengthInInches", value);
            }
        }
        [Category("Standard")]
        [Description("Species")]
        public string Species
        {
            get
            {
                return cElement.GetValueString("Species");
            }
            set
            {
                cElement.SetValue("Species", value);
            }
        }
        [Category("Standard")]
        [Description("Species Code")]
        public string Species_Code
        {
            get
            {
                return cElement.GetValueString("Species Code");
            }
            set
            {
                cElement.SetValue("Species Code", value);
            }
        }
        [Category("Standard")]
        [Description("BuryDepthInInches")]
        public double BuryDepthInInches
        {
            get
            {
                return cElement.GetValueDouble("BuryDepthInInches");
            }
            set
            {
                cElement.SetValue("BuryDepthInInches", value);
            }
        }
        /// <summary>
        /// LineOfLead, LeanDirection and LeanAmount are stored and read as plain doubles with no
        /// range check here, so negative or very large values pass straight through to the element.
        /// </summary>
        [Category("Standard")]
        [Description("LineOfLead")]
        public double LineOfLead
        {
            get
            {
                return cElement.GetValueDouble("LineOfLead");
            }
            set
            {
                cElement.SetValue("LineOfLead", value);
            }
        }
        [Category("Standard")]
        [Description("LeanDirection")]
        public double LeanDirection
        {
            get
            {
                return cElement.GetValueDouble("LeanDirection");
            }
            set
            {
                cElement.SetValue("LeanDirection", value);
            }
        }
        [Category("Standard")]
        [Description("LeanAmount")]
        public double LeanAmount
        {
            get
            {
                return cElement.GetValueDouble("LeanAmount");
            }
            set
            {
                cElement.SetValue("LeanAmount", value);
            }
        }
        /// <summary>
        /// The "Circumference" group starts here; the Category string is what groups properties in
        /// a reflecting tool, not their order in this file.
        /// </summary>
        [Category("Circumference")]
        [Description("RadiusAtTipInInches")]
        public double RadiusAtTipInInches
        {
            get
            {
                return cElement.GetValueDouble("RadiusAtTipInInches");
            }
            set
            {
                cElement.SetValue("RadiusAtTipInInches", value);
            }
        }
        [Category("Circumference")]
        [Description("GLCircumMethod")]
        public GLCircumMethod_val GLCircumMethod
        {
            get
            {
                // Read side of the two-choice mapping: a stored "By Specs" returns By_Specs and
                // "Measured" returns Measured; any other text, including null, throws.
                return String_to_GLCircumMethod_val(cElement.GetValueString("GLCircumMethod"));
            }
            set
            {
                // Write side: assigning By_Specs stores "By Specs" with a space, which is the form
                // the getter above expects back.
                cElement.SetValue("GLCircumMethod", GLCircumMethod_val_to_String(value));
            }
        }
        /// <summary>
        /// The member name By_Specs uses an underscore because C# identifiers cannot contain
        /// spaces, while the stored text "By Specs" has one; the converters below bridge that
        /// difference, and the Description attribute only mirrors the stored text.
        /// </summary>
        public enum GLCircumMethod_val
        {
            [Description("By Specs")]
            By_Specs,
            [Description("Measured")]
            Measured,
        }
        private GLCircumMethod_val String_to_GLCircumMethod_val(string pKey)
        {
            switch (pKey)
            {
                case "By Specs": return GLCircumMethod_val.By_Specs;
                case "Measured": return GLCircumMethod_val.Measured;
            }
            throw new Exception("string does not match enum value");
        }
        /// <summary>
        /// Setting Measured stores "Measured"; the throw below is reachable only with an undefined
        /// cast value such as (GLCircumMethod_val)2.
        /// </summary>
        private string GLCircumMethod_val_to_String(GLCircumMethod_val pKey)
        {
            switch (pKey)
            {
                case GLCircumMethod_val.By_Specs: return "By Specs";
                case GLCircumMethod_val.Measured: return "Measured";
            }
            throw new Exception("enum value unexpected");
        }
        [Category("Circumference")]
        [Description("Circum6ft")]
        public double Circum6ft
        {
            get
            {
                return cElement.GetValueDouble("Circum6ft");
            }
            set
            {
                cElement.SetValue("Circum6ft", value);
            }
        }
        [Category("Circumference")]
        [Description("MeasuredRadiusGL")]
        public double MeasuredRadiusGL
        {
            get
            {
                return cElement.GetValueDouble("MeasuredRadiusGL");
            }
            set
            {
                cElement.SetValue("MeasuredRadiusGL", value);
            }
        }
        /// <summary>
        /// Boolean properties use GetValueBoolean. As far as this class goes,
        /// ApplyEffectiveRadiusGL and EffectiveRadiusGL are independent values, so setting one does
        /// not change the other here.
        /// </summary>
        [Category("Circumference")]
        [Description("ApplyEffectiveRadiusGL")]
        public bool ApplyEffectiveRadiusGL
        {
            get
            {
                return cElement.GetValueBoolean("ApplyEffectiveRadiusGL");
            }
            set
            {
                cElement.SetValue("ApplyEffectiveRadiusGL", value);
            }
        }
        [Category("Circumference")]
        [Description("EffectiveRadiusGL")]
        public double EffectiveRadiusGL
        {
            get
            {
                return cElement.GetValueDouble("EffectiveRadiusGL");
            }
            set
            {
                cElement.SetValue("EffectiveRadiusGL", value);
            }
        }
        [Category("Circumference")]
        [Description("StrengthRemainingGL")]
        public double StrengthRemainingGL
        {
            get
            {
                return cElement.GetValueDouble("StrengthRemainingGL");
            }
            set
            {
                cElement.SetValue("StrengthRemainingGL", value);
            }
        }
        /// <summary>
        /// SoilClass maps ten stored strings to ten members through the same read-convert and
        /// convert-write pattern as Structure_Type.
        /// </summary>
        [Category("Overturn")]
        [Description("SoilClass")]
        public SoilClass_val SoilClass
        {
            get
            {
                return String_to_SoilClass_val(cElement.GetValueString("SoilClass"));
            }
            set
            {
                cElement.SetValue("SoilClass", SoilClass_val_to_String(value));
            }
        }
        /// <summary>
        /// Underlying values follow declaration order, so Class_0 is 0, Class_3 is 3 and Unset is
        /// 9. default(SoilClass_val) is therefore Class_0, not Unset, and code that needs the unset
        /// state must assign Unset explicitly.
        /// </summary>
        public enum SoilClass_val
        {
            [Description("Class 0")]
            Class_0,
            [Description("Class 1")]
            Class_1,
            [Description("Class 2")]
            Class_2,
            [Description("Class 3")]
            Class_3,
            [Description("Class 4")]
            Class_4,
            [Description("Class 5")]
            Class_5,
            [Description("Class 6")]
            Class_6,
            [Description("Class 7")]
            Class_7,
            [Description("Class 8")]
            Class_8,
            [Description("Unset")]
            Unset,
        }
        /// <summary>
        /// "Class 3" returns Class_3. Digits outside 0 to 8, such as "Class 9", and differently
        /// cased text such as "class 3" reach the throw.
        /// </summary>
        private SoilClass_val String_to_SoilClass_val(string pKey)
        {
            switch (pKey)
            {
                case "Class 0": return SoilClass_val.Class_0;
                case "Class 1": return SoilClass_val.Class_1;
                case "Class 2": return SoilClass_val.Class_2;
                case "Class 3": return SoilClass_val.Class_3;
                case "Class 4": return SoilClass_val.Class_4;
                case "Class 5": return SoilClass_val.Class_5;
                case "Class 6": return SoilClass_val.Class_6;
                case "Class 7": return SoilClass_val.Class_7;
                case "Class 8": return SoilClass_val.Class_8;
                case "Unset": return SoilClass_val.Unset;
            }
            throw new Exception("string does not match enum value");
        }
        /// <summary>
        /// Inverse of the method above for all ten members, so a round trip of any declared member
        /// through SetValue and back returns the same member, provided the element returns the
        /// stored string unchanged.
        /// </summary>
        private string SoilClass_val_to_String(SoilClass_val pKey)
        {
            switch (pKey)
            {
                case SoilClass_val.Class_0: return "Class 0";
                case SoilClass_val.Class_1: return "Class 1";
                case SoilClass_val.Class_2: return "Class 2";
                case SoilClass_val.Class_3: return "Class 3";
                case SoilClass_val.Class_4: return "Class 4";
                case SoilClass_val.Class_5: return "Class 5";
                case SoilClass_val.Class_6: return "Class 6";
                case SoilClass_val.Class_7: return "Class 7";
                case SoilClass_val.Class_8: return "Class 8";
                case SoilClass_val.Unset: return "Unset";
            }
            throw new Exception("enum value unexpected");
        }
        /// <summary>
        /// OverturnMoment is read and written as a plain double; nothing in this class links it to
        /// SoilClass or recomputes it.
        /// </summary>
        [Category("Overturn")]
        [Description("OverturnMoment")]
        public double OverturnMoment
        {
            get
            {
                return cElement.GetValueDouble("OverturnMoment");
            }
            set
            {
                cElement.SetValue("OverturnMoment", value);
            }
        }
        /// <summary>
        /// "Phys. Consts" holds properties declared here and again further down; a tool that groups
        /// by Category shows them together whatever their place in the file.
        /// </summary>
        [Category("Phys. Consts")]
        [Description("Modulus of Rupture")]
        public double Modulus_of_Rupture
        {
            get
            {
                return cElement.GetValueDouble("Modulus of Rupture");
            }
            set
            {
                cElement.SetValue("Modulus of Rupture", value);
            }
        }
        [Category("Phys. Consts")]
        [Description("Modulus of Elasticity")]
        public double Modulus_of_Elasticity
        {
            get
            {
                return cElement.GetValueDouble("Modulus of Elasticity");
            }
            set
            {
                cElement.SetValue("Modulus of Elasticity", value);
            }
        }
        [Category("Phys. Consts")]
        [Description("PoissonsRatio")]
        public double PoissonsRatio
        {
            get
            {
                return cElement.GetValueDouble("PoissonsRatio");
            }
            set
            {
                cElement.SetValue("PoissonsRatio", value);
            }
        }
        [Category("Phys. Consts")]
        [Description("WindDragCoef")]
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
        [Category("Phys. Consts")]
        [Description("ThermalCoefficient")]
        public double ThermalCoefficient
        {
            get
            {
                return cElement.GetValueDouble("ThermalCoefficient");
            }
            set
            {
                cElement.SetValue("ThermalCoefficient", value);
            }
        }
        [Category("Phys. Consts")]
        [Description("Density")]
        public double Density
        {
            get
            {
                return cElement.GetValueDouble("Density");
            }
            set
            {
                cElement.SetValue("Density", value);
            }
        }
        /// <summary>
        /// The "AS/NZS 7000" group holds four doubles forwarded under their spaced key names; for
        /// example, Characteristic_Shear_Strength uses "Characteristic Shear Strength".
        /// </summary>
        [Category("AS/NZS 7000")]
        [Description("Characteristic Shear Strength")]
        public double Characteristic_Shear_Strength
        {
            get
            {
                return cElement.GetValueDouble("Characteristic Shear Strength");
            }
            set
            {
                cElement.SetValue("Characteristic Shear Strength", value);
            }
        }
        [Category("AS/NZS 7000")]
        [Description("Characteristic Compression Strength")]
        public double Characteristic_Compression_Strength
        {
            get
            {
                return cElement.GetValueDouble("Characteristic Compression Strength");
            }
            set
            {
                cElement.SetValue("Characteristic Compression Strength", value);
            }
        }
        [Category("AS/NZS 7000")]
        [Description("Effective Length")]
        public double Effective_Length
        {
            get
            {
                return cElement.GetValueDouble("Effective Length");
            }
            set
            {
                cElement.SetValue("Effective Length", value);
            }
        }
        [Category("AS/NZS 7000")]
        [Description("Material Constant")]
        public double Material_Constant
        {
            get
            {
                return cElement.GetValueDouble("Material Constant");
            }
            set
            {
                cElement.SetValue("Material Constant", value);
            }
        }
        /// <summary>
        /// Back in the "Phys. Consts" category after the standard-specific group, so this property
        /// joins the earlier physical constants in a grouped view.
        /// </summary>
        [Category("Phys. Consts")]
        [Description("PoleMfgLength")]
        public double PoleMfgLength
        {
            get
            {
                return cElement.GetValueDouble("PoleMfgLength");
            }
            set
            {
                cElement.SetValue("PoleMfgLength", value);
            }
        }
        /// <summary>
        /// Table_No is a string, so the element value is handled as text; no parsing into a number
        /// happens here.
        /// </summary>
        [Category("Phys. Consts")]
        [Description("Table No")]
        public string Table_No
        {
            get
            {
                return cElement.GetValueString("Table No");
            }
            set
            {
                cElement.SetValue("Table No", value);
            }
        }
        /// <summary>
        /// Offset is the only property in the "Multi Pole" category.
        /// </summary>
        [Category("Multi Pole")]
        [Description("Offset")]
        public double Offset
        {
            get
            {
                return cElement.GetValueDouble("Offset");
            }
            set
            {
                cElement.SetValue("Offset", value);
            }
        }
        /// <summary>
        /// The eight Aux Data properties differ only in their digit. The digit in each property
        /// name matches the digit in its key, so Aux_Data_5 reads and writes "Aux Data 5"; keep
        /// both in step when copying one of them.
        /// </summary>
        [Category("User Data")]
        [Description("Aux Data 1")]
        public string Aux_Data_1
        {
            get
            {
                return cElement.GetValueString("Aux Data 1");
            }
            set
            {
                cElement.SetValue("Aux Data 1", value);
            }
        }
        [Category("User Data")]
        [Description("Aux Data 2")]
        public string Aux_Data_2
        {
            get
            {
                return cElement.GetValueString("Aux Data 2");
            }
            set
            {
                cElement.SetValue("Aux Data 2", value);
            }
        }
        [Category("User Data")]
        [Description("Aux Data 3")]
        public string Aux_Data_3
        {
            get
            {
                return cElement.GetValueString("Aux Data 3");
            }
            set
            {
                cElement.SetValue("Aux Data 3", value);
            }
        }
        [Category("User Data")]
        [Description("Aux Data 4")]
        public string Aux_Data_4
        {
            get
            {
                return cElement.GetValueString("Aux Data 4");
            }
            set
            {
                cElement.SetValue("Aux Data 4", value);
            }
        }
        [Category("User Data")]
        [Description("Aux Data 5")]
        public string Aux_Data_5
        {
            get
            {
                return cElement.GetValueString("Aux Data 5");
            }
            set
            {
                cElement.SetValue("Aux Data 5", value);
            }
        }
        [Category("User Data")]
        [Description("Aux Data 6")]
        public string Aux_Data_6
        {
            get
            {
                return cElement.GetValueString("Aux Data 6");
            }
            set
            {
                cElement.SetValue("Aux Data 6", value);
            }
        }
        [Category("User Data")]
        [Description("Aux Data 7")]
        public string Aux_Data_7
        {
            get
            {
                return cElement.GetValueString("Aux Data 7");
            }
            set
            {
                cElement.SetValue("Aux Data 7", value);
            }
        }
        [Category("User Data")]
        [Description("Aux Data 8")]
        public string Aux_Data_8
        {
            get
            {
                return cElement.GetValueString("Aux Data 8");
            }
            set
            {
                cElement.SetValue("Aux Data 8", value);
            }
        }
        [Category("Phys. Consts")]
        [Description("BucklingConstant")]
        public double BucklingConstant
        {
            get
            {
                return cElement.GetValueDouble("BucklingConstant");
            }
            set
            {
                cElement.SetValue("BucklingConstant", value);
            }
        }
        /// <summary>
        /// UseMomentCapacityTable and MomentCapacityTable are stored under separate keys. This
        /// class does not check one against the other, so the table string can be set whether the
        /// flag is true or false.
        /// </summary>
        [Category("Phys. Consts")]
        [Description("UseMomentCapacityTable")]
        public bool UseMomentCapacityTable
        {
            get
            {
                return cElement.GetValueBoolean("UseMomentCapacityTable");
            }
            set
            {
                cElement.SetValue("UseMomentCapacityTable", value);
            }
        }
        /// <summary>
        /// The table value is carried as a single string; any structure inside it is left to the
        /// element or to callers.
        /// </summary>
        [Category("Phys. Consts")]
        [Description("MomentCapacityTable")]
        public string MomentCapacityTable
        {
            get
            {
                return cElement.GetValueString("MomentCapacityTable");
            }
            set
            {
                cElement.SetValue("MomentCapacityTable", value);
            }
        }
    }
}
