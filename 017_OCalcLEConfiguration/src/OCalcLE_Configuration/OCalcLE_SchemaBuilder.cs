/*
 * Turns a catalog folder tree of pole-analysis configuration into a LoadCalc Schema, and records
 * each problem it finds as a message in cErrors. BuildSchema is the entry point. It starts a fresh
 * Schema, then sends each root folder to ProcessLoadCase or to the recursive ProcessPoles.
 * ProcessLoadCase converts each environment into a load case. For the first environment of a
 * folder, it fills span, drop, equipment, guy and user-defined record templates through the
 * AddAvailable methods, and later environments point back to the first one by name. Most checks
 * add a message and carry on, so one pass reports many problems, and the caller reads cErrors
 * after BuildSchema returns false.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using LoadCalc;
using PPL_Lib;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;


namespace OCalcLE_Configuration
{
    /// <summary>
    /// Holds the main application object and the root configuration folder given at construction.
    /// Each BuildSchema call replaces cSchema and clears cErrors, so the results of one build must
    /// be read before the next build starts.
    /// </summary>
    public class OCalcLE_SchemaBuilder
    {
        /// <summary>
        /// Used only to call PopulateWindIce on each environment before its constants are read.
        /// </summary>
        private PPLMain cPPLMain;
        /// <summary>
        /// Root folder whose direct children are expected to be "LoadCase" or "Poles" folders, or
        /// notes.
        /// </summary>
        private PPLCatalogFolder cConfig;

        /// <summary>
        /// Result of the latest BuildSchema call. It is null until the first call, and it is set
        /// even when the build records errors.
        /// </summary>
        public Schema cSchema;
        /// <summary>
        /// Messages gathered during a build, in the order the tree was walked. An empty list after
        /// BuildSchema means the build succeeded.
        /// </summary>
        public List<String> cErrors = new List<string>();

        public OCalcLE_SchemaBuilder(PPLMain pPPLMain, PPLCatalogFolder pConfig)
        {
            cPPLMain = pPPLMain;
            cConfig = pConfig;
        }

        /// <summary>
        /// Walks only the direct children of the root folder and compares folder names exactly and
        /// case-sensitively, so "loadcase" is reported as a bad name. Several LoadCase folders are
        /// allowed and all write into the same Schema, which is how duplicate load case names
        /// across folders are caught. Returns true only when no message was added anywhere during
        /// the build.
        /// </summary>
        public bool BuildSchema()
        {
            cErrors.Clear();
            cSchema = new Schema();

            cSchema.Name = cConfig.DisplayedName();
            // A new date and SchemaID are set on every call, so two builds of the same tree never
            // share an ID.
            cSchema.Date = DateTime.Now;
            cSchema.SchemaID = Guid.NewGuid();

            foreach (PPLElement lChild in cConfig.Children)
            {
                if (lChild is PPLCatalogFolder)
                {
                    PPLCatalogFolder lCatFolder = lChild as PPLCatalogFolder;
                    String lDispName = lCatFolder.DisplayedName();

                    if (lDispName == "LoadCase")
                    {
                        ProcessLoadCase(lCatFolder);
                    }
                    else if (lDispName == "Poles")
                    {
                        ProcessPoles(lCatFolder);
                    }
                    else
                    {
                        cErrors.Add("Bad folder name at root level (expected \"LoadCase\" or \"Poles\") : " + PathOf(lCatFolder));
                    }

                }
                else if (!(lChild is PPLNotes))
                {
                    // Notes at root level are skipped silently; any other element that is not a
                    // folder is reported.
                    cErrors.Add("Unexpected element at root level : " + PathOf(lChild));
                }
            }

            return cErrors.Count == 0;
        }

        /// <summary>
        /// Recurses through the Poles folder tree. Folders are descended into, notes are skipped,
        /// and each supported pole becomes a schema pole with its GUID kept in Aux, so the output
        /// can be matched back to the catalog element. Wood poles go to WoodPoles. Steel and
        /// segmented poles both become ManufacturedPoles filled from their moment capacity table.
        /// </summary>
        private void ProcessPoles(PPLElement pElem)
        {
            if (pElem is PPLNotes)
            {
                // Nothing for us here.
            }

            else if (pElem is PPLPole)
            {
                // Multi-pole and lattice structures are tested before the single pole types, so
                // they are reported and produce no schema entry.
                if (pElem is PPLMultiPoleStructure || pElem is PPLLatticeStructure)
                {
                    cErrors.Add("MultiPoles and Lattice Structures are not permitted in OCalcLE");
                }
                else if (pElem is PPLWoodPole)
                {
                    PPLWoodPole lPole = pElem as PPLWoodPole;
                    LoadCalc.WoodPole lOutPole = new LoadCalc.WoodPole();

                    lOutPole.Aux = pElem.Guid.ToString();

                    lOutPole.Name = pElem.DisplayedName();
                    lOutPole.Path = BuildPath(lPole);
                    lOutPole.MOR = (int)Math.Round(Convert.ToDouble(lPole.GetValueAndConvertToString("Modulus of Rupture")));
                    lOutPole.MOE = (int)Math.Round(Convert.ToDouble(lPole.GetValueAndConvertToString("Modulus of Elasticity")));
                    // Density is multiplied by 1728 (twelve cubed) before rounding, so a stored
                    // 0.02 becomes 34.56 and is saved as 35.
                    lOutPole.Density = (int)Math.Round(Convert.ToDouble(lPole.GetValueAndConvertToString("Density")) * 1728d);
                    lOutPole.FSR = 0.5;
                    // Lengths are divided by 12 to fill the foot-based fields: a TotalLength of
                    // 480 gives 40, and a SettingDepth of 72 gives 6.
                    lOutPole.TotalLenFt = lPole.TotalLength / 12d;
                    lOutPole.DefSetDepth = lPole.SettingDepth / 12d;

                    cSchema.WoodPoles.Add(lOutPole);
                }
                else if (pElem is PPLSteelPole)
                {
                    PPLSteelPole lPole = pElem as PPLSteelPole;
                    LoadCalc.ManufacturedPole lOutPole = new LoadCalc.ManufacturedPole();

                    lOutPole.Aux = pElem.Guid.ToString();

                    lOutPole.Name = pElem.DisplayedName();
                    lOutPole.Path = BuildPath(lPole);

                    TableDataPairEdit.DataPairSet lSet = new TableDataPairEdit.DataPairSet();
                    // The moment capacity table is parsed from its string form, and only the value
                    // at position 0 inches is kept as MomentCap.
                    lSet.ParseTokens(lPole.GetValueAndConvertToString("MomentCapacityTable"));

                    lOutPole.MomentCap = lSet.GetValueAtPositionInInches(0);
                    lOutPole.TotalLenFt = lPole.TotalLength / 12d;
                    lOutPole.DefSetDepth = lPole.SettingDepth / 12d;

                    cSchema.ManufacturedPoles.Add(lOutPole);
                }
                else if (pElem is PPLSegmentedPole)
                {
                    // Same conversion as the steel branch; a segmented pole is also stored as a
                    // manufactured pole.
                    PPLSegmentedPole lPole = pElem as PPLSegmentedPole;
                    LoadCalc.ManufacturedPole lOutPole = new LoadCalc.ManufacturedPole();

                    lOutPole.Aux = pElem.Guid.ToString();

                    lOutPole.Name = pElem.DisplayedName();
                    lOutPole.Path = BuildPath(lPole);

                    TableDataPairEdit.DataPairSet lSet = new TableDataPairEdit.DataPairSet();
                    lSet.ParseTokens(lPole.GetValueAndConvertToString("MomentCapacityTable"));

                    lOutPole.MomentCap = lSet.GetValueAtPositionInInches(0);
                    lOutPole.TotalLenFt = lPole.TotalLength / 12d;
                    lOutPole.DefSetDepth = lPole.SettingDepth / 12d;

                    cSchema.ManufacturedPoles.Add(lOutPole);
                }
                else
                {
                    // A pole subtype not matched above is reported by its schema key and skipped.
                    cErrors.Add("Unexpected pole type " + pElem.GetSchemaKey());
                }
            }
            else if (pElem is PPLCatalogFolder)
            {
                foreach (PPLElement lChild in pElem.Children)
                {
                    ProcessPoles(lChild);
                }
            }
            else
            {
                // Any element under Poles that is not a pole, folder or note is reported and
                // skipped.
                cErrors.Add("Unexpected type in \"Poles\" section : " + pElem.GetSchemaKey());
            }
        }

        /// <summary>
        /// Builds a backtick-separated path from the pole's folder ancestors, outermost first, and
        /// stops at the first ancestor that is not a catalog folder. A folder with no parent of its
        /// own is left out. Backticks inside names become underscores so they cannot be read as
        /// separators. For a pole inside folders A &gt; B &gt; C, where A has no parent, the result
        /// is "B`C". A pole whose parent is not a folder gets an empty string.
        /// </summary>
        private string BuildPath(PPLPole pPole)
        {
            String retVal = String.Empty;
            PPLElement lElem = pPole;

            while (lElem.Parent is PPLCatalogFolder)
            {
                if (lElem.Parent.Parent != null)
                {
                    // The separator is added only when a name is already present, so the path has
                    // no leading or trailing backtick.
                    if (retVal != String.Empty)
                    {
                        retVal = "`" + retVal;
                    }
                    retVal = lElem.Parent.DisplayedName().Replace("`", "_") + retVal;
                }
                lElem = lElem.Parent;
            }
            return retVal;
        }

        /// <summary>
        /// Returns a dot-separated path of display names from the top of the tree down to pElem; it
        /// is used only in error messages. For Root &gt; LoadCase &gt; Item it returns
        /// "Root.LoadCase.Item". A dot is added before every name except the topmost one, which has
        /// no parent.
        /// </summary>
        private string PathOf(PPLElement pElem)
        {
            String retVal = String.Empty;

            while (pElem != null)
            {
                if (pElem.Parent != null)
                    retVal = "." + retVal;

                retVal = pElem.DisplayedName() + retVal;

                pElem = pElem.Parent;
            }

            return retVal;
        }

        /// <summary>
        /// Sorts the folder's children into environments and template folders, then turns each
        /// environment into a LoadCalc load case that holds an engine load case. Only the first
        /// environment gets its own templates from the Spans, Drops, Equipment, Guys and Other
        /// folders. Each later environment stores the first one's name in SameAs instead. The order
        /// of environments in the folder therefore decides which one owns the templates.
        /// </summary>
        private void ProcessLoadCase(PPLCatalogFolder pLoadCase)
        {
            List<PPLEnvironment> lEnvironments = new List<PPLEnvironment>();
            List<PPLCatalogFolder> lCatFolders = new List<PPLCatalogFolder>();

            foreach (PPLElement lElem in pLoadCase.Children)
            {
                if (lElem is PPLEnvironment)
                {
                    lEnvironments.Add(lElem as PPLEnvironment);
                }
                else if (lElem is PPLCatalogFolder)
                {
                    lCatFolders.Add(lElem as PPLCatalogFolder);
                }
                else if (!(lElem is PPLNotes))
                {
                    cErrors.Add("Unexpected element in configuration " + PathOf(lElem));
                }
            }

            // A LoadCase folder with no environment is reported, and the loop below then adds
            // nothing to the schema for it.
            if (lEnvironments.Count < 1)
            {
                cErrors.Add("No Environemnt found in LoadCase " + PathOf(pLoadCase));
            }

            String lReturnName = String.Empty;

            foreach (PPLEnvironment lEnv in lEnvironments)
            {
                // PopulateWindIce runs on the environment before LoadAnalysisConstants is built
                // from it.
                this.cPPLMain.PopulateWindIce(lEnv);

                LoadAnalysisConstants lConst = new LoadAnalysisConstants(lEnv);
                // The Method, 250 Rule, District and Construction Grade texts are mapped to engine
                // enums by the Parse methods at the end of the class.
                String lSBName = lEnv.GetValueString("Method");
                String lSRName = lEnv.GetValueString("250 Rule");
                String lDSName = lEnv.GetValueString("District");
                String lCGName = lEnv.GetValueString("Construction Grade");
                bool lApplyFsr = lEnv.GetValueBoolean("Apply FSR");
                // Crossing is true only for the exact text "At Crossing"; any other value,
                // including different capitals, gives false.
                bool lIsAtX = lEnv.GetValueString("Crossing Conditions") == "At Crossing";

                // A NaN or negative wind pressure is reported, but the load case is still built
                // with that value.
                if (Double.IsNaN(lConst.cWindPressure) || lConst.cWindPressure < 0)
                {
                    cErrors.Add("Wind pressure illegal or unset for " + lEnv.DisplayedName());
                }

                LoadCalc.LoadCase lLoadCase = new LoadCalc.LoadCase();
                OCalcLE_Engine.LoadCase lNewLC = new OCalcLE_Engine.LoadCase();

                lLoadCase.Name = lEnv.DisplayedName();
                lLoadCase.Aux = lEnv.Guid.ToString();

                lNewLC.WindPressurePSF = lConst.cWindPressure;
                lNewLC.IceThicknessIn = lConst.cIceThickness;
                lNewLC.IceDensityLbsIn3 = lConst.cIceDensity;
                lNewLC.StandardsBody = ParseStandards(lSBName);
                lNewLC.WindDistrict = ParseDistrict(lDSName);
                // The wind calculation is always set to ELCI, whatever the environment holds.
                lNewLC.WindCalculation = OCalcLE_Engine.LoadCase.WIND_CALCULATION.ELCI;
                lNewLC.PoleStrengthFactor = lConst.WoodStructureSF;
                lNewLC.PoleWindLoadFactor = lConst.cTransverseWindOLF;
                lNewLC.VerticalLoadFactor = lConst.cVerticalOLF;
                lNewLC.WireUnguyedTangentLoadFactor = lConst.cWireTensionGeneralOLF;
                lNewLC.WireGuyedAngleOrJunctionTensionLF = lConst.cWireTensionTransverseOLF;
                lNewLC.WireGuyedDeadendLoadFactor = lConst.cWireTensionDeadendOLF;
                lNewLC.ConstructionGrade = ParseGrade(lCGName);
                lNewLC.AtCrossing = lIsAtX;
                lNewLC.WindRuleToApply = ParseRule(lSRName);
                lNewLC.ApplyFSR_Per_ANSI = lApplyFsr;
                lNewLC.PDelta = lConst.PDeltaCycles;
                // The crossarm allowance defaults to zero and takes the environment's value only
                // when ApplyGO95CrossarmAllowance is set.
                lNewLC.CrossarmAllowance = 0d;

                if (lEnv.ApplyGO95CrossarmAllowance)
                {
                    lNewLC.CrossarmAllowance = lEnv.GetValueDouble("CrossarmAllowance");
                }

                // The filled engine load case is handed to SaveLoadCase together with the schema
                // load case's AnalysisEnvironment.
                LoadCalcEngine.LoadCalcEngine.LoadCaseDataExchange.SaveLoadCase(lNewLC, lLoadCase.AnalysisEnvironment);

                // lReturnName is empty only for the first environment. If that name already exists
                // in the schema, the method returns at once, so the template folders and every
                // later environment of this folder are skipped.
                if (lReturnName == String.Empty)
                {
                    lReturnName = lLoadCase.Name;

                    if (cSchema.LoadCases.ContainsKey(lLoadCase.Name))
                    {
                        cErrors.Add("Duplicate LoadCase : \"" + lLoadCase.Name + "\".  LoadCase names must be unique.");
                        return;
                    }
                    else
                    {
                        cSchema.LoadCases.Add(lLoadCase);
                    }

                    // Template folders are matched by exact name and are read only for the first
                    // environment. A folder name that appears twice is processed twice into the
                    // same load case.
                    foreach (PPLCatalogFolder lFolder in lCatFolders)
                    {
                        String lFolderName = lFolder.DisplayedName();

                        switch (lFolderName)
                        {
                            case "Spans":
                                AddAvailableSpansOrDrops(lLoadCase, lFolder, false);
                                break;

                            case "Drops":
                                AddAvailableSpansOrDrops(lLoadCase, lFolder, true);
                                break;

                            case "Equipment":
                                AddAvailableEquipment(lLoadCase, lFolder);
                                break;

                            case "Guys":
                                AddAvailableGuys(lLoadCase, lFolder);
                                break;

                            case "Other":
                                AddAvailableUserDefinedRecords(lLoadCase, lFolder);
                                break;

                            default:
                                cErrors.Add("Unexpected folder \"" + lFolderName + "\"");
                                break;

                        }
                    }

                    // When AvailableGuys is still empty, nine default EHS templates are created
                    // for sizes 1/8 through 1 1/8 in steps of 1/8. Steps of .125 are exact in
                    // binary floating point, so the loop reaches 1.125 exactly. Each capacity is
                    // 145000 times the area of a circle whose diameter is the size. For 1/4 the
                    // area is pi times 0.125 squared, about 0.0491, which gives a capacity of
                    // about 7118.
                    if (lLoadCase.AvailableGuys.Count == 0)
                    {
                        for (Double lSize = .125; lSize <= 1.125; lSize += .125)
                        {
                            LoadCalc.LoadCase.GuyTemplate lTemplate = new LoadCalc.LoadCase.GuyTemplate();

                            lTemplate.Key = "EHS " + FractionString(lSize);
                            lTemplate.Capacity = 145000 * (Math.PI * Math.Pow(lSize / 2d, 2d));

                            lLoadCase.AvailableGuys.Add(lTemplate);
                        }
                    }

                }
                else
                {
                    // Later environments get no templates of their own; they refer to the first
                    // one through SameAs. A duplicate name is reported and that environment is not
                    // added, but the loop continues.
                    lLoadCase.SameAs = lReturnName;
                    if (cSchema.LoadCases.ContainsKey(lLoadCase.Name))
                        cErrors.Add("Duplicate LoadCase : \"" + lLoadCase.Name + "\".  LoadCase names must be unique.");
                    else
                        cSchema.LoadCases.Add(lLoadCase);
                }

            }
            return;
        }

        /// <summary>
        /// Formats a size as a whole number plus eighths after rounding to three decimals: 0.375
        /// gives "3/8", 1.125 gives "1 1/8" and 2.0 gives "2". Values that are not multiples of 1/8
        /// fall back to ToString. Zero gives an empty string because neither part is positive.
        /// </summary>
        private string FractionString(Double dval)
        {
            String retVal = String.Empty;

            dval = Math.Round(dval, 3);
            if (dval % .125 == 0)
            {
                Int32 lWholeNum = (int)dval;
                // For a multiple of 1/8, the fractional part times 8 is exact, so the cast gives a
                // value from 0 to 7 and the switch covers every non-zero case.
                Int32 lEighths = (int)((dval - lWholeNum) * 8d);

                if (lWholeNum > 0)
                {
                    retVal = lWholeNum.ToString();
                }
                if (lEighths > 0)
                {
                    if (lWholeNum > 0) retVal += " ";

                    switch (lEighths)
                    {
                        case 1:
                            retVal += "1/8";
                            break;
                        case 2:
                            retVal += "1/4";
                            break;
                        case 3:
                            retVal += "3/8";
                            break;
                        case 4:
                            retVal += "1/2";
                            break;
                        case 5:
                            retVal += "5/8";
                            break;
                        case 6:
                            retVal += "3/4";
                            break;
                        case 7:
                            retVal += "7/8";
                            break;

                    }
                }

            }
            else
            {
                retVal = dval.ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Reads a working data store value. Only a null result counts as missing: an error is then
        /// recorded and pDefault is returned. An empty string passes through unchanged.
        /// </summary>
        private string ReadFromWS(PPLElement pElem, String pLabel, String pDefault)
        {
            String retVal = pElem.ReadWorkingDataStore(pLabel);

            if (retVal == null)
            {
                cErrors.Add("Value of " + pLabel + " not found in " + pElem.DisplayedName());
                retVal = pDefault;
            }

            return retVal;
        }

        /// <summary>
        /// Turns a color name and symbol text into "R,G,B,text" with the text trimmed, so "Blue"
        /// with " S " gives "0,0,255,S". A color that ColorConverter cannot parse is reported and
        /// replaced by blue.
        /// </summary>
        private string MakeSymbolToken(String pColor, String pSymbol)
        {
            Color lColor = Color.Silver;
            ColorConverter lColConv = new ColorConverter();

            try
            {
                lColor = (Color)(lColConv.ConvertFromString(pColor));
            }
            catch
            {
                cErrors.Add("Unable to parse color " + pColor);
                lColor = Color.Blue;
            }

            return lColor.R.ToString() + "," + lColor.G.ToString() + "," + lColor.B.ToString() + "," + pSymbol.Trim();
        }

        /// <summary>
        /// Each child folder of a Spans or Drops folder becomes one span category, with its symbol,
        /// default height and measuring point read from that folder's working data store. Inside a
        /// category, owner notes, spans, at most one insulator set and at most one crossarm
        /// template are accepted; anything else is reported. pDrops only decides which collection
        /// receives the category.
        /// </summary>
        private void AddAvailableSpansOrDrops(LoadCalc.LoadCase pLoadCase, PPLCatalogFolder pFolder, bool pDrops)
        {
            foreach (PPLElement lChild in pFolder.Children)
            {
                if (!(lChild is PPLCatalogFolder))
                {
                    cErrors.Add("Unexpected child of folder \"" + pFolder.DisplayedName() + "\" of type \"" + lChild.GetSchemaKey() + "\" named \"" + lChild.DisplayedName() + "\"");
                }
                else
                {
                    LoadCalc.LoadCase.SpanTemplateCollection lCategory = new LoadCalc.LoadCase.SpanTemplateCollection();

                    lCategory.Name = lChild.DisplayedName();

                    String lSymbValue = MakeSymbolToken(ReadFromWS(lChild, "Symbol Color", "Blue"),
                                                        ReadFromWS(lChild, "Symbol Text", "S"));

                    lCategory.Symbol = new LoadCalc.LoadCase.SymbolDef(lSymbValue);

                    Double lHtValue = Convert.ToDouble(ReadFromWS(lChild, "Height", "12"));
                    LoadCalc.HeightSpecification.MeasurementType lHtType = LoadCalc.HeightSpecification.MeasurementType.CLIP;

                    // Any text containing "Tip", case-sensitive, measures from the tip; everything
                    // else, such as "Clip", uses CLIP.
                    if (ReadFromWS(lChild, "Measure From", "Tip").Contains("Tip"))
                    {
                        lHtType = LoadCalc.HeightSpecification.MeasurementType.TIP;
                    }
                    
                    LoadCalc.LoadCase.SpanTemplateCollection lTestColl;

                    // Spans and drops share one key space, so a name already used in either
                    // collection is reported. The category is still added below.
                    if (pLoadCase.AvaliableSpans.TryGet(lCategory.Name, out lTestColl) ||
                        pLoadCase.AvaliableDrops.TryGet(lCategory.Name, out lTestColl))
                    {
                        cErrors.Add("Duplicate Span or Drop Type Key,  All Span and Drop keys must be mutually exclusive. " + lCategory.Name);
                    }

                    if (pDrops)
                    {
                        pLoadCase.AvaliableDrops.Add(lCategory);
                    }
                    else
                    {
                        pLoadCase.AvaliableSpans.Add(lCategory);
                    }

                    Int32 lCrossArmCounter = 0;
                    Int32 lInsulatorCounter = 0;
                    foreach (PPLElement lSubChild in lChild.Children)
                    {
                        if(lSubChild is PPLNotes)
                        {
                            PPLNotes lNote = lSubChild as PPLNotes;
                            // Only notes whose name contains OWNERS, in any case, are read; other
                            // notes are ignored.
                            if (lNote.DisplayedName().ToUpper().Contains("OWNERS"))
                            {

                                // A RichTextBox converts the note's RTF contents to plain text,
                                // and each non-blank line, trimmed, becomes one owner.
                                using (RichTextBox lConverter = new RichTextBox())
                                {
                                    lConverter.Rtf = lNote.GetValueString("Contents");

                                    using (StringReader lSR = new StringReader(lConverter.Text))
                                    {
                                        String lTemp = lSR.ReadLine();

                                        while (lTemp != null)
                                        {
                                            if (lTemp.Trim() != String.Empty)
                                            {
                                                lCategory.AvailableOwners.Add(lTemp.Trim());
                                            }

                                            lTemp = lSR.ReadLine();
                                        }
                                    }
                                }
                            }
                        }
                        else if (lSubChild is PPLSpan)
                        {
                            LoadCalc.LoadCase.SpanTemplate lTemplate = new LoadCalc.LoadCase.SpanTemplate();
                            String lDispName = lSubChild.DisplayedName();

                            // Display names are split at the first " - ", so "1/0 - Primary" gives
                            // SizeKey "1/0" and Description "Primary". A name without the
                            // separator, or one that starts with it, is used whole for both
                            // fields.
                            Int32 lIndex = lDispName.IndexOf(" - ");
                            if (lIndex > 0)
                            {
                                lTemplate.SizeKey = lDispName.Substring(0, lIndex);
                                lTemplate.Description = lDispName.Substring(lIndex + 3);
                            }
                            else
                            {
                                lTemplate.SizeKey = lDispName;
                                lTemplate.Description = lDispName;
                            }

                            lTemplate.WindDragCoefficient = (lSubChild as PPLSpan).WindDragCoefficient;

                            // Every span in the category gets the category's height and measuring
                            // point.
                            lTemplate.DefaultHeight.DistanceInInches = lHtValue;
                            lTemplate.DefaultHeight.Type = lHtType;
                            lTemplate.Aux = lSubChild.Guid.ToString();

                            lTemplate.CrossSectionIn = lSubChild.GetValueDouble("ConductorDiameter");
                            // The tension table gets a single entry at key 0 that holds the
                            // catalog tension.
                            lTemplate.TensionTable.Add(0, lSubChild.GetValueDouble("Tension"));
                            lTemplate.WeightPerLinearInchLbs = lSubChild.GetValueDouble("PoundsPerInch");

                            LoadCalc.LoadCase.SpanTemplate lTestTempl;
                            // A duplicate size key within the category is reported, and the
                            // template is still passed to Add.
                            if(lCategory.TryGet(lTemplate.SizeKey, out lTestTempl))
                            {
                                cErrors.Add("Duplicate Span Size key " + lTemplate.SizeKey + " in Span or Drop Type " + lCategory.Name);
                            }

                            lCategory.Add(lTemplate);

                        }
                        else if(lSubChild is PPLCatalogFolder)
                        {
                            List<PPLInsulator> lInsulators = new List<PPLInsulator>();

                            // A subfolder is accepted only as an insulator set. Its insulators'
                            // keys are merged into the category without repeats, and a second set
                            // in the same category is reported after the loop.
                            if (IsLegalInsulatorFolder(lSubChild as PPLCatalogFolder, ref lInsulators))
                            {
                                lInsulatorCounter++;

                                foreach(PPLInsulator lInsulator in lInsulators)
                                {
                                    String lKey;

                                    String lDispName = lInsulator.DisplayedName();

                                    Int32 lIndex = lDispName.IndexOf(" - ");
                                    if (lIndex > 0)
                                    {
                                        // Keys use the trimmed text before " - ", so "ABC - Pin"
                                        // gives "ABC".
                                        lKey = lDispName.Substring(0, lIndex).Trim();
                                        lDispName.Substring(lIndex + 3).Trim();
                                    }
                                    else
                                    {
                                        lKey = lDispName.Trim();
                                        lDispName.Trim();
                                    }

                                    lKey = lKey.Replace("\"", "");    // FL_Calc doesn't like inches as symbols, confuses File Format.

                                    // Blank keys and keys already in AvailableInsulators are
                                    // skipped, so the list holds each key once.
                                    if (lKey.Trim() != String.Empty &&  !lCategory.AvailableInsulators.Contains(lKey))
                                    {
                                        lCategory.AvailableInsulators.Add(lKey);
                                    }
                                }
                            }
                            else
                            {
                                cErrors.Add("Unexpected folder found in spans folder \"" + lChild.DisplayedName() + "\" of type \"" + lSubChild.GetSchemaKey() + "\" named \"" + lSubChild.DisplayedName() + "\"");
                                cErrors.Add("Did you mean to make an insulator reference set?  If so it must only contain insulators.");
                            }
                        }
                        else if(lSubChild is PPLCrossArm)
                        {

                            lCrossArmCounter++;
                            // Crossarm templates are counted and checked but add nothing to the
                            // category.
                            TestCrossarmLegal(lSubChild as PPLCrossArm);
                        }
                        else
                        {
                            cErrors.Add("Non-span found in spans folder \"" + lChild.DisplayedName() + "\" of type \"" + lSubChild.GetSchemaKey() + "\" named \"" + lSubChild.DisplayedName() + "\"");
                        }
                    }
                    // The limits of one crossarm template and one insulator set per category are
                    // checked after all children have been seen, so each message reports the final
                    // count.
                    if(lCrossArmCounter > 1)
                    {
                        cErrors.Add("Too many crossarm templates found (total of " + lCrossArmCounter.ToString() + ") in spans folder \"" + lChild.DisplayedName() + "\"");
                    }
                    if (lInsulatorCounter > 1)
                    {
                        cErrors.Add("Too many insulator sets found (total of " + lInsulatorCounter.ToString() + ") in spans folder \"" + lChild.DisplayedName() + "\"");
                    }
                }
            }
        }

        /// <summary>
        /// Checks that a crossarm template holds only insulator sets, and at most one of them;
        /// every other child is reported by type and name. It only records errors and changes
        /// nothing in the schema.
        /// </summary>
        private void TestCrossarmLegal(PPLCrossArm pCrossArm)
        {
            Int32 lInsulatorCounter = 0;
            foreach (PPLElement lSubChild in pCrossArm.Children)
            {
                if (lSubChild is PPLCatalogFolder)
                {
                    List<PPLInsulator> lInsulators = new List<PPLInsulator>();
                    if (IsLegalInsulatorFolder(lSubChild as PPLCatalogFolder, ref lInsulators))
                    {
                        lInsulatorCounter++;
                    }
                    else
                    {
                        cErrors.Add("Unexpected folder found on crossarm \"" + pCrossArm.DisplayedName() + "\" of type \"" + lSubChild.GetSchemaKey() + "\" named \"" + lSubChild.DisplayedName() + "\"");
                        cErrors.Add("Did you mean to make an insulator reference set?  If so it must only contain insulators.");
                    }
                }
                else
                {
                    cErrors.Add("Unexpected child of crossarm \"" + pCrossArm.DisplayedName() + "\" of type \"" + lSubChild.GetSchemaKey() + "\" named \"" + lSubChild.DisplayedName() + "\"");
                   
                }
            }
            if (lInsulatorCounter > 1)
            {
                cErrors.Add("Too many insulator sets found (total of " + lInsulatorCounter.ToString() + ") on crossarm template \"" + pCrossArm.DisplayedName() + "\"");
            }
        }

        /// <summary>
        /// Recursively collects insulators into pInsulators. It returns false as soon as a child is
        /// neither an insulator nor a legal insulator subfolder. The folder must also hold at least
        /// one insulator directly, so an empty folder, or one whose insulators sit only in
        /// subfolders, returns false. Insulators gathered before a false result stay in the list.
        /// </summary>
        private bool IsLegalInsulatorFolder(PPLCatalogFolder pFolder, ref List<PPLInsulator> pInsulators)
        {
            Int32 lInsulatorCounter = 0;
            foreach (PPLElement lSubChild in pFolder.Children)
            {
                if (lSubChild is PPLInsulator)
                {
                    lInsulatorCounter++;
                    pInsulators.Add(lSubChild as PPLInsulator);
                }
                else if (lSubChild is PPLCatalogFolder)
                {
                    if (!IsLegalInsulatorFolder(lSubChild as PPLCatalogFolder, ref pInsulators))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return lInsulatorCounter > 0;
        }

        /// <summary>
        /// Builds one equipment category per child folder, reading its symbol, height and measuring
        /// point the same way as span categories, and one template per supported equipment element.
        /// Transformers, streetlights and generic equipment also get weight, offset, drag
        /// coefficient and wind area. Risers and crossarms get only their key, description, height
        /// and Aux.
        /// </summary>
        private void AddAvailableEquipment(LoadCalc.LoadCase pLoadCase, PPLCatalogFolder pFolder)
        {


            foreach (PPLElement lChild in pFolder.Children)
            {
                if (!(lChild is PPLCatalogFolder))
                {
                    cErrors.Add("Unexpected child of folder \"" + pFolder.DisplayedName() + "\" of type \"" + lChild.GetSchemaKey() + "\" named \"" + lChild.DisplayedName() + "\"");
                }
                else
                {

                    LoadCalc.LoadCase.EquipmentTemplateCollection lCategory = new LoadCalc.LoadCase.EquipmentTemplateCollection();

                    String lSymbValue = MakeSymbolToken(ReadFromWS(lChild, "Symbol Color", "Blue"),
                                                        ReadFromWS(lChild, "Symbol Text", "S"));

                    lCategory.Symbol = new LoadCalc.LoadCase.SymbolDef(lSymbValue);

                    Double lHtValue = Convert.ToDouble(ReadFromWS(lChild, "Height", "12"));
                    LoadCalc.HeightSpecification.MeasurementType lHtType = LoadCalc.HeightSpecification.MeasurementType.CLIP;

                    if (ReadFromWS(lChild, "Measure From", "Tip").Contains("Tip"))
                    {
                        lHtType = LoadCalc.HeightSpecification.MeasurementType.TIP;

                    }

                    lCategory.Name = lChild.DisplayedName();

                    LoadCalc.LoadCase.EquipmentTemplateCollection lTestColl;
                    // Equipment category names are checked for uniqueness within the load case. A
                    // repeat is reported, but the category is still added.
                    if (pLoadCase.AvailableEquipment.TryGet(lCategory.Name, out lTestColl))
                    {
                        cErrors.Add("Duplicate Equipment Type key " + lCategory.Name);
                    }
                    pLoadCase.AvailableEquipment.Add(lCategory);

                    foreach (PPLElement lSubChild in lChild.Children)
                    {
                        if (lSubChild is PPLNotes)
                        {
                            PPLNotes lNote = lSubChild as PPLNotes;

                            if (lNote.DisplayedName().ToUpper().Contains("OWNERS"))
                            {
                                using (RichTextBox lConverter = new RichTextBox())
                                {
                                    lConverter.Rtf = lNote.GetValueString("Contents");

                                    using (StringReader lSR = new StringReader(lConverter.Text))
                                    {
                                        String lTemp = lSR.ReadLine();

                                        while (lTemp != null)
                                        {
                                            if (lTemp.Trim() != String.Empty)
                                            {
                                                lCategory.AvailableOwners.Add(lTemp.Trim().Replace("\"", ""));    // FL_Calc doesn't like inches as symbols, confuses File Format
                                            }

                                            lTemp = lSR.ReadLine();
                                        }
                                    }
                                }
                            }
                        }
                        else if (lSubChild is PPLTransformer || lSubChild is PPLStreetlight || lSubChild is PPLRiser || lSubChild is PPLGenericEquipment || lSubChild is PPLCrossArm)
                        {
                            LoadCalc.LoadCase.EquipmentTemplate lTemplate = new LoadCalc.LoadCase.EquipmentTemplate();
                            String lDispName = lSubChild.DisplayedName();

                            // Split into SizeKey and Description at the first " - ", the same way
                            // as for spans.
                            Int32 lIndex = lDispName.IndexOf(" - ");
                            if (lIndex > 0)
                            {
                                lTemplate.SizeKey = lDispName.Substring(0, lIndex);
                                lTemplate.Description = lDispName.Substring(lIndex + 3);
                            }
                            else
                            {
                                lTemplate.SizeKey = lDispName;
                                lTemplate.Description = lDispName;
                            }

                            lTemplate.Aux = lSubChild.Guid.ToString();
                            lTemplate.DefaultHeight.DistanceInInches = lHtValue;
                            lTemplate.DefaultHeight.Type = lHtType;


                            if (lSubChild is PPLTransformer)
                            {
                                lTemplate.WeightPerUnitLbs = lSubChild.GetValueDouble("Weight");

                                // A pole gap of 2 and a diameter of 20 give an offset of 2 + 10 +
                                // 5 = 17 inches.
                                Double lQuadOffset = lSubChild.GetValueDouble("Pole Gap");
                                Double lDiameterInInches = lSubChild.GetValueDouble("DiameterInInches");
                                lTemplate.OffestDistanceIn = lQuadOffset + lDiameterInInches / 2d + 5d; // Push FR quad site about 5 inches beyond a three phase equipment's quad mount arrangement.

                                lTemplate.WindDragCoefficient = (lSubChild as PPLEquipment).WindDragCoefficient;
                                // Wind area is diameter times height, so a transformer 20 inches
                                // across and 40 inches tall gives 800 square inches.
                                lTemplate.WindAreaIn2 = lDiameterInInches * (lSubChild as PPLTransformer).HeightInInches;

                            }
                            else if (lSubChild is PPLGenericEquipment)
                            {
                                var lGenEqpt = lSubChild as PPLGenericEquipment;
                                // Weight and wind area of generic equipment include all nested
                                // generic equipment; the offset is fixed at 36.
                                lTemplate.WeightPerUnitLbs = GetWeight(lGenEqpt);
                                lTemplate.OffestDistanceIn = 36;
                                lTemplate.WindDragCoefficient = (lSubChild as PPLEquipment).WindDragCoefficient;
                                lTemplate.WindAreaIn2 = GetWindArea(lGenEqpt);
                            }
                            else if (lSubChild is PPLStreetlight)
                            {
                                Double lOverhang = lSubChild.GetValueDouble("LengthInInches");    // Push pole inside streetlight overhang with this distance.
                                // A 72 inch overhang with a 10 inch can gives an offset of 72 + 5
                                // + 5 = 82 and a wind area of 10 squared, which is 100 square
                                // inches.
                                Double lCanDiameter = lSubChild.GetValueDouble("CanDiameterInInches");
                                lTemplate.WeightPerUnitLbs = lSubChild.GetValueDouble("Weight");
                                lTemplate.OffestDistanceIn = lOverhang + lCanDiameter / 2d + 5d; // Push FR quad site about 5 inches beyond a three phase equipment's quad mount arrangement.

                                lTemplate.WindDragCoefficient = (lSubChild as PPLEquipment).WindDragCoefficient;
                                lTemplate.WindAreaIn2 = lCanDiameter * lCanDiameter;
                            }

                            LoadCalc.LoadCase.EquipmentTemplate lTestTemplate;
                            // Duplicate size keys within a category are reported; the template is
                            // still added.
                            if (lCategory.TryGet(lTemplate.SizeKey, out lTestTemplate))
                            {
                                cErrors.Add("Duplicate Equipment Size key " + lTemplate.SizeKey + " in Equipment " + lCategory.Name);
                            }

                            lCategory.Add(lTemplate);

                        }
                        else
                        {
                            cErrors.Add("Non-equipment found in equipment folder \"" + lChild.DisplayedName() + "\" of type \"" + lSubChild.GetSchemaKey() + "\" named \"" + lSubChild.DisplayedName() + "\"");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sums height times the larger of width and depth over this item and every nested generic
        /// equipment item, recursing depth-first. A 30 inch tall item, 10 wide and 14 deep, gives
        /// 420; a child 10 tall, 6 wide and 5 deep adds 60.
        /// </summary>
        private double GetWindArea(PPLGenericEquipment pEquipment)
        {
            Double retVal;
            var lWidth = pEquipment.GetValueDouble("DiameterOrWidthInInches");
            var lDepth = pEquipment.DepthInInches;
            retVal = (pEquipment.HeightInInches * Math.Max(lWidth, lDepth));

            foreach (var lChild in pEquipment.Children)
            {
                if (lChild is PPLGenericEquipment)
                    retVal += GetWindArea(lChild as PPLGenericEquipment);
            }
            return retVal;
        }

        /// <summary>
        /// Adds this item's catalog weight to the weights of all nested generic equipment,
        /// recursing the same way as GetWindArea. Children of other types add nothing.
        /// </summary>
        private double GetWeight(PPLGenericEquipment pEquipment)
        {
            Double retVal;
            retVal = pEquipment.GetValueDouble("Weight");

            foreach (var lChild in pEquipment.Children)
            {
                if (lChild is PPLGenericEquipment)
                    retVal += GetWeight(lChild as PPLGenericEquipment);
            }
            return retVal;
        }



        /// <summary>
        /// Each child must be an owner note, a guy brace with no children, or an anchor holding
        /// exactly one guy brace. Other notes are ignored, and any other child adds the same error
        /// message. Each accepted brace becomes a guy template keyed by its display name, with its
        /// RTS Strength as capacity.
        /// </summary>
        private void AddAvailableGuys(LoadCalc.LoadCase pLoadCase, PPLCatalogFolder pFolder)
        {
            foreach(PPLElement lChild in pFolder.Children)
            {
                Boolean lIsLegal = false;
                PPLGuyBrace lGuyBrace = null;

                if(lChild is PPLNotes)
                {
                    PPLNotes lNote = lChild as PPLNotes;                    

                    if (lNote.DisplayedName().ToUpper().Contains("OWNERS"))
                    {
                        using (RichTextBox lConverter = new RichTextBox())
                        {
                            lConverter.Rtf = lNote.GetValueString("Contents");

                            using (StringReader lSR = new StringReader(lConverter.Text))
                            {
                                String lTemp = lSR.ReadLine();

                                while (lTemp != null)
                                {
                                    if (lTemp.Trim() != String.Empty)
                                    {
                                        pLoadCase.AvailableGuys.AvailableOwners.Add(lTemp.Trim());
                                    }

                                    lTemp = lSR.ReadLine();
                                }
                            }
                        }

                    }
                }
                else
                {
                    if (lChild is PPLAnchor)
                    {   // Look for guy brace encased in anchor.
                        if (lChild.Children.Count == 1 && lChild.Children[0] is PPLGuyBrace)
                        {
                            lGuyBrace = lChild.Children[0] as PPLGuyBrace;
                            lIsLegal = true;
                        }
                    }
                    else if (lChild is PPLGuyBrace && lChild.Children.Count == 0)
                    {   // Look for naked guy brace.
                        lGuyBrace = lChild as PPLGuyBrace;
                        lIsLegal = true;
                    }

                    if (!lIsLegal)
                    {
                        cErrors.Add("Guys section must contain only guys or guy assemblies (one anchor with one guy).");
                    }
                    else
                    {
                        LoadCalc.LoadCase.GuyTemplate lTemplate = new LoadCalc.LoadCase.GuyTemplate();

                        lTemplate.Key = lGuyBrace.DisplayedName();
                        lTemplate.Capacity = lGuyBrace.GetValueDouble("RTS Strength");
                        lTemplate.Aux = lGuyBrace.Guid.ToString();

                        pLoadCase.AvailableGuys.Add(lTemplate);
                    }
                }
            }
        }


        /// <summary>
        /// Starts by clearing the user-defined records, so only the last "Other" folder processed
        /// for a load case keeps its records. Each note becomes one record: its plain text is
        /// parsed as XML and restored into a template keyed by the note's name.
        /// </summary>
        private void AddAvailableUserDefinedRecords(LoadCalc.LoadCase pLoadCase, PPLCatalogFolder pFolder)
        {
            pLoadCase.AvailableUserDefinedRecords.Clear();

            foreach(PPLElement lChild in pFolder.Children)
            {
                if(lChild is PPLNotes)
                {
                    PPLNotes lNote = lChild as PPLNotes;
                    String lKey = lNote.DisplayedName();

                    // The note's RTF is converted to plain text and rebuilt line by line so it can
                    // be read as an XML document.
                    System.Text.StringBuilder lSB = new System.Text.StringBuilder();

                    using (RichTextBox lConverter = new RichTextBox())
                    {
                        lConverter.Rtf = lNote.GetValueString("Contents");

                        using (StringReader lSR = new StringReader(lConverter.Text))
                        {
                            String lTemp = lSR.ReadLine();

                            while (lTemp != null)
                            {
                                lSB.AppendLine(lTemp);

                                lTemp = lSR.ReadLine();
                            }
                        }
                    }

                    // Any exception while parsing or restoring, such as malformed XML, is reported
                    // with the note's name, and processing moves on to the next note.
                    try
                    {
                        using (StringReader lSR = new StringReader(lSB.ToString()))
                        {
                            using (XmlReader lXPR = XmlReader.Create(lSR))
                            {
                                SerializationReaderXml lReader = new SerializationReaderXml(lXPR);

                                LoadCalc.LoadCase.UserDefinedRecordTemplate lTemplate = new LoadCalc.LoadCase.UserDefinedRecordTemplate();

                                lTemplate.Restore(lReader);

                                lTemplate.Key = lKey;

                                // Symbol color and text are read from the Other folder, not from
                                // the note, so every record shares one symbol. If those values are
                                // missing, the error is recorded again for each note.
                                String lSymbStr = MakeSymbolToken(ReadFromWS(pFolder, "Symbol Color", "Lavender"),
                                                                  ReadFromWS(pFolder, "Symbol Text", "U"));

                                lTemplate.Symbol = new LoadCalc.LoadCase.SymbolDef(lSymbStr);

                                pLoadCase.AvailableUserDefinedRecords.Add(lTemplate);

                            }
                        }
                    }
                    catch (Exception e)
                    {
                        cErrors.Add("Error reading \"Other\" item \"" + lKey + "\" " + e.Message);
                    }
                }
                else
                {
                    // The first child that is not a note stops the loop, so later notes in the
                    // folder are not read.
                    cErrors.Add("\"Other\" section must contain only \"User Defined Record\" (UDR) definitions (formatted notes).");
                    break;
                }

            }
            return;
        }

        /// <summary>
        /// Maps the standards text by substring, case-insensitively, testing in a fixed order; the
        /// first match wins. "GO 95" gives GO_95, and text that matches nothing gives User.
        /// </summary>
        private OCalcLE_Engine.LoadCase.STANDARDS_BODY ParseStandards(String pValue)
        {
            String lTemp = pValue.ToUpper().Trim();

            if (lTemp.Contains("NESC"))
                return OCalcLE_Engine.LoadCase.STANDARDS_BODY.NESC;
            if (lTemp.Contains("95"))
                return OCalcLE_Engine.LoadCase.STANDARDS_BODY.GO_95;
            if (lTemp.Contains("7000"))
                return OCalcLE_Engine.LoadCase.STANDARDS_BODY.ANSI_C92_7000;
            if (lTemp.Contains("CSA"))
                return OCalcLE_Engine.LoadCase.STANDARDS_BODY.CSA;
            if (lTemp.Contains("ASCE"))
                return OCalcLE_Engine.LoadCase.STANDARDS_BODY.ASCE;

            return OCalcLE_Engine.LoadCase.STANDARDS_BODY.User;
        }

        /// <summary>
        /// Maps district text by its leading letters, case-insensitively: "Heavy" gives Heavy and
        /// "Warm Island" gives Warm_Island. Empty or unknown text gives Unset.
        /// </summary>
        private OCalcLE_Engine.LoadCase.DISTRICT ParseDistrict(String pValue)
        {
            String lTemp = pValue.ToUpper().Trim();

            if (lTemp.Contains("HEAV"))
                return OCalcLE_Engine.LoadCase.DISTRICT.Heavy;
            if (lTemp.Contains("MED"))
                return OCalcLE_Engine.LoadCase.DISTRICT.Medium;
            if (lTemp.Contains("LIG"))
                return OCalcLE_Engine.LoadCase.DISTRICT.Light;
            if (lTemp.Contains("WARM"))
                return OCalcLE_Engine.LoadCase.DISTRICT.Warm_Island;

            return OCalcLE_Engine.LoadCase.DISTRICT.Unset;
        }

        private OCalcLE_Engine.LoadCase.CONSRUCTION_GRADE ParseGrade(String pValue)
        {
            String lTemp = pValue.ToUpper().Trim();

            // Any text containing CSA picks a CSA grade. 3 is tested before 2, and anything else,
            // such as "CSA Grade 1", gives CSA_Grade1.
            if (lTemp.Contains("CSA"))
            {
                if (lTemp.Contains("3"))
                    return OCalcLE_Engine.LoadCase.CONSRUCTION_GRADE.CSA_Grade3;
                if (lTemp.Contains("2"))
                    return OCalcLE_Engine.LoadCase.CONSRUCTION_GRADE.CSA_Grade2;

                return OCalcLE_Engine.LoadCase.CONSRUCTION_GRADE.CSA_Grade1;
            }

            // The word GRADE is removed first, then letters are tested in order A, B, C, F on the
            // rest of the upper-cased text; "GRADE B" gives GradeB.
            lTemp = lTemp.Replace("GRADE", "");
            if (lTemp.Contains("A"))
                return OCalcLE_Engine.LoadCase.CONSRUCTION_GRADE.GradeA;
            if (lTemp.Contains("B"))
                return OCalcLE_Engine.LoadCase.CONSRUCTION_GRADE.GradeB;
            if (lTemp.Contains("C"))
                return OCalcLE_Engine.LoadCase.CONSRUCTION_GRADE.GradeC;
            if (lTemp.Contains("F"))
                return OCalcLE_Engine.LoadCase.CONSRUCTION_GRADE.GradeF;

            // Text with none of the tested letters left after GRADE is removed, such as an empty
            // string, gives Grade_NotReguired.
            return OCalcLE_Engine.LoadCase.CONSRUCTION_GRADE.Grade_NotReguired;
        }

        private OCalcLE_Engine.LoadCase.WIND_RULE_TO_APPLY ParseRule(String pValue)
        {
            String lTemp = pValue.ToUpper().Trim();

            // Within 250 texts, ALT wins, then the letters B, C, D by order; text without 250 or
            // matching none gives NA.
            if (lTemp.Contains("250"))
            {
                if (lTemp.Contains("ALT"))
                    return OCalcLE_Engine.LoadCase.WIND_RULE_TO_APPLY.Rule_250B_Alternate;

                // For "Rule 250C" the upper-cased text has no ALT and no B, so the C test returns
                // Rule_250C.
                if (lTemp.Contains("B"))
                    return OCalcLE_Engine.LoadCase.WIND_RULE_TO_APPLY.Rule_250B;

                if (lTemp.Contains("C"))
                    return OCalcLE_Engine.LoadCase.WIND_RULE_TO_APPLY.Rule_250C;

                if (lTemp.Contains("D"))
                    return OCalcLE_Engine.LoadCase.WIND_RULE_TO_APPLY.Rule_250D;
            }

            return OCalcLE_Engine.LoadCase.WIND_RULE_TO_APPLY.NA;

        }
    }
}
