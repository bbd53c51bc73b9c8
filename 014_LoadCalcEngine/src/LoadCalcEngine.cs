/*
 * Turns a LoadCalc analysis and its schema into OCalcLE_Engine inputs, runs the engine's
 * utilization calculation and writes the results back onto the analysis. LoadCaseDataExchange
 * moves load case settings through a string dictionary. WoodPoleKeyHelperAdvanced resolves pole
 * keys of the form standard, length, class, species against the predefined wood pole tables, and
 * Calculator ties the pieces together. Calculator.Calculate builds the engine load case first,
 * then the pole, then sets the structure type, and only then builds guys and loads, which both
 * take the built pole and load case. When verbose, each step appends readable lines to the shared
 * cDetails list.
 */
using LoadCalc;
using OCalcLE_Engine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using static OCalcLE_Engine.LengthClass;

namespace LoadCalcEngine
{
    /// <summary>
    /// Carries no state of its own; its nested types are public and can be used without creating an
    /// instance.
    /// </summary>
    public class LoadCalcEngine
    {
        public LoadCalcEngine()
        {
        }
        /// <summary>
        /// Converts an engine load case to and from the flat string dictionary stored on a schema
        /// load case, key by key, so only the listed settings cross over.
        /// </summary>
        public static class LoadCaseDataExchange
        {
            public static void SaveLoadCase(OCalcLE_Engine.LoadCase AnalysisEnvironment, Dictionary<string, string> pWriter)//Do explicit save so no accidental exposure
            {
                // Clearing first means the dictionary ends up holding only these keys, and Add
                // cannot fail on a key left from an earlier save.
                pWriter.Clear();
                // Numbers are written with ToString in the current culture, and RestoreLoadCase
                // parses them back with double.TryParse in the current culture, so a round trip
                // expects one culture on both sides.
                pWriter.Add("WindSpeedMPH", AnalysisEnvironment.WindSpeedMPH.ToString());
                pWriter.Add("IceThicknessIn", AnalysisEnvironment.IceThicknessIn.ToString());
                pWriter.Add("IceDensityLbsIn3", AnalysisEnvironment.IceDensityLbsIn3.ToString());

                // Enum properties are written by name, which is the form Enum.Parse reads back in
                // RestoreLoadCase.
                pWriter.Add("StandardsBody", AnalysisEnvironment.StandardsBody.ToString());
                pWriter.Add("WindDistrict", AnalysisEnvironment.WindDistrict.ToString());
                pWriter.Add("WindCalculation", AnalysisEnvironment.WindCalculation.ToString());
                pWriter.Add("PoleStrengthFactor", AnalysisEnvironment.PoleStrengthFactor.ToString());
                pWriter.Add("PoleWindLoadFactor", AnalysisEnvironment.PoleWindLoadFactor.ToString());
                pWriter.Add("VerticalLoadFactor", AnalysisEnvironment.VerticalLoadFactor.ToString());
                pWriter.Add("WireUnguyedTangentLoadFactor", AnalysisEnvironment.WireUnguyedTangentLoadFactor.ToString());
                pWriter.Add("WireGuyedAngleOrJunctionTensionLF", AnalysisEnvironment.WireGuyedAngleOrJunctionTensionLF.ToString());
                pWriter.Add("WireGuyedDeadendLoadFactor", AnalysisEnvironment.WireGuyedDeadendLoadFactor.ToString());
                pWriter.Add("ConstructionGrade", AnalysisEnvironment.ConstructionGrade.ToString());
                pWriter.Add("AtCrossing", AnalysisEnvironment.AtCrossing.ToString());
                pWriter.Add("WindRuleToApply", AnalysisEnvironment.WindRuleToApply.ToString());
                pWriter.Add("SoilClass", AnalysisEnvironment.SoilClass.ToString());
                pWriter.Add("ApplyFSR_Per_ANSI", AnalysisEnvironment.ApplyFSR_Per_ANSI.ToString());
                pWriter.Add("PDelta", AnalysisEnvironment.PDelta.ToString());
                pWriter.Add("CrossarmAllowance", AnalysisEnvironment.CrossarmAllowance.ToString());
            }
            /// <summary>
            /// Numeric fields tolerate a missing or unreadable entry and take the default passed to
            /// DVal. Every enum and boolean field is read through the dictionary indexer, so a
            /// missing key throws KeyNotFoundException and an unreadable value makes Enum.Parse or
            /// Convert.ToBoolean throw.
            /// </summary>
            public static void RestoreLoadCase(OCalcLE_Engine.LoadCase AnalysisEnvironment, Dictionary<string, string> pReader)//Do explicit restore so no accidental exposure
            {
                AnalysisEnvironment.WindSpeedMPH = DVal(pReader, "WindSpeedMPH", 0.0);
                AnalysisEnvironment.IceThicknessIn = DVal(pReader, "IceThicknessIn", 0.0);
                AnalysisEnvironment.IceDensityLbsIn3 = DVal(pReader, "IceDensityLbsIn3", 0.0);

                // Enum.Parse with this overload is case-sensitive, so the stored text must match
                // an enum name exactly as SaveLoadCase wrote it.
                string s = pReader["StandardsBody"].ToString();
                AnalysisEnvironment.StandardsBody = (OCalcLE_Engine.LoadCase.STANDARDS_BODY)Enum.Parse(typeof(OCalcLE_Engine.LoadCase.STANDARDS_BODY), s);

                s = pReader["WindDistrict"].ToString();
                AnalysisEnvironment.WindDistrict = (OCalcLE_Engine.LoadCase.DISTRICT)Enum.Parse(typeof(OCalcLE_Engine.LoadCase.DISTRICT), s);

                s = pReader["WindCalculation"].ToString();
                AnalysisEnvironment.WindCalculation = (OCalcLE_Engine.LoadCase.WIND_CALCULATION)Enum.Parse(typeof(OCalcLE_Engine.LoadCase.WIND_CALCULATION), s);

                // Unlike the wind and ice values, which fall back to 0.0, the load factors fall
                // back to nonzero values, so a missing entry never zeroes a factor.
                AnalysisEnvironment.PoleStrengthFactor = DVal(pReader, "PoleStrengthFactor", 1.0);
                AnalysisEnvironment.PoleWindLoadFactor = DVal(pReader, "PoleWindLoadFactor", 1.0);
                AnalysisEnvironment.VerticalLoadFactor = DVal(pReader, "VerticalLoadFactor", 1.0);
                AnalysisEnvironment.WireGuyedAngleOrJunctionTensionLF = DVal(pReader, "WireGuyedAngleOrJunctionTensionLF", 1.65);
                AnalysisEnvironment.WireUnguyedTangentLoadFactor = DVal(pReader, "WireUnguyedTangentLoadFactor", 1.1);
                AnalysisEnvironment.WireGuyedDeadendLoadFactor = DVal(pReader, "WireGuyedDeadendLoadFactor", 1.65);

                s = pReader["ConstructionGrade"].ToString();
                AnalysisEnvironment.ConstructionGrade = (OCalcLE_Engine.LoadCase.CONSRUCTION_GRADE)Enum.Parse(typeof(OCalcLE_Engine.LoadCase.CONSRUCTION_GRADE), s);

                // bool.ToString writes True or False, which Convert.ToBoolean accepts in any
                // letter case; any other text throws FormatException.
                AnalysisEnvironment.AtCrossing = Convert.ToBoolean(pReader["AtCrossing"]);

                s = pReader["WindRuleToApply"].ToString();
                AnalysisEnvironment.WindRuleToApply = (OCalcLE_Engine.LoadCase.WIND_RULE_TO_APPLY)Enum.Parse(typeof(OCalcLE_Engine.LoadCase.WIND_RULE_TO_APPLY), s);

                s = pReader["SoilClass"].ToString();
                AnalysisEnvironment.SoilClass = (OCalcLE_Engine.LoadCase.SOIL_CLASS)Enum.Parse(typeof(OCalcLE_Engine.LoadCase.SOIL_CLASS), s);

                AnalysisEnvironment.ApplyFSR_Per_ANSI = Convert.ToBoolean(pReader["ApplyFSR_Per_ANSI"]);
                AnalysisEnvironment.PDelta = DVal(pReader, "PDelta", 0.0);
                AnalysisEnvironment.CrossarmAllowance = DVal(pReader, "CrossarmAllowance", 0.0);
            }
            /// <summary>
            /// Returns pDefault for a missing key, a null value or text that double.TryParse
            /// rejects; for example a stored "abc" under PDelta restores as 0.0.
            /// </summary>
            private static double DVal(Dictionary<string, string> pData, string pKey, double pDefault = 0.0)
            {
                string svalue;
                if (!pData.TryGetValue(pKey, out svalue)) return pDefault;
                if (svalue == null) return pDefault;
                double value;
                if (double.TryParse(svalue, out value)) return value;
                return pDefault;
            }
        }
        /// <summary>
        /// Holds one parsed wood pole key: the standard, length, class and species as given, plus,
        /// after ParseWoodPoleKey, the matched species entry and its length and class dimensions.
        /// Its static members resolve pole lengths for an analysis from the schema or from the key
        /// itself.
        /// </summary>
        public class WoodPoleKeyHelperAdvanced
        {
            /// <summary>
            /// This enum is separate from the engine load case's standards body enum; its names are
            /// the accepted first field of a pole key.
            /// </summary>
            public enum STANDARDS_BODY
            {
                ANSI,
                CSA
            }
            public STANDARDS_BODY StandardsBody { get; set; }
            public string Length { get; set; }
            public string Class { get; set; }
            public string Species { get; set; }
            /// <summary>
            /// This field and cDimensions are set only by ParseWoodPoleKey.
            /// </summary>
            public PredefinedWoodPoles.WoodPole cWoodPole;
            public LengthClass.PoleDef cDimensions;
            public WoodPoleKeyHelperAdvanced()
            {
                StandardsBody = STANDARDS_BODY.ANSI;
            }
            /// <summary>
            /// Looks the pole key up among manufactured poles first, then the schema's wood poles,
            /// and only if neither holds it parses the key as a standard wood pole. Every branch
            /// converts feet to inches, so a 35 ft pole returns 420. In the last branch, parsing
            /// throws ArgumentException when pVerifyPoleSpecs is true and the species, length or
            /// class is not in the tables.
            /// </summary>
            public static double GetTotalPoleLengthIn(LoadCalc.Analysis pAnalysis, LoadCalc.Schema pSchema, bool pVerifyPoleSpecs = true)
            {
                double retVal = 0.0;
                LoadCalc.ManufacturedPole ManPole;
                LoadCalc.WoodPole SchemaWoodPole;
                if (pSchema.ManufacturedPoles.TryGet(pAnalysis.PoleKey, out ManPole))
                {
                    retVal = ManPole.TotalLenFt * 12.0;
                }
                else if (pSchema.WoodPoles.TryGet(pAnalysis.PoleKey, out SchemaWoodPole))
                {
                    // So do the schema's own wood poles.
                    retVal = SchemaWoodPole.TotalLenFt * 12.0;
                }
                else
                {
                    WoodPoleKeyHelperAdvanced WP = new WoodPoleKeyHelperAdvanced();
                    WP.ParseWoodPoleKey(pAnalysis.PoleKey, pVerifyPoleSpecs, false);
                    // The key's length text must be a number, so a key whose length is not numeric
                    // fails here or earlier inside ParseWoodPoleKey.
                    if (!double.TryParse(WP.Length, out retVal)) throw new Exception("Unable to parse length as a number " + WP.Length);
                    retVal *= 12.0;
                }
                return retVal;
            }
            /// <summary>
            /// Resolves the total length as GetTotalPoleLengthIn does, then asks the engine for a
            /// default depth using the standards body named in the analysis's load case; soil class
            /// is always Class_4 here, whatever the load case stores.
            /// </summary>
            public static double GetDefaultSettingDepthIn(LoadCalc.Analysis pAnalysis, LoadCalc.Schema pSchema, bool pVerifyPoleSpecs = true)
            {
                double totalInch = GetTotalPoleLengthIn(pAnalysis, pSchema, pVerifyPoleSpecs);
                LoadCalc.LoadCase lc;
                // Both a missing load case and a load case dictionary without a StandardsBody
                // entry throw before any depth is computed.
                if (!pSchema.LoadCases.TryGet(pAnalysis.EnvironmentKey, out lc)) throw new Exception("Unable to get load case " + pAnalysis.EnvironmentKey);
                string s; 
                if (!lc.AnalysisEnvironment.TryGetValue("StandardsBody", out s)) throw new Exception("Unable to get standards body from LoadCase");
                OCalcLE_Engine.LoadCase.STANDARDS_BODY b = OCalcLE_Engine.LoadCase.STANDARDS_BODY.NESC;
                // Any stored standards body text containing "95" is treated as GO 95 and everything
                // else as NESC, so an exact enum name is not required here.
                if (s.Contains("95")) b = OCalcLE_Engine.LoadCase.STANDARDS_BODY.GO_95;
                OCalcLE_Engine.LoadCase.SOIL_CLASS soilClass = OCalcLE_Engine.LoadCase.SOIL_CLASS.Class_4;
                return OCalcLE_Engine.Pole.GetDefaultDepth(totalInch, b, soilClass);
            }
            /// <summary>
            /// Above-ground length is total length minus default setting depth; if the total were
            /// 480 in and the engine gave 72 in, this returns 408. Each of the two calls resolves
            /// the pole again, so both can throw as described there.
            /// </summary>
            public static double GetDefaultLengthAglIn(LoadCalc.Analysis pAnalysis, LoadCalc.Schema pSchema, bool pVerifyPoleSpecs = true)
            {
                return GetTotalPoleLengthIn(pAnalysis, pSchema, pVerifyPoleSpecs) - GetDefaultSettingDepthIn(pAnalysis, pSchema, pVerifyPoleSpecs);
            }
            /// <summary>
            /// Matching is exact and case-sensitive, so "ansi" or " ANSI" with a leading space
            /// throws ArgumentException.
            /// </summary>
            public void ParseStandardsBody(string pStandard)
            {
                if (pStandard == "ANSI") StandardsBody = STANDARDS_BODY.ANSI;
                else if (pStandard == "CSA") StandardsBody = STANDARDS_BODY.CSA;
                else throw new ArgumentException("Bad standards body " + pStandard);
            }
            /// <summary>
            /// The enum's name supplies the first field, so a key produced here parses back through
            /// ParseWoodPoleKey. Unset properties contribute empty fields, for example "ANSI,,,".
            /// </summary>
            public string GetWoodPoleKey()
            {
                return StandardsBody + "," + Length + "," + Class + "," + Species;
            }
            /// <summary>
            /// Searches the species list of the key's standard for an entry whose Name, or
            /// non-empty Code, equals the species. It then looks in that entry's table for the
            /// first row with the same length in whole feet and, unless pIgnoreClass, the same
            /// class text. With pVerify the first species match settles it: a missing row throws, a
            /// found row returns. Without pVerify, a species match with no row moves on to later
            /// entries, and if nothing is found a fallback entry and built dimensions are set.
            /// </summary>
            public void ParseWoodPoleKey(string pKey, bool pVerify = false, bool pIgnoreClass = false) //  A pole key is of the form "ANSI,35,2,Southern Pine"
            {
                string[] splits = pKey.Split(',');
                // Splitting on commas means a species name that itself contains a comma yields
                // more than four fields and is rejected.
                if (splits.Length != 4) throw new ArgumentException("Key is incomplete");
                // The standards body is parsed before the other fields are assigned, so a bad
                // first field throws before Length, Class or Species change.
                ParseStandardsBody(splits[0]);
                Length = splits[1];
                Class = splits[2];
                Species = splits[3];
                if (StandardsBody == STANDARDS_BODY.CSA)
                {
                    foreach (var pole in PredefinedWoodPoles.CSA)
                    {
                        if (pole.Name == Species || (pole.Code.Length > 0 && pole.Code == Species))
                        {
                            cWoodPole = pole;
                            var poleList = LengthClass.cPoleLengthClass[pole.Table];
                            Boolean found = false;
                            int length;
                            // Length must be a whole number of feet: "35" passes and "35.5"
                            // throws, because int.TryParse takes no decimals.
                            if (!int.TryParse(Length, out length))
                                throw new ArgumentException("Value of Length invalid " + Length + " in " + pole.Table + " : " + pKey);
                            foreach (var lengthClass in poleList)
                            {
                                if (lengthClass.cLengthFt == length)
                                {
                                    // Class is compared as text, so "2" and "02" are different
                                    // classes.
                                    if (pIgnoreClass || lengthClass.cClass == Class)
                                    {
                                        cDimensions = lengthClass;
                                        found = true;
                                        break;
                                    }
                                }
                            }
                            // With verification the first species match ends the search either
                            // way; without it only a found row ends it, so a later entry with the
                            // same name or code still gets a chance.
                            if (pVerify)
                            {
                                if (!found) throw new ArgumentException("Value of Length and Class not found in " + pole.Table + " : " + pKey);
                                return;
                            }
                            else
                            {
                                if (found) return;
                            }
                        }
                    }
                    // For CSA this throws with a message naming CSA before the shared check
                    // further down is reached.
                    if (pVerify) throw new ArgumentException(Species + " is not a valid species for CSA : " + pKey);
                }
                else
                {
                    // Every standards body but CSA takes this branch, which repeats the CSA search
                    // against the ANSI list.
                    foreach (var pole in PredefinedWoodPoles.ANSI)
                    {
                        if (pole.Name == Species || (pole.Code.Length > 0 && pole.Code == Species))
                        {
                            cWoodPole = pole;
                            var poleList = LengthClass.cPoleLengthClass[pole.Table];
                            Boolean found = false;
                            int length;
                            if (!int.TryParse(Length, out length))
                                throw new ArgumentException("Value of Length invalid " + Length + " in " + pole.Table + " : " + pKey);
                            foreach (var lengthClass in poleList)
                            {
                                if (lengthClass.cLengthFt == length)
                                {
                                    if (pIgnoreClass || lengthClass.cClass == Class)
                                    {
                                        cDimensions = lengthClass;
                                        found = true;
                                        break;
                                    }
                                }
                            }
                            if (pVerify)
                            {
                                if (!found) throw new ArgumentException("Value of Length and Class not found in " + pole.Table + " : " + pKey);
                                return;
                            }
                            else
                            {
                                if (found) return;
                            }
                        }
                    }
                }
                // Reached with pVerify only for an unknown species, since a known one has already
                // thrown or returned above.
                if (pVerify) throw new ArgumentException(Species + " is not a valid species for " + StandardsBody.ToString() + " : " + pKey);
                // Without verification the species entry is looked up by Name only, not Code,
                // replacing any entry chosen above and falling back to the first entry of the
                // list, which must not be empty.
                if (StandardsBody == STANDARDS_BODY.ANSI)
                {
                    cWoodPole = OCalcLE_Engine.PredefinedWoodPoles.ANSI[0];
                    for(int i=0; i< OCalcLE_Engine.PredefinedWoodPoles.ANSI.Count; i++)
                    {
                        if (OCalcLE_Engine.PredefinedWoodPoles.ANSI[i].Name == Species)
                        {
                            cWoodPole = OCalcLE_Engine.PredefinedWoodPoles.ANSI[i];
                            break;
                        }
                    }                    
                }
                else
                {
                    cWoodPole = OCalcLE_Engine.PredefinedWoodPoles.CSA[0];
                    for (int i = 0; i < OCalcLE_Engine.PredefinedWoodPoles.CSA.Count; i++)
                    {
                        if (OCalcLE_Engine.PredefinedWoodPoles.CSA[i].Name == Species)
                        {
                            cWoodPole = OCalcLE_Engine.PredefinedWoodPoles.CSA[i];
                            break;
                        }
                    }
                }
                cDimensions = new LengthClass.PoleDef((int)Math.Round(Convert.ToDouble(Length)), Class, 45.0, 34.0);
            }
            /// <summary>
            /// Returns the pole key, so a pole built from this helper in Calculator is named by the
            /// rebuilt key.
            /// </summary>
            public override string ToString()
            {
                return GetWoodPoleKey();
            }
        }
        /// <summary>
        /// Runs one analysis against one schema load case: the constructor stores both, and
        /// Calculate builds the engine objects from them and writes results back into the analysis.
        /// </summary>
        public class Calculator
        {
            /// <summary>
            /// Null until a verbose Calculate creates it; every detail write checks for null first,
            /// and a non-verbose call leaves an existing list in place, so it keeps collecting
            /// lines.
            /// </summary>
            public List<string> cDetails;
            private LoadCalc.Analysis cAnalysis;
            private LoadCalc.LoadCase cLoadCase;
            public Calculator(LoadCalc.Analysis pAnalysis, LoadCalc.LoadCase pLoadCase)
            {
                cAnalysis = pAnalysis;
                cLoadCase = pLoadCase;
            }
            /// <summary>
            /// Assumes cDetails is not null, which callers check; adds an 80-dash rule, the label,
            /// and another rule.
            /// </summary>
            public void DetailsHeader(string pLabel)
            {
                cDetails.Add(new string('-', 80));
                cDetails.Add("|  " + pLabel);
                cDetails.Add(new string('-', 80));
            }
            /// <summary>
            /// Any span whose construction is neither TIE nor POLETOP counts as a crossarm; an
            /// analysis with no spans, or only those two kinds, has none.
            /// </summary>
            public Boolean HasCrossarms()
            {
                foreach (var span in cAnalysis.Spans)
                    if ((span.Construction != LoadCalc.CollectedSpan.ConstructionCode.TIE) && (span.Construction != LoadCalc.CollectedSpan.ConstructionCode.POLETOP))
                        return true;
                return false;
            }
            /// <summary>
            /// Collects the distinct bearings, rounded to 5 degrees, of every span or drop segment
            /// whose tension at its length exceeds 750. It then classifies the pole from how many
            /// directions there are and whether guys exist.
            /// </summary>
            public OCalcLE_Engine.LoadCase.STRUCTURE_TYPE GetStructureType()
            {
                List<Int32> angles = new List<Int32>();
                foreach (var span in cAnalysis.Spans)
                {
                    var temp = cLoadCase.GetSpanOrDropTemplate(span);

                    foreach (var pair in span.DistancesAndBearings)
                    {
                        double tension = temp.GetTensionValueAtLengthInFeet(pair.DistanceFt);
                        // Segments at 750 or less are left out, so lightly loaded wires never
                        // change the structure type.
                        if (tension <= 750.0) continue;
                        // Math.Round uses banker's rounding by default: 92.4 gives 18.48, rounds
                        // to 18 and becomes 90, while 12.5 gives 2.5, rounds to 2 and becomes 10.
                        // A bearing of 358 rounds to 360, which is kept apart from 0.
                        int angle = (int)Math.Round(pair.BearingDeg / 5.0) * 5;
                        if (!angles.Contains(angle)) angles.Add(angle);
                    }
                }
                if (cAnalysis.Guys.Count > 0)
                {
                    // With guys present, a single tensioned direction maps to guyed deadend
                    // and anything else, including no tensioned spans, to guyed angle or junction.
                    if (angles.Count == 1) return OCalcLE_Engine.LoadCase.STRUCTURE_TYPE.GuyedDeadend;
                    return OCalcLE_Engine.LoadCase.STRUCTURE_TYPE.GuyedAngleOrJunction;
                }
                // Without guys, three or more directions here, and none or one at the end, are
                // classed as angle or junction.
                if (angles.Count > 2) return OCalcLE_Engine.LoadCase.STRUCTURE_TYPE.GuyedAngleOrJunction;
                if (angles.Count == 2)
                {
                    // Two directions within 10 degrees of straight through (between 171 and 189
                    // degrees apart) are the only case reported as tangent; for example,
                    // bearings 0 and 180 differ by 180.
                    int angle = Math.Abs(angles[0] - angles[1]);
                    // The difference is taken without wrapping around 360, so bearings 350 and 170
                    // also give 180 and count as tangent.
                    if ((angle <= 170) || (angle >= 190)) return OCalcLE_Engine.LoadCase.STRUCTURE_TYPE.GuyedAngleOrJunction;
                    return OCalcLE_Engine.LoadCase.STRUCTURE_TYPE.Tangent;
                }
                return OCalcLE_Engine.LoadCase.STRUCTURE_TYPE.GuyedAngleOrJunction;
            }
			/// <summary>
			/// Selects which wire categories keep their tension in Build_OCalcLE_Loads:
			/// SPANS_WIND_ONLY zeroes span tension, DROPS_WIND_ONLY zeroes drop tension,
			/// SPANS_DROPS_WIND_ONLY zeroes both, and NORMAL keeps both. Modes are compared one by
			/// one, not as bit flags.
			/// </summary>
			public enum CALCULATION_MODE
			{
				NORMAL = 0,
				SPANS_WIND_ONLY = 1,
				DROPS_WIND_ONLY = 2,
				SPANS_DROPS_WIND_ONLY = 3,
			}
			/// <summary>
			/// Builds the engine calculator in a fixed order: crossarm flag, load case, pole,
			/// structure type, then guys and loads, which need the pole and load case already
			/// built. The returned calculator supplies the utilization and worst wind angle written
			/// into the analysis.
			/// </summary>
			public OCalcLE_Engine.UtilizationCalculator Calculate(LoadCalc.Schema pSchema, CALCULATION_MODE pMode, Boolean pVerbose = false, Boolean pVerifyPoleSpecs = true)
            {
                if (pVerbose) cDetails = new List<string>();
                OCalcLE_Engine.UtilizationCalculator cal = new OCalcLE_Engine.UtilizationCalculator();
                cal.cHasCrossarms = HasCrossarms();
                cal.cLoadCase = Build_OCalcLE_Environment(pSchema);
                cal.cPole = Build_OCalcLE_Pole(pSchema, pVerifyPoleSpecs);
                // Must come after Build_OCalcLE_Environment, which creates the load case object
                // this sets; RestoreLoadCase does not touch the structure type.
                cal.cLoadCase.StructureType = GetStructureType();
                if (cDetails != null)
                {
                    DetailsHeader("Pole");
                    // Reflection lists only properties declared on the pole's runtime type itself,
                    // not inherited ones, and skips those whose value is null.
                    foreach (var p in cal.cPole.GetType().GetTypeInfo().DeclaredProperties)
                    {
                        var val = p.GetValue(cal.cPole, null);
                        if (val != null) cDetails.Add(p.Name + " :  " + val.ToString());
                    }
                }
                if (cDetails != null) DetailsHeader("Applied Loads");
                cal.cGuyGroups = Build_OCalcLE_Guys(pSchema, cal.cPole, cal.cLoadCase);
                cal.cLoadSources = Build_OCalcLE_Loads(pSchema, cal.cPole, cal.cLoadCase, pMode);
                // These write into the analysis passed to the constructor, so the caller sees the
                // results on that object as well as on the returned calculator.
                cAnalysis.GroundlineCapacityUtilization = cal.GetMaxGroundlineCapacityUtilization();
                cAnalysis.WorstWindAngleDegrees = cal.cWorstWindAngleDegrees;
                // Guy status depends only on whether the analysis lists any guys, not on any guy
                // result.
                if (cAnalysis.Guys.Count > 0) cAnalysis.GuyStatus = "Guys present";
                else cAnalysis.GuyStatus = "Pole not guyed";

                if (cDetails != null)
                {
                    DetailsHeader("Results");
                    double la = cal.GetLinemanAllowance();
                    double mc = cal.cPole.BendingMomentCapacityAtGroundlineFtLbs(cal.cPole.ModulusOfRupture, 1.0, la);
                    var ma = cal.BendingMomentAtGroundlineFtLbs.BendingMagnitude;
                    // Lineman allowance is listed only when nonzero, and P-Delta only when
                    // positive.
                    if (la != 0.0) cDetails.Add("Lineman Allowance :  " + la.ToString());
                    cDetails.Add("Moment Capacity :  " + cal.cMomentCapacity.ToString());
                    cDetails.Add("Moment Applied :  " + cal.cMomentApplied.ToString());
                    if (cal.cLoadCase.PDelta > 0.0) cDetails.Add("P-Delta Mode :  " + cal.cLoadCase.PDelta.ToString());
                }

                return cal;
            }
            /// <summary>
            /// Throws when the analysis's environment key is not in the schema. The engine load
            /// case is filled from the schema load case's AnalysisEnvironment dictionary, so a
            /// dictionary missing an enum or boolean entry makes RestoreLoadCase throw here.
            /// </summary>
            private OCalcLE_Engine.LoadCase Build_OCalcLE_Environment(LoadCalc.Schema pSchema)
            {
                LoadCalc.LoadCase lc;
                if (!pSchema.LoadCases.TryGet(cAnalysis.EnvironmentKey, out lc))
                    throw new Exception("Environment " + cAnalysis.EnvironmentKey + " not found in schema");
                if (cDetails != null)
                {
                    DetailsHeader("LoadCase");
                    // The writer appends the load case's attributes into cDetails, under the
                    // LoadCase header just added.
                    LoadCalc.SerializationWriterStringList w = new LoadCalc.SerializationWriterStringList(cDetails);
                    lc.SaveAttrs(w);
                }
                OCalcLE_Engine.LoadCase l = new OCalcLE_Engine.LoadCase();
                LoadCalcEngine.LoadCaseDataExchange.RestoreLoadCase(l, lc.AnalysisEnvironment);
                return l;
            }
            /// <summary>
            /// Tries three sources in order: a schema wood pole, a schema manufactured pole, then
            /// the key parsed as a standard wood pole. The first two use a fixed 60 in setting
            /// depth and add it to the above-ground length, so 420 in above ground gives 480 total;
            /// their radius is the groundline circumference divided by 2π, so 31.4 in gives about
            /// 5.0 in.
            /// </summary>
            private OCalcLE_Engine.Pole Build_OCalcLE_Pole(LoadCalc.Schema pSchema, Boolean pVerifyPoleSpecs = true)
            {
                OCalcLE_Engine.Pole p = new OCalcLE_Engine.Pole();
                LoadCalc.WoodPole wp;
                if (pSchema.WoodPoles.TryGet(cAnalysis.PoleKey, out wp))
                {
                    p.Name = cAnalysis.PoleKey;
                    p.UseUltimateCapacity = false;
                    p.WindDragCoefficicent = 1.0;
                    p.SpeciesOrMaterial = cAnalysis.PoleKey;
                    p.ModulusOfRupture = wp.MOR;
                    p.ElasticModulus = wp.MOE;
                    p.ANSI_FsrRatio = wp.FSR;
                    p.RadiusAtButtInInches = cAnalysis.GroundlineCircumferenceIn / (Math.PI * 2.0);
                    p.RadiusAtGroundlineInInches = p.RadiusAtButtInInches;
                    p.SettingDepthInInches = 60.0;
                    p.LengthInInches = cAnalysis.LengthAboveGroundlineIn + p.SettingDepthInInches;
                    return p;
                }
                LoadCalc.ManufacturedPole mp;
                if (pSchema.ManufacturedPoles.TryGet(cAnalysis.PoleKey, out mp))
                {
                    p.Name = cAnalysis.PoleKey;
                    // Manufactured poles are rated by the schema's moment capacity instead of the
                    // wood strength values set in the other branches.
                    p.UseUltimateCapacity = true;
                    p.UltimateCapacyFtLbs = mp.MomentCap;
                    p.WindDragCoefficicent = 1.0;
                    p.SpeciesOrMaterial = cAnalysis.PoleKey;
                    p.RadiusAtButtInInches = cAnalysis.GroundlineCircumferenceIn / (Math.PI * 2.0);
                    p.RadiusAtGroundlineInInches = p.RadiusAtButtInInches;
                    p.SettingDepthInInches = 60.0;
                    p.LengthInInches = cAnalysis.LengthAboveGroundlineIn + p.SettingDepthInInches;
                    return p;
                }
                try
                {
                    LoadCalcEngine.WoodPoleKeyHelperAdvanced w = new LoadCalcEngine.WoodPoleKeyHelperAdvanced();
                    w.ParseWoodPoleKey(cAnalysis.PoleKey, pVerifyPoleSpecs, false);
                    p.Name = w.ToString();
                    p.PoleClass = w.Class;
                    p.UseUltimateCapacity = false;
                    p.WindDragCoefficicent = 1.0;
                    p.SpeciesOrMaterial = cAnalysis.PoleKey;
                    p.ModulusOfRupture = w.cWoodPole.MOR;
                    p.ElasticModulus = w.cWoodPole.MOE;
                    p.ANSI_FsrRatio = w.cWoodPole.FSR;
                    // Length comes from the matched table row, so setting depth is whatever lies
                    // below the measured above-ground length: a 40 ft row is 480 in, and 420 in
                    // above ground leaves 60 in.
                    p.LengthInInches = w.cDimensions.cLengthFt * 12;
                    p.SettingDepthInInches = p.LengthInInches - cAnalysis.LengthAboveGroundlineIn;
                    p.SetCircumAtTipIn(w.cDimensions.cCircumAtTipIn);
                    p.SetCircumAt6FtMarkIn(w.cDimensions.cCircumAt6FtMarkIn);
                    // Whatever this sets, the next line assigns the groundline radius from the
                    // measured circumference, so the measured value is the one kept.
                    p.SetRadiusAtGroundline();
                    p.RadiusAtGroundlineInInches = cAnalysis.GroundlineCircumferenceIn / (Math.PI * 2.0);
                    return p;
                }
                catch { }
                throw new Exception("Pole " + cAnalysis.PoleKey + " not found in schema or standard poles");
            }
            /// <summary>
            /// Fixes a string to exactly pWidth characters: text at least that long keeps pWidth -
            /// 1 characters plus an ellipsis, so "1234567890" at width 10 becomes "123456789…", and
            /// shorter text is padded with spaces. pWidth must be at least 1.
            /// </summary>
            private string Pad(string pValue, int pWidth)
            {
                if (pValue.Length >= pWidth)
                    pValue = pValue.Substring(0, pWidth - 1) + "…";
                while (pValue.Length < pWidth)
                    pValue = pValue + " ";
                return pValue;
            }
            /// <summary>
            /// Turns each analysis guy into one or two engine guys and places each in the first
            /// existing group whose BelongsInGroup accepts it, otherwise in a new group, so
            /// grouping can depend on the order guys are listed.
            /// </summary>
            private List<OCalcLE_Engine.GuyGroup> Build_OCalcLE_Guys(LoadCalc.Schema pSchema, OCalcLE_Engine.Pole pPole, OCalcLE_Engine.LoadCase pLoadCase)
            {
                List<OCalcLE_Engine.GuyGroup> groups = new List<OCalcLE_Engine.GuyGroup>();
                foreach (var guy in cAnalysis.Guys)
                {
                    // TestValid runs only when a schema load case was given to the constructor;
                    // the span and equipment loops follow the same rule.
                    if (cLoadCase != null) guy.TestValid(cLoadCase);
                    // Push braces are added twice, the second copy pointing the opposite way;
                    // every other guy type is added once.
                    for (Int32 i = 0; i < 2; i++)
                    {
                        if (i != 0 && guy.Type != LoadCalc.CollectedGuy.GuyType.PUSHBRACE)
                            break;
                        OCalcLE_Engine.GuyGroup.Guy g = new OCalcLE_Engine.GuyGroup.Guy();
                        // Both guy type enums hold the same names in the same order.
                        g.Type = (OCalcLE_Engine.GuyGroup.Guy.GuyType)guy.Type;
                        g.Key = guy.Key;
                        // Guy and strut heights are converted to absolute inches against this
                        // analysis.
                        g.HeightIn = guy.HeightSpecification.AbsHeightInches(cAnalysis);
                        g.StrutHeightIn = guy.StrutHeightSpecification.AbsHeightInches(cAnalysis);
                        g.LeadAngleDegrees = guy.DistanceAndBearing.BearingDeg;
                        if (i != 0)
                        {
                            // The opposite copy adds 180 degrees and wraps into 0 to 360: 270
                            // becomes 450 and then 90.
                            g.LeadAngleDegrees += 180.0;
                            while (g.LeadAngleDegrees >= 360.0) g.LeadAngleDegrees -= 360.0;
                        }
                        g.LeadLengthIn = guy.DistanceAndBearing.DistanceInches();
                        LoadCalc.LoadCase.GuyTemplate t;
                        // A guy missing from the load case gets a capacity of 100000000 if it is a
                        // push brace, so it never governs, and 1000 otherwise.
                        if (cLoadCase != null && cLoadCase.AvailableGuys.TryGet(guy.Key, out t))
                            g.AllowedTension = t.Capacity;
                        else if (g.Type == OCalcLE_Engine.GuyGroup.Guy.GuyType.PUSHBRACE)
                            g.AllowedTension = 100000000.0;
                        else g.AllowedTension = 1000.0;
                        Boolean found = false;
                        foreach (var grp in groups)
                            if (grp.BelongsInGroup(g))
                            {
                                grp.Guys.Add(g);
                                found = true;
                                break;
                            }
                        if (!found)
                        {
                            OCalcLE_Engine.GuyGroup grp = new OCalcLE_Engine.GuyGroup();
                            grp.Guys.Add(g);
                            groups.Add(grp);
                        }
                    }
                }
                return groups;
            }
            /// <summary>
            /// Builds one span load source per distance and bearing pair of each span or drop, then
            /// one equipment load source per equipment item. The wind-only modes keep each wire's
            /// weight, size and position but multiply its tension by 0.0.
            /// </summary>
            private List<OCalcLE_Engine.LoadSource> Build_OCalcLE_Loads(LoadCalc.Schema pSchema, OCalcLE_Engine.Pole pPole, OCalcLE_Engine.LoadCase pLoadCase, CALCULATION_MODE pMode)
            {
                List<OCalcLE_Engine.LoadSource> res = new List<OCalcLE_Engine.LoadSource>();
                foreach (LoadCalc.CollectedSpan s in cAnalysis.Spans)
                {
                    if (cLoadCase != null) s.TestValid(cLoadCase);
                    LoadCalc.LoadCase.SpanTemplate t = null;
                    double factor = 1.0;
                    // Span templates are checked before drop templates, so a wire matching both is
                    // treated as a span for the mode test.
                    if (pSchema.LoadCases.Get(cAnalysis.EnvironmentKey).AvaliableSpans.TryGetTemplate(s, out t))
                    {
						if (pMode == CALCULATION_MODE.SPANS_WIND_ONLY || pMode == CALCULATION_MODE.SPANS_DROPS_WIND_ONLY) factor = 0.0;
					}
				    else if (pSchema.LoadCases.Get(cAnalysis.EnvironmentKey).AvaliableDrops.TryGetTemplate(s, out t))
				    {
						if (pMode == CALCULATION_MODE.DROPS_WIND_ONLY || pMode == CALCULATION_MODE.SPANS_DROPS_WIND_ONLY) factor = 0.0;
                    }
                    else continue;
                    foreach (LoadCalc.DistanceBearingPair p in s.DistancesAndBearings)
                    {
                        OCalcLE_Engine.SpanLoadSource l = new OCalcLE_Engine.SpanLoadSource(pPole);
                        double badjInch = 0.0;
                        // Any span not tied straight to the pole, including POLETOP, is raised 10
                        // inches above its stated height.
                        if (s.Construction != LoadCalc.CollectedSpan.ConstructionCode.TIE) badjInch = 10.0;
                        l.HeightFromGroundlineInInches = s.HeightSpecification.AbsHeightInches(cAnalysis) + badjInch;
                        l.Quantity = s.Count;
                        l.Name = s.ToString();
                        l.SpanAngleInDegrees = p.BearingDeg;
                        l.DiameterInInches = t.CrossSectionIn;
                        l.WeightLbsPerIn = t.WeightPerLinearInchLbs;
                        l.SpanLengthInInches = p.DistanceInches();
                        // Tension is read from the template at this segment's length in feet, then
                        // scaled by the mode factor.
                        l.TensionInLbs = t.GetTensionValueAtLengthInFeet(p.DistanceFt) * factor;
                        res.Add(l);
                        if (cDetails != null) cDetails.Add(l.ToString());
                        // Verbose output sweeps the shared load case's wind angle from 0 to 350 in
                        // 10 degree steps, 36 angles, printing six per row with the wind moment
                        // under each in 10-character columns after a 12-character label. The
                        // original angle is restored afterwards so the sweep does not change the
                        // angle the calculator uses.
                        if (cDetails != null)
                        {
                            int oldAngle = pLoadCase.cWindAngleDegrees;
                            StringBuilder sb1 = new StringBuilder();
                            StringBuilder sb2 = new StringBuilder();
                            int j = 0;
                            for (pLoadCase.cWindAngleDegrees = 0; pLoadCase.cWindAngleDegrees < 360; pLoadCase.cWindAngleDegrees += 10)
                            {
                                if (j == 0)
                                {
                                    sb1.Append(" Wind Angle:");
                                    sb2.Append("Wind Moment:");
                                }
                                sb1.Append(Pad(pLoadCase.cWindAngleDegrees.ToString(), 10));
                                var forces = l.BuildForceSummary(pLoadCase);
                                double h = forces.cHeightOfActualForceAboveGLinInches/12.0;
                                // Moment is the horizontal wind force times its height in feet;
                                // 100 lbs applied at 240 in, which is 20 ft, gives 2000.
                                double m = forces.cWindLoadComponent.ForceHorizontalMagnitude * h;
                                double ang = (forces.cWindLoadComponent.ForceHorizontalAngle*180.0)/Math.PI;
                                sb2.Append(Pad(Math.Round(m).ToString(), 10));
                                j++;
                                if (j >= 6)
                                {
                                    cDetails.Add(sb1.ToString());
                                    cDetails.Add(sb2.ToString());
                                    sb1.Clear();
                                    sb2.Clear();
                                    j = 0;
                                }
                            }
                            // Flushes a partial row; with 36 angles at six per row, every row is
                            // already full at this point.
                            if (j != 0)
                            {
                                cDetails.Add(sb1.ToString());
                                cDetails.Add(sb2.ToString());
                            }
                            pLoadCase.cWindAngleDegrees = oldAngle;
                        }
                    }
                }
                // Equipment templates are looked up by type key, then size key, in the analysis's
                // load case; each item becomes one equipment load source.
                foreach (var e in cAnalysis.Equipment)
                {
                    if (cLoadCase != null) e.TestValid(cLoadCase);
                    LoadCalc.LoadCase.EquipmentTemplate t = pSchema.LoadCases.Get(cAnalysis.EnvironmentKey).AvailableEquipment.Get(e.EquipmentTypeKey).Get(e.EquipmentSizeKey);
                    OCalcLE_Engine.EquipmentLoadSource l = new OCalcLE_Engine.EquipmentLoadSource(pPole);
                    l.HeightFromGroundlineInInches = e.HeightSpecification.AbsHeightInches(cAnalysis);
                    l.Quantity = e.Count;
                    l.Name = e.ToString();
                    l.AngleInDegrees = e.BearingDeg;
                    l.OffsetInInches = t.OffestDistanceIn;
                    l.WeightPerUnitInLbs = t.WeightPerUnitLbs;
                    // Width and height are both the square root of the wind area, giving a square
                    // of equal area: 144 square inches gives 12 by 12.
                    l.WidthInInches = Math.Sqrt(t.WindAreaIn2);
                    l.HeightInInches = Math.Sqrt(t.WindAreaIn2);
                    l.WindDragCoefficient = t.WindDragCoefficient;
                    res.Add(l);
                    if (cDetails != null) cDetails.Add(l.ToString());
                }
                return res;
            }
        }
    }
}
