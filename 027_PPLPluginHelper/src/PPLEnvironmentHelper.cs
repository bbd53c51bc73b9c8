/*
 * Presents the string-keyed settings of a PPLEnvironment element as typed .NET properties that a
 * property-browsing UI can group by their Category attribute. No setting is stored in this class.
 * Each setting getter asks the wrapped element for the value under a fixed key, and each setter
 * writes back under that same key, so every read shows the element's current state. Numbers and
 * flags pass straight through GetValueDouble, GetValueBoolean and SetValue. Choice settings go
 * through a pair of private switch methods that translate between the stored label text and a
 * nested enum. Both directions throw an Exception for anything their switch does not list, rather
 * than substituting a default.
 */
using System;
using PPL_Lib;
using System.ComponentModel;

namespace PPL_Plugin_Helper
{
    /// <summary>
    /// The helper is a thin view over one element. Two helpers built over the same element read and
    /// write one shared set of values, because cElement is the only place state lives.
    /// </summary>
    public class PPLEnvironmentHelper
    {
        /// <summary>
        /// The only state the helper holds. It is set once by the constructor and never reassigned
        /// here, so every property works on the element passed at construction.
        /// </summary>
        PPLEnvironment cElement;

        /// <summary>
        /// Keeps the reference exactly as given, with no null check. A null element is accepted
        /// here and shows up only when a property calls a method on it.
        /// </summary>
        public PPLEnvironmentHelper(PPLEnvironment pElement)
        {
            cElement = pElement;
        }

        /// <summary>
        /// Exposes the wrapped element so callers can reach keys this class has no property for.
        /// Writes made directly to the element are visible at the next helper read, since the
        /// helper caches nothing.
        /// </summary>
        public PPLEnvironment Element { get { return cElement; } }

        /// <summary>
        /// Plain string pass-through with no conversion step, so the text comes back exactly as the
        /// element returns it. The Category attribute places it in the Standard group, and the
        /// Description repeats the key.
        /// </summary>
        [Category("Standard")]
        [Description("Name")]
        public string Name
        {
            get { return cElement.GetValueString("Name"); }
            set { cElement.SetValue("Name", value); }
        }

        /// <summary>
        /// Reads the "Method" label and maps it to Method_val. The setter writes the label text
        /// rather than the enum name, so GO_95 is stored as "GO 95", with a space instead of an
        /// underscore.
        /// </summary>
        [Category("Standard")]
        [Description("Method")]
        public Method_val Method
        {
            get { return String_to_Method_val(cElement.GetValueString("Method")); }
            set { cElement.SetValue("Method", Method_val_to_String(value)); }
        }

        /// <summary>
        /// Exact, case-sensitive match on the stored label. For example, "AS/NZS 7000" maps to
        /// AS_NZS_7000, while "nesc" or "GO_95" fall to default and throw. A null label also
        /// reaches default, because a switch on a null string matches no case label.
        /// </summary>
        private Method_val String_to_Method_val(String pKey)
        {
            switch (pKey)
            {
                case "NESC":
                    return Method_val.NESC;
                case "GO 95":
                    return Method_val.GO_95;
                case "ASCE":
                    return Method_val.ASCE;
                case "CSA":
                    return Method_val.CSA;
                case "AS/NZS 7000":
                    return Method_val.AS_NZS_7000;
                case "N/A":
                    return Method_val.N_A;
                default:
                    // The message does not include the unmatched text. The type is the base
                    // System.Exception, so a caller that wants to recover has to catch Exception
                    // itself.
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Inverse of String_to_Method_val, and the two must be kept in step. A new Method_val
        /// member with no case here makes the setter throw for it. A missing case in the reverse
        /// method makes the value unreadable once written.
        /// </summary>
        private String Method_val_to_String(Method_val pKey)
        {
            switch (pKey)
            {
                case Method_val.NESC:
                    return "NESC";
                case Method_val.GO_95:
                    return "GO 95";
                case Method_val.ASCE:
                    return "ASCE";
                case Method_val.CSA:
                    return "CSA";
                case Method_val.AS_NZS_7000:
                    return "AS/NZS 7000";
                case Method_val.N_A:
                    return "N/A";
                // Reached by an integer cast to Method_val that names no declared member, for
                // example (Method_val)42, since only the declared members have cases.
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// The stored labels contain the Greek capital delta character "Δ". The element must hold
        /// exactly that character for the getter to succeed; a label spelled "P-Delta" would throw.
        /// </summary>
        [Category("Solver")]
        [Description("Deflection")]
        public Deflection_val Deflection
        {
            get { return String_to_Deflection_val(cElement.GetValueString("Deflection")); }
            set { cElement.SetValue("Deflection", Deflection_val_to_String(value)); }
        }

        /// <summary>
        /// Example: the label "1 Iteration P-Δ" gives Deflection_1_Iteration_P_Delta. The enum
        /// names spell out Delta because the label text, with its spaces and symbol, cannot be used
        /// as a C# identifier.
        /// </summary>
        private Deflection_val String_to_Deflection_val(String pKey)
        {
            switch (pKey)
            {
                case "Linear":
                    return Deflection_val.Linear;
                case "1 Iteration P-Δ":
                    return Deflection_val.Deflection_1_Iteration_P_Delta;
                case "2nd Order P-Δ":
                    return Deflection_val.Deflection_2nd_Order_P_Delta;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Writes back the same "Δ" labels that String_to_Deflection_val accepts, so any value set
        /// through this property can be read back without error.
        /// </summary>
        private String Deflection_val_to_String(Deflection_val pKey)
        {
            switch (pKey)
            {
                case Deflection_val.Linear:
                    return "Linear";
                case Deflection_val.Deflection_1_Iteration_P_Delta:
                    return "1 Iteration P-Δ";
                case Deflection_val.Deflection_2nd_Order_P_Delta:
                    return "2nd Order P-Δ";
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// Two-way choice. "Fixed" is also a ReportingAngleMode label, but the two settings use
        /// different keys and different converters, so the shared text never crosses between them.
        /// </summary>
        [Category("Solver")]
        [Description("Fixity")]
        public Fixity_val Fixity
        {
            get { return String_to_Fixity_val(cElement.GetValueString("Fixity")); }
            set { cElement.SetValue("Fixity", Fixity_val_to_String(value)); }
        }

        /// <summary>
        /// Only "Fixed" and "Pinned" are accepted. Any other stored text, including an empty label,
        /// reaches default and throws from the Fixity getter.
        /// </summary>
        private Fixity_val String_to_Fixity_val(String pKey)
        {
            switch (pKey)
            {
                case "Fixed":
                    return Fixity_val.Fixed;
                case "Pinned":
                    return Fixity_val.Pinned;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Turns Fixity_val back into its label. The default branch runs only for an out-of-range
        /// cast value.
        /// </summary>
        private String Fixity_val_to_String(Fixity_val pKey)
        {
            switch (pKey)
            {
                case Fixity_val.Fixed:
                    return "Fixed";
                case Fixity_val.Pinned:
                    return "Pinned";
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// Stores the solver choice as the label "Legacy" or "Advanced" under the "Solver" key.
        /// </summary>
        [Category("Solver")]
        [Description("Solver")]
        public Solver_val Solver
        {
            get { return String_to_Solver_val(cElement.GetValueString("Solver")); }
            set { cElement.SetValue("Solver", Solver_val_to_String(value)); }
        }

        /// <summary>
        /// Case-sensitive match, so "legacy" in lower case is rejected and throws.
        /// </summary>
        private Solver_val String_to_Solver_val(String pKey)
        {
            switch (pKey)
            {
                case "Legacy":
                    return Solver_val.Legacy;
                case "Advanced":
                    return Solver_val.Advanced;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Exact inverse of String_to_Solver_val. Setting Advanced and then reading the property
        /// returns Advanced.
        /// </summary>
        private String Solver_val_to_String(Solver_val pKey)
        {
            switch (pKey)
            {
                case Solver_val.Legacy:
                    return "Legacy";
                case Solver_val.Advanced:
                    return "Advanced";
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// Stores the algorithm choice as its full label text, spaces included, under the
        /// "Algorithm" key.
        /// </summary>
        [Category("Solver")]
        [Description("Algorithm")]
        public Algorithm_val Algorithm
        {
            get { return String_to_Algorithm_val(cElement.GetValueString("Algorithm")); }
            set { cElement.SetValue("Algorithm", Algorithm_val_to_String(value)); }
        }

        /// <summary>
        /// Example: "Conjugate Gradient" gives Conjugate_Gradient. "ConjugateGradient", without the
        /// space, throws.
        /// </summary>
        private Algorithm_val String_to_Algorithm_val(String pKey)
        {
            switch (pKey)
            {
                case "Cholesky Decomposition":
                    return Algorithm_val.Cholesky_Decomposition;
                case "Conjugate Gradient":
                    return Algorithm_val.Conjugate_Gradient;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Writes the spaced labels that String_to_Algorithm_val expects, which keeps the round
        /// trip lossless.
        /// </summary>
        private String Algorithm_val_to_String(Algorithm_val pKey)
        {
            switch (pKey)
            {
                case Algorithm_val.Cholesky_Decomposition:
                    return "Cholesky Decomposition";
                case Algorithm_val.Conjugate_Gradient:
                    return "Conjugate Gradient";
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// The largest choice set in this class. "Unset" and "N/A" are real, separate members here,
        /// not fallbacks: unrecognised text still throws rather than becoming Unset.
        /// </summary>
        [Category("Ice")]
        [Description("District")]
        public District_val District
        {
            get { return String_to_District_val(cElement.GetValueString("District")); }
            set { cElement.SetValue("District", District_val_to_String(value)); }
        }

        /// <summary>
        /// Example: "Warm Island" gives Warm_Island, and "Medium A" gives Medium_A, a different
        /// member from Medium. The match is exact and case-sensitive.
        /// </summary>
        private District_val String_to_District_val(String pKey)
        {
            switch (pKey)
            {
                case "Light":
                    return District_val.Light;
                case "Medium":
                    return District_val.Medium;
                case "Medium A":
                    return District_val.Medium_A;
                case "Medium B":
                    return District_val.Medium_B;
                case "Heavy":
                    return District_val.Heavy;
                case "Severe":
                    return District_val.Severe;
                case "Manual":
                    return District_val.Manual;
                case "Warm Island":
                    return District_val.Warm_Island;
                case "Special":
                    return District_val.Special;
                case "Unset":
                    return District_val.Unset;
                case "N/A":
                    return District_val.N_A;
                default:
                    // Unlisted text, such as "Medium C", lands here, so a District label that this
                    // switch does not list makes the getter throw.
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// District_val back to its label. Medium_A becomes "Medium A", and string-to-enum turns it
        /// back into Medium_A.
        /// </summary>
        private String District_val_to_String(District_val pKey)
        {
            switch (pKey)
            {
                case District_val.Light:
                    return "Light";
                case District_val.Medium:
                    return "Medium";
                case District_val.Medium_A:
                    return "Medium A";
                case District_val.Medium_B:
                    return "Medium B";
                case District_val.Heavy:
                    return "Heavy";
                case District_val.Severe:
                    return "Severe";
                case District_val.Manual:
                    return "Manual";
                case District_val.Warm_Island:
                    return "Warm Island";
                case District_val.Special:
                    return "Special";
                case District_val.Unset:
                    return "Unset";
                case District_val.N_A:
                    return "N/A";
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// A double passed straight through. No range check is made here, so negative or NaN values
        /// reach the element unchanged.
        /// </summary>
        [Category("Ice")]
        [Description("Radial Ice")]
        public double Radial_Ice
        {
            get { return cElement.GetValueDouble("Radial Ice"); }
            set { cElement.SetValue("Radial Ice", value); }
        }

        /// <summary>
        /// The same pass-through pattern as Radial_Ice, under the "Ice Density" key.
        /// </summary>
        [Category("Ice")]
        [Description("Ice Density")]
        public double Ice_Density
        {
            get { return cElement.GetValueDouble("Ice Density"); }
            set { cElement.SetValue("Ice Density", value); }
        }

        /// <summary>
        /// Wind values are independent keys. Nothing here links Wind_Speed to Horiz_Wind_Pres, so
        /// setting one leaves the other as it was.
        /// </summary>
        [Category("Wind")]
        [Description("Wind Speed")]
        public double Wind_Speed
        {
            get { return cElement.GetValueDouble("Wind Speed"); }
            set { cElement.SetValue("Wind Speed", value); }
        }

        /// <summary>
        /// Pass-through double under the key "Horiz Wind Pres", with the key spelled exactly as
        /// written.
        /// </summary>
        [Category("Wind")]
        [Description("Horiz Wind Pres")]
        public double Horiz_Wind_Pres
        {
            get { return cElement.GetValueDouble("Horiz Wind Pres"); }
            set { cElement.SetValue("Horiz Wind Pres", value); }
        }

        /// <summary>
        /// Temperature, TempMin and TempMax are written separately. This class does not check that
        /// TempMin is at most TempMax.
        /// </summary>
        [Category("Temperature")]
        [Description("Temperature")]
        public double Temperature
        {
            get { return cElement.GetValueDouble("Temperature"); }
            set { cElement.SetValue("Temperature", value); }
        }

        /// <summary>
        /// Key "TempMin", with no space, unlike most keys in this class. A key with the wrong
        /// spelling would address a different setting.
        /// </summary>
        [Category("Temperature")]
        [Description("TempMin")]
        public double TempMin
        {
            get { return cElement.GetValueDouble("TempMin"); }
            set { cElement.SetValue("TempMin", value); }
        }

        /// <summary>
        /// Key "TempMax", handled the same way as TempMin.
        /// </summary>
        [Category("Temperature")]
        [Description("TempMax")]
        public double TempMax
        {
            get { return cElement.GetValueDouble("TempMax"); }
            set { cElement.SetValue("TempMax", value); }
        }

        /// <summary>
        /// The labels are four-digit year strings. The enum members carry a WindType_ prefix
        /// because a C# identifier cannot start with a digit.
        /// </summary>
        [Category("Wind")]
        [Description("WindType")]
        public WindType_val WindType
        {
            get { return String_to_WindType_val(cElement.GetValueString("WindType")); }
            set { cElement.SetValue("WindType", WindType_val_to_String(value)); }
        }

        /// <summary>
        /// Example: "2012" gives WindType_2012. A year with no case, such as "2022", falls to
        /// default and throws.
        /// </summary>
        private WindType_val String_to_WindType_val(String pKey)
        {
            switch (pKey)
            {
                case "1997":
                    return WindType_val.WindType_1997;
                case "2002":
                    return WindType_val.WindType_2002;
                case "2007":
                    return WindType_val.WindType_2007;
                case "2012":
                    return WindType_val.WindType_2012;
                case "2017":
                    return WindType_val.WindType_2017;
                case "N/A":
                    return WindType_val.N_A;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Writes the bare year text, such as WindType_2017 to "2017", matching what
        /// String_to_WindType_val reads.
        /// </summary>
        private String WindType_val_to_String(WindType_val pKey)
        {
            switch (pKey)
            {
                case WindType_val.WindType_1997:
                    return "1997";
                case WindType_val.WindType_2002:
                    return "2002";
                case WindType_val.WindType_2007:
                    return "2007";
                case WindType_val.WindType_2012:
                    return "2012";
                case WindType_val.WindType_2017:
                    return "2017";
                case WindType_val.N_A:
                    return "N/A";
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// Letter grades keep single-letter names. The digit grades "1" to "3" map to members
        /// prefixed Construction_Grade_ because identifiers cannot start with a digit.
        /// </summary>
        [Category("Standard")]
        [Description("Construction Grade")]
        public Construction_Grade_val Construction_Grade
        {
            get { return String_to_Construction_Grade_val(cElement.GetValueString("Construction Grade")); }
            set { cElement.SetValue("Construction Grade", Construction_Grade_val_to_String(value)); }
        }

        /// <summary>
        /// Case order A, F, B, C follows the enum declaration. The order of cases in a switch does
        /// not affect which one matches.
        /// </summary>
        private Construction_Grade_val String_to_Construction_Grade_val(String pKey)
        {
            switch (pKey)
            {
                case "A":
                    return Construction_Grade_val.A;
                case "F":
                    return Construction_Grade_val.F;
                case "B":
                    return Construction_Grade_val.B;
                case "C":
                    return Construction_Grade_val.C;
                case "1":
                    return Construction_Grade_val.Construction_Grade_1;
                case "2":
                    return Construction_Grade_val.Construction_Grade_2;
                case "3":
                    return Construction_Grade_val.Construction_Grade_3;
                case "N/A":
                    return Construction_Grade_val.N_A;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Example: Construction_Grade_2 is written as "2". That is the label text, not the
        /// member's numeric value, which is 5.
        /// </summary>
        private String Construction_Grade_val_to_String(Construction_Grade_val pKey)
        {
            switch (pKey)
            {
                case Construction_Grade_val.A:
                    return "A";
                case Construction_Grade_val.F:
                    return "F";
                case Construction_Grade_val.B:
                    return "B";
                case Construction_Grade_val.C:
                    return "C";
                case Construction_Grade_val.Construction_Grade_1:
                    return "1";
                case Construction_Grade_val.Construction_Grade_2:
                    return "2";
                case Construction_Grade_val.Construction_Grade_3:
                    return "3";
                case Construction_Grade_val.N_A:
                    return "N/A";
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// "None" is a stored label that maps to the member None. It does not mean the value is
        /// absent.
        /// </summary>
        [Category("Standard")]
        [Description("Crossing Conditions")]
        public Crossing_Conditions_val Crossing_Conditions
        {
            get { return String_to_Crossing_Conditions_val(cElement.GetValueString("Crossing Conditions")); }
            set { cElement.SetValue("Crossing Conditions", Crossing_Conditions_val_to_String(value)); }
        }

        /// <summary>
        /// Only the three labels below are accepted. Empty text, or "none" in lower case, throws.
        /// </summary>
        private Crossing_Conditions_val String_to_Crossing_Conditions_val(String pKey)
        {
            switch (pKey)
            {
                case "Unknown":
                    return Crossing_Conditions_val.Unknown;
                case "None":
                    return Crossing_Conditions_val.None;
                case "At Crossing":
                    return Crossing_Conditions_val.At_Crossing;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Inverse mapping. At_Crossing is written as "At Crossing", with a space.
        /// </summary>
        private String Crossing_Conditions_val_to_String(Crossing_Conditions_val pKey)
        {
            switch (pKey)
            {
                case Crossing_Conditions_val.Unknown:
                    return "Unknown";
                case Crossing_Conditions_val.None:
                    return "None";
                case Crossing_Conditions_val.At_Crossing:
                    return "At Crossing";
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// Two-way choice stored under the key "Installation or Replacement".
        /// </summary>
        [Category("Standard")]
        [Description("Installation or Replacement")]
        public Installation_or_Replacement_val Installation_or_Replacement
        {
            get { return String_to_Installation_or_Replacement_val(cElement.GetValueString("Installation or Replacement")); }
            set { cElement.SetValue("Installation or Replacement", Installation_or_Replacement_val_to_String(value)); }
        }

        /// <summary>
        /// Example: "At Replacement" gives At_Replacement. A bare "Replacement" throws.
        /// </summary>
        private Installation_or_Replacement_val String_to_Installation_or_Replacement_val(String pKey)
        {
            switch (pKey)
            {
                case "At Installation":
                    return Installation_or_Replacement_val.At_Installation;
                case "At Replacement":
                    return Installation_or_Replacement_val.At_Replacement;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Writes "At Installation" or "At Replacement", keeping the round trip exact.
        /// </summary>
        private String Installation_or_Replacement_val_to_String(Installation_or_Replacement_val pKey)
        {
            switch (pKey)
            {
                case Installation_or_Replacement_val.At_Installation:
                    return "At Installation";
                case Installation_or_Replacement_val.At_Replacement:
                    return "At Replacement";
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// Boolean pass-through through GetValueBoolean and the bool SetValue call, with no
        /// conversion in this class.
        /// </summary>
        [Category("Wind")]
        [Description("Override Wind")]
        public bool Override_Wind
        {
            get { return cElement.GetValueBoolean("Override Wind"); }
            set { cElement.SetValue("Override Wind", value); }
        }

        /// <summary>
        /// Double pass-through. No wrapping or range limit is applied to the angle here.
        /// </summary>
        [Category("Wind")]
        [Description("NomWindAngle")]
        public double NomWindAngle
        {
            get { return cElement.GetValueDouble("NomWindAngle"); }
            set { cElement.SetValue("NomWindAngle", value); }
        }

        /// <summary>
        /// The exposure letters B, C and D, plus N/A. "B" and "C" are also Construction_Grade
        /// labels, but each property has its own converter, so the texts do not clash.
        /// </summary>
        [Category("Standard")]
        [Description("Terrian Exposure")]
        public Terrian_Exposure_val Terrian_Exposure
        {
            get { return String_to_Terrian_Exposure_val(cElement.GetValueString("Terrian Exposure")); }
            set { cElement.SetValue("Terrian Exposure", Terrian_Exposure_val_to_String(value)); }
        }

        /// <summary>
        /// Exact match. "b" in lower case throws.
        /// </summary>
        private Terrian_Exposure_val String_to_Terrian_Exposure_val(String pKey)
        {
            switch (pKey)
            {
                case "B":
                    return Terrian_Exposure_val.B;
                case "C":
                    return Terrian_Exposure_val.C;
                case "D":
                    return Terrian_Exposure_val.D;
                case "N/A":
                    return Terrian_Exposure_val.N_A;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Writes the single letter or "N/A" for the chosen member.
        /// </summary>
        private String Terrian_Exposure_val_to_String(Terrian_Exposure_val pKey)
        {
            switch (pKey)
            {
                case Terrian_Exposure_val.B:
                    return "B";
                case Terrian_Exposure_val.C:
                    return "C";
                case Terrian_Exposure_val.D:
                    return "D";
                case Terrian_Exposure_val.N_A:
                    return "N/A";
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// Double pass-through in the Standard group.
        /// </summary>
        [Category("Standard")]
        [Description("Force Coef")]
        public double Force_Coef
        {
            get { return cElement.GetValueDouble("Force Coef"); }
            set { cElement.SetValue("Force Coef", value); }
        }

        /// <summary>
        /// Boolean pass-through grouped under ANSI.
        /// </summary>
        [Category("ANSI")]
        [Description("Apply FSR")]
        public bool Apply_FSR
        {
            get { return cElement.GetValueBoolean("Apply FSR"); }
            set { cElement.SetValue("Apply FSR", value); }
        }

        /// <summary>
        /// This group's name matches a Method label, but this class does not hide or block these
        /// factors when Method is something else. They are read and written regardless.
        /// </summary>
        [Category("AS/NZS 7000")]
        [Description("Strength Reduction Factor")]
        public double Strength_Reduction_Factor
        {
            get { return cElement.GetValueDouble("Strength Reduction Factor"); }
            set { cElement.SetValue("Strength Reduction Factor", value); }
        }

        /// <summary>
        /// Independent double key. Setting it does not change any of the other AS/NZS 7000 factors.
        /// </summary>
        [Category("AS/NZS 7000")]
        [Description("Load Duration Factor")]
        public double Load_Duration_Factor
        {
            get { return cElement.GetValueDouble("Load Duration Factor"); }
            set { cElement.SetValue("Load Duration Factor", value); }
        }

        /// <summary>
        /// Double pass-through with no range check applied.
        /// </summary>
        [Category("AS/NZS 7000")]
        [Description("Immaturity Factor")]
        public double Immaturity_Factor
        {
            get { return cElement.GetValueDouble("Immaturity Factor"); }
            set { cElement.SetValue("Immaturity Factor", value); }
        }

        /// <summary>
        /// Double pass-through with no range check applied.
        /// </summary>
        [Category("AS/NZS 7000")]
        [Description("Shaving Factor")]
        public double Shaving_Factor
        {
            get { return cElement.GetValueDouble("Shaving Factor"); }
            set { cElement.SetValue("Shaving Factor", value); }
        }

        /// <summary>
        /// Double pass-through with no range check applied.
        /// </summary>
        [Category("AS/NZS 7000")]
        [Description("Processing Factor")]
        public double Processing_Factor
        {
            get { return cElement.GetValueDouble("Processing Factor"); }
            set { cElement.SetValue("Processing Factor", value); }
        }

        /// <summary>
        /// Double pass-through, the last numeric factor in the AS/NZS 7000 group.
        /// </summary>
        [Category("AS/NZS 7000")]
        [Description("Degradation Factor")]
        public double Degradation_Factor
        {
            get { return cElement.GetValueDouble("Degradation Factor"); }
            set { cElement.SetValue("Degradation Factor", value); }
        }

        /// <summary>
        /// A choice between "Tip" and "Actual" under the "Shear Area" key.
        /// </summary>
        [Category("AS/NZS 7000")]
        [Description("Shear Area")]
        public Shear_Area_val Shear_Area
        {
            get { return String_to_Shear_Area_val(cElement.GetValueString("Shear Area")); }
            set { cElement.SetValue("Shear Area", Shear_Area_val_to_String(value)); }
        }

        /// <summary>
        /// Any text other than "Tip" or "Actual" throws from the Shear_Area getter.
        /// </summary>
        private Shear_Area_val String_to_Shear_Area_val(String pKey)
        {
            switch (pKey)
            {
                case "Tip":
                    return Shear_Area_val.Tip;
                case "Actual":
                    return Shear_Area_val.Actual;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Inverse of String_to_Shear_Area_val. Tip is written as "Tip".
        /// </summary>
        private String Shear_Area_val_to_String(Shear_Area_val pKey)
        {
            switch (pKey)
            {
                case Shear_Area_val.Tip:
                    return "Tip";
                case Shear_Area_val.Actual:
                    return "Actual";
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// A three-state choice (Auto, Yes or No) rather than a bool. Its companion amount,
        /// CrossarmAllowance, is a separate key that this class never ties to it, so choosing No
        /// leaves that amount untouched.
        /// </summary>
        [Category("Allowances")]
        [Description("ApplyCrossarmAllowance")]
        public ApplyCrossarmAllowance_val ApplyCrossarmAllowance
        {
            get { return String_to_ApplyCrossarmAllowance_val(cElement.GetValueString("ApplyCrossarmAllowance")); }
            set { cElement.SetValue("ApplyCrossarmAllowance", ApplyCrossarmAllowance_val_to_String(value)); }
        }

        /// <summary>
        /// Example: "Auto" gives Auto. "auto" in lower case throws.
        /// </summary>
        private ApplyCrossarmAllowance_val String_to_ApplyCrossarmAllowance_val(String pKey)
        {
            switch (pKey)
            {
                case "Auto":
                    return ApplyCrossarmAllowance_val.Auto;
                case "Yes":
                    return ApplyCrossarmAllowance_val.Yes;
                case "No":
                    return ApplyCrossarmAllowance_val.No;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Writes the label matching each member, restoring the exact text that
        /// String_to_ApplyCrossarmAllowance_val reads.
        /// </summary>
        private String ApplyCrossarmAllowance_val_to_String(ApplyCrossarmAllowance_val pKey)
        {
            switch (pKey)
            {
                case ApplyCrossarmAllowance_val.Auto:
                    return "Auto";
                case ApplyCrossarmAllowance_val.Yes:
                    return "Yes";
                case ApplyCrossarmAllowance_val.No:
                    return "No";
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// The allowance amount, as a double pass-through. It is stored regardless of the
        /// ApplyCrossarmAllowance setting.
        /// </summary>
        [Category("Allowances")]
        [Description("CrossarmAllowance")]
        public double CrossarmAllowance
        {
            get { return cElement.GetValueDouble("CrossarmAllowance"); }
            set { cElement.SetValue("CrossarmAllowance", value); }
        }

        /// <summary>
        /// Uses its own enum, with the same members as ApplyCrossarmAllowance_val. The two enums
        /// are distinct types, so a value of one cannot be assigned to the other without a cast.
        /// </summary>
        [Category("Allowances")]
        [Description("ApplyCableAllowance")]
        public ApplyCableAllowance_val ApplyCableAllowance
        {
            get { return String_to_ApplyCableAllowance_val(cElement.GetValueString("ApplyCableAllowance")); }
            set { cElement.SetValue("ApplyCableAllowance", ApplyCableAllowance_val_to_String(value)); }
        }

        /// <summary>
        /// Same label set as the crossarm converter, but a separate method, so a change to one does
        /// not carry over to the other.
        /// </summary>
        private ApplyCableAllowance_val String_to_ApplyCableAllowance_val(String pKey)
        {
            switch (pKey)
            {
                case "Auto":
                    return ApplyCableAllowance_val.Auto;
                case "Yes":
                    return ApplyCableAllowance_val.Yes;
                case "No":
                    return ApplyCableAllowance_val.No;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Inverse mapping for the cable allowance choice.
        /// </summary>
        private String ApplyCableAllowance_val_to_String(ApplyCableAllowance_val pKey)
        {
            switch (pKey)
            {
                case ApplyCableAllowance_val.Auto:
                    return "Auto";
                case ApplyCableAllowance_val.Yes:
                    return "Yes";
                case ApplyCableAllowance_val.No:
                    return "No";
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// The cable allowance amount, as an independent double key.
        /// </summary>
        [Category("Allowances")]
        [Description("CableAllowance")]
        public double CableAllowance
        {
            get { return cElement.GetValueDouble("CableAllowance"); }
            set { cElement.SetValue("CableAllowance", value); }
        }

        /// <summary>
        /// The property name gets an Attr_ prefix because an identifier cannot start with "250".
        /// The stored key is "250 Rule".
        /// </summary>
        [Category("NESC")]
        [Description("250 Rule")]
        public Attr_250_Rule_val Attr_250_Rule
        {
            get { return String_to_Attr_250_Rule_val(cElement.GetValueString("250 Rule")); }
            set { cElement.SetValue("250 Rule", Attr_250_Rule_val_to_String(value)); }
        }

        /// <summary>
        /// Example: "Rule 250B Alternate" gives Rule_250B_Alternate, a separate member from
        /// Rule_250B.
        /// </summary>
        private Attr_250_Rule_val String_to_Attr_250_Rule_val(String pKey)
        {
            switch (pKey)
            {
                case "Rule 250B":
                    return Attr_250_Rule_val.Rule_250B;
                case "Rule 250B Alternate":
                    return Attr_250_Rule_val.Rule_250B_Alternate;
                case "Rule 250C":
                    return Attr_250_Rule_val.Rule_250C;
                case "Rule 250D":
                    return Attr_250_Rule_val.Rule_250D;
                case "N/A":
                    return Attr_250_Rule_val.N_A;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Writes the full "Rule 250…" label, or "N/A" for N_A.
        /// </summary>
        private String Attr_250_Rule_val_to_String(Attr_250_Rule_val pKey)
        {
            switch (pKey)
            {
                case Attr_250_Rule_val.Rule_250B:
                    return "Rule 250B";
                case Attr_250_Rule_val.Rule_250B_Alternate:
                    return "Rule 250B Alternate";
                case Attr_250_Rule_val.Rule_250C:
                    return "Rule 250C";
                case Attr_250_Rule_val.Rule_250D:
                    return "Rule 250D";
                case Attr_250_Rule_val.N_A:
                    return "N/A";
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// Pole load factors in five directions. The Guy and Anchor groups repeat the same five
        /// names with a "Guy " or "Anchor " prefix in the key, so the prefix alone selects which
        /// setting is addressed.
        /// </summary>
        [Category("Pole LFs")]
        [Description("Vertical LF")]
        public double Vertical_LF
        {
            get { return cElement.GetValueDouble("Vertical LF"); }
            set { cElement.SetValue("Vertical LF", value); }
        }

        /// <summary>
        /// Double pass-through. Its key has no space inside "TransWind".
        /// </summary>
        [Category("Pole LFs")]
        [Description("TransWind LF")]
        public double TransWind_LF
        {
            get { return cElement.GetValueDouble("TransWind LF"); }
            set { cElement.SetValue("TransWind LF", value); }
        }

        /// <summary>
        /// Double pass-through under the key "TransTension LF".
        /// </summary>
        [Category("Pole LFs")]
        [Description("TransTension LF")]
        public double TransTension_LF
        {
            get { return cElement.GetValueDouble("TransTension LF"); }
            set { cElement.SetValue("TransTension LF", value); }
        }

        /// <summary>
        /// Double pass-through under the key "GeneralLongitude LF".
        /// </summary>
        [Category("Pole LFs")]
        [Description("GeneralLongitude LF")]
        public double GeneralLongitude_LF
        {
            get { return cElement.GetValueDouble("GeneralLongitude LF"); }
            set { cElement.SetValue("GeneralLongitude LF", value); }
        }

        /// <summary>
        /// Double pass-through under the key "DeadendLongitude LF".
        /// </summary>
        [Category("Pole LFs")]
        [Description("DeadendLongitude LF")]
        public double DeadendLongitude_LF
        {
            get { return cElement.GetValueDouble("DeadendLongitude LF"); }
            set { cElement.SetValue("DeadendLongitude LF", value); }
        }

        /// <summary>
        /// Guy counterpart of Vertical_LF, stored under the key "Guy Vertical LF".
        /// </summary>
        [Category("Guy LFs")]
        [Description("Guy Vertical LF")]
        public double Guy_Vertical_LF
        {
            get { return cElement.GetValueDouble("Guy Vertical LF"); }
            set { cElement.SetValue("Guy Vertical LF", value); }
        }

        /// <summary>
        /// Guy counterpart of TransWind_LF.
        /// </summary>
        [Category("Guy LFs")]
        [Description("Guy TransWind LF")]
        public double Guy_TransWind_LF
        {
            get { return cElement.GetValueDouble("Guy TransWind LF"); }
            set { cElement.SetValue("Guy TransWind LF", value); }
        }

        /// <summary>
        /// Guy counterpart of TransTension_LF.
        /// </summary>
        [Category("Guy LFs")]
        [Description("Guy TransTension LF")]
        public double Guy_TransTension_LF
        {
            get { return cElement.GetValueDouble("Guy TransTension LF"); }
            set { cElement.SetValue("Guy TransTension LF", value); }
        }

        /// <summary>
        /// Guy counterpart of GeneralLongitude_LF.
        /// </summary>
        [Category("Guy LFs")]
        [Description("Guy GeneralLongitude LF")]
        public double Guy_GeneralLongitude_LF
        {
            get { return cElement.GetValueDouble("Guy GeneralLongitude LF"); }
            set { cElement.SetValue("Guy GeneralLongitude LF", value); }
        }

        /// <summary>
        /// Guy counterpart of DeadendLongitude_LF.
        /// </summary>
        [Category("Guy LFs")]
        [Description("Guy DeadendLongitude LF")]
        public double Guy_DeadendLongitude_LF
        {
            get { return cElement.GetValueDouble("Guy DeadendLongitude LF"); }
            set { cElement.SetValue("Guy DeadendLongitude LF", value); }
        }

        /// <summary>
        /// Anchor counterpart of Vertical_LF, stored under the key "Anchor Vertical LF".
        /// </summary>
        [Category("Anchor LFs")]
        [Description("Anchor Vertical LF")]
        public double Anchor_Vertical_LF
        {
            get { return cElement.GetValueDouble("Anchor Vertical LF"); }
            set { cElement.SetValue("Anchor Vertical LF", value); }
        }

        /// <summary>
        /// Anchor counterpart of TransWind_LF.
        /// </summary>
        [Category("Anchor LFs")]
        [Description("Anchor TransWind LF")]
        public double Anchor_TransWind_LF
        {
            get { return cElement.GetValueDouble("Anchor TransWind LF"); }
            set { cElement.SetValue("Anchor TransWind LF", value); }
        }

        /// <summary>
        /// Anchor counterpart of TransTension_LF.
        /// </summary>
        [Category("Anchor LFs")]
        [Description("Anchor TransTension LF")]
        public double Anchor_TransTension_LF
        {
            get { return cElement.GetValueDouble("Anchor TransTension LF"); }
            set { cElement.SetValue("Anchor TransTension LF", value); }
        }

        /// <summary>
        /// Anchor counterpart of GeneralLongitude_LF.
        /// </summary>
        [Category("Anchor LFs")]
        [Description("Anchor GeneralLongitude LF")]
        public double Anchor_GeneralLongitude_LF
        {
            get { return cElement.GetValueDouble("Anchor GeneralLongitude LF"); }
            set { cElement.SetValue("Anchor GeneralLongitude LF", value); }
        }

        /// <summary>
        /// Anchor counterpart of DeadendLongitude_LF.
        /// </summary>
        [Category("Anchor LFs")]
        [Description("Anchor DeadendLongitude LF")]
        public double Anchor_DeadendLongitude_LF
        {
            get { return cElement.GetValueDouble("Anchor DeadendLongitude LF"); }
            set { cElement.SetValue("Anchor DeadendLongitude LF", value); }
        }

        /// <summary>
        /// Grouped under Standard, while the other strength factors below sit under Strength. The
        /// category affects only how a UI groups the property, not the stored key.
        /// </summary>
        [Category("Standard")]
        [Description("Pole Strength Factor")]
        public double Pole_Strength_Factor
        {
            get { return cElement.GetValueDouble("Pole Strength Factor"); }
            set { cElement.SetValue("Pole Strength Factor", value); }
        }

        /// <summary>
        /// Double pass-through under the key "Manufactured Pole Strength Factor".
        /// </summary>
        [Category("Strength")]
        [Description("Manufactured Pole Strength Factor")]
        public double Manufactured_Pole_Strength_Factor
        {
            get { return cElement.GetValueDouble("Manufactured Pole Strength Factor"); }
            set { cElement.SetValue("Manufactured Pole Strength Factor", value); }
        }

        /// <summary>
        /// Double pass-through with no range check applied.
        /// </summary>
        [Category("Strength")]
        [Description("Crossarm Strength Factor")]
        public double Crossarm_Strength_Factor
        {
            get { return cElement.GetValueDouble("Crossarm Strength Factor"); }
            set { cElement.SetValue("Crossarm Strength Factor", value); }
        }

        /// <summary>
        /// Double pass-through with no range check applied.
        /// </summary>
        [Category("Strength")]
        [Description("Guy Strength Factor")]
        public double Guy_Strength_Factor
        {
            get { return cElement.GetValueDouble("Guy Strength Factor"); }
            set { cElement.SetValue("Guy Strength Factor", value); }
        }

        /// <summary>
        /// Double pass-through with no range check applied.
        /// </summary>
        [Category("Strength")]
        [Description("Anchor Strength Factor")]
        public double Anchor_Strength_Factor
        {
            get { return cElement.GetValueDouble("Anchor Strength Factor"); }
            set { cElement.SetValue("Anchor Strength Factor", value); }
        }

        /// <summary>
        /// The key is spelled "PoleCapacityThreshhold", as written. A getter or setter using any
        /// other spelling would address a different setting.
        /// </summary>
        [Category("Threshold")]
        [Description("PoleCapacityThreshhold")]
        public double PoleCapacityThreshhold
        {
            get { return cElement.GetValueDouble("PoleCapacityThreshhold"); }
            set { cElement.SetValue("PoleCapacityThreshhold", value); }
        }

        /// <summary>
        /// Independent threshold double. Nothing here orders it against the At Cap or Near Cap
        /// thresholds.
        /// </summary>
        [Category("Threshold")]
        [Description("Guy Inadequate Thresh")]
        public double Guy_Inadequate_Thresh
        {
            get { return cElement.GetValueDouble("Guy Inadequate Thresh"); }
            set { cElement.SetValue("Guy Inadequate Thresh", value); }
        }

        /// <summary>
        /// Double pass-through under the key "Guy At Cap Thresh".
        /// </summary>
        [Category("Threshold")]
        [Description("Guy At Cap Thresh")]
        public double Guy_At_Cap_Thresh
        {
            get { return cElement.GetValueDouble("Guy At Cap Thresh"); }
            set { cElement.SetValue("Guy At Cap Thresh", value); }
        }

        /// <summary>
        /// Double pass-through under the key "Guy Near Cap Thresh".
        /// </summary>
        [Category("Threshold")]
        [Description("Guy Near Cap Thresh")]
        public double Guy_Near_Cap_Thresh
        {
            get { return cElement.GetValueDouble("Guy Near Cap Thresh"); }
            set { cElement.SetValue("Guy Near Cap Thresh", value); }
        }

        /// <summary>
        /// Double pass-through under the key "Span Cap Thresh".
        /// </summary>
        [Category("Threshold")]
        [Description("Span Cap Thresh")]
        public double Span_Cap_Thresh
        {
            get { return cElement.GetValueDouble("Span Cap Thresh"); }
            set { cElement.SetValue("Span Cap Thresh", value); }
        }

        /// <summary>
        /// Double pass-through. This and the next two buckling constants use separate keys.
        /// </summary>
        [Category("Buckling")]
        [Description("BucklingConstUnguyed")]
        public double BucklingConstUnguyed
        {
            get { return cElement.GetValueDouble("BucklingConstUnguyed"); }
            set { cElement.SetValue("BucklingConstUnguyed", value); }
        }

        /// <summary>
        /// Double pass-through under the key "BucklingConstGuyed".
        /// </summary>
        [Category("Buckling")]
        [Description("BucklingConstGuyed")]
        public double BucklingConstGuyed
        {
            get { return cElement.GetValueDouble("BucklingConstGuyed"); }
            set { cElement.SetValue("BucklingConstGuyed", value); }
        }

        /// <summary>
        /// Double pass-through under the key "BucklingConstGuyedDeadend".
        /// </summary>
        [Category("Buckling")]
        [Description("BucklingConstGuyedDeadend")]
        public double BucklingConstGuyedDeadend
        {
            get { return cElement.GetValueDouble("BucklingConstGuyedDeadend"); }
            set { cElement.SetValue("BucklingConstGuyedDeadend", value); }
        }

        /// <summary>
        /// Chooses between "Standard" and "Percent BCH". BucklingSectionPercentBCH holds the
        /// related percentage under its own key, and this class enforces no link between the two.
        /// </summary>
        [Category("Buckling")]
        [Description("SectionHeightMethod")]
        public SectionHeightMethod_val SectionHeightMethod
        {
            get { return String_to_SectionHeightMethod_val(cElement.GetValueString("SectionHeightMethod")); }
            set { cElement.SetValue("SectionHeightMethod", SectionHeightMethod_val_to_String(value)); }
        }

        /// <summary>
        /// Example: "Percent BCH" gives Percent_BCH. "PercentBCH", without the space, throws.
        /// </summary>
        private SectionHeightMethod_val String_to_SectionHeightMethod_val(String pKey)
        {
            switch (pKey)
            {
                case "Standard":
                    return SectionHeightMethod_val.Standard;
                case "Percent BCH":
                    return SectionHeightMethod_val.Percent_BCH;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Inverse mapping for the section height method.
        /// </summary>
        private String SectionHeightMethod_val_to_String(SectionHeightMethod_val pKey)
        {
            switch (pKey)
            {
                case SectionHeightMethod_val.Standard:
                    return "Standard";
                case SectionHeightMethod_val.Percent_BCH:
                    return "Percent BCH";
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// Double pass-through. It is stored even when SectionHeightMethod is Standard.
        /// </summary>
        [Category("Buckling")]
        [Description("BucklingSectionPercentBCH")]
        public double BucklingSectionPercentBCH
        {
            get { return cElement.GetValueDouble("BucklingSectionPercentBCH"); }
            set { cElement.SetValue("BucklingSectionPercentBCH", value); }
        }

        /// <summary>
        /// A choice of five modes. "Fixed" here is a different member from Fixity_val.Fixed,
        /// because each property has its own converter.
        /// </summary>
        [Category("Reporting")]
        [Description("ReportingAngleMode")]
        public ReportingAngleMode_val ReportingAngleMode
        {
            get { return String_to_ReportingAngleMode_val(cElement.GetValueString("ReportingAngleMode")); }
            set { cElement.SetValue("ReportingAngleMode", ReportingAngleMode_val_to_String(value)); }
        }

        /// <summary>
        /// Example: "Tip Deflection" gives Tip_Deflection. Any text not listed throws.
        /// </summary>
        private ReportingAngleMode_val String_to_ReportingAngleMode_val(String pKey)
        {
            switch (pKey)
            {
                case "Tip Deflection":
                    return ReportingAngleMode_val.Tip_Deflection;
                case "Wind":
                    return ReportingAngleMode_val.Wind;
                case "Load":
                    return ReportingAngleMode_val.Load;
                case "Relative":
                    return ReportingAngleMode_val.Relative;
                case "Fixed":
                    return ReportingAngleMode_val.Fixed;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Inverse mapping. Relative is written as "Relative".
        /// </summary>
        private String ReportingAngleMode_val_to_String(ReportingAngleMode_val pKey)
        {
            switch (pKey)
            {
                case ReportingAngleMode_val.Tip_Deflection:
                    return "Tip Deflection";
                case ReportingAngleMode_val.Wind:
                    return "Wind";
                case ReportingAngleMode_val.Load:
                    return "Load";
                case ReportingAngleMode_val.Relative:
                    return "Relative";
                case ReportingAngleMode_val.Fixed:
                    return "Fixed";
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// The angle as a double pass-through. This class does not use it to select a
        /// ReportingAngleMode.
        /// </summary>
        [Category("Reporting")]
        [Description("ReportingAngle")]
        public double ReportingAngle
        {
            get { return cElement.GetValueDouble("ReportingAngle"); }
            set { cElement.SetValue("ReportingAngle", value); }
        }

        /// <summary>
        /// Boolean pass-through. Each Cap signal flag below uses its own key.
        /// </summary>
        [Category("Reporting")]
        [Description("SpanCapSignal")]
        public bool SpanCapSignal
        {
            get { return cElement.GetValueBoolean("SpanCapSignal"); }
            set { cElement.SetValue("SpanCapSignal", value); }
        }

        /// <summary>
        /// Boolean pass-through under the key "ArmCapSignal".
        /// </summary>
        [Category("Reporting")]
        [Description("ArmCapSignal")]
        public bool ArmCapSignal
        {
            get { return cElement.GetValueBoolean("ArmCapSignal"); }
            set { cElement.SetValue("ArmCapSignal", value); }
        }

        /// <summary>
        /// Boolean pass-through under the key "GuyCapSignal".
        /// </summary>
        [Category("Reporting")]
        [Description("GuyCapSignal")]
        public bool GuyCapSignal
        {
            get { return cElement.GetValueBoolean("GuyCapSignal"); }
            set { cElement.SetValue("GuyCapSignal", value); }
        }

        /// <summary>
        /// Boolean pass-through under the key "AnchorCapSignal".
        /// </summary>
        [Category("Reporting")]
        [Description("AnchorCapSignal")]
        public bool AnchorCapSignal
        {
            get { return cElement.GetValueBoolean("AnchorCapSignal"); }
            set { cElement.SetValue("AnchorCapSignal", value); }
        }

        /// <summary>
        /// Boolean pass-through under the key "SimpleRendering".
        /// </summary>
        [Category("Reporting")]
        [Description("SimpleRendering")]
        public bool SimpleRendering
        {
            get { return cElement.GetValueBoolean("SimpleRendering"); }
            set { cElement.SetValue("SimpleRendering", value); }
        }

        /// <summary>
        /// Boolean pass-through under the key "CarryCapacityUp", the last reporting flag.
        /// </summary>
        [Category("Reporting")]
        [Description("CarryCapacityUp")]
        public bool CarryCapacityUp
        {
            get { return cElement.GetValueBoolean("CarryCapacityUp"); }
            set { cElement.SetValue("CarryCapacityUp", value); }
        }

        /// <summary>
        /// The Description attributes on the members repeat the label text, but the converters
        /// above do not read them; they hard-code the same strings. Changing a Description alone
        /// does not change what is stored or accepted.
        /// </summary>
        public enum Algorithm_val
        {
            [Description("Cholesky Decomposition")]
            Cholesky_Decomposition,
            [Description("Conjugate Gradient")]
            Conjugate_Gradient,
        };
        /// <summary>
        /// Members take the implicit values Auto = 0, Yes = 1 and No = 2. The setters store label
        /// text, so the numbers never reach the element.
        /// </summary>
        public enum ApplyCableAllowance_val
        {
            [Description("Auto")]
            Auto,
            [Description("Yes")]
            Yes,
            [Description("No")]
            No,
        };
        /// <summary>
        /// Same members and values as ApplyCableAllowance_val, but a separate type.
        /// </summary>
        public enum ApplyCrossarmAllowance_val
        {
            [Description("Auto")]
            Auto,
            [Description("Yes")]
            Yes,
            [Description("No")]
            No,
        };
        /// <summary>
        /// The implicit values run from Rule_250B = 0 to N_A = 4 in declaration order.
        /// </summary>
        public enum Attr_250_Rule_val
        {
            [Description("Rule 250B")]
            Rule_250B,
            [Description("Rule 250B Alternate")]
            Rule_250B_Alternate,
            [Description("Rule 250C")]
            Rule_250C,
            [Description("Rule 250D")]
            Rule_250D,
            [Description("N/A")]
            N_A,
        };
        /// <summary>
        /// Declaration order gives A = 0, F = 1, B = 2, C = 3, Construction_Grade_1 = 4 and so on
        /// up to N_A = 7. Reordering the members would change these numbers but not the stored
        /// labels.
        /// </summary>
        public enum Construction_Grade_val
        {
            [Description("A")]
            A,
            [Description("F")]
            F,
            [Description("B")]
            B,
            [Description("C")]
            C,
            [Description("1")]
            Construction_Grade_1,
            [Description("2")]
            Construction_Grade_2,
            [Description("3")]
            Construction_Grade_3,
            [Description("N/A")]
            N_A,
        };
        /// <summary>
        /// None here is an ordinary member with value 1, not an empty state.
        /// </summary>
        public enum Crossing_Conditions_val
        {
            [Description("Unknown")]
            Unknown,
            [Description("None")]
            None,
            [Description("At Crossing")]
            At_Crossing,
        };
        /// <summary>
        /// These Descriptions contain the same "Δ" character as the converter strings.
        /// </summary>
        public enum Deflection_val
        {
            [Description("Linear")]
            Linear,
            [Description("1 Iteration P-Δ")]
            Deflection_1_Iteration_P_Delta,
            [Description("2nd Order P-Δ")]
            Deflection_2nd_Order_P_Delta,
        };
        /// <summary>
        /// Implicit values go from Light = 0 to Unset = 9 and N_A = 10.
        /// </summary>
        public enum District_val
        {
            [Description("Light")]
            Light,
            [Description("Medium")]
            Medium,
            [Description("Medium A")]
            Medium_A,
            [Description("Medium B")]
            Medium_B,
            [Description("Heavy")]
            Heavy,
            [Description("Severe")]
            Severe,
            [Description("Manual")]
            Manual,
            [Description("Warm Island")]
            Warm_Island,
            [Description("Special")]
            Special,
            [Description("Unset")]
            Unset,
            [Description("N/A")]
            N_A,
        };
        /// <summary>
        /// Fixed = 0 and Pinned = 1.
        /// </summary>
        public enum Fixity_val
        {
            [Description("Fixed")]
            Fixed,
            [Description("Pinned")]
            Pinned,
        };
        /// <summary>
        /// At_Installation = 0 and At_Replacement = 1.
        /// </summary>
        public enum Installation_or_Replacement_val
        {
            [Description("At Installation")]
            At_Installation,
            [Description("At Replacement")]
            At_Replacement,
        };
        /// <summary>
        /// NESC = 0 through N_A = 5, in declaration order.
        /// </summary>
        public enum Method_val
        {
            [Description("NESC")]
            NESC,
            [Description("GO 95")]
            GO_95,
            [Description("ASCE")]
            ASCE,
            [Description("CSA")]
            CSA,
            [Description("AS/NZS 7000")]
            AS_NZS_7000,
            [Description("N/A")]
            N_A,
        };
        /// <summary>
        /// Five members, from Tip_Deflection = 0 to Fixed = 4.
        /// </summary>
        public enum ReportingAngleMode_val
        {
            [Description("Tip Deflection")]
            Tip_Deflection,
            [Description("Wind")]
            Wind,
            [Description("Load")]
            Load,
            [Description("Relative")]
            Relative,
            [Description("Fixed")]
            Fixed,
        };
        /// <summary>
        /// Standard = 0 and Percent_BCH = 1.
        /// </summary>
        public enum SectionHeightMethod_val
        {
            [Description("Standard")]
            Standard,
            [Description("Percent BCH")]
            Percent_BCH,
        };
        /// <summary>
        /// Tip = 0 and Actual = 1.
        /// </summary>
        public enum Shear_Area_val
        {
            [Description("Tip")]
            Tip,
            [Description("Actual")]
            Actual,
        };
        /// <summary>
        /// Legacy = 0 and Advanced = 1.
        /// </summary>
        public enum Solver_val
        {
            [Description("Legacy")]
            Legacy,
            [Description("Advanced")]
            Advanced,
        };
        /// <summary>
        /// The letters keep their own names, and N_A stands for the "N/A" label, because "/" is not
        /// allowed in an identifier.
        /// </summary>
        public enum Terrian_Exposure_val
        {
            [Description("B")]
            B,
            [Description("C")]
            C,
            [Description("D")]
            D,
            [Description("N/A")]
            N_A,
        };
        /// <summary>
        /// The member numbers are 0 to 5, not the years themselves. WindType_1997 has the value 0,
        /// and its year is only in the label "1997".
        /// </summary>
        public enum WindType_val
        {
            [Description("1997")]
            WindType_1997,
            [Description("2002")]
            WindType_2002,
            [Description("2007")]
            WindType_2007,
            [Description("2012")]
            WindType_2012,
            [Description("2017")]
            WindType_2017,
            [Description("N/A")]
            N_A,
        };
    }
}
