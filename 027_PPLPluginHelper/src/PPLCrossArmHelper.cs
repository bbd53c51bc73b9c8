/*
 * Wraps one cross-arm element and exposes its named values as typed properties, grouped for a
 * property grid under Standard, Brace, Dimensions, Physical, Analysis, Multi Pole and Material
 * categories. Every getter reads the element through a string key and every setter writes straight
 * back, so nothing is cached in the helper. Numbers go through the double reader, Count through
 * the integer reader, flags through the boolean reader, and free text through the string reader.
 * Five values are stored as display text but shown as enums: each has a private pair of switch
 * converters, one turning exact text into a member and one turning a member back into that text.
 * Both converters of a pair throw on anything outside the listed cases.
 */
using System;
using System.ComponentModel;
using PPL_Lib;

namespace PPL_Plugin_Helper
{
    public class PPLCrossArmHelper
    {
        /// <summary>
        /// As with the other enums here, member names use underscores where the stored text has
        /// spaces, and each description attribute holds the exact text the matching converters
        /// produce and accept.
        /// </summary>
        public enum Type_val
        {
            [DescriptionAttribute("Normal")]
            Normal,
            [DescriptionAttribute("Offset")]
            Offset,
            [DescriptionAttribute("Pole Extension")]
            Pole_Extension,
            [DescriptionAttribute("Full Gull")]
            Full_Gull,
            [DescriptionAttribute("Half Gull")]
            Half_Gull,
            [DescriptionAttribute("Standoff")]
            Standoff
        }
        /// <summary>
        /// The three accepted texts for the Braced value in the Brace category.
        /// </summary>
        public enum Braced_val
        {
            [DescriptionAttribute("Double")]
            Double,
            [DescriptionAttribute("Single")]
            Single,
            [DescriptionAttribute("None")]
            None
        }
        /// <summary>
        /// Only two accepted texts; any other stored text makes the Analysis_Mode getter throw.
        /// </summary>
        public enum Analysis_Mode_val
        {
            [DescriptionAttribute("Automatic")]
            Automatic,
            [DescriptionAttribute("Manual")]
            Manual
        }
        /// <summary>
        /// "Worst Axis" is the one text in this set with a space, mapped to Worst_Axis.
        /// </summary>
        public enum Analysis_Method_val
        {
            [DescriptionAttribute("Superposition")]
            Superposition,
            [DescriptionAttribute("Interaction")]
            Interaction,
            [DescriptionAttribute("Worst Axis")]
            Worst_Axis
        }
        /// <summary>
        /// Covers only the Material value; ArmMaterial and BraceMaterial further down are plain
        /// strings and are not checked against these members.
        /// </summary>
        public enum Material_val
        {
            [DescriptionAttribute("Wood")]
            Wood,
            [DescriptionAttribute("Steel")]
            Steel,
            [DescriptionAttribute("Composite")]
            Composite,
            [DescriptionAttribute("Other")]
            Other
        }
        /// <summary>
        /// The single piece of state: the cross-arm every property reads from and writes to.
        /// </summary>
        private PPL_Lib.PPLCrossArm cElement;
        /// <summary>
        /// The reference is stored as given, with no check, so it must be non-null before any
        /// property below is touched.
        /// </summary>
        public PPLCrossArmHelper(PPL_Lib.PPLCrossArm pElement)
        {
            cElement = pElement;
        }
        /// <summary>
        /// Returns the very object handed to the constructor, so edits made through it and through
        /// this helper land on the same element.
        /// </summary>
        public PPL_Lib.PPLCrossArm Element
        {
            get { return cElement; }
        }

		/// <summary>
		/// Each plain property follows this shape: the string key must match the element's value
		/// name exactly, and the description attribute repeats it for display. Renaming the key
		/// changes which stored value is read, while renaming the C# property does not.
		/// </summary>
		[CategoryAttribute("Standard"), DescriptionAttribute("CoordinateX")]
		public double CoordinateX
		{
			get { return cElement.GetValueDouble("CoordinateX"); }
			set { cElement.SetValue("CoordinateX",value); }
		}

		[CategoryAttribute("Standard"), DescriptionAttribute("Description")]
		public string Description
		{
			get { return cElement.GetValueString("Description"); }
			set { cElement.SetValue("Description",value); }
		}

		[CategoryAttribute("Standard"), DescriptionAttribute("Owner")]
		public string Owner
		{
			get { return cElement.GetValueString("Owner"); }
			set { cElement.SetValue("Owner",value); }
		}

		[CategoryAttribute("Standard"), DescriptionAttribute("CoordinateZ")]
		public double CoordinateZ
		{
			get { return cElement.GetValueDouble("CoordinateZ"); }
			set { cElement.SetValue("CoordinateZ",value); }
		}

		[CategoryAttribute("Standard"), DescriptionAttribute("CoordinateA")]
		public double CoordinateA
		{
			get { return cElement.GetValueDouble("CoordinateA"); }
			set { cElement.SetValue("CoordinateA",value); }
		}

        /// <summary>
        /// Exact, case-sensitive match: "Pole Extension" gives Pole_Extension, but
        /// "Pole_Extension", "pole extension", an empty string or null all fall to default and
        /// throw.
        /// </summary>
        private Type_val String_to_Type_val(string pKey)
        {
            switch (pKey)
            {
                case "Normal":
                    return Type_val.Normal;
                case "Offset":
                    return Type_val.Offset;
                case "Pole Extension":
                    return Type_val.Pole_Extension;
                case "Full Gull":
                    return Type_val.Full_Gull;
                case "Half Gull":
                    return Type_val.Half_Gull;
                case "Standoff":
                    return Type_val.Standoff;
                default :
                    throw new Exception("string does not match enum value");
            }

        }
        /// <summary>
        /// Inverse of the method above: Half_Gull gives "Half Gull". The default branch is reached
        /// only by a value cast from an integer outside the six declared members.
        /// </summary>
        private String Type_val_to_String(Type_val  pKey)
        {
            switch (pKey)
            {
                case Type_val.Normal:
                    return "Normal";
                case Type_val.Offset:
                    return "Offset";
                case Type_val.Pole_Extension:
                    return "Pole Extension";
                case Type_val.Full_Gull:
                    return "Full Gull";
                case Type_val.Half_Gull:
                    return "Half Gull";
                case Type_val.Standoff:
                    return "Standoff";
                default :
                throw new Exception("enum value unexpected");
            }
           
        }
        /// <summary>
        /// Reading throws whenever the stored text is not one of the six strings above. Writing
        /// stores the display text rather than the enum's name or number, so a value set here
        /// round-trips through the getter unchanged.
        /// </summary>
        [CategoryAttribute("Standard"), DescriptionAttribute("Type")]
        public Type_val Type
		{
			get {  return String_to_Type_val(cElement.GetValueString("Type")); }
			set { cElement.SetValue("Type", Type_val_to_String(value)); }
		}

		/// <summary>
		/// The one integer value in this class, read with GetValueInt rather than the double reader
		/// used elsewhere.
		/// </summary>
		[CategoryAttribute("Standard"), DescriptionAttribute("Count")]
		public int Count
		{
			get { return cElement.GetValueInt("Count"); }
			set { cElement.SetValue("Count",value); }
		}

        /// <summary>
        /// Exact, case-sensitive match: "Single" gives Braced_val.Single, and any other text,
        /// including null, throws.
        /// </summary>
        private Braced_val String_to_Braced_val(string pKey)
        {
            switch (pKey)
            {
                case "Double":
                    return Braced_val.Double;
                case "Single":
                    return Braced_val.Single;
                case "None":
                    return Braced_val.None;
                default :
                    throw new Exception("string does not match enum value");
            }

        }
        /// <summary>
        /// Inverse of the method above: Braced_val.None gives "None". The default is reached only
        /// by an integer cast outside the three members.
        /// </summary>
        private String Braced_val_to_String(Braced_val  pKey)
        {
            switch (pKey)
            {
                case Braced_val.Double:
                    return "Double";
                case Braced_val.Single:
                    return "Single";
                case Braced_val.None:
                    return "None";
                default :
                throw new Exception("enum value unexpected");
            }
           
        }
        /// <summary>
        /// Placed in the Brace category with the flag and distances below. Reading throws if the
        /// stored text is not "Double", "Single" or "None".
        /// </summary>
        [CategoryAttribute("Brace"), DescriptionAttribute("Braced")]
        public Braced_val Braced
		{
			get {  return String_to_Braced_val(cElement.GetValueString("Braced")); }
			set { cElement.SetValue("Braced", Braced_val_to_String(value)); }
		}

		/// <summary>
		/// Stored separately from Braced, through the boolean reader; nothing here ties the two
		/// values together.
		/// </summary>
		[CategoryAttribute("Brace"), DescriptionAttribute("BraceAll")]
		public bool BraceAll
		{
			get { return cElement.GetValueBoolean("BraceAll"); }
			set { cElement.SetValue("BraceAll",value); }
		}

		[CategoryAttribute("Brace"), DescriptionAttribute("BraceOffset")]
		public double BraceOffset
		{
			get { return cElement.GetValueDouble("BraceOffset"); }
			set { cElement.SetValue("BraceOffset",value); }
		}

		[CategoryAttribute("Brace"), DescriptionAttribute("BraceDrop")]
		public double BraceDrop
		{
			get { return cElement.GetValueDouble("BraceDrop"); }
			set { cElement.SetValue("BraceDrop",value); }
		}

		/// <summary>
		/// The three Dimensions values are independent doubles; the helper neither checks their
		/// range nor relates them to one another.
		/// </summary>
		[CategoryAttribute("Dimensions"), DescriptionAttribute("LengthInInches")]
		public double LengthInInches
		{
			get { return cElement.GetValueDouble("LengthInInches"); }
			set { cElement.SetValue("LengthInInches",value); }
		}

		[CategoryAttribute("Dimensions"), DescriptionAttribute("HeightInInches")]
		public double HeightInInches
		{
			get { return cElement.GetValueDouble("HeightInInches"); }
			set { cElement.SetValue("HeightInInches",value); }
		}

		[CategoryAttribute("Dimensions"), DescriptionAttribute("DepthInInches")]
		public double DepthInInches
		{
			get { return cElement.GetValueDouble("DepthInInches"); }
			set { cElement.SetValue("DepthInInches",value); }
		}

		[CategoryAttribute("Physical"), DescriptionAttribute("Tilt")]
		public double Tilt
		{
			get { return cElement.GetValueDouble("Tilt"); }
			set { cElement.SetValue("Tilt",value); }
		}

		[CategoryAttribute("Physical"), DescriptionAttribute("VerticalOffset")]
		public double VerticalOffset
		{
			get { return cElement.GetValueDouble("VerticalOffset"); }
			set { cElement.SetValue("VerticalOffset",value); }
		}

		[CategoryAttribute("Physical"), DescriptionAttribute("HorizontalOffset")]
		public double HorizontalOffset
		{
			get { return cElement.GetValueDouble("HorizontalOffset"); }
			set { cElement.SetValue("HorizontalOffset",value); }
		}

		[CategoryAttribute("Physical"), DescriptionAttribute("LateralOffset")]
		public double LateralOffset
		{
			get { return cElement.GetValueDouble("LateralOffset"); }
			set { cElement.SetValue("LateralOffset",value); }
		}

		[CategoryAttribute("Physical"), DescriptionAttribute("Weight")]
		public double Weight
		{
			get { return cElement.GetValueDouble("Weight"); }
			set { cElement.SetValue("Weight",value); }
		}

		/// <summary>
		/// The key contains spaces ("Modulus of Rupture") while the C# name uses underscores, so
		/// the key string and the property name differ and must not be confused when editing.
		/// </summary>
		[CategoryAttribute("Physical"), DescriptionAttribute("Modulus of Rupture")]
		public double Modulus_of_Rupture
		{
			get { return cElement.GetValueDouble("Modulus of Rupture"); }
			set { cElement.SetValue("Modulus of Rupture",value); }
		}

		/// <summary>
		/// Same spaced-key form as the property above: "Modulus of Elasticity" is the stored name.
		/// </summary>
		[CategoryAttribute("Physical"), DescriptionAttribute("Modulus of Elasticity")]
		public double Modulus_of_Elasticity
		{
			get { return cElement.GetValueDouble("Modulus of Elasticity"); }
			set { cElement.SetValue("Modulus of Elasticity",value); }
		}

		[CategoryAttribute("Physical"), DescriptionAttribute("PoissonsRatio")]
		public double PoissonsRatio
		{
			get { return cElement.GetValueDouble("PoissonsRatio"); }
			set { cElement.SetValue("PoissonsRatio",value); }
		}

		[CategoryAttribute("Physical"), DescriptionAttribute("WindDragCoef")]
		public double WindDragCoef
		{
			get { return cElement.GetValueDouble("WindDragCoef"); }
			set { cElement.SetValue("WindDragCoef",value); }
		}

		[CategoryAttribute("Physical"), DescriptionAttribute("ThermalCoefficient")]
		public double ThermalCoefficient
		{
			get { return cElement.GetValueDouble("ThermalCoefficient"); }
			set { cElement.SetValue("ThermalCoefficient",value); }
		}

        /// <summary>
        /// Exact, case-sensitive match on the two texts; "automatic", an empty string or null all
        /// throw.
        /// </summary>
        private Analysis_Mode_val String_to_Analysis_Mode_val(string pKey)
        {
            switch (pKey)
            {
                case "Automatic":
                    return Analysis_Mode_val.Automatic;
                case "Manual":
                    return Analysis_Mode_val.Manual;
                default :
                    throw new Exception("string does not match enum value");
            }

        }
        /// <summary>
        /// Inverse of the method above; the default is reached only by an integer cast outside
        /// Automatic and Manual.
        /// </summary>
        private String Analysis_Mode_val_to_String(Analysis_Mode_val  pKey)
        {
            switch (pKey)
            {
                case Analysis_Mode_val.Automatic:
                    return "Automatic";
                case Analysis_Mode_val.Manual:
                    return "Manual";
                default :
                throw new Exception("enum value unexpected");
            }
           
        }
        /// <summary>
        /// The stored key is "Analysis Mode" with a space. Reading throws on any other text, and
        /// writing stores "Automatic" or "Manual".
        /// </summary>
        [CategoryAttribute("Analysis"), DescriptionAttribute("Analysis Mode")]
        public Analysis_Mode_val Analysis_Mode
		{
			get {  return String_to_Analysis_Mode_val(cElement.GetValueString("Analysis Mode")); }
			set { cElement.SetValue("Analysis Mode", Analysis_Mode_val_to_String(value)); }
		}

		/// <summary>
		/// The four allowable values below are plain doubles in the Analysis category, read and
		/// written without any link to Analysis_Mode.
		/// </summary>
		[CategoryAttribute("Analysis"), DescriptionAttribute("AllowableMomentVertical")]
		public double AllowableMomentVertical
		{
			get { return cElement.GetValueDouble("AllowableMomentVertical"); }
			set { cElement.SetValue("AllowableMomentVertical",value); }
		}

		[CategoryAttribute("Analysis"), DescriptionAttribute("AllowableMomentLongitudinal")]
		public double AllowableMomentLongitudinal
		{
			get { return cElement.GetValueDouble("AllowableMomentLongitudinal"); }
			set { cElement.SetValue("AllowableMomentLongitudinal",value); }
		}

		[CategoryAttribute("Analysis"), DescriptionAttribute("AllowableLoadTransverse")]
		public double AllowableLoadTransverse
		{
			get { return cElement.GetValueDouble("AllowableLoadTransverse"); }
			set { cElement.SetValue("AllowableLoadTransverse",value); }
		}

		[CategoryAttribute("Analysis"), DescriptionAttribute("AllowableLoadLongitudinal")]
		public double AllowableLoadLongitudinal
		{
			get { return cElement.GetValueDouble("AllowableLoadLongitudinal"); }
			set { cElement.SetValue("AllowableLoadLongitudinal",value); }
		}

		/// <summary>
		/// A flag read through the boolean reader. It is stored independently of StrengthFactor;
		/// the helper applies no rule between them.
		/// </summary>
		[CategoryAttribute("Analysis"), DescriptionAttribute("OverrideStrength")]
		public bool OverrideStrength
		{
			get { return cElement.GetValueBoolean("OverrideStrength"); }
			set { cElement.SetValue("OverrideStrength",value); }
		}

		[CategoryAttribute("Analysis"), DescriptionAttribute("StrengthFactor")]
		public double StrengthFactor
		{
			get { return cElement.GetValueDouble("StrengthFactor"); }
			set { cElement.SetValue("StrengthFactor",value); }
		}

        /// <summary>
        /// Exact, case-sensitive match: "Worst Axis" gives Worst_Axis, while "Worst_Axis" or null
        /// fall to default and throw.
        /// </summary>
        private Analysis_Method_val String_to_Analysis_Method_val(string pKey)
        {
            switch (pKey)
            {
                case "Superposition":
                    return Analysis_Method_val.Superposition;
                case "Interaction":
                    return Analysis_Method_val.Interaction;
                case "Worst Axis":
                    return Analysis_Method_val.Worst_Axis;
                default :
                    throw new Exception("string does not match enum value");
            }

        }
        /// <summary>
        /// Inverse of the method above: Worst_Axis gives "Worst Axis". The default is reached only
        /// by an integer cast outside the three members.
        /// </summary>
        private String Analysis_Method_val_to_String(Analysis_Method_val  pKey)
        {
            switch (pKey)
            {
                case Analysis_Method_val.Superposition:
                    return "Superposition";
                case Analysis_Method_val.Interaction:
                    return "Interaction";
                case Analysis_Method_val.Worst_Axis:
                    return "Worst Axis";
                default :
                throw new Exception("enum value unexpected");
            }
           
        }
        /// <summary>
        /// The stored key is "Analysis Method" with a space. Reading throws on any text other than
        /// the three above.
        /// </summary>
        [CategoryAttribute("Analysis"), DescriptionAttribute("Analysis Method")]
        public Analysis_Method_val Analysis_Method
		{
			get {  return String_to_Analysis_Method_val(cElement.GetValueString("Analysis Method")); }
			set { cElement.SetValue("Analysis Method", Analysis_Method_val_to_String(value)); }
		}

		/// <summary>
		/// A numeric value under the "Offset" key. It is unrelated to Type_val.Offset, which is a
		/// text value stored under the "Type" key.
		/// </summary>
		[CategoryAttribute("Multi Pole"), DescriptionAttribute("Offset")]
		public double Offset
		{
			get { return cElement.GetValueDouble("Offset"); }
			set { cElement.SetValue("Offset",value); }
		}

        /// <summary>
        /// Exact, case-sensitive match on four texts; anything else, including null, throws.
        /// </summary>
        private Material_val String_to_Material_val(string pKey)
        {
            switch (pKey)
            {
                case "Wood":
                    return Material_val.Wood;
                case "Steel":
                    return Material_val.Steel;
                case "Composite":
                    return Material_val.Composite;
                case "Other":
                    return Material_val.Other;
                default :
                    throw new Exception("string does not match enum value");
            }

        }
        /// <summary>
        /// Inverse of the method above: Composite gives "Composite". The default is reached only by
        /// an integer cast outside the four members.
        /// </summary>
        private String Material_val_to_String(Material_val  pKey)
        {
            switch (pKey)
            {
                case Material_val.Wood:
                    return "Wood";
                case Material_val.Steel:
                    return "Steel";
                case Material_val.Composite:
                    return "Composite";
                case Material_val.Other:
                    return "Other";
                default :
                throw new Exception("enum value unexpected");
            }
           
        }
        /// <summary>
        /// Stored under the "Material" key as one of four texts. Reading throws on any other stored
        /// text.
        /// </summary>
        [CategoryAttribute("Material"), DescriptionAttribute("Material")]
        public Material_val Material
		{
			get {  return String_to_Material_val(cElement.GetValueString("Material")); }
			set { cElement.SetValue("Material", Material_val_to_String(value)); }
		}

		/// <summary>
		/// Free text, passed through unchanged with no check against Material.
		/// </summary>
		[CategoryAttribute("Material"), DescriptionAttribute("Species")]
		public string Species
		{
			get { return cElement.GetValueString("Species"); }
			set { cElement.SetValue("Species",value); }
		}

		/// <summary>
		/// Free text under its own key; it is not limited to the Material_val texts.
		/// </summary>
		[CategoryAttribute("Material"), DescriptionAttribute("ArmMaterial")]
		public string ArmMaterial
		{
			get { return cElement.GetValueString("ArmMaterial"); }
			set { cElement.SetValue("ArmMaterial",value); }
		}

		/// <summary>
		/// Free text under its own key, read and written the same way as ArmMaterial.
		/// </summary>
		[CategoryAttribute("Material"), DescriptionAttribute("BraceMaterial")]
		public string BraceMaterial
		{
			get { return cElement.GetValueString("BraceMaterial"); }
			set { cElement.SetValue("BraceMaterial",value); }
		}


    }
}
