/*
 * Presents a PPL_Lib.PPLStreetlight element as typed properties. Each property reads or writes one
 * named value on the element whenever it is accessed, under a key equal to its
 * DescriptionAttribute text. The Type property converts between the stored text and Type_val
 * through two private switch methods, so stored text outside the five listed names makes the
 * getter throw. No value is cached or checked here, and the element remains the only store.
 */
using System;
using System.ComponentModel;

namespace PPL_Plugin_Helper
{

    public class PPLStreetlightHelper		// at start of class definition
    {

        #region Internals

        /// <summary>
        /// Set once in the constructor; every property reads and writes through it.
        /// </summary>
        private PPL_Lib.PPLStreetlight		cElement;			// element that we surround

        /// <summary>
        /// Keeps the given element with no null check; Element returns it unchanged.
        /// </summary>
        public PPLStreetlightHelper		(PPL_Lib.PPLStreetlight		pElement)
        {
            cElement	=	pElement;
        }

        public PPL_Lib.PPLStreetlight	Element
        {
            get
            {
                return cElement;
            }
        }

        #endregion Internals


        #region Standard

        /// <summary>
        /// Coordinates and dimensions are plain doubles passed through unchanged; this class keeps
        /// no units or limits of its own, so a negative length or NaN reaches the element as given.
        /// </summary>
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


        /// <summary>
        /// Where the stored text has a space, the member uses an underscore, e.g. "Spot Light" is
        /// Spot_Light. The converters do not read the Description attributes, so the attribute, the
        /// enum and both switches must change together.
        /// </summary>
        public enum Type_val
        {
            [Description("General")]
            General,
            [Description("Decorative")]
            Decorative,
            [Description("Spot Light")]
            Spot_Light,
            [Description("Flood Light")]
            Flood_Light,
            [Description("Traffic Signal")]
            Traffic_Signal,
        }
        /// <summary>
        /// Exact, case-sensitive match: "Flood Light" gives Flood_Light, but "FloodLight", "flood
        /// light", empty or null fall to default and throw.
        /// </summary>
        private	Type_val	String_to_Type_val(string pKey)	{
            switch	(pKey)	{
                case	"General":
                    return	Type_val.General;
                case	"Decorative":
                    return	Type_val.Decorative;
                case	"Spot Light":
                    return	Type_val.Spot_Light;
                case	"Flood Light":
                    return	Type_val.Flood_Light;
                case	"Traffic Signal":
                    return	Type_val.Traffic_Signal;
                default:
                    throw new Exception("string does not match enum value");
            }
        }
        private string Type_val_to_String(Type_val	pKey)	{
            switch	(pKey)	{
                case	Type_val.General:
                    return	"General";
                case	Type_val.Decorative:
                    return	"Decorative";
                case	Type_val.Spot_Light:
                    return	"Spot Light";
                case	Type_val.Flood_Light:
                    return	"Flood Light";
                case	Type_val.Traffic_Signal:
                    return	"Traffic Signal";
                default:
                    // Reached only for a value cast from an integer outside 0 to 4.
                    throw new Exception("enum value unexpected");
            }
        }
        /// <summary>
        /// Each get and set converts, so reading Type after setting it returns the same member for
        /// all five declared values.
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
        [Category("Standard"), DescriptionAttribute("LengthInInches")]
        public double	LengthInInches
        {
            get
            {
                return	cElement.GetValueDouble("LengthInInches");
            }
            set
            {
                cElement.SetValue("LengthInInches",	value);
            }
        }
        [Category("Standard"), DescriptionAttribute("ArmDiameterInInches")]
        public double	ArmDiameterInInches
        {
            get
            {
                return	cElement.GetValueDouble("ArmDiameterInInches");
            }
            set
            {
                cElement.SetValue("ArmDiameterInInches",	value);
            }
        }
        [Category("Standard"), DescriptionAttribute("ArmRiseInInches")]
        public double	ArmRiseInInches
        {
            get
            {
                return	cElement.GetValueDouble("ArmRiseInInches");
            }
            set
            {
                cElement.SetValue("ArmRiseInInches",	value);
            }
        }
        [Category("Standard"), DescriptionAttribute("CanDiameterInInches")]
        public double	CanDiameterInInches
        {
            get
            {
                return	cElement.GetValueDouble("CanDiameterInInches");
            }
            set
            {
                cElement.SetValue("CanDiameterInInches",	value);
            }
        }
        [Category("Standard"), DescriptionAttribute("CanHeightInInches")]
        public double	CanHeightInInches
        {
            get
            {
                return	cElement.GetValueDouble("CanHeightInInches");
            }
            set
            {
                cElement.SetValue("CanHeightInInches",	value);
            }
        }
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
