/*
 * Presents a PPLMultiPoleStructure's values as typed properties for a property grid. Plain strings
 * and doubles pass straight to and from the element under fixed keys. ReportingMode is stored on
 * the element as text, and two private switch methods convert it to and from the ReportingMode_val
 * enum on each get and set.
 */
using System;
using System.ComponentModel;
using PPL_Lib;

namespace PPL_Plugin_Helper
{
    public class PPLMultiPoleStructureHelper
    {
        private PPLMultiPoleStructure cElement;

        public PPLMultiPoleStructureHelper(PPLMultiPoleStructure pElement)
        {
            this.cElement = pElement;
        }

        public PPLMultiPoleStructure Element
        {
            get { return this.cElement; }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("Pole Number")]
        public String Pole_Number
        {
            get
            {
                return cElement.GetValueString("Pole Number");
            }
            set
            {
                cElement.SetValue("Pole Number", value);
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

        [CategoryAttribute("Standard"),
         DescriptionAttribute("LineOfLead")]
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

        [CategoryAttribute("Standard"),
         DescriptionAttribute("ReportingMode")]
        public ReportingMode_val ReportingMode
        {
            get
            {
                return String_to_ReportingMode_val(cElement.GetValueString("ReportingMode"));
            }
            set
            {
                cElement.SetValue("ReportingMode", ReportingMode_val_to_String(value));
            }
        }

        /// <summary>
        /// The Description attributes on the members carry the same text the converters use, but
        /// the converters do not read them. The stored strings come only from the hard-coded switch
        /// cases, so both places must change together.
        /// </summary>
        public enum ReportingMode_val
        {
            [Description("Active Leg")] Active_Leg,
            [Description("Worst Leg")] Worst_Leg,
        }

        /// <summary>
        /// Matches the stored text exactly and case-sensitively. "Worst Leg" gives Worst_Leg, while
        /// "worst leg", an unknown mode or null falls to the default and throws, so the
        /// ReportingMode getter fails instead of returning a fallback.
        /// </summary>
        private ReportingMode_val String_to_ReportingMode_val(String pKey)
        {
            switch (pKey)
            {
                case "Active Leg": return ReportingMode_val.Active_Leg;
                case "Worst Leg": return ReportingMode_val.Worst_Leg;
                default: throw new Exception("string does not match enum value");
            }
        }

        private String ReportingMode_val_to_String(ReportingMode_val pKey)
        {
            switch (pKey)
            {
                case ReportingMode_val.Active_Leg: return "Active Leg";
                case ReportingMode_val.Worst_Leg: return "Worst Leg";
                default: throw new Exception("enum value unexpected");
            }
        }
    }
}
