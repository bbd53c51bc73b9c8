/*
 * Holds the settings of one loading scenario: wind, ice, the governing rules and grades, soil
 * class, and the load and strength factors. Wind speed and wind pressure are one stored value seen
 * two ways, and ice density and pressure can each be read or set in either unit. The wind
 * direction is an integer degree field, which load sources read as radians through
 * GetWindAngleRadians.
 */
using System;

namespace OCalcLE_Engine
{
    public class LoadCase
    {
        /// <summary>
        /// Holds whole degrees only; GetWindAngleRadians turns 90 into π/2.
        /// </summary>
        public int cWindAngleDegrees = 0;
        public const int cWindIncrementDegrees = 10;

        /// <summary>
        /// StructureType and InstallationOrReplacement are not set here, so they start at their
        /// first enum values, Tangent and Installation.
        /// </summary>
        public LoadCase()
        {
            Name = "LoadCase";
            // Setting the speed stores a pressure through the WindSpeedMPH setter, so the default
            // pressure depends on GlobalOverrides.DfPress.
            WindSpeedMPH = 39.53;
            IceThicknessIn = 0.25;
            IceDensityLbsIn3 = 0.032986;
            StandardsBody = LoadCase.STANDARDS_BODY.NESC;
            WindDistrict = LoadCase.DISTRICT.Light;
            WindCalculation = LoadCase.WIND_CALCULATION.NESC_2002;
            PoleStrengthFactor = 1.0;
            PoleWindLoadFactor = 1.0;
            VerticalLoadFactor = 1.0;
            // SpanLoadSource picks one of the three wire tension factors according to the
            // structure type.
            WireGuyedAngleOrJunctionTensionLF = 1.65;
            WireUnguyedTangentLoadFactor = 1.1;
            WireGuyedDeadendLoadFactor = 1.65;
            ConstructionGrade = LoadCase.CONSRUCTION_GRADE.GradeB;
            AtCrossing = false;
            WindRuleToApply = LoadCase.WIND_RULE_TO_APPLY.Rule_250B;
            SoilClass = SOIL_CLASS.Class_4;
            ApplyFSR_Per_ANSI = false;
            PDelta = 0.0;
            CrossarmAllowance = 0.0;
        }

        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Only WindPressurePSF is stored. The setter squares the speed and multiplies by DfPress,
        /// and the getter reverses this, so setting either property changes both.
        /// </summary>
        public double WindSpeedMPH
        {
            get
            {
                return Math.Sqrt(WindPressurePSF / GlobalOverrides.DfPress);
            }
            set
            {
                WindPressurePSF = Math.Pow(value, 2) * GlobalOverrides.DfPress;
            }
        }

        public double WindPressurePSF { get; set; }

        /// <summary>
        /// Lb/in2
        /// </summary>
        public double WindPressurePSI
        {
            get
            {
                return WindPressurePSF / 144.0;
            }
            set
            {
                WindPressurePSF = value * 144.0;
            }
        }

        public WIND_CALCULATION WindCalculation { get; set; }
        public double IceThicknessIn { get; set; }

        public double IceDensityLbsIn3 { get; set; }

        /// <summary>
        /// Stored per cubic inch; 1728 cubic inches make a cubic foot, so the default 0.032986
        /// reads as about 57.0.
        /// </summary>
        public double IceDensityLbsFt3
        {
            get
            {
                return IceDensityLbsIn3 * (Math.Pow(12.0, 3.0));
            }
            set
            {
                IceDensityLbsIn3 = value / Math.Pow(12.0, 3.0);
            }
        }

        public STANDARDS_BODY StandardsBody { get; set; }
        public DISTRICT WindDistrict { get; set; }
        public double PoleStrengthFactor { get; set; }
        /// <summary>
        /// PoleWindLoadFactor scales the load sources' wind forces and VerticalLoadFactor scales
        /// their weight; both default to 1.0.
        /// </summary>
        public double PoleWindLoadFactor { get; set; }
        public double VerticalLoadFactor { get; set; }
        public STRUCTURE_TYPE StructureType { get; set; }
        public double WireUnguyedTangentLoadFactor { get; set; }
        public double WireGuyedAngleOrJunctionTensionLF { get; set; }
        public double WireGuyedDeadendLoadFactor { get; set; }
        public bool AtCrossing { get; set; }
        public CONSRUCTION_GRADE ConstructionGrade { get; set; }
        public INSTALLATION_OR_REPLACEMENT InstallationOrReplacement { get; set; }

        public WIND_RULE_TO_APPLY WindRuleToApply { get; set; }

        public SOIL_CLASS SoilClass { get; set; }

        /// <summary>
        /// Maps each defined soil class to a text description; any other value cast to the enum
        /// gets the default text.
        /// </summary>
        public string SoilClassDescription(SOIL_CLASS pSoilClass)
        {
            switch (pSoilClass)
            {
                case SOIL_CLASS.Class_0:
                    return "Sound hard rock, bedrock, unweathered";
                case SOIL_CLASS.Class_1:
                    return "Very dense and/or cemented sands, coarse gravel and cobbles";
                case SOIL_CLASS.Class_2:
                    return "Dense fine sand, very hard silts and clays (may be preloaded)";
                case SOIL_CLASS.Class_3:
                    return "Dense sands and gravel, hard silts and clays";
                case SOIL_CLASS.Class_4:
                    return "Medium dense sandy gravel, very stiff to hard silts and clays";
                case SOIL_CLASS.Class_5:
                    return "Medium dense coarse sand and sandy gravels, stiff to very stiff silts and clays";
                case SOIL_CLASS.Class_6:
                    return "Loose to medium dense fine to coarse sand, firm to stiff clays and silts";
                case SOIL_CLASS.Class_7:
                    return "Loose fine sand, alluvium, loess clays, soft-firm clays, varied clays, fill";
                case SOIL_CLASS.Class_8:
                    return "Peat, organic silts, inundated silts, fly ash, very loose sands, very soft to soft clays";
                default:
                    return "Unknown soile class";
            }

        }
        public bool ApplyFSR_Per_ANSI { get; set; }
        public double PDelta { get; set; }
        public double CrossarmAllowance { get; set; }

        /// <summary>
        /// Converts the integer degree field to radians for load sources; 45 gives about 0.785.
        /// </summary>
        public double GetWindAngleRadians()
        {
            return cWindAngleDegrees * Math.PI / 180.0;
        }

        public enum CONSRUCTION_GRADE
        {
            GradeA,
            GradeF,
            GradeB,
            GradeC,
            CSA_Grade1,
            CSA_Grade2,
            CSA_Grade3,
            Grade_NotReguired
        }

        public enum DISTRICT
        {
            Light,
            Medium,
            Medium_A,
            Medium_B,
            Heavy,
            Severe,
            Warm_Island,
            Special,
            Unset
        }

        /// <summary>
        /// Tangent is the first member, so a load case that never sets StructureType is treated as
        /// tangent and uses the unguyed tangent factor.
        /// </summary>
        public enum STRUCTURE_TYPE
        {
            Tangent,
            GuyedAngleOrJunction,
            GuyedDeadend
        }

        public enum WIND_CALCULATION
        {
            NESC_1997,
            NESC_2002,
            NESC_2005,
            NESC_2012,
            ELCI,
            NA
        }

        public enum STANDARDS_BODY
        {
            NESC,
            GO_95,
            ASCE,
            CSA,
            ANSI_C92_7000,
            User
        }

        /// <summary>
        /// SpanLoadSource and EquipmentLoadSource treat only Rule_250C specially; every other value
        /// takes their plain pressure branch.
        /// </summary>
        public enum WIND_RULE_TO_APPLY
        {
            Rule_250B,
            Rule_250B_Alternate,
            Rule_250C,
            Rule_250D,
            NA,
            Combined
        }

        public enum SOIL_CLASS
        {
            Class_0,
            Class_1,
            Class_2,
            Class_3,
            Class_4,
            Class_5,
            Class_6,
            Class_7,
            Class_8
        }

        public enum INSTALLATION_OR_REPLACEMENT
        {
            Installation,
            Replacement
        }

    }
}
