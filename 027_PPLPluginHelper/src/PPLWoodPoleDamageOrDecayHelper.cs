/*
 * Exposes a PPLWoodPoleDamageOrDecay element's values as typed properties for property-grid
 * editing, all in the Standard category. The Type key is stored as text and converted to and from
 * Type_val by a private pair of switch methods. The remaining strings and doubles go straight
 * through GetValueString, GetValueDouble and SetValue under fixed keys. The helper keeps only the
 * element reference, so reads and writes act on the element's current data.
 */
using System;
using System.ComponentModel;
using PPL_Lib;

namespace PPL_Plugin_Helper
{
    public class PPLWoodPoleDamageOrDecayHelper
    {
        /// <summary>
        /// The wrapped element, assigned in the constructor and exposed unchanged through Element.
        /// The helper never replaces it.
        /// </summary>
        private PPLWoodPoleDamageOrDecay cElement;

        public PPLWoodPoleDamageOrDecayHelper(PPLWoodPoleDamageOrDecay pElement)
        {
            this.cElement = pElement;
        }

        public PPLWoodPoleDamageOrDecay Element
        {
            get { return this.cElement; }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("Type")]
        public Type_val Type
        {
            get
            {
                return String_to_Type_val(cElement.GetValueString("Type"));
            }
            set
            {
                cElement.SetValue("Type", Type_val_to_String(value));
            }
        }

        /// <summary>
        /// Ten members, each mapping to one stored string with the underscore replaced by a space,
        /// for example Heart_Rot to "Heart Rot". The Description attributes show the same text, but
        /// the converters use their own literals.
        /// </summary>
        public enum Type_val
        {
            [Description("Vehicle Scrape")] Vehicle_Scrape,
            [Description("Saw Cut")] Saw_Cut,
            [Description("Mower Cut")] Mower_Cut,
            [Description("Exposed Pocket")] Exposed_Pocket,
            [Description("Enclosed Pocket")] Enclosed_Pocket,
            [Description("Void")] Void,
            [Description("Heart Rot")] Heart_Rot,
            [Description("Shell Reduction")] Shell_Reduction,
            [Description("Woodpecker Hole")] Woodpecker_Hole,
            [Description("Woodpecker Nest")] Woodpecker_Nest,
        }

        /// <summary>
        /// Exact, case-sensitive lookup. "Woodpecker Nest" gives Woodpecker_Nest, while "woodpecker
        /// nest", an unlisted type or null hits the default and throws.
        /// </summary>
        private Type_val String_to_Type_val(String pKey)
        {
            switch (pKey)
            {
                case "Vehicle Scrape": return Type_val.Vehicle_Scrape;
                case "Saw Cut": return Type_val.Saw_Cut;
                case "Mower Cut": return Type_val.Mower_Cut;
                case "Exposed Pocket": return Type_val.Exposed_Pocket;
                case "Enclosed Pocket": return Type_val.Enclosed_Pocket;
                case "Void": return Type_val.Void;
                case "Heart Rot": return Type_val.Heart_Rot;
                case "Shell Reduction": return Type_val.Shell_Reduction;
                case "Woodpecker Hole": return Type_val.Woodpecker_Hole;
                case "Woodpecker Nest": return Type_val.Woodpecker_Nest;
                default: throw new Exception("string does not match enum value");
            }
        }

        /// <summary>
        /// Reverse lookup used by the Type setter. Only a value cast outside the ten members, such
        /// as (Type_val)10, reaches the default, and the exception stops the write before SetValue.
        /// </summary>
        private String Type_val_to_String(Type_val pKey)
        {
            switch (pKey)
            {
                case Type_val.Vehicle_Scrape: return "Vehicle Scrape";
                case Type_val.Saw_Cut: return "Saw Cut";
                case Type_val.Mower_Cut: return "Mower Cut";
                case Type_val.Exposed_Pocket: return "Exposed Pocket";
                case Type_val.Enclosed_Pocket: return "Enclosed Pocket";
                case Type_val.Void: return "Void";
                case Type_val.Heart_Rot: return "Heart Rot";
                case Type_val.Shell_Reduction: return "Shell Reduction";
                case Type_val.Woodpecker_Hole: return "Woodpecker Hole";
                case Type_val.Woodpecker_Nest: return "Woodpecker Nest";
                default: throw new Exception("enum value unexpected");
            }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("Description")]
        public String Description
        {
            get
            {
                return cElement.GetValueString("Description");
            }
            set
            {
                cElement.SetValue("Description", value);
            }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("Owner")]
        public String Owner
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

        /// <summary>
        /// The sizes in inches are plain doubles passed through as given. The helper checks no
        /// range and relates none of them to another, so it accepts, for example, a shell thickness
        /// larger than the width.
        /// </summary>
        [CategoryAttribute("Standard"),
         DescriptionAttribute("WidthInInches")]
        public double WidthInInches
        {
            get
            {
                return cElement.GetValueDouble("WidthInInches");
            }
            set
            {
                cElement.SetValue("WidthInInches", value);
            }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("HeightInInches")]
        public double HeightInInches
        {
            get
            {
                return cElement.GetValueDouble("HeightInInches");
            }
            set
            {
                cElement.SetValue("HeightInInches", value);
            }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("DepthInInches")]
        public double DepthInInches
        {
            get
            {
                return cElement.GetValueDouble("DepthInInches");
            }
            set
            {
                cElement.SetValue("DepthInInches", value);
            }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("ShellThicknessInInches")]
        public double ShellThicknessInInches
        {
            get
            {
                return cElement.GetValueDouble("ShellThicknessInInches");
            }
            set
            {
                cElement.SetValue("ShellThicknessInInches", value);
            }
        }

        /// <summary>
        /// Stored under its own key. The helper does not derive it from width, depth or any other
        /// value, so it must be set directly.
        /// </summary>
        [CategoryAttribute("Standard"),
         DescriptionAttribute("ReducedCircumference")]
        public double ReducedCircumference
        {
            get
            {
                return cElement.GetValueDouble("ReducedCircumference");
            }
            set
            {
                cElement.SetValue("ReducedCircumference", value);
            }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("EntryWidthInInches")]
        public double EntryWidthInInches
        {
            get
            {
                return cElement.GetValueDouble("EntryWidthInInches");
            }
            set
            {
                cElement.SetValue("EntryWidthInInches", value);
            }
        }

        /// <summary>
        /// CoordinateZ and CoordinateA are written independently, and each setter sends only its
        /// own key to the element.
        /// </summary>
        [CategoryAttribute("Standard"),
         DescriptionAttribute("CoordinateZ")]
        public double CoordinateZ
        {
            get
            {
                return cElement.GetValueDouble("CoordinateZ");
            }
            set
            {
                cElement.SetValue("CoordinateZ", value);
            }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("CoordinateA")]
        public double CoordinateA
        {
            get
            {
                return cElement.GetValueDouble("CoordinateA");
            }
            set
            {
                cElement.SetValue("CoordinateA", value);
            }
        }
    }
}
