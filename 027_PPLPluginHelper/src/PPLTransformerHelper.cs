/*
 * Exposes a PPL_Lib.PPLTransformer element through typed properties that each read or write one
 * named value on it at the moment of access. Each key is the same text as the property's
 * DescriptionAttribute. Two enum properties, Type and Mount, go through private switch converters
 * that turn stored text into a member and back, and throw on text they do not list. Qty is the
 * only integer property and uses the element's integer accessor; the other non-enum properties are
 * doubles or strings. Nothing is cached or checked, so the element holds every value.
 */
using System;
using System.ComponentModel;

namespace PPL_Plugin_Helper
{

    public class PPLTransformerHelper		// at start of class definition
    {

        #region Internals

        /// <summary>
        /// Set once in the constructor; every property goes through it.
        /// </summary>
        private PPL_Lib.PPLTransformer		cElement;			// element that we surround

        /// <summary>
        /// Keeps the given element with no null check; Element returns the same object.
        /// </summary>
        public PPLTransformerHelper		(PPL_Lib.PPLTransformer		pElement)
        {
            cElement	=	pElement;
        }

        public PPL_Lib.PPLTransformer	Element
        {
            get
            {
                return cElement;
            }
        }

        #endregion Internals


        #region Standard

        [Category("Standard"), DescriptionAttribute("CoordinateX")]
        public double	CoordinateX
        {
            get
            {
                return	cElement.GetValueDouble("CoordinateX");
            }
            set
            {
                cElement.SetValue("CoordinateX",	value);
            }
        }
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
        [Category("Standard"), DescriptionAttribute("CoordinateA")]
        public double	CoordinateA
        {
            get
            {
                return	cElement.GetValueDouble("CoordinateA");
            }
            set
            {
                cElement.SetValue("CoordinateA",	value);
            }
        }
        /// <summary>
        /// Keys may contain spaces, as "Pole Gap", "Array Angle" and "Rack Spacing" do; the
        /// property names swap the space for an underscore, but the key string must match the
        /// element's.
        /// </summary>
        [Category("Standard"), DescriptionAttribute("Pole Gap")]
        public double	Pole_Gap
        {
            get
            {
                return	cElement.GetValueDouble("Pole Gap");
            }
            set
            {
                cElement.SetValue("Pole Gap",	value);
            }
        }


        /// <summary>
        /// Member names equal the stored text exactly, so each switch case pairs a name with the
        /// same word.
        /// </summary>
        public enum Type_val
        {
            [Description("Transformer")]
            Transformer,
            [Description("Regulator")]
            Regulator,
            [Description("Capacitor")]
            Capacitor,
            [Description("Switch")]
            Switch,
            [Description("Fuse")]
            Fuse,
            [Description("Box")]
            Box,
        }
        /// <summary>
        /// Case-sensitive exact match: "Switch" gives Switch, while "switch", empty or null throw,
        /// so the Type getter fails for any stored text outside the six names.
        /// </summary>
        private	Type_val	String_to_Type_val(string pKey)	{
            switch	(pKey)	{
                case	"Transformer":
                    return	Type_val.Transformer;
                case	"Regulator":
                    return	Type_val.Regulator;
                case	"Capacitor":
                    return	Type_val.Capacitor;
                case	"Switch":
                    return	Type_val.Switch;
                case	"Fuse":
                    return	Type_val.Fuse;
                case	"Box":
                    return	Type_val.Box;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        /// <summary>
        /// Inverse of String_to_Type_val; every declared member writes text that reads back as the
        /// same member.
        /// </summary>
        private string Type_val_to_String(Type_val	pKey)	{
            switch	(pKey)	{
                case	Type_val.Transformer:
                    return	"Transformer";
                case	Type_val.Regulator:
                    return	"Regulator";
                case	Type_val.Capacitor:
                    return	"Capacitor";
                case	Type_val.Switch:
                    return	"Switch";
                case	Type_val.Fuse:
                    return	"Fuse";
                case	Type_val.Box:
                    return	"Box";
                default:
                    // Reached only by a value cast from an integer outside 0 to 5.
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// Converts on every access, so an unlisted stored value throws on each read rather than
        /// once.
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


        /// <summary>
        /// Two mounting choices, stored as the text "Pole" or "Rack".
        /// </summary>
        public enum Mount_val
        {
            [Description("Pole")]
            Pole,
            [Description("Rack")]
            Rack,
        }
        /// <summary>
        /// Anything other than exactly "Pole" or "Rack", including null, throws, so reading Mount
        /// fails on unexpected stored text.
        /// </summary>
        private	Mount_val	String_to_Mount_val(string pKey)	{
            switch	(pKey)	{
                case	"Pole":
                    return	Mount_val.Pole;
                case	"Rack":
                    return	Mount_val.Rack;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        private string Mount_val_to_String(Mount_val	pKey)	{
            switch	(pKey)	{
                case	Mount_val.Pole:
                    return	"Pole";
                case	Mount_val.Rack:
                    return	"Rack";
                default:
                    // Reached only by a value cast from an integer other than 0 or 1.
                    throw new Exception("enum value unexpected");
            }
        }
        [Category("Standard"), DescriptionAttribute("Mount")]
        public Mount_val			Mount
        {
            get
            {
                return	String_to_Mount_val(cElement.GetValueString("Mount"));
            }
            set
            {
                cElement.SetValue("Mount",	Mount_val_to_String(value));
            }
        }
        /// <summary>
        /// Read through GetValueInt, unlike the double properties; the setter passes the int as is,
        /// with no check that it is positive.
        /// </summary>
        [Category("Standard"), DescriptionAttribute("Qty")]
        public int	Qty
        {
            get
            {
                return	cElement.GetValueInt("Qty");
            }
            set
            {
                cElement.SetValue("Qty",	value);
            }
        }
        /// <summary>
        /// Array_Angle and Rack_Spacing are separate doubles; this class does not adjust them when
        /// Mount or Qty changes.
        /// </summary>
        [Category("Standard"), DescriptionAttribute("Array Angle")]
        public double	Array_Angle
        {
            get
            {
                return	cElement.GetValueDouble("Array Angle");
            }
            set
            {
                cElement.SetValue("Array Angle",	value);
            }
        }
        [Category("Standard"), DescriptionAttribute("Rack Spacing")]
        public double	Rack_Spacing
        {
            get
            {
                return	cElement.GetValueDouble("Rack Spacing");
            }
            set
            {
                cElement.SetValue("Rack Spacing",	value);
            }
        }
        /// <summary>
        /// Size values are passed through unchanged; this class does not convert units or reject
        /// zero or negative sizes.
        /// </summary>
        [Category("Standard"), DescriptionAttribute("DiameterInInches")]
        public double	DiameterInInches
        {
            get
            {
                return	cElement.GetValueDouble("DiameterInInches");
            }
            set
            {
                cElement.SetValue("DiameterInInches",	value);
            }
        }
        [Category("Standard"), DescriptionAttribute("HeightInInches")]
        public double	HeightInInches
        {
            get
            {
                return	cElement.GetValueDouble("HeightInInches");
            }
            set
            {
                cElement.SetValue("HeightInInches",	value);
            }
        }
        [Category("Standard"), DescriptionAttribute("DepthInInches")]
        public double	DepthInInches
        {
            get
            {
                return	cElement.GetValueDouble("DepthInInches");
            }
            set
            {
                cElement.SetValue("DepthInInches",	value);
            }
        }
        /// <summary>
        /// Weight and WindDragCoef are stored on the element like the sizes, with no relation to
        /// Qty computed here.
        /// </summary>
        [Category("Standard"), DescriptionAttribute("Weight")]
        public double	Weight
        {
            get
            {
                return	cElement.GetValueDouble("Weight");
            }
            set
            {
                cElement.SetValue("Weight",	value);
            }
        }
        [Category("Standard"), DescriptionAttribute("WindDragCoef")]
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
        #endregion Standard
    }


}
