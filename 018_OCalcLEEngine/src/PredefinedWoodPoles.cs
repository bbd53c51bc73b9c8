/*
 * Two species lists, ANSI with thirteen entries and CSA with seven, sit in static readonly fields
 * built on first use of the class. Every CSA entry repeats an ANSI entry with identical figures.
 * Both lists end with OTHER, which has an empty code.
 */
using System.Collections.Generic;

namespace OCalcLE_Engine
{
    /// <summary>
    /// Standard wood pole species: designated fibre strength (MOR, psi), modulus of elasticity
    /// (MOE, psi), fibre strength reduction ratio for long poles (FSR), density (lb/ft³) and the
    /// LengthClass table of their strength group. The first entry of each list is the fallback.
    /// </summary>
    public static class PredefinedWoodPoles
    {
        public class WoodPole
        {
            /// <summary>
            /// The fields are public and writable, and the lists are shared, so a change to an
            /// entry is seen by every user of that list.
            /// </summary>
            public string Name;
            public string Code;
            /// <summary>
            /// Strength group 1 to 6; here WESTERN LARCH is the only group 1 entry and NORTHERN
            /// WHITE CEDAR the only group 6 entry.
            /// </summary>
            public int Table;
            public double MOR;
            public double MOE;
            public double FSR;
            public double Density;

            /// <summary>
            /// Argument order differs from field order: density comes before FSR. FSR is optional
            /// and defaults to 0.3, and every entry here passes six arguments, so each gets 0.3.
            /// </summary>
            public WoodPole(string pName, string pCode, int pTable, double pMOR, double pMOE, double pDensity, double pFSR = 0.3)
            {
                Name = pName;
                Code = pCode;
                Table = pTable;
                MOR = pMOR;
                MOE = pMOE;
                Density = pDensity;
                FSR = pFSR;
            }
        }

        // ANSI O5.1
        public static readonly List<WoodPole> ANSI = new List<WoodPole>
        {
            new WoodPole("SOUTHERN PINE", "SP", 2, 8000, 1800000, 60),
            new WoodPole("DOUGLAS FIR", "DF", 2, 8000, 1920000, 50),
            new WoodPole("WESTERN LARCH", "WL", 1, 8400, 1870000, 55),
            new WoodPole("DOUGLAS FIR INTERIOR NORTH", "DFN", 3, 7400, 1700000, 50),
            new WoodPole("WESTERN HEMLOCK", "WH", 3, 7400, 1480000, 50),
            new WoodPole("ALASKA YELLOW CEDAR", "AYC", 3, 7400, 1250000, 45),
            new WoodPole("JACK PINE", "JP", 4, 6600, 1070000, 48),
            new WoodPole("LODGEPOLE PINE", "LP", 4, 6600, 1080000, 48),
            new WoodPole("RED PINE", "RP", 4, 6600, 1280000, 48),
            new WoodPole("PONDEROSA PINE", "PP", 5, 6000, 1000000, 48),
            new WoodPole("WESTERN RED CEDAR", "WRC", 5, 6000, 940000, 35),
            new WoodPole("NORTHERN WHITE CEDAR", "NWC", 6, 4000, 640000, 35),
            new WoodPole("OTHER", "", 5, 6000, 1000000, 50),
        };

        // CSA O15
        public static readonly List<WoodPole> CSA = new List<WoodPole>
        {
            new WoodPole("DOUGLAS FIR", "DF", 2, 8000, 1920000, 50),
            new WoodPole("WESTERN LARCH", "WL", 1, 8400, 1870000, 55),
            new WoodPole("JACK PINE", "JP", 4, 6600, 1070000, 48),
            new WoodPole("LODGEPOLE PINE", "LP", 4, 6600, 1080000, 48),
            new WoodPole("RED PINE", "RP", 4, 6600, 1280000, 48),
            new WoodPole("WESTERN RED CEDAR", "WRC", 5, 6000, 940000, 35),
            new WoodPole("OTHER", "", 5, 6000, 1000000, 50),
        };
    }
}
