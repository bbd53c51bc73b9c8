// Stand-in for the host's attribute grid model (PPL_Lib.PPLGridModel): the schema attributes of an element as the
// attribute grid shows them, and the host's unit conversions and units convention. Written from how the parts call it.
using System;
using System.Collections.Generic;

namespace PPL_Lib
{
    public partial class PPLGridModel
    {
        /// <summary>The attributes of one kind of element.</summary>
        public partial class Object
        {
            public List<Attribute> cAttributes = new List<Attribute>();
        }

        public partial class Attribute
        {
            public enum ATTR_TYPE
            {
                STRING,
                DOUBLE,
                INTEGER,
                BOOLEAN,
                FCLRs,
                RELIEF,
                RELIEF_TRANSITIONS,
                RELIEF_SORTED,
                PROFORMA_BOXES,
                IGNORED_FROM_ALL,
                IMPORT_INFO, CHAR, BOOL, ROW_ID, NUMBER, COORDINATE, ENUM, DATE, TIME, DATE_TIME, MECHANICAL_LOAD, MOMENT, DENSITY, AREA, ANGLE, DISTRIBUTED_FORCE_LENGTH, PRESSURE, TEMPERATURE, MOD_STATUS, MAT_CLASS, GUID, ID1, ID2, ID3, ID4, NAME, MECHANICAL_LOAD_COMP, NOTE, COLOR
            }

            public enum UNITS_CONVENTION
            {
                IMPERIAL,
                METRIC, UC_METRIC = METRIC
            }

            /// <summary>The units every report and grid shows values in; values are held in inches and pounds.</summary>
            public static UNITS_CONVENTION UnitsConvention { get; set; }

            public ATTR_TYPE cAttrType = ATTR_TYPE.STRING;
            public string cAttrName = "";
            public string cGroup = "Standard";
            public bool cVisible = true;

            public string DisplayedName
            {
                get { return cDisplayedName ?? cAttrName; } set { cDisplayedName = value; }
            }

            public static double RadiansToDegrees(double pRadians) { return pRadians * 180.0 / Math.PI; }
            public static double InchesToMeters(double pInches) { return pInches * 0.0254; }
            public static double InchesToFeet(double pInches) { return pInches / 12.0; }
            public static double PoundsToNewtons(double pPounds) { return pPounds * 4.4482216152605; }
            public static double PoundsToKilograms(double pPounds) { return pPounds * 0.45359237; }
            public static double MetersToFeet(double pMeters) { return pMeters / 0.3048; }
        }
    }
}
