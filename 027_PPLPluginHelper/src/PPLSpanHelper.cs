/*
 * Wraps a PPL_Lib.PPLSpan so that its string-keyed attributes can be read and written as typed C#
 * properties. Each property getter calls one of GetValueDouble, GetValueString or GetValueBoolean
 * with a fixed key, and each setter passes the same key to SetValue. Nothing is cached, so every
 * access goes straight to the wrapped element. Three attributes hold one of a fixed set of
 * strings; paired switch methods turn each stored string into a nested enum and back, and they
 * throw on anything outside the set. The Category and Description attributes are
 * System.ComponentModel metadata that a property grid or similar designer can read to group and
 * label the properties.
 */
namespace PPL_Plugin_Helper
{
    public class PPLSpanHelper
    {
        /// <summary>
        /// The wrapped span. It is set once in the constructor and used by every property, so this
        /// class holds no attribute values of its own.
        /// </summary>
        private PPL_Lib.PPLSpan cElement;

        /// <summary>
        /// Stores the element without checking it. If null is passed, the failure only shows up as
        /// a NullReferenceException on the first property access, not here.
        /// </summary>
        public PPLSpanHelper(PPL_Lib.PPLSpan pElement)
        {
            cElement = pElement;
        }

        /// <summary>
        /// Get reference to base class element
        /// </summary>
        public PPL_Lib.PPLSpan Element
        {
            get { return cElement; }
        }

        /// <summary>
        /// The key passed to the element matches the Description text rather than always the
        /// property name. Tension_Type, for example, uses the key "Tension Type". A key must be
        /// spelled exactly as the element stores it.
        /// </summary>
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("CoordinateX")]
        public double CoordinateX
        {
            // Each read calls the element again, so a value changed through Element or by other
            // code is seen on the next read.
            get { return cElement.GetValueDouble("CoordinateX"); }
            set { cElement.SetValue("CoordinateX", value); }
        }

        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("CoordinateZ")]
        public double CoordinateZ
        {
            get { return cElement.GetValueDouble("CoordinateZ"); }
            set { cElement.SetValue("CoordinateZ", value); }
        }

        /// <summary>
        /// This property is enum-typed, but the element stores the value as text. The getter and
        /// setter translate between the two through the pair of switch methods below.
        /// </summary>
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("SpanType")]
        public SpanType_val SpanType
        {
            // A stored string outside the ten known values makes this getter throw. C# string
            // switches compare ordinally, so "primary" in lower case fails; a null string also
            // falls to the default case and throws.
            get { return String_to_SpanType_val(cElement.GetValueString("SpanType")); }
            // The enum is converted before SetValue is called. An undefined value such as
            // (SpanType_val)42 therefore throws without writing anything, and the element keeps
            // its old value.
            set { cElement.SetValue("SpanType", SpanType_val_to_String(value)); }
        }
        /// <summary>
        /// Maps the exact stored text to an enum member. It is the inverse of
        /// SpanType_val_to_String, and the two must list the same pairs or a value written by the
        /// setter could not be read back.
        /// </summary>
        private SpanType_val String_to_SpanType_val(string pKey)
        {
            switch (pKey)
            {
                case "Primary":
                    return SpanType_val.Primary;

                case "Secondary":
                    return SpanType_val.Secondary;

                case "Service":
                    return SpanType_val.Service;

                case "Neutral":
                    return SpanType_val.Neutral;

                case "Telco":
                    return SpanType_val.Telco;

                case "CATV":
                    return SpanType_val.CATV;

                case "Fiber":
                    return SpanType_val.Fiber;

                // The stored text has a hyphen, which is not allowed in an identifier, so the enum
                // member uses an underscore: "Sub-Transmission" maps to Sub_Transmission.
                case "Sub-Transmission":
                    return SpanType_val.Sub_Transmission;

                case "Other":
                    return SpanType_val.Other;

                case "Unknown":
                    return SpanType_val.Unknown;

                default:
                    throw new System.Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Turns a member back into the exact text the element stores. A member added to
        /// SpanType_val without a case here makes the setter throw "enum value unexpected".
        /// </summary>
        private string SpanType_val_to_String(SpanType_val pKey)
        {
            switch (pKey)
            {
                case SpanType_val.Primary:
                    return "Primary";

                case SpanType_val.Secondary:
                    return "Secondary";

                case SpanType_val.Service:
                    return "Service";

                case SpanType_val.Neutral:
                    return "Neutral";

                case SpanType_val.Telco:
                    return "Telco";

                case SpanType_val.CATV:
                    return "CATV";

                case SpanType_val.Fiber:
                    return "Fiber";

                case SpanType_val.Sub_Transmission:
                    return "Sub-Transmission";

                case SpanType_val.Other:
                    return "Other";

                case SpanType_val.Unknown:
                    return "Unknown";

                default:
                    throw new System.Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// Members take the implicit values 0 to 9 in declaration order, so default(SpanType_val)
        /// is Primary. The Description attributes repeat the stored strings, but the conversion
        /// methods never read them. The switch tables alone decide what is stored.
        /// </summary>
        public enum SpanType_val
        {
            [System.ComponentModel.Description("Primary")]
            Primary,
            [System.ComponentModel.Description("Secondary")]
            Secondary,
            [System.ComponentModel.Description("Service")]
            Service,
            [System.ComponentModel.Description("Neutral")]
            Neutral,
            [System.ComponentModel.Description("Telco")]
            Telco,
            [System.ComponentModel.Description("CATV")]
            CATV,
            [System.ComponentModel.Description("Fiber")]
            Fiber,
            [System.ComponentModel.Description("Sub-Transmission")]
            Sub_Transmission,
            [System.ComponentModel.Description("Other")]
            Other,
            [System.ComponentModel.Description("Unknown")]
            Unknown
        }

        /// <summary>
        /// Owner and Type are passed through as plain strings with no validation, unlike the
        /// enum-backed attributes.
        /// </summary>
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("Owner")]
        public string Owner
        {
            get { return cElement.GetValueString("Owner"); }
            set { cElement.SetValue("Owner", value); }
        }

        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("Type")]
        public string Type
        {
            get { return cElement.GetValueString("Type"); }
            set { cElement.SetValue("Type", value); }
        }

        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("CoordinateA")]
        public double CoordinateA
        {
            get { return cElement.GetValueDouble("CoordinateA"); }
            set { cElement.SetValue("CoordinateA", value); }
        }

        /// <summary>
        /// The value is handed over as given; this class converts no units, whatever the key name
        /// says.
        /// </summary>
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("SpanDistanceInInches")]
        public double SpanDistanceInInches
        {
            get { return cElement.GetValueDouble("SpanDistanceInInches"); }
            set { cElement.SetValue("SpanDistanceInInches", value); }
        }

        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("SpanEndHeightDelta")]
        public double SpanEndHeightDelta
        {
            get { return cElement.GetValueDouble("SpanEndHeightDelta"); }
            set { cElement.SetValue("SpanEndHeightDelta", value); }
        }

        /// <summary>
        /// Properties are grouped by their Category attribute, not by where they sit in this class.
        /// ConductorDiameter, further down, belongs to "Standard" even though it lies among the
        /// "Tension Sag" properties.
        /// </summary>
        [System.ComponentModel.Category("Tension Sag")]
        [System.ComponentModel.Description("MidspanDeflection")]
        public double MidspanDeflection
        {
            get { return cElement.GetValueDouble("MidspanDeflection"); }
            set { cElement.SetValue("MidspanDeflection", value); }
        }

        /// <summary>
        /// The key "Tension Type" contains a space, while the property name uses an underscore
        /// instead.
        /// </summary>
        [System.ComponentModel.Category("Tension Sag")]
        [System.ComponentModel.Description("Tension Type")]
        public Tension_Type_val Tension_Type
        {
            // Throws when the stored text is not one of the six strings listed in
            // String_to_Tension_Type_val, including a null or differently cased string.
            get { return String_to_Tension_Type_val(cElement.GetValueString("Tension Type")); }
            set { cElement.SetValue("Tension Type", Tension_Type_val_to_String(value)); }
        }
        /// <summary>
        /// Spaces in the stored text become underscores in the member names: "Sag to Tension" maps
        /// to Sag_to_Tension and "Sag Table" to Sag_Table. A match must be exact, so a trailing
        /// space or a different case throws.
        /// </summary>
        private Tension_Type_val String_to_Tension_Type_val(string pKey)
        {
            switch (pKey)
            {
                case "Static":
                    return Tension_Type_val.Static;

                case "Slack":
                    return Tension_Type_val.Slack;

                case "Table":
                    return Tension_Type_val.Table;

                case "Sag to Tension":
                    return Tension_Type_val.Sag_to_Tension;

                case "Sag Table":
                    return Tension_Type_val.Sag_Table;

                case "Tension to Sag":
                    return Tension_Type_val.Tension_to_Sag;

                default:
                    throw new System.Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Must stay the exact inverse of String_to_Tension_Type_val; a round trip through the
        /// setter and getter depends on it.
        /// </summary>
        private string Tension_Type_val_to_String(Tension_Type_val pKey)
        {
            switch (pKey)
            {
                case Tension_Type_val.Static:
                    return "Static";

                case Tension_Type_val.Slack:
                    return "Slack";

                case Tension_Type_val.Table:
                    return "Table";

                case Tension_Type_val.Sag_to_Tension:
                    return "Sag to Tension";

                case Tension_Type_val.Sag_Table:
                    return "Sag Table";

                case Tension_Type_val.Tension_to_Sag:
                    return "Tension to Sag";

                default:
                    throw new System.Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// Implicit values run from 0 (Static) to 5 (Tension_to_Sag). Only the order of declaration
        /// fixes these numbers, so reordering members changes any stored or cast integer values but
        /// not the strings written to the element.
        /// </summary>
        public enum Tension_Type_val
        {
            [System.ComponentModel.Description("Static")]
            Static,
            [System.ComponentModel.Description("Slack")]
            Slack,
            [System.ComponentModel.Description("Table")]
            Table,
            [System.ComponentModel.Description("Sag to Tension")]
            Sag_to_Tension,
            [System.ComponentModel.Description("Sag Table")]
            Sag_Table,
            [System.ComponentModel.Description("Tension to Sag")]
            Tension_to_Sag
        }

        [System.ComponentModel.Category("Tension Sag")]
        [System.ComponentModel.Description("Tension")]
        public double Tension
        {
            get { return cElement.GetValueDouble("Tension"); }
            set { cElement.SetValue("Tension", value); }
        }

        /// <summary>
        /// TensionTable and SagTable are returned and stored as raw strings. Any structure in them
        /// is left to the element and its callers, not parsed here.
        /// </summary>
        [System.ComponentModel.Category("Tension Sag")]
        [System.ComponentModel.Description("TensionTable")]
        public string TensionTable
        {
            get { return cElement.GetValueString("TensionTable"); }
            set { cElement.SetValue("TensionTable", value); }
        }

        [System.ComponentModel.Category("Tension Sag")]
        [System.ComponentModel.Description("SagTable")]
        public string SagTable
        {
            get { return cElement.GetValueString("SagTable"); }
            set { cElement.SetValue("SagTable", value); }
        }

        [System.ComponentModel.Category("Tension Sag")]
        [System.ComponentModel.Description("SlackTension")]
        public double SlackTension
        {
            get { return cElement.GetValueDouble("SlackTension"); }
            set { cElement.SetValue("SlackTension", value); }
        }

        [System.ComponentModel.Category("Tension Sag")]
        [System.ComponentModel.Description("RatedStrength")]
        public double RatedStrength
        {
            get { return cElement.GetValueDouble("RatedStrength"); }
            set { cElement.SetValue("RatedStrength", value); }
        }

        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("ConductorDiameter")]
        public double ConductorDiameter
        {
            get { return cElement.GetValueDouble("ConductorDiameter"); }
            set { cElement.SetValue("ConductorDiameter", value); }
        }

        /// <summary>
        /// Boolean attributes use GetValueBoolean for reading, while the setter uses the same
        /// SetValue call as every other property.
        /// </summary>
        [System.ComponentModel.Category("Temperature")]
        [System.ComponentModel.Description("OverrideTemp")]
        public bool OverrideTemp
        {
            get { return cElement.GetValueBoolean("OverrideTemp"); }
            set { cElement.SetValue("OverrideTemp", value); }
        }

        [System.ComponentModel.Category("Temperature")]
        [System.ComponentModel.Description("Temperature")]
        public double Temperature
        {
            get { return cElement.GetValueDouble("Temperature"); }
            set { cElement.SetValue("Temperature", value); }
        }

        [System.ComponentModel.Category("Temperature")]
        [System.ComponentModel.Description("TempMin")]
        public double TempMin
        {
            get { return cElement.GetValueDouble("TempMin"); }
            set { cElement.SetValue("TempMin", value); }
        }

        [System.ComponentModel.Category("Temperature")]
        [System.ComponentModel.Description("TempMax")]
        public double TempMax
        {
            get { return cElement.GetValueDouble("TempMax"); }
            set { cElement.SetValue("TempMax", value); }
        }

        /// <summary>
        /// The "Phys Const" group is a display grouping only. Its values are plain doubles with no
        /// range checks here, so zero or negative values reach the element unchanged.
        /// </summary>
        [System.ComponentModel.Category("Phys Const")]
        [System.ComponentModel.Description("PoundsPerInch")]
        public double PoundsPerInch
        {
            get { return cElement.GetValueDouble("PoundsPerInch"); }
            set { cElement.SetValue("PoundsPerInch", value); }
        }

        [System.ComponentModel.Category("Phys Const")]
        [System.ComponentModel.Description("ModulusOfElasticity")]
        public double ModulusOfElasticity
        {
            get { return cElement.GetValueDouble("ModulusOfElasticity"); }
            set { cElement.SetValue("ModulusOfElasticity", value); }
        }

        [System.ComponentModel.Category("Phys Const")]
        [System.ComponentModel.Description("PercentSolid")]
        public double PercentSolid
        {
            get { return cElement.GetValueDouble("PercentSolid"); }
            set { cElement.SetValue("PercentSolid", value); }
        }

        [System.ComponentModel.Category("Phys Const")]
        [System.ComponentModel.Description("ThermalCoefficient")]
        public double ThermalCoefficient
        {
            get { return cElement.GetValueDouble("ThermalCoefficient"); }
            set { cElement.SetValue("ThermalCoefficient", value); }
        }

        [System.ComponentModel.Category("Phys Const")]
        [System.ComponentModel.Description("CreepCoefficient")]
        public double CreepCoefficient
        {
            get { return cElement.GetValueDouble("CreepCoefficient"); }
            set { cElement.SetValue("CreepCoefficient", value); }
        }

        [System.ComponentModel.Category("Tension Sag")]
        [System.ComponentModel.Description("IceAccumulationFactor")]
        public double IceAccumulationFactor
        {
            get { return cElement.GetValueDouble("IceAccumulationFactor"); }
            set { cElement.SetValue("IceAccumulationFactor", value); }
        }

        [System.ComponentModel.Category("Tension Sag")]
        [System.ComponentModel.Description("WindTensionFactor")]
        public double WindTensionFactor
        {
            get { return cElement.GetValueDouble("WindTensionFactor"); }
            set { cElement.SetValue("WindTensionFactor", value); }
        }

        [System.ComponentModel.Category("Tension Sag")]
        [System.ComponentModel.Description("WindDragCoef")]
        public double WindDragCoef
        {
            get { return cElement.GetValueDouble("WindDragCoef"); }
            set { cElement.SetValue("WindDragCoef", value); }
        }

        [System.ComponentModel.Category("Phys Const")]
        [System.ComponentModel.Description("VerticalOffset")]
        public double VerticalOffset
        {
            get { return cElement.GetValueDouble("VerticalOffset"); }
            set { cElement.SetValue("VerticalOffset", value); }
        }

        [System.ComponentModel.Category("Phys Const")]
        [System.ComponentModel.Description("HorizontalOffset")]
        public double HorizontalOffset
        {
            get { return cElement.GetValueDouble("HorizontalOffset"); }
            set { cElement.SetValue("HorizontalOffset", value); }
        }

        /// <summary>
        /// StopAtTap sits in the "Phys Const" group alongside the numeric constants, which matters
        /// only for how a grid displays it.
        /// </summary>
        [System.ComponentModel.Category("Phys Const")]
        [System.ComponentModel.Description("StopAtTap")]
        public bool StopAtTap
        {
            get { return cElement.GetValueBoolean("StopAtTap"); }
            set { cElement.SetValue("StopAtTap", value); }
        }

        /// <summary>
        /// The Junction properties are independent reads and writes. Setting BoxOffset or BoxLength
        /// does not switch HasInlineBox on, and clearing HasInlineBox does not reset them.
        /// </summary>
        [System.ComponentModel.Category("Junction")]
        [System.ComponentModel.Description("HasInlineBox")]
        public bool HasInlineBox
        {
            get { return cElement.GetValueBoolean("HasInlineBox"); }
            set { cElement.SetValue("HasInlineBox", value); }
        }

        [System.ComponentModel.Category("Junction")]
        [System.ComponentModel.Description("BoxOffset")]
        public double BoxOffset
        {
            get { return cElement.GetValueDouble("BoxOffset"); }
            set { cElement.SetValue("BoxOffset", value); }
        }

        [System.ComponentModel.Category("Junction")]
        [System.ComponentModel.Description("BoxLength")]
        public double BoxLength
        {
            get { return cElement.GetValueDouble("BoxLength"); }
            set { cElement.SetValue("BoxLength", value); }
        }

        [System.ComponentModel.Category("Junction")]
        [System.ComponentModel.Description("BoxDiameter")]
        public double BoxDiameter
        {
            get { return cElement.GetValueDouble("BoxDiameter"); }
            set { cElement.SetValue("BoxDiameter", value); }
        }

        [System.ComponentModel.Category("Junction")]
        [System.ComponentModel.Description("BoxWeight")]
        public double BoxWeight
        {
            get { return cElement.GetValueDouble("BoxWeight"); }
            set { cElement.SetValue("BoxWeight", value); }
        }

        /// <summary>
        /// As with the Junction group, HasDripLoop and the DripLoop sizes are stored separately.
        /// Nothing in this class ties the sizes to the flag.
        /// </summary>
        [System.ComponentModel.Category("DripLoop")]
        [System.ComponentModel.Description("HasDripLoop")]
        public bool HasDripLoop
        {
            get { return cElement.GetValueBoolean("HasDripLoop"); }
            set { cElement.SetValue("HasDripLoop", value); }
        }

        [System.ComponentModel.Category("DripLoop")]
        [System.ComponentModel.Description("DripLoopOffset")]
        public double DripLoopOffset
        {
            get { return cElement.GetValueDouble("DripLoopOffset"); }
            set { cElement.SetValue("DripLoopOffset", value); }
        }

        [System.ComponentModel.Category("DripLoop")]
        [System.ComponentModel.Description("DripLoopLength")]
        public double DripLoopLength
        {
            get { return cElement.GetValueDouble("DripLoopLength"); }
            set { cElement.SetValue("DripLoopLength", value); }
        }

        [System.ComponentModel.Category("DripLoop")]
        [System.ComponentModel.Description("DripLoopHeight")]
        public double DripLoopHeight
        {
            get { return cElement.GetValueDouble("DripLoopHeight"); }
            set { cElement.SetValue("DripLoopHeight", value); }
        }

        /// <summary>
        /// Like SpanType and Tension_Type, this property stores text and exposes an enum, and it
        /// throws on any stored string outside the eight known ones.
        /// </summary>
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("Modifier")]
        public Modifier_val Modifier
        {
            // The getter throws when the element holds text other than the eight Modifier strings,
            // for example an empty string.
            get { return String_to_Modifier_val(cElement.GetValueString("Modifier")); }
            set { cElement.SetValue("Modifier", Modifier_val_to_String(value)); }
        }
        /// <summary>
        /// Each stored string maps to one member, and the match is exact and case-sensitive.
        /// </summary>
        private Modifier_val String_to_Modifier_val(string pKey)
        {
            switch (pKey)
            {
                case "Drop":
                    return Modifier_val.Drop;

                case "Overlashed":
                    return Modifier_val.Overlashed;

                case "Bundled":
                    return Modifier_val.Bundled;

                case "Corrugated":
                    return Modifier_val.Corrugated;

                case "Flexpipe":
                    return Modifier_val.Flexpipe;

                case "Irregular":
                    return Modifier_val.Irregular;

                case "None":
                    return Modifier_val.None;

                // The parentheses and space in "(See Note)" cannot appear in an identifier, so
                // each becomes an underscore, giving the member _See_Note_.
                case "(See Note)":
                    return Modifier_val._See_Note_;

                default:
                    throw new System.Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Writes back exactly the strings that String_to_Modifier_val accepts, so a value set
        /// through this helper can always be read back through it.
        /// </summary>
        private string Modifier_val_to_String(Modifier_val pKey)
        {
            switch (pKey)
            {
                case Modifier_val.Drop:
                    return "Drop";

                case Modifier_val.Overlashed:
                    return "Overlashed";

                case Modifier_val.Bundled:
                    return "Bundled";

                case Modifier_val.Corrugated:
                    return "Corrugated";

                case Modifier_val.Flexpipe:
                    return "Flexpipe";

                case Modifier_val.Irregular:
                    return "Irregular";

                case Modifier_val.None:
                    return "None";

                case Modifier_val._See_Note_:
                    return "(See Note)";

                default:
                    throw new System.Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// None is an ordinary member with the value 6, not the default. default(Modifier_val) is
        /// Drop, the first member, so an uninitialized Modifier_val field reads as Drop rather than
        /// None.
        /// </summary>
        public enum Modifier_val
        {
            [System.ComponentModel.Description("Drop")]
            Drop,
            [System.ComponentModel.Description("Overlashed")]
            Overlashed,
            [System.ComponentModel.Description("Bundled")]
            Bundled,
            [System.ComponentModel.Description("Corrugated")]
            Corrugated,
            [System.ComponentModel.Description("Flexpipe")]
            Flexpipe,
            [System.ComponentModel.Description("Irregular")]
            Irregular,
            [System.ComponentModel.Description("None")]
            None,
            [System.ComponentModel.Description("(See Note)")]
            _See_Note_
        }
    }
}
