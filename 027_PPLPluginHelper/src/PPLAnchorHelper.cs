/*
 * Wraps one anchor element and exposes its named values as typed properties, so a host reading
 * System.ComponentModel metadata, such as a property grid, can show and edit them under a
 * "Standard" category. Every getter reads the element afresh through a string key, and every
 * setter writes straight back to it, so the helper keeps no copy and can't go stale. Text values
 * are passed through as strings, numbers through the double readers, and the flag through the
 * boolean reader. The soil class is the only value translated: it is stored as display text and
 * shown as an enum, with a private pair of switch converters mapping each way and throwing on
 * anything unrecognised.
 */
using System;
using System.ComponentModel;
using PPL_Lib;

namespace PPL_Plugin_Helper
{
    public class PPLAnchorHelper
    {
        /// <summary>
        /// The single piece of state: the anchor every property reads from and writes to.
        /// </summary>
        private PPL_Lib.PPLAnchor cElement;
        /// <summary>
        /// The reference is stored as given, with no check, so it must be non-null before any
        /// property below is touched.
        /// </summary>
        public PPLAnchorHelper(PPL_Lib.PPLAnchor pElement)
        {
            cElement = pElement;
        }
        /// <summary>
        /// Returns the very object handed to the constructor, so edits made through it and through
        /// this helper land on the same element.
        /// </summary>
        public PPL_Lib.PPLAnchor Element
        {
            get { return cElement; }
        }

		/// <summary>
		/// Each wrapped property follows this shape: the string key passed to GetValueString or
		/// SetValue must match the element's value name exactly, and the description attribute
		/// repeats it for display. Renaming the key changes which stored value is read, while
		/// renaming the C# property does not.
		/// </summary>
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

		[CategoryAttribute("Standard"), DescriptionAttribute("CoordinateX")]
		public double CoordinateX
		{
			get { return cElement.GetValueDouble("CoordinateX"); }
			set { cElement.SetValue("CoordinateX",value); }
		}

		[CategoryAttribute("Standard"), DescriptionAttribute("CoordinateA")]
		public double CoordinateA
		{
			get { return cElement.GetValueDouble("CoordinateA"); }
			set { cElement.SetValue("CoordinateA",value); }
		}

		[CategoryAttribute("Standard"), DescriptionAttribute("DeltaHeight")]
		public double DeltaHeight
		{
			get { return cElement.GetValueDouble("DeltaHeight"); }
			set { cElement.SetValue("DeltaHeight",value); }
		}

		[CategoryAttribute("Standard"), DescriptionAttribute("OffsetAngle")]
		public double OffsetAngle
		{
			get { return cElement.GetValueDouble("OffsetAngle"); }
			set { cElement.SetValue("OffsetAngle",value); }
		}

		[CategoryAttribute("Standard"), DescriptionAttribute("RodDiameterInInches")]
		public double RodDiameterInInches
		{
			get { return cElement.GetValueDouble("RodDiameterInInches"); }
			set { cElement.SetValue("RodDiameterInInches",value); }
		}

		[CategoryAttribute("Standard"), DescriptionAttribute("RodLengthAboveGLInInches")]
		public double RodLengthAboveGLInInches
		{
			get { return cElement.GetValueDouble("RodLengthAboveGLInInches"); }
			set { cElement.SetValue("RodLengthAboveGLInInches",value); }
		}

		[CategoryAttribute("Standard"), DescriptionAttribute("RodDescription")]
		public string RodDescription
		{
			get { return cElement.GetValueString("RodDescription"); }
			set { cElement.SetValue("RodDescription",value); }
		}

		[CategoryAttribute("Standard"), DescriptionAttribute("RodStrength")]
		public double RodStrength
		{
			get { return cElement.GetValueDouble("RodStrength"); }
			set { cElement.SetValue("RodStrength",value); }
		}

		/// <summary>
		/// Uses the boolean reader and writer, unlike the string and double values above.
		/// </summary>
		[CategoryAttribute("Standard"), DescriptionAttribute("MergeAnchors")]
		public bool MergeAnchors
		{
			get { return cElement.GetValueBoolean("MergeAnchors"); }
			set { cElement.SetValue("MergeAnchors",value); }
		}

        /// <summary>
        /// Member names use underscores where the stored text has spaces, and each description
        /// attribute holds the exact text the converters below produce and accept.
        /// </summary>
        public enum SoilClass_val
        {
            [DescriptionAttribute("Class 0")]
            Class_0,
            [DescriptionAttribute("Class 1")]
            Class_1,
            [DescriptionAttribute("Class 2")]
            Class_2,
            [DescriptionAttribute("Class 3")]
            Class_3,
            [DescriptionAttribute("Class 4")]
            Class_4,
            [DescriptionAttribute("Class 5")]
            Class_5,
            [DescriptionAttribute("Class 6")]
            Class_6,
            [DescriptionAttribute("Class 7")]
            Class_7,
            [DescriptionAttribute("Class 8")]
            Class_8,
            [DescriptionAttribute("Unset")]
             Unset
        }
        /// <summary>
        /// Turns stored text into the enum by exact, case-sensitive match: "Class 3" gives Class_3,
        /// while "class 3", "Class3", an empty string or null all fall to default and throw.
        /// </summary>
        private SoilClass_val String_to_SoilClass_val(string pKey)
        {
            switch (pKey)
            {
                case "Class 0":
                    return SoilClass_val.Class_0;
                case "Class 1":
                    return SoilClass_val.Class_1;
                case "Class 2":
                    return SoilClass_val.Class_2;
                case "Class 3":
                    return SoilClass_val.Class_3;
                case "Class 4":
                    return SoilClass_val.Class_4;
                case "Class 5":
                    return SoilClass_val.Class_5;
                case "Class 6":
                    return SoilClass_val.Class_6;
                case "Class 7":
                    return SoilClass_val.Class_7;
                case "Class 8":
                    return SoilClass_val.Class_8;
                case "Unset":
                    return SoilClass_val.Unset;
                default :
                    throw new Exception("string does not match enum value");
            }

        }
        /// <summary>
        /// Inverse of the method above: Class_3 gives "Class 3". The default branch is reached only
        /// by a value cast from an integer outside the declared members, for example
        /// (SoilClass_val)42.
        /// </summary>
        private String SoilClass_val_to_String(SoilClass_val  pKey)
        {
            switch (pKey)
            {
                case SoilClass_val.Class_0:
                    return "Class 0";
                case SoilClass_val.Class_1:
                    return "Class 1";
                case SoilClass_val.Class_2:
                    return "Class 2";
                case SoilClass_val.Class_3:
                    return "Class 3";
                case SoilClass_val.Class_4:
                    return "Class 4";
                case SoilClass_val.Class_5:
                    return "Class 5";
                case SoilClass_val.Class_6:
                    return "Class 6";
                case SoilClass_val.Class_7:
                    return "Class 7";
                case SoilClass_val.Class_8:
                    return "Class 8";
                case SoilClass_val.Unset:
                    return "Unset";
                default :
                throw new Exception("enum value unexpected");
            }
           
        }
        /// <summary>
        /// Reading this property throws whenever the stored text is not one of the ten strings
        /// above. Writing stores the display text rather than the enum's name or number, so a value
        /// set here round-trips through the getter unchanged.
        /// </summary>
        [CategoryAttribute("Standard"), DescriptionAttribute("SoilClass")]
        public SoilClass_val SoilClass
		{
			get {  return String_to_SoilClass_val(cElement.GetValueString("SoilClass")); }
			set { cElement.SetValue("SoilClass", SoilClass_val_to_String(value)); }
		}

		[CategoryAttribute("Standard"), DescriptionAttribute("HoldingStrength")]
		public double HoldingStrength
		{
			get { return cElement.GetValueDouble("HoldingStrength"); }
			set { cElement.SetValue("HoldingStrength",value); }
		}
	}
}
