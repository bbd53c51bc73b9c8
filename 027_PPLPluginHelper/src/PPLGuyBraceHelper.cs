/*
 * Wraps a PPL_Lib.PPLGuyBrace element in typed properties so a caller works with doubles, strings,
 * booleans and enums instead of string keys. Each property reads or writes one named value on that
 * element. Nothing is cached: every getter fetches the value from the element again and every
 * setter writes it through at once. The element therefore stays the only store, and changes made
 * to it elsewhere show up on the next read. Three enum-typed properties (Type, StrutFixity,
 * Tension_Mode) go through a pair of private switch converters that map the stored text to an enum
 * member and back. The Category and DescriptionAttribute tags are component-model metadata that
 * tools such as a property grid use to group and label the properties.
 */
using System;
using System.ComponentModel;

namespace PPL_Plugin_Helper
{

    /// <summary>
    /// Holds no state of its own beyond the wrapped element, so two helpers built on the same
    /// element read and write the same values.
    /// </summary>
    public class PPLGuyBraceHelper		// at start of class definition
    {

        #region Internals

        /// <summary>
        /// Set once in the constructor and never reassigned; every property goes through this
        /// reference.
        /// </summary>
        private PPL_Lib.PPLGuyBrace		cElement;			// element that we surround

        /// <summary>
        /// Keeps the given element with no null check; all later reads and writes act on it.
        /// </summary>
        public PPLGuyBraceHelper		(PPL_Lib.PPLGuyBrace		pElement)
        {
            cElement	=	pElement;
        }

        /// <summary>
        /// Read-only access to the wrapped element, for callers that need members this helper does
        /// not expose.
        /// </summary>
        public PPL_Lib.PPLGuyBrace	Element
        {
            get
            {
                return cElement;
            }
        }

        #endregion Internals


        #region Standard

        /// <summary>
        /// Every property below follows this pattern: the key passed to the element is the same
        /// text as the DescriptionAttribute, and the getter and setter use that same key, so a
        /// value written here reads back under the same name. No range or format check is made in
        /// this class; any value goes straight to the element.
        /// </summary>
        [Category("Standard"), DescriptionAttribute("Description")]
        public string	Description
        {
            get
            {
                return	cElement.GetValueString("Description");
            }
            set
            {
                cElement.SetValue("Description",	value);
            }
        }
        [Category("Standard"), DescriptionAttribute("Owner")]
        public string	Owner
        {
            get
            {
                return	cElement.GetValueString("Owner");
            }
            set
            {
                cElement.SetValue("Owner",	value);
            }
        }


        /// <summary>
        /// Member names differ from the stored text where that text holds characters an identifier
        /// cannot, so "Span/Head" becomes Span_Head. The Description attributes record the stored
        /// text, but the converters below do not read them, so a change to the attribute, the enum
        /// or either switch must be made in all of them.
        /// </summary>
        public enum Type_val
        {
            [Description("Down")]
            Down,
            [Description("Span/Head")]
            Span_Head,
            [Description("Sidewalk")]
            Sidewalk,
            [Description("Crossarm")]
            Crossarm,
            [Description("CrossarmSpan")]
            CrossarmSpan,
            [Description("Pushbrace")]
            Pushbrace,
            [Description("Truss")]
            Truss,
        }
        /// <summary>
        /// Maps the text stored under "Type" to a member by exact, case-sensitive match. For
        /// example, "Span/Head" gives Span_Head, while "span/head", "Span Head", an empty string or
        /// null all fall to default and throw. The Type getter therefore fails whenever the element
        /// holds any text outside these seven.
        /// </summary>
        private	Type_val	String_to_Type_val(string pKey)	{
            switch	(pKey)	{
                case	"Down":
                    return	Type_val.Down;
                case	"Span/Head":
                    return	Type_val.Span_Head;
                case	"Sidewalk":
                    return	Type_val.Sidewalk;
                case	"Crossarm":
                    return	Type_val.Crossarm;
                case	"CrossarmSpan":
                    return	Type_val.CrossarmSpan;
                case	"Pushbrace":
                    return	Type_val.Pushbrace;
                case	"Truss":
                    return	Type_val.Truss;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Inverse of String_to_Type_val; for every declared member the round trip returns the same
        /// value, e.g. Span_Head writes "Span/Head", which reads back as Span_Head.
        /// </summary>
        private string Type_val_to_String(Type_val	pKey)	{
            switch	(pKey)	{
                case	Type_val.Down:
                    return	"Down";
                case	Type_val.Span_Head:
                    return	"Span/Head";
                case	Type_val.Sidewalk:
                    return	"Sidewalk";
                case	Type_val.Crossarm:
                    return	"Crossarm";
                case	Type_val.CrossarmSpan:
                    return	"CrossarmSpan";
                case	Type_val.Pushbrace:
                    return	"Pushbrace";
                case	Type_val.Truss:
                    return	"Truss";
                default:
                    // Reached only by a value cast from an integer outside the declared members,
                    // such as (Type_val)7.
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// Both directions convert on each access: the getter throws if the stored text is not one
        /// of the seven names, and the setter writes one of them for any declared member.
        /// </summary>
        [Category("Standard"), DescriptionAttribute("Type")]
        public Type_val			Type
        {
            get
            {
                return	String_to_Type_val(cElement.GetValueString("Type"));
            }
            set
            {
                cElement.SetValue("Type",	Type_val_to_String(value));
            }
        }
        [Category("Standard"), DescriptionAttribute("CoordinateZ")]
        public double	CoordinateZ
        {
            get
            {
                return	cElement.GetValueDouble("CoordinateZ");
            }
            set
            {
                cElement.SetValue("CoordinateZ",	value);
            }
        }
        /// <summary>
        /// The strut values sit under the "Sidewalk" category, except LowerStrutHeightInInches,
        /// which is grouped under "Truss"; the category only affects grouping, not the key read and
        /// written.
        /// </summary>
        [Category("Sidewalk"), DescriptionAttribute("StrutHeightInInches")]
        public double	StrutHeightInInches
        {
            get
            {
                return	cElement.GetValueDouble("StrutHeightInInches");
            }
            set
            {
                cElement.SetValue("StrutHeightInInches",	value);
            }
        }
        [Category("Truss"), DescriptionAttribute("LowerStrutHeightInInches")]
        public double	LowerStrutHeightInInches
        {
            get
            {
                return	cElement.GetValueDouble("LowerStrutHeightInInches");
            }
            set
            {
                cElement.SetValue("LowerStrutHeightInInches",	value);
            }
        }
        [Category("Sidewalk"), DescriptionAttribute("StrutLengthInInches")]
        public double	StrutLengthInInches
        {
            get
            {
                return	cElement.GetValueDouble("StrutLengthInInches");
            }
            set
            {
                cElement.SetValue("StrutLengthInInches",	value);
            }
        }
        [Category("Sidewalk"), DescriptionAttribute("StrutDiameter")]
        public double	StrutDiameter
        {
            get
            {
                return	cElement.GetValueDouble("StrutDiameter");
            }
            set
            {
                cElement.SetValue("StrutDiameter",	value);
            }
        }
        [Category("Sidewalk"), DescriptionAttribute("StrutWeightPerIn")]
        public double	StrutWeightPerIn
        {
            get
            {
                return	cElement.GetValueDouble("StrutWeightPerIn");
            }
            set
            {
                cElement.SetValue("StrutWeightPerIn",	value);
            }
        }
        [Category("Sidewalk"), DescriptionAttribute("StrutCapacity")]
        public double	StrutCapacity
        {
            get
            {
                return	cElement.GetValueDouble("StrutCapacity");
            }
            set
            {
                cElement.SetValue("StrutCapacity",	value);
            }
        }
        [Category("Sidewalk"), DescriptionAttribute("StrutBendingMomentMax")]
        public double	StrutBendingMomentMax
        {
            get
            {
                return	cElement.GetValueDouble("StrutBendingMomentMax");
            }
            set
            {
                cElement.SetValue("StrutBendingMomentMax",	value);
            }
        }


        /// <summary>
        /// Two members whose names equal the stored text exactly, so the switches pair each name
        /// with the same word.
        /// </summary>
        public enum StrutFixity_val
        {
            [Description("Fixed")]
            Fixed,
            [Description("Pinned")]
            Pinned,
        }
        /// <summary>
        /// Matches only exactly "Fixed" or "Pinned"; any other text, including different case,
        /// empty or null, throws and makes the StrutFixity getter throw.
        /// </summary>
        private	StrutFixity_val	String_to_StrutFixity_val(string pKey)	{
            switch	(pKey)	{
                case	"Fixed":
                    return	StrutFixity_val.Fixed;
                case	"Pinned":
                    return	StrutFixity_val.Pinned;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        private string StrutFixity_val_to_String(StrutFixity_val	pKey)	{
            switch	(pKey)	{
                case	StrutFixity_val.Fixed:
                    return	"Fixed";
                case	StrutFixity_val.Pinned:
                    return	"Pinned";
                // Reached only by a value cast from an integer other than 0 or 1.
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        [Category("Sidewalk"), DescriptionAttribute("StrutFixity")]
        public StrutFixity_val			StrutFixity
        {
            get
            {
                return	String_to_StrutFixity_val(cElement.GetValueString("StrutFixity"));
            }
            set
            {
                cElement.SetValue("StrutFixity",	StrutFixity_val_to_String(value));
            }
        }
        /// <summary>
        /// Read through GetValueBoolean and written as a bool, unlike the double and string
        /// properties around it.
        /// </summary>
        [Category("Sidewalk"), DescriptionAttribute("MergeStruts")]
        public bool	MergeStruts
        {
            get
            {
                return	cElement.GetValueBoolean("MergeStruts");
            }
            set
            {
                cElement.SetValue("MergeStruts",	value);
            }
        }
        [Category("Standard"), DescriptionAttribute("DeltaHeightInInches")]
        public double	DeltaHeightInInches
        {
            get
            {
                return	cElement.GetValueDouble("DeltaHeightInInches");
            }
            set
            {
                cElement.SetValue("DeltaHeightInInches",	value);
            }
        }
        [Category("Standard"), DescriptionAttribute("Diameter")]
        public double	Diameter
        {
            get
            {
                return	cElement.GetValueDouble("Diameter");
            }
            set
            {
                cElement.SetValue("Diameter",	value);
            }
        }
        /// <summary>
        /// Passed through as given; this class does not clamp it or decide whether it is a fraction
        /// or a percentage.
        /// </summary>
        [Category("Standard"), DescriptionAttribute("PercentSolid")]
        public double	PercentSolid
        {
            get
            {
                return	cElement.GetValueDouble("PercentSolid");
            }
            set
            {
                cElement.SetValue("PercentSolid",	value);
            }
        }
        [Category("Standard"), DescriptionAttribute("PreTension")]
        public double	PreTension
        {
            get
            {
                return	cElement.GetValueDouble("PreTension");
            }
            set
            {
                cElement.SetValue("PreTension",	value);
            }
        }
        /// <summary>
        /// The three offsets are independent doubles; this class does not combine them or relate
        /// them to CoordinateZ.
        /// </summary>
        [Category("Control"), DescriptionAttribute("VerticalOffset")]
        public double	VerticalOffset
        {
            get
            {
                return	cElement.GetValueDouble("VerticalOffset");
            }
            set
            {
                cElement.SetValue("VerticalOffset",	value);
            }
        }
        [Category("Control"), DescriptionAttribute("HorizontalOffset")]
        public double	HorizontalOffset
        {
            get
            {
                return	cElement.GetValueDouble("HorizontalOffset");
            }
            set
            {
                cElement.SetValue("HorizontalOffset",	value);
            }
        }
        [Category("Control"), DescriptionAttribute("LateralOffset")]
        public double	LateralOffset
        {
            get
            {
                return	cElement.GetValueDouble("LateralOffset");
            }
            set
            {
                cElement.SetValue("LateralOffset",	value);
            }
        }


        /// <summary>
        /// Two modes whose names equal the stored text, paired one to one by the switches below.
        /// </summary>
        public enum Tension_Mode_val
        {
            [Description("Calculated")]
            Calculated,
            [Description("Manual")]
            Manual,
        }
        /// <summary>
        /// Matches only exactly "Calculated" or "Manual"; any other text, empty or null throws from
        /// the Tension_Mode getter.
        /// </summary>
        private	Tension_Mode_val	String_to_Tension_Mode_val(string pKey)	{
            switch	(pKey)	{
                case	"Calculated":
                    return	Tension_Mode_val.Calculated;
                case	"Manual":
                    return	Tension_Mode_val.Manual;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        private string Tension_Mode_val_to_String(Tension_Mode_val	pKey)	{
            switch	(pKey)	{
                case	Tension_Mode_val.Calculated:
                    return	"Calculated";
                case	Tension_Mode_val.Manual:
                    return	"Manual";
                default:
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// The key contains a space ("Tension Mode") while the property name uses an underscore;
        /// the key, not the property name, must match what the element holds.
        /// </summary>
        [Category("Control"), DescriptionAttribute("Tension Mode")]
        public Tension_Mode_val			Tension_Mode
        {
            get
            {
                return	String_to_Tension_Mode_val(cElement.GetValueString("Tension Mode"));
            }
            set
            {
                cElement.SetValue("Tension Mode",	Tension_Mode_val_to_String(value));
            }
        }
        /// <summary>
        /// A separate value: nothing in this class changes Tension when Tension_Mode is set, or
        /// reads Tension_Mode before writing Tension.
        /// </summary>
        [Category("Control"), DescriptionAttribute("Tension")]
        public double	Tension
        {
            get
            {
                return	cElement.GetValueDouble("Tension");
            }
            set
            {
                cElement.SetValue("Tension",	value);
            }
        }
        /// <summary>
        /// The key is "RTS Strength" with a space, exposed as RTS_Strength.
        /// </summary>
        [Category("Standard"), DescriptionAttribute("RTS Strength")]
        public double	RTS_Strength
        {
            get
            {
                return	cElement.GetValueDouble("RTS Strength");
            }
            set
            {
                cElement.SetValue("RTS Strength",	value);
            }
        }
        #endregion Standard
        #region Phys. Consts
        /// <summary>
        /// Grouped in their own category but read and written like the other doubles, with no unit
        /// conversion in this class.
        /// </summary>
        [Category("Phys. Consts"), DescriptionAttribute("PoundsPerInch")]
        public double	PoundsPerInch
        {
            get
            {
                return	cElement.GetValueDouble("PoundsPerInch");
            }
            set
            {
                cElement.SetValue("PoundsPerInch",	value);
            }
        }
        [Category("Phys. Consts"), DescriptionAttribute("ModulusOfElasticity")]
        public double	ModulusOfElasticity
        {
            get
            {
                return	cElement.GetValueDouble("ModulusOfElasticity");
            }
            set
            {
                cElement.SetValue("ModulusOfElasticity",	value);
            }
        }
        [Category("Phys. Consts"), DescriptionAttribute("PoissonsRatio")]
        public double	PoissonsRatio
        {
            get
            {
                return	cElement.GetValueDouble("PoissonsRatio");
            }
            set
            {
                cElement.SetValue("PoissonsRatio",	value);
            }
        }
        [Category("Phys. Consts"), DescriptionAttribute("WindDragCoef")]
        public double	WindDragCoef
        {
            get
            {
                return	cElement.GetValueDouble("WindDragCoef");
            }
            set
            {
                cElement.SetValue("WindDragCoef",	value);
            }
        }
        [Category("Phys. Consts"), DescriptionAttribute("ThermalCoefficient")]
        public double	ThermalCoefficient
        {
            get
            {
                return	cElement.GetValueDouble("ThermalCoefficient");
            }
            set
            {
                cElement.SetValue("ThermalCoefficient",	value);
            }
        }
        #endregion Phys. Consts
        #region Material Override
        /// <summary>
        /// Material overrides are free-form strings, unlike Type, so any text, including an empty
        /// string, is passed to the element without checking.
        /// </summary>
        [Category("Material Override"), DescriptionAttribute("GuyMaterial")]
        public string	GuyMaterial
        {
            get
            {
                return	cElement.GetValueString("GuyMaterial");
            }
            set
            {
                cElement.SetValue("GuyMaterial",	value);
            }
        }
        [Category("Material Override"), DescriptionAttribute("StrutMaterial")]
        public string	StrutMaterial
        {
            get
            {
                return	cElement.GetValueString("StrutMaterial");
            }
            set
            {
                cElement.SetValue("StrutMaterial",	value);
            }
        }
        #endregion Material Override
    }


}
