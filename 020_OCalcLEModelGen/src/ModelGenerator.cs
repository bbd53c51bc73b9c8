/*
 * Builds a pole model under the host's groundline element from a load-calculation analysis, using
 * a catalog of template elements that belongs to the analysis's configuration (schema). Schemas
 * are registered through AddSchema or LoadSchema and kept in three dictionaries keyed by SchemaID:
 * the schema, its source path, and its catalog decoded from a base64 gzip XML string.
 * SaveSchemasList and RestoreSchemasList store and reload those paths through the host registry.
 * The six-argument BuildPoleModel places the pole, environment, notes, spans, guys and equipment
 * in that order, copying catalog templates found by GUID, then bisects angles, merges anchors,
 * sets rack mounts and constrains coordinates. Events fire with the new elements as they are made,
 * and per-build state sits in fields that are reset at the start of each build.
 */
using PPL_Lib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using LoadCalc;
using LoadCalcEngine;


namespace OCalcLE_ModelGen
{
    /// <summary>
    /// Holds the registered schemas and their catalogs between builds, plus per-build fields that
    /// the span, guy and equipment steps read and change.
    /// </summary>
    public class ModelGenerator
    {
        /// <summary>
        /// Raised for the pole, the notes, every span piece, every anchor and every equipment
        /// element. The second argument is the catalog template the element was copied from, the
        /// note itself for notes, and null for anchors. Insulators, span crossarms and the
        /// environment do not raise it.
        /// </summary>
        public delegate void ElementCreatedEventHandler(PPL_Lib.PPLElement pElement, PPL_Lib.PPLElement pTemplate);
        public event ElementCreatedEventHandler ElementCreated;

        /// <summary>
        /// Raised once per insulator that carries spans, after all of its span ends are attached.
        /// On an arm whose Deadend or Suspension insulator was split per span end, the insulator
        /// passed is the last one made.
        /// </summary>
        public delegate void SpanCreatedEventHandler(LoadCalc.Schema pSchema, LoadCalc.Analysis pAnalysis, LoadCalc.CollectedSpan pSpan, PPL_Lib.PPLInsulator pInsulatorCreated);
        public event SpanCreatedEventHandler SpanCreated;

        /// <summary>
        /// Raised once per element made from a collected equipment record. Three streetlights raise
        /// it three times, while a transformer or crossarm record raises it once.
        /// </summary>
        public delegate void EquipmentCreatedEventHandler(LoadCalc.Schema pSchema, LoadCalc.Analysis pAnalysis, LoadCalc.CollectedEquipment pEquipment, PPL_Lib.PPLElement pElementCreated);
        public event EquipmentCreatedEventHandler EquipmentCreated;

        /// <summary>
        /// Raised once per collected guy, after the brace has been added to its anchor and its aux
        /// data has been stored.
        /// </summary>
        public delegate void GuyCreatedEventHandler(LoadCalc.Schema pSchema, LoadCalc.Analysis pAnalysis, LoadCalc.CollectedGuy pGuy, PPL_Lib.PPLGuyBrace pGuyCreated);
        public event GuyCreatedEventHandler GuyCreated;

        /// <summary>
        /// Raised for each user defined record whose key matches a template in the load case. The
        /// handler must assign both out flags, and they replace the note and working-data-store
        /// choices for the rest of the current build.
        /// </summary>
        public delegate void UserDefinedRecordCreatedEventHandler(LoadCalc.Schema pSchema, LoadCalc.Analysis pAnalysis, LoadCalc.LoadCase.UserDefinedRecordTemplate pUserDefinedRecordTemplate, LoadCalc.CollectedUserDefinedRecord pUserDefinedRecord, out bool pCreateNote, out bool pCreateXMLinPoleWorkingDataStore);
        public event UserDefinedRecordCreatedEventHandler UserDefinedRecordFound;

        /// <summary>
        /// Raised last, after the angles are bisected, anchors merged, racks set, coordinates
        /// constrained and the Species Code filled in.
        /// </summary>
        public delegate void FinalizePoleEventHandler(LoadCalc.Schema pSchema, LoadCalc.Analysis pAnalysis, PPL_Lib.PPLPole pPoleCreated);
        public event FinalizePoleEventHandler FinalizePole;

        /// <summary>
        /// Host object. It supplies the schema passed to every new element, the groundline element,
        /// the registry reads and the unsaved-changes prompt.
        /// </summary>
        protected PPLMain cPPLMain;
        /// <summary>
        /// Registry path used by both SaveSchemasList and RestoreSchemasList. If it is changed
        /// between the two calls, the saved list is not found.
        /// </summary>
        public string cRegistryPath = "OCalcLE_Model_Gen";

        /// <summary>
        /// The host must be given here because catalog decoding and every new element depend on its
        /// schema.
        /// </summary>
        public ModelGenerator(PPLMain pPPLMain)
        {
            cPPLMain = pPPLMain;
        }

        /// <summary>
        /// The pole being built. It is set to null, then replaced at the start of each six-argument
        /// build, and the span, guy and equipment steps all attach to it.
        /// </summary>
        protected PPLPole cPole;
        /// <summary>
        /// Schema of the current or last build. AddSchema also sets it, but LoadSchema does not.
        /// </summary>
        protected LoadCalc.Schema cSchema;
        protected LoadCalc.Analysis cAnalysis;
        /// <summary>
        /// Catalog root that every GetElementByGuid lookup during a build searches.
        /// </summary>
        protected PPLCatalogFolder cRootElement;
        /// <summary>
        /// Source file path per SchemaID. It is String.Empty for schemas registered through
        /// AddSchema, and SaveSchemasList writes these values as they are.
        /// </summary>
        protected Dictionary<Guid, string> cSchemaPaths = new Dictionary<Guid, string>();
        /// <summary>
        /// Registered schemas. The path overload of BuildPoleModel picks one by the SchemaID read
        /// from the analysis.
        /// </summary>
        protected Dictionary<Guid, LoadCalc.Schema> cSchemas = new Dictionary<Guid, LoadCalc.Schema>();
        /// <summary>
        /// Catalog decoded once per schema at registration, so builds started from a file path
        /// reuse it instead of decoding again.
        /// </summary>
        protected Dictionary<Guid, PPLCatalogFolder> cCatalogs = new Dictionary<Guid, PPLCatalogFolder>();

        /// <summary>
        /// Registers an in-memory schema and replaces any entry with the same SchemaID in all three
        /// dictionaries, so registering one ID twice leaves a single entry. Its path is stored as
        /// empty, and it becomes cSchema.
        /// </summary>
        public void AddSchema(LoadCalc.Schema pSchema)
        {
            if (cSchemas.ContainsKey(pSchema.SchemaID))
            {
                cSchemas.Remove(pSchema.SchemaID);
            }
            if (cSchemaPaths.ContainsKey(pSchema.SchemaID))
            {
                cSchemaPaths.Remove(pSchema.SchemaID);
            }
            if (cCatalogs.ContainsKey(pSchema.SchemaID))
            {
                cCatalogs.Remove(pSchema.SchemaID);
            }
            // The removals above make these Add calls unable to hit a duplicate key.
            cSchemas.Add(pSchema.SchemaID, pSchema);
            cSchemaPaths.Add(pSchema.SchemaID, String.Empty);
            // The catalog is decoded now, from the schema's cReferenceCatalog string, rather than
            // at build time.
            PPLCatalogFolder lCatalog = StringToCatalog(pSchema.cReferenceCatalog);
            cCatalogs.Add(pSchema.SchemaID, lCatalog);
            cSchema = pSchema;
        }

        /// <summary>
        /// Reads a schema from an XML file and registers it with that path. Unlike AddSchema, it
        /// rejects a SchemaID that is already registered. The ID is only known after Restore, so
        /// the whole file is parsed before the check.
        /// </summary>
        public void LoadSchema(String pSchemaPath)
        {
            LoadCalc.Schema lSchema = new LoadCalc.Schema();
            using (System.Xml.XmlReader lReader = System.Xml.XmlReader.Create(pSchemaPath))
            {
                LoadCalc.SerializationReaderXml lHelper = new LoadCalc.SerializationReaderXml(lReader);
                lSchema.Restore(lHelper);
                // The exception names the path of the earlier load, which is empty if that schema
                // came through AddSchema.
                if (cSchemaPaths.ContainsKey(lSchema.SchemaID))
                {
                    throw (new Exception("A configuration with the Guid " + lSchema.SchemaID.ToString() + " has already been loaded from " + cSchemaPaths[lSchema.SchemaID] + "\n\nLoading of " + pSchemaPath + " was skipped."));
                }
                // The path is recorded so that SaveSchemasList can write it and BuildPoleModel can
                // report it through cLastUsedSchemaPath.
                cSchemaPaths.Add(lSchema.SchemaID, pSchemaPath);
                cSchemas.Add(lSchema.SchemaID, lSchema);
                PPLCatalogFolder lCatalog = StringToCatalog(lSchema.cReferenceCatalog);
                cCatalogs.Add(lSchema.SchemaID, lCatalog);
            }
        }

        /// <summary>
        /// Writes NumSchemas, then one value per schema named Schema0, Schema1 and so on, in
        /// dictionary enumeration order. For example, two schemas give NumSchemas 2 plus Schema0
        /// and Schema1. Schemas from AddSchema are written as empty strings.
        /// </summary>
        public void SaveSchemasList()
        {
            PPLMain.PPLRegistry.SetValue(cRegistryPath, "NumSchemas", cSchemaPaths.Count);
            int lCounter = 0;
            foreach (KeyValuePair<Guid, String> lEntry in cSchemaPaths)
            {
                PPLMain.PPLRegistry.SetValue(cRegistryPath, "Schema" + lCounter.ToString(), lEntry.Value);
                lCounter++;
            }
        }

        /// <summary>
        /// Replaces the registered set with the paths written by SaveSchemasList. A missing value
        /// defaults to "NA" and goes through the same File.Exists check, and an empty stored path
        /// fails File.Exists. Any exception from LoadSchema is swallowed, including the
        /// duplicate-ID one, so the remaining paths still load and the first file with a given ID
        /// is kept.
        /// </summary>
        public void RestoreSchemasList()
        {
            // Clearing first means that afterwards only schemas from the registry list are
            // registered.
            ClearSchemas();
            int lNumSchemas = PPLMain.PPLRegistry.GetValueInt(cRegistryPath, "NumSchemas", 0);
            for (int lCounter = 0; lCounter < lNumSchemas; lCounter++)
            {
                String lSchemaPath = PPLMain.PPLRegistry.GetValueString(cRegistryPath, "Schema" + lCounter.ToString(), "NA");
                try
                {
                    if (File.Exists(lSchemaPath))
                    {
                        LoadSchema(lSchemaPath);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// True once at least one schema is registered, by any of AddSchema, LoadSchema or
        /// RestoreSchemasList.
        /// </summary>
        public bool SchemasLoaded
        {
            get { return (cSchemas.Count > 0); }
        }

        /// <summary>
        /// Returns the path to the loaded schema if it is loaded,
        /// otherwise returns Empty string
        /// </summary>
        public String GetSchemaPath(Guid pSchemaID)
        {
            // A schema registered through AddSchema is loaded but still returns String.Empty here,
            // because its stored path is empty.
            String lReturnValue;
            if (cSchemaPaths.TryGetValue(pSchemaID, out lReturnValue))
            {
                return lReturnValue;
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Returns the nanmes of the schemas and the schema file paths.
        /// Duplicate Schemas names are allowed so the path is postpended to some names
        /// </summary>
        public Dictionary<String, String> GetSchemaNameList()
        {
            // Returns display names mapped to paths. The first pass maps plain names and stops at
            // the first repeated name.
            Dictionary<String, String> lNames = new Dictionary<string, string>();
            bool lDuplicateNamesExist = false;
            foreach (KeyValuePair<Guid, LoadCalc.Schema> lEntry in cSchemas)
            {
                String lName = lEntry.Value.Name;
                if (lNames.ContainsKey(lName))
                {
                    lDuplicateNamesExist = true;
                    break;
                }
                lNames.Add(lName, cSchemaPaths[lEntry.Key]);
            }
            // If any name repeats, every entry is rebuilt as Name(path), not only the repeated
            // ones. For example, schemas Dist at path a, Dist at path b and Main at path c become
            // Dist(a), Dist(b) and Main(c).
            if (lDuplicateNamesExist)
            {
                lNames.Clear();
                foreach (KeyValuePair<Guid, LoadCalc.Schema> lEntry in cSchemas)
                {
                    String lName = lEntry.Value.Name + "(" + cSchemaPaths[lEntry.Key] + ")";
                    lNames.Add(lName, cSchemaPaths[lEntry.Key]);
                }
            }
            return lNames;
        }

        /// <summary>
        /// Decodes a base64 string of gzip-compressed XML into a catalog folder. The XML must have
        /// a PPL root element whose first child element is OCalcLE_Config. That element is loaded
        /// into a PPLSerializer, and a new PPLCatalogFolder built against the host schema is filled
        /// from it. Any mismatch or early end throws.
        /// </summary>
        public PPLCatalogFolder StringToCatalog(String pString)
        {
            // Convert.FromBase64String throws FormatException on text that is not valid base64,
            // before any stream is opened.
            byte[] lBinaryBytes = Convert.FromBase64String(pString);
            using (System.IO.MemoryStream lMemoryStream = new System.IO.MemoryStream(lBinaryBytes))
            {
                using (System.IO.Compression.GZipStream lGZipStream = new System.IO.Compression.GZipStream(lMemoryStream, System.IO.Compression.CompressionMode.Decompress))
                {
                    PPLSerializer lSerializer = new PPLSerializer(String.Empty);

                    using (System.Xml.XmlTextReader lReader = new XmlTextReader(lGZipStream))
                    {
                        // With the resolver set to null, the reader fetches no external DTDs or
                        // entities that the XML refers to.
                        lReader.XmlResolver = null;
                        // Skips the declaration, whitespace and comments to reach the first
                        // element. Running out of input first throws.
                        while (lReader.NodeType != System.Xml.XmlNodeType.Element)
                        {
                            if (!lReader.Read())
                            {
                                throw new Exception("Unexpected end of XML");
                            }
                        }
                        // The root element must be PPL.
                        if (lReader.Name != "PPL")
                        {
                            throw new Exception("Expected \"PPL\" found \"" + lReader.Name + "\"");
                        }
                        // Steps past the PPL start tag, so the loop below looks for PPL's first
                        // child element rather than stopping on PPL itself.
                        if (!lReader.Read())
                        {
                            throw new System.IO.EndOfStreamException("End of XML");
                        }
                        else
                        {
                            while (lReader.NodeType != System.Xml.XmlNodeType.Element)
                            {
                                if (!lReader.Read())
                                {
                                    throw new Exception("Unexpected end of XML");
                                }
                            }
                            // Only an OCalcLE_Config element as the first child is accepted. Any
                            // other first child element throws, even if an OCalcLE_Config follows
                            // it.
                            if (lReader.Name != "OCalcLE_Config")
                            {
                                throw new Exception("Expected \"OCalcLE_Config\" found \"" + lReader.Name + "\"");
                            }
                            else
                            {
                                lSerializer.LoadFromXMLstream(lReader);
                            }
                        }
                        lReader.Close();
                    }
                    // The catalog is created only after the reader is closed. It is filled by
                    // passing the loaded serializer to its Serialize method, and the serializer is
                    // cleared before the folder is returned.
                    PPLCatalogFolder lCatalog = new PPLCatalogFolder(cPPLMain.cSchema);
                    lCatalog.Serialize(lSerializer);
                    lSerializer.Clear();
                    return lCatalog;
                }
            }
        }

        /// <summary>
        /// Empties all three dictionaries together. cSchema is left as it was.
        /// </summary>
        public void ClearSchemas()
        {
            cSchemaPaths.Clear();
            cSchemas.Clear();
            cCatalogs.Clear();
        }

        /// <summary>
        /// Crossarm that a span with construction SAME attaches to. It is set when a span creates
        /// an arm or when HEIGHT mode picks one, and reset to null per build, so the first SAME
        /// span on a pole starts a new arm.
        /// </summary>
        protected PPLCrossArm cPreviousArm = null;

        /// <summary>
        /// ORDINAL reuses cPreviousArm unchanged. HEIGHT picks the crossarm on the pole whose
        /// height is nearest the span's height.
        /// </summary>
        public enum SAME_ARM_MODE { ORDINAL, HEIGHT };
        public SAME_ARM_MODE cSameArmMode = SAME_ARM_MODE.HEIGHT;

        /// <summary>
        /// Set only by the file-path overload of BuildPoleModel, to the path the schema was
        /// registered with. The other overloads leave it unchanged.
        /// </summary>
        public String cLastUsedSchemaPath = String.Empty;
        /// <summary>
        /// Registry key for the build options. It is separate from cRegistryPath, which holds the
        /// schema list.
        /// </summary>
        String sregkey = "OCalcLE_ModelGenerator";

        /// <summary>
        /// The build options are read from the registry once per instance by the three-argument
        /// BuildPoleModel. pOptionsSet stops later calls from reading again, so registry changes
        /// made after the first build are not seen by this instance.
        /// </summary>
        bool pOptionsSet = false;
        bool pFieldNote = true;
        bool pCreateNote = true;
        bool pCreateXMLinPoleWorkingDataStore = false;

        /// <summary>
        /// Reads an analysis file, chooses the registered schema and cached catalog by the
        /// analysis's SchemaID, records that schema's path, and builds using the registry options.
        /// </summary>
        public void BuildPoleModel(String pAnalysisPath)
        {
            cPreviousArm = null;
            cLastUsedSchemaPath = String.Empty;
            LoadCalc.Analysis lAnalysis = new LoadCalc.Analysis();
            // The extension is upper-cased and matched by Contains, so .lcanx and .LCANX both
            // select the XML reader.
            String lExtension = Path.GetExtension(pAnalysisPath).ToUpper();

            if (lExtension.Contains("LCANX"))
            {
                using (System.Xml.XmlReader lReader = System.Xml.XmlReader.Create(pAnalysisPath))
                {
                    LoadCalc.SerializationReaderXml lHelper = new LoadCalc.SerializationReaderXml(lReader);
                    lAnalysis.Restore(lHelper);
                }
            }
            else if (lExtension.Contains("LCANB"))
            {
                // For LCANB, the whole file text is one base64 string handed to the reader.
                LoadCalc.SerializationReaderBase64String lHelper = new LoadCalc.SerializationReaderBase64String(File.ReadAllText(pAnalysisPath));
                lAnalysis.Restore(lHelper);
            }
            else if (lExtension.Contains("XPONI"))
            {
                using (System.Xml.XmlReader lReader = System.Xml.XmlReader.Create(pAnalysisPath))
                {
                    // For XPONI, the file is scanned for LCDATA elements, and each one's inner XML
                    // is a base64 string restored into the same Analysis object. With more than
                    // one LCDATA element, Restore runs on it once per element in document order.
                    while (lReader.Read())
                    {
                        if (lReader.NodeType == XmlNodeType.Element && lReader.Name == "LCDATA")
                        {
                            LoadCalc.SerializationReaderBase64String lHelper = new LoadCalc.SerializationReaderBase64String(lReader.ReadInnerXml());
                            lAnalysis.Restore(lHelper);
                        }
                    }
                }
            }
            else
            {
                throw new Exception("Invalid file extension " + lExtension);
            }

            // The schema must already be registered through AddSchema, LoadSchema or
            // RestoreSchemasList. There is no fallback to decoding from a file here.
            if (!cSchemas.ContainsKey(lAnalysis.SchemaID))
            {
                throw (new Exception("Could not locate configuration " + lAnalysis.SchemaID.ToString()));
            }
            LoadCalc.Schema lSchema = cSchemas[lAnalysis.SchemaID];
            if (!cCatalogs.ContainsKey(lAnalysis.SchemaID))
            {
                throw (new Exception("Could not locate catalog " + lAnalysis.SchemaID.ToString()));
            }

            PPLCatalogFolder lRootElement = cCatalogs[lAnalysis.SchemaID];
            // Records the path before building, so cLastUsedSchemaPath is already set if the build
            // then throws.
            cLastUsedSchemaPath = cSchemaPaths[lAnalysis.SchemaID];
            BuildPoleModel(lSchema, lAnalysis, lRootElement);
        }

        /// <summary>
        /// Decodes the catalog from the schema on every call instead of using cCatalogs, so it
        /// works for a schema that was never registered. cLastUsedSchemaPath is not touched.
        /// </summary>
        public void BuildPoleModel(LoadCalc.Schema pSchema, LoadCalc.Analysis pAnalysis)
        {
            PPLCatalogFolder lRootElement = StringToCatalog(pSchema.cReferenceCatalog);
            BuildPoleModel(pSchema, pAnalysis, lRootElement);
        }

        public void BuildPoleModel(LoadCalc.Schema pSchema, LoadCalc.Analysis pAnalysis, PPLCatalogFolder pRootElement)
        {
            // Registry defaults apply when a value is absent: field note on, info note on, XML in
            // the working data store off.
            if (!pOptionsSet)
            {
                pOptionsSet = true;
                pFieldNote = cPPLMain.GetRegistryValueBool(sregkey, "FieldNote", true);
                pCreateNote = cPPLMain.GetRegistryValueBool(sregkey, "CreateNote", true);
                pCreateXMLinPoleWorkingDataStore = cPPLMain.GetRegistryValueBool(sregkey, "CreateXMLinPoleWorkingDataStore", false);
            }
            BuildPoleModel(pSchema, pAnalysis, pRootElement, pFieldNote, pCreateNote, pCreateXMLinPoleWorkingDataStore);
        }

        /// <summary>
        /// Order matters here. The pole and environment come first, then the notes, then the spans,
        /// which create the arms that later SAME spans and the bisect pass use. Guys follow, whose
        /// anchors are merged later, then equipment, then the finishing passes. A missing load
        /// case, template or GUID, or an unknown construction code, throws after the pole has
        /// already been attached to the new groundline element.
        /// </summary>
        public void BuildPoleModel(LoadCalc.Schema pSchema, LoadCalc.Analysis pAnalysis, PPLCatalogFolder pRootElement, bool pFieldNote, bool pCreateNote, bool pCreateXMLinPoleWorkingDataStore)
        {
            // Clears the state left by an earlier build, so no arm or pole from a previous call is
            // reused.
            cPole = null;
            cPreviousArm = null;
            cSchema = pSchema;
            cAnalysis = pAnalysis;
            cRootElement = pRootElement;

            // Check to see if there are unsaved changes in the current database and prompt to
            // save changes if needed
            if (!cPPLMain.TestAndPromptSave())
            {
                // The build goes no further when TestAndPromptSave returns false. Nothing has been
                // replaced yet at that point.
                throw new Exception("PPLMain TestAndPromptSave failed");
            }

            //
            // Create a new Project and recored the lat/long and elevation up from the analysis.
            //
            cPPLMain.cCurrentGroundlineElement = new PPL_Lib.PPLGroundLine(cPPLMain.cSchema);
            // DVal maps a null latitude, longitude or elevation to 0.
            cPPLMain.cCurrentGroundlineElement.cPoleLocation.Latitude = DVal(cAnalysis.Latitude);
            cPPLMain.cCurrentGroundlineElement.cPoleLocation.Longitude = DVal(cAnalysis.Longitude);
            cPPLMain.cCurrentGroundlineElement.cPoleLocation.Elevation = DVal(cAnalysis.Elevation);

            //
            // Create a pole and record the species, circumference, etc
            //
            PPL_Lib.PPLPole lTemplatePole = GetPoleTemplate();
            // GetPoleTemplate returns a catalog pole or a new wood pole built from the pole key.
            // The model gets a copy passed through FixDescription, and the template is kept so it
            // can be reported to ElementCreated.
            cPole = FixDescription(lTemplatePole.CopyElement()) as PPL_Lib.PPLPole;
            // SVal turns a null PoleID into an empty string.
            cPole.SetValue("Pole Number", SVal(cAnalysis.PoleID));
            cPPLMain.cCurrentGroundlineElement.AddChild(cPole);

            // Aux text from the analysis is stored on the pole under OLE_AUX, and only when it is
            // not empty.
            RecordAuxData(cAnalysis.Aux, cPole);

            if (ElementCreated != null)
            {
                ElementCreated(cPole, lTemplatePole);
            }

            //
            // Look up the environment that was used.  Treat it as a template, make a copy
            // and add it to the pole
            LoadCalc.LoadCase lLoadCase;
            // The analysis's EnvironmentKey names a load case. That load case supplies the
            // templates for every later lookup of spans, drops, guys, equipment and user defined
            // records, and its Aux must parse as the catalog GUID of the environment element.
            if (!cSchema.LoadCases.TryGet(cAnalysis.EnvironmentKey, out lLoadCase))
            {
                throw (new Exception("Unable to find LoadCase " + cAnalysis.EnvironmentKey));
            }

            Guid lEnvironmentGuid;
            if (!Guid.TryParse(lLoadCase.Aux, out lEnvironmentGuid))
            {
                throw (new Exception("Unable to parse LoadCaseGuid " + lLoadCase.Aux));
            }

            PPLEnvironment lTempalteEnvironment = GetElementByGuid(lEnvironmentGuid, cRootElement) as PPLEnvironment;
            // Any children that came with the pole copy are removed before the environment is
            // added. The environment is then the pole's first child, which the Species Code step
            // relies on.
            cPole.Children.Clear();
            cPole.AddChild(FixDescription(lTempalteEnvironment.CopyElement()));

            //
            // Create an info note to contain the pole's user defined records
            //
            if (cAnalysis.UserDefinedRecords.Count > 0)
            {
                // Two outputs are built from the same records: plain text for the note, and XML
                // shaped as UDR, then Record(Name), then Field(Name, Type and, for non-check-list
                // fields, Value), with Value children for check lists. When the analysis has no
                // records, neither output is produced.
                System.Text.StringBuilder lNoteText = new System.Text.StringBuilder();
                System.Text.StringBuilder lXMLData = new System.Text.StringBuilder();
                using (XmlWriter lXMLwriter = XmlWriter.Create(lXMLData))
                {
                    lXMLwriter.WriteStartElement("UDR");

                    foreach (CollectedUserDefinedRecord lRecord in cAnalysis.UserDefinedRecords)
                    {
                        LoadCalc.LoadCase.UserDefinedRecordTemplate lTemplate;
                        // A record whose key has no template in the load case is left out of both
                        // outputs without an error.
                        if (lLoadCase.AvailableUserDefinedRecords.TryGet(lRecord.Key, out lTemplate))
                        {
                            if (UserDefinedRecordFound != null)
                            {
                                // The handler runs before the record is written. Its out values
                                // overwrite the two flags, so the value set for the last matching
                                // record decides whether the note and the data-store entry are
                                // made.
                                UserDefinedRecordFound(cSchema, cAnalysis, lTemplate, lRecord, out pCreateNote, out pCreateXMLinPoleWorkingDataStore);
                            }

                            lXMLwriter.WriteStartElement("Record");
                            lXMLwriter.WriteAttributeString("Name", lRecord.Key);

                            lNoteText.AppendLine(lRecord.Key);
                            lNoteText.AppendLine("-------------------------------------------");

                            // Fields and values pair by position up to the shorter list. With 3
                            // fields and 2 values, only the first two fields are written.
                            for (int lIndex = 0; lIndex < Math.Min(lTemplate.Fields.Count, lRecord.Values.Count); lIndex++)
                            {
                                LoadCalc.LoadCase.UserDefinedRecordTemplate.UserDataFieldDefinition lField = lTemplate.Fields[lIndex];
                                String lValue = lRecord.Values[lIndex];
                                lNoteText.Append(lField.Name);
                                lNoteText.AppendLine(" :");

                                // Check-list fields write one Value child per list item. All other
                                // field types write the raw value as an attribute and as an
                                // indented line of the note.
                                if (lField.FieldType == LoadCalc.LoadCase.UserDefinedRecordTemplate.UserDataFieldDefinition.TYPE.CheckList)
                                {
                                    lXMLwriter.WriteStartElement("Field");
                                    lXMLwriter.WriteAttributeString("Name", lField.Name);
                                    lXMLwriter.WriteAttributeString("Type", lField.FieldType.ToString());

                                    if (lField.ListItems != null)
                                    {
                                        // A check-list value holds one entry per list item,
                                        // separated by backticks, and entries pair with items by
                                        // index up to the shorter count. Items A, B and C with the
                                        // value True`False give A : True and B : False, and C is
                                        // left out. With no ListItems, the Field element is
                                        // written without Value children.
                                        String[] lValues = lValue.Split('`');
                                        for (int lIndex1 = 0; lIndex1 < Math.Min(lField.ListItems.Count, lValues.Length); lIndex1++)
                                        {
                                            lXMLwriter.WriteStartElement("Value");
                                            lXMLwriter.WriteAttributeString("Name", lField.ListItems[lIndex1]);
                                            lXMLwriter.WriteAttributeString("Checked", lValues[lIndex1]);
                                            lNoteText.Append("    ");
                                            lNoteText.Append(lField.ListItems[lIndex1]);
                                            lNoteText.Append(" : ");
                                            lNoteText.AppendLine(lValues[lIndex1]);
                                            lXMLwriter.WriteEndElement();
                                        }
                                    }
                                    lXMLwriter.WriteEndElement();
                                }
                                else
                                {
                                    lXMLwriter.WriteStartElement("Field");
                                    lXMLwriter.WriteAttributeString("Name", lField.Name);
                                    lXMLwriter.WriteAttributeString("Type", lField.FieldType.ToString());
                                    lXMLwriter.WriteAttributeString("Value", lValue);
                                    lNoteText.Append("    ");
                                    lNoteText.AppendLine(lValue);
                                    lXMLwriter.WriteEndElement();
                                }
                            }

                            lXMLwriter.WriteEndElement();

                            lNoteText.AppendLine();
                        }
                    }
                    lXMLwriter.WriteEndElement();
                }
                if (pCreateXMLinPoleWorkingDataStore)
                {
                    // The whole UDR document is stored on the pole under the working-data-store
                    // key UDR.
                    cPole.WriteWorkingDataStore("UDR", lXMLData.ToString());
                }

                if (pCreateNote)
                {
                    // The RichTextBox turns the plain text into RTF through its Rtf property,
                    // which becomes the note's Contents. The box is disposed once the text has
                    // been taken.
                    using (RichTextBox lBox = new RichTextBox())
                    {
                        lBox.AppendText(lNoteText.ToString());
                        PPLNotes lNote = new PPLNotes(cPPLMain.cSchema);
                        lNote.SetValue("Description", "Other Information");
                        lNote.SetValue("Author", "O-Calc® LE");
                        lNote.SetValue("Date", DateTime.Now.ToShortDateString());
                        lNote.SetValue("Contents", lBox.Rtf);
                        lNote.TreeNodeExpanded = true;
                        lNote.TypeString = "Info";
                        // The note is linked both ways by hand: Parent is set and it is added to
                        // Children directly, not through AddChild.
                        lNote.Parent = cPole;

                        cPole.Children.Add(lNote);

                        if (ElementCreated != null)
                        {
                            ElementCreated(lNote, lNote);
                        }
                    }
                }
            }
            //
            // Create the analysis override note
            //
            if (pFieldNote)
            {
                // The field note writes the whole analysis as indented text through
                // DocumentationWriter. It is made whenever FieldNote is on, whether or not user
                // defined records exist, and it carries no Author value.
                using (RichTextBox lBox = new RichTextBox())
                {
                    DocumentationWriter lWriter = new DocumentationWriter();
                    cAnalysis.Save(lWriter);
                    lBox.AppendText(lWriter.GetString());
                    PPLNotes lNote = new PPLNotes(cPPLMain.cSchema);
                    lNote.SetValue("Description", "Field Note");
                    lNote.SetValue("Date", DateTime.Now.ToShortDateString());
                    lNote.SetValue("Contents", lBox.Rtf);
                    lNote.TreeNodeExpanded = true;
                    lNote.TypeString = "Info";
                    lNote.Parent = cPole;

                    cPole.Children.Add(lNote);
                    {
                        if (ElementCreated != null)
                        {
                            ElementCreated(lNote, lNote);
                        }
                    }
                }
            }

            HashSet<PPLElement> lArmsHavingAllSpans = new HashSet<PPLElement>();

            //
            // Add the spans.  This has to happen before the guys in order to
            // get the merged anchors right.
            //
            foreach (LoadCalc.CollectedSpan lSpan in
cAnalysis.Spans)
            {
                LoadCalc.LoadCase.SpanTemplateCollection lSpanTypeCollection;
                LoadCalc.LoadCase.SpanTemplate lTemplateSpan;
                // A span type is looked up first among the load case's spans and then among its
                // drops, and the size key is looked up inside the type found. A type missing from
                // both, or a size missing from the type found, throws.
                if (lLoadCase.AvaliableSpans.TryGet(lSpan.SpanTypeKey, out lSpanTypeCollection))
                {
                    if (!lSpanTypeCollection.TryGet(lSpan.SpanSizeKey, out lTemplateSpan))
                    {
                        throw (new Exception("No span of type " + lSpan.SpanTypeKey + "." + lSpan.SpanSizeKey + " in schema"));
                    }
                }
                else if (lLoadCase.AvaliableDrops.TryGet(lSpan.SpanTypeKey, out lSpanTypeCollection))
                {
                    if (!lSpanTypeCollection.TryGet(lSpan.SpanSizeKey, out lTemplateSpan))
                    {
                        throw (new Exception("No span of type " + lSpan.SpanTypeKey + "." + lSpan.SpanSizeKey + " in schema"));
                    }
                }
                else
                {
                    throw (new Exception("No span or drop of type " + lSpan.SpanTypeKey + " in schema"));
                }

                // Vertical gap in inches between stacked insulators when a pole-mounted span has a
                // Count above 1.
                double lCrossarmSpacing = 12;

                Guid lGuid;
                // The span template's Aux must parse as a GUID that resolves in the catalog to a
                // PPLSpan. Otherwise the build throws.
                if (!Guid.TryParse(lTemplateSpan.Aux, out lGuid))
                {
                    throw (new Exception("Unable to parse SpanGuid " + lTemplateSpan.Aux));
                }
                PPLElement lElement1 = GetElementByGuid(lGuid, cRootElement);
                if (!(lElement1 is PPLSpan))
                {
                    throw (new Exception(lTemplateSpan.Aux + " is not a PPLSpan"));
                }
                PPLSpan lTemplateMveSpan = lElement1 as PPLSpan;
                PPLElement lSpanParent = null;
                // Default insulator, used unless the span names one that is found in the catalog.
                // Its TypeString is set below from the construction code, but stays unset when the
                // span reuses an earlier arm.
                PPLInsulator lTemplateInsulator = new PPLInsulator(cPole.Schema);
                double lSpanParentXOffset = 0;


                bool lPreviousArmFound = false;

                // Check for same arm option
                if (lSpan.Construction == CollectedSpan.ConstructionCode.SAME)
                {
                    // With no earlier arm on this pole, a SAME span is changed to CROSSARM on the
                    // collected span itself and then goes through arm creation below.
                    if (cPreviousArm == null)
                    {
                        lSpan.Construction = CollectedSpan.ConstructionCode.CROSSARM;
                    }
                    else
                    {
                        if (cSameArmMode == SAME_ARM_MODE.HEIGHT)
                        {
                            // Heights are compared above ground: the span's absolute height
                            // against each arm's CoordinateZ minus the pole's SettingDepth. The
                            // search starts from the previous arm's difference and switches only
                            // on a strictly smaller one. For a span at 360 in, a previous arm at
                            // 372 (difference 12) and another arm at 356 (difference 4), the
                            // second arm is chosen and becomes cPreviousArm.
                            double lSmallestHeightDifferenceInInches = Math.Abs((lSpan.HeightSpecification.AbsHeightInches(cAnalysis) - (cPreviousArm.CoordinateZ - cPole.SettingDepth)));
                            foreach (PPLElement lElement in cPole.Children)
                            {
                                if (lElement is PPLCrossArm)
                                {
                                    double lHeightDifferenceInInches = Math.Abs((lSpan.HeightSpecification.AbsHeightInches(cAnalysis) - (lElement.CoordinateZ - cPole.SettingDepth)));
                                    if (lElement != cPreviousArm && lHeightDifferenceInInches < lSmallestHeightDifferenceInInches)
                                    {
                                        lSmallestHeightDifferenceInInches = lHeightDifferenceInInches;
                                        cPreviousArm = lElement as PPLCrossArm;
                                    }
                                }
                            }
                        }
                        // In ORDINAL mode, the arm used is simply the last one chosen or created.
                        lPreviousArmFound = true;
                        lSpanParent = cPreviousArm;
                        lSpanParentXOffset = 0;
                        // Spans on an Offset arm are shifted along X by half the arm's length, as
                        // they are when such an arm is created below.
                        if (cPreviousArm.TypeString == "Offset")
                        {
                            lSpanParentXOffset = cPreviousArm.LengthInInches / 2;
                        }
                    }
                }

                if (!lPreviousArmFound)
                {
                    switch (lSpan.Construction)
                    {
                        case CollectedSpan.ConstructionCode.CROSSARM:
                        case CollectedSpan.ConstructionCode.CROSSARM_ALLEY:
                        case CollectedSpan.ConstructionCode.CROSSARM_COMM:
                        case CollectedSpan.ConstructionCode.CROSSARM_EXTEN:
                        case CollectedSpan.ConstructionCode.CROSSARM_X2:
                        case CollectedSpan.ConstructionCode.CROSSARM_X2_COMM:
                            {
                                // The construction name is tested by substring, so one code can
                                // set several options. CROSSARM_X2_COMM gives Count 2 and also the
                                // COMM layout.
                                String lMode = lSpan.Construction.ToString();
                                PPLCrossArm lCrossarm = new PPLCrossArm(cPole.Schema);
                                cPreviousArm = lCrossarm;
                                if (lSpan.Orientation == CollectedSpan.OrientationCode.DIAGONAL)
                                {
                                    // A DIAGONAL orientation is marked with Offset 1.0.
                                    lCrossarm.SetValue("Offset", 1.0);
                                }
                                // Codes containing X2 set the arm's Count to 2. All other crossarm
                                // codes set Count to 1.
                                int lCount = 1;
                                if (lMode.Contains("X2"))
                                {
                                    lCount = 2;
                                }
                                lCrossarm.SetValue("Count", lCount);
                                lSpanParent = lCrossarm;
                                lSpanParentXOffset = 0;
                                // For an arm length of 96 in, ALLEY keeps 96 and shifts the spans
                                // by 48, while COMM halves the arm to 48 and shifts them by 24.
                                // Both make the arm an Offset arm, and COMM is checked after
                                // ALLEY, so COMM's values win if a name contained both.
                                if (lMode.Contains("ALLEY"))
                                {
                                    lCrossarm.TypeString = "Offset";
                                    lSpanParentXOffset = lCrossarm.LengthInInches / 2;
                                }
                                if (lMode.Contains("COMM"))
                                {
                                    lCrossarm.TypeString = "Offset";
                                    lCrossarm.LengthInInches = lCrossarm.LengthInInches / 2;
                                    lSpanParentXOffset = lCrossarm.LengthInInches / 2;
                                }
                                else if (lMode.Contains("EXTEN"))
                                {
                                    lCrossarm.TypeString = "Pole Extension";
                                }
                                double lHeight = lSpan.HeightSpecification.AbsHeightInches(cAnalysis);
                                // CoordinateZ is stored as height above ground plus SettingDepth,
                                // so 360 in above ground with a 72 in setting depth gives 432.
                                // Spans, guys, streetlights, transformers and generic equipment
                                // use this same conversion. Risers do not.
                                lCrossarm.CoordinateZ = lHeight + cPole.SettingDepth;
                                cPole.AddChild(lCrossarm);

                                lTemplateInsulator.TypeString = "Pin";
                                break;
                            }
                        // Pole-top and tie spans hang their insulators straight from the pole: a
                        // 24 in Davit for POLETOP and a Post for TIE.
                        case CollectedSpan.ConstructionCode.POLETOP:
                            lSpanParent = cPole;
                            lTemplateInsulator.TypeString = "Davit";
                            lTemplateInsulator.LengthInInches = 24;
                            break;
                        case CollectedSpan.ConstructionCode.TIE:
                            lSpanParent = cPole;
                            lTemplateInsulator.TypeString = "Post";
                            break;
                        // Any other construction code throws. SAME never reaches this point,
                        // because it was either resolved to an arm or turned into CROSSARM above.
                        default:
                            throw (new Exception("Unknown construction code " + lSpan.Construction));
                    }
                }

                // A named insulator is searched for one folder level below the span template's
                // parent folder, in the sibling catalog folders. The first insulator whose
                // displayed name matches wins. If none matches, the default insulator above is
                // kept.
                if ((lSpan.Insulator != null) && (lSpan.Insulator != String.Empty))
                {
                    bool lFound = false;
                    if (lTemplateMveSpan.Parent is PPLCatalogFolder)
                    {
                        foreach (PPLElement lParent in lTemplateMveSpan.Parent.Children)
                        {
                            if (lParent is PPLCatalogFolder)
                            {
                                foreach (PPLElement lChild in lParent.Children)
                                {
                                    if (lChild is PPLInsulator)
                                    {
                                        if (lChild.DisplayedName() == lSpan.Insulator)
                                        {
                                            lTemplateInsulator = FixDescription(lChild.CopyElement()) as PPLInsulator;
                                            lFound = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (lFound)
                            {
                                break;
                            }
                        }
                    }
                }

                // Count insulators are made for each collected span. A Count of 0 makes no
                // insulator and no span.
                for (int lSpanCounter = 0; lSpanCounter < lSpan.Count; lSpanCounter++)
                {
                    // On the pole, insulator i is placed 12 in below insulator i-1. Count 3 at 360
                    // in gives 360, 348 and 336 above ground, each plus SettingDepth. Every
                    // distance and bearing pair becomes its own span copy under that insulator.
                    if (lSpanParent is PPLPole)
                    {
                        PPLInsulator lInsulator = FixDescription(lTemplateInsulator.CopyElement()) as PPLInsulator;
                        lInsulator.CoordinateZ = lSpan.HeightSpecification.AbsHeightInches(cAnalysis) + cPole.SettingDepth - lCrossarmSpacing * lSpanCounter;
                        foreach (DistanceBearingPair lDBP in lSpan.DistancesAndBearings)
                        {
                            // Each span copy takes the bearing as CoordinateA and the pair's
                            // distance in inches. The end height delta is set only when the pair
                            // carries one, and it is computed by DeltaHeightInches.
                            PPLSpan lSpanMod = FixDescription(lTemplateMveSpan.CopyElement()) as PPLSpan;
                            lSpanMod.CoordinateA = lDBP.BearingRadians();
                            if (lDBP.DeltaHeight != null)
                            {
                                lSpanMod.SetValue("SpanEndHeightDelta", DeltaHeightInches(lSpan.HeightSpecification, lDBP.DeltaHeight));
                            }
                            lSpanMod.SetValue("SpanDistanceInInches", lDBP.DistanceInches());
                            if (lSpan.Owner != String.Empty)
                            {
                                lSpanMod.SetValue("Owner", lSpan.Owner);
                                lInsulator.SetValue("Owner", lSpan.Owner);
                            }
                            lInsulator.AddChild(lSpanMod);

                            RecordSpanData(lDBP, lSpanMod);
                            RecordAuxData(lSpan.Aux, lSpanMod);

                            if (ElementCreated != null)
                            {
                                ElementCreated(lSpanMod, lTemplateMveSpan);
                            }
                        }

                        lSpanParent.AddChild(lInsulator);
                        if (SpanCreated != null)
                        {
                            SpanCreated(cSchema, cAnalysis, lSpan, lInsulator);
                        }
                    }
                    else if (lSpanParent is PPLCrossArm)
                    {
                        // On an arm, each insulator is placed along X at the arm offset plus Delta
                        // for its index, so several insulators spread out from the centre. See
                        // Delta for the positions.
                        PPLInsulator lInsulator = FixDescription(lTemplateInsulator.CopyElement()) as PPLInsulator;
                        lSpanParent.AddChild(lInsulator);
                        lInsulator.CoordinateX = lSpanParentXOffset + Delta(lSpanCounter, lSpan.Count, lSpanParent.LengthInInches);

                        int lSpanEndCounter = 0;
                        if (lSpan.DistancesAndBearings.Count == 1)
                        {
                            if (!lArmsHavingAllSpans.Contains(lSpanParent))
                            {
                                lArmsHavingAllSpans.Add(lSpanParent);
                            }
                        }

                        foreach (DistanceBearingPair lDBP in lSpan.DistancesAndBearings)
                        {
                            // On an arm, a second or later span end on a Deadend or Suspension
                            // insulator gets its own insulator. The current insulator is marked
                            // Side Both, and a shallow copy is added to the arm to take the next
                            // span. Insulators of any other type keep every span end on the one
                            // insulator.
                            if (lSpanEndCounter > 0)
                            {
                                if ((lInsulator.TypeString == "Deadend") || (lInsulator.TypeString == "Suspension"))
                                {
                                    lInsulator.SetValue("Side", "Both");
                                    lInsulator = lInsulator.ShallowCopyElement() as PPLInsulator;
                                    lSpanParent.AddChild(lInsulator);
                                }
                            }

                            PPLSpan lSpanMod = FixDescription(lTemplateMveSpan.CopyElement()) as PPLSpan;
                            lSpanMod.CoordinateA = lDBP.BearingRadians();
                            if (lDBP.DeltaHeight != null)
                            {
                                lSpanMod.SetValue("SpanEndHeightDelta", DeltaHeightInches(lSpan.HeightSpecification, lDBP.DeltaHeight));
                            }
                            lSpanMod.SetValue("SpanDistanceInInches", lDBP.DistanceInches());
                            if (lSpan.Owner != String.Empty)
                            {
                                lSpanMod.SetValue("Owner", lSpan.Owner);
                                lInsulator.SetValue("Owner", lSpan.Owner);
                            }
                            lInsulator.AddChild(lSpanMod);
                            lSpanEndCounter++;

                            RecordSpanData(lDBP, lSpanMod);
                            RecordAuxData(lSpan.Aux, lSpanMod);

                            if (ElementCreated != null)
                            {
                                ElementCreated(lSpanMod, lTemplateMveSpan);
                            }
                        }

                        // Called once per insulator index, after all of its span ends are placed.
                        if (SpanCreated != null)
                        {
                            SpanCreated(cSchema, cAnalysis, lSpan, lInsulator);
                        }
                    }
                    else
                    {
                        // A parent that is neither the pole nor a crossarm throws.
                        throw (new Exception("SpanParent type is illegal : " + lSpanParent.GetSchemaKey()));
                    }
                }
            }

            foreach (LoadCalc.CollectedGuy lGuy in
cAnalysis.Guys)
            {
                // The anchor and brace come from the guy template when its key is found in the
                // load case. Otherwise, or when the catalog gives neither, a new anchor flagged
                // MergeAnchors and a new brace are used.
                PPLAnchor lAnchor = null;
                PPLGuyBrace lGuyBrace = null;
                LoadCalc.LoadCase.GuyTemplate lTemplate;
                if (lLoadCase.AvailableGuys.TryGet(lGuy.Key, out lTemplate))
                {
                    Guid lGuid;

                    PPLElement lElement3 = null;

                    // A template with no Aux, or with an Aux that is not a GUID, gets a new guy
                    // brace instead of a catalog element.
                    if (lTemplate.Aux == null)
                    {
                        lElement3 = new PPLGuyBrace(cPPLMain.cSchema);
                    }
                    else if (!Guid.TryParse(lTemplate.Aux, out lGuid))
                    {
                        lElement3 = new PPLGuyBrace(cPPLMain.cSchema);
                    }
                    else
                    {
                        lElement3 = GetElementByGuid(lGuid, cRootElement);
                    }

                    // When the template element sits under a catalog anchor, that anchor is
                    // shallow-copied, and so is the first guy brace among the anchor's children.
                    if (lElement3.Parent is PPLAnchor)
                    {
                        lAnchor = lElement3.Parent.ShallowCopyElement() as PPLAnchor;
                        foreach (PPLElement lElement2 in lElement3.Parent.Children)
                        {
                            if (lElement2 is PPLGuyBrace)
                            {
                                lGuyBrace = lElement2.ShallowCopyElement() as PPLGuyBrace;
                                break;
                            }
                        }
                    }
                    else if (lElement3 is PPLGuyBrace)
                    {
                        lGuyBrace = lElement3.ShallowCopyElement() as PPLGuyBrace;
                    }
                }

                if (lAnchor == null)
                {
                    lAnchor = new PPLAnchor(cPPLMain.cSchema);
                    // Only anchors made here are flagged for merging. Anchors copied from the
                    // catalog are not flagged in this method.
                    lAnchor.SetValue("MergeAnchors", true);
                }
                cPole.AddChild(lAnchor);

                if (lGuyBrace == null)
                {
                    lGuyBrace = new PPLGuyBrace(cPPLMain.cSchema);
                }
                // The anchor takes the guy's bearing and its horizontal distance in inches. The
                // brace takes the guy's attachment height converted to pole coordinates.
                lAnchor.CoordinateA = lGuy.DistanceAndBearing.BearingRadians();
                lAnchor.CoordinateX = lGuy.DistanceAndBearing.DistanceInches();
                lGuyBrace.CoordinateZ = lGuy.HeightSpecification.AbsHeightInches(cAnalysis) + cPole.SettingDepth;
                // Guy types not listed below keep the TypeString of the template or of the new
                // brace.
                switch (lGuy.Type)
                {
                    case CollectedGuy.GuyType.DOWN:
                        lGuyBrace.TypeString = "Down";
                        break;
                    case CollectedGuy.GuyType.SIDEWALK:
                        lGuyBrace.TypeString = "Sidewalk";
                        // A sidewalk strut's height uses the same above-ground-plus-SettingDepth
                        // conversion, and its length equals the anchor's horizontal distance.
                        lGuyBrace.SetValue("StrutHeightInInches", lGuy.StrutHeightSpecification.AbsHeightInches(cAnalysis) + cPole.SettingDepth);
                        lGuyBrace.SetValue("StrutLengthInInches", lAnchor.CoordinateX);
                        break;
                    case CollectedGuy.GuyType.SPAN_OR_HEAD:
                        lGuyBrace.TypeString = "Span/Head";
                        break;
                    case CollectedGuy.GuyType.PUSHBRACE:
                        lGuyBrace.TypeString = "Pushbrace";
                        lGuyBrace.SetValue("Diameter", 11.0);
                        break;
                }

                if (lGuy.Owner != String.Empty)
                {
                    lGuyBrace.SetValue("Owner", lGuy.Owner);
                }
                lAnchor.AddChild(lGuyBrace);

                RecordAuxData(lGuy.Aux, lGuyBrace);

                if (ElementCreated != null)
                {
                    // Anchors are reported with a null template, even when they were copied from
                    // the catalog.
                    ElementCreated(lAnchor, null);
                }

                if (GuyCreated != null)
                {
                    GuyCreated(cSchema, cAnalysis, lGuy, lGuyBrace);
                }
            }

            foreach (LoadCalc.CollectedEquipment lEquipment in cAnalysis.Equipment)
            {
                LoadCalc.LoadCase.EquipmentTemplateCollection lEquipTypeCollection;
                // Equipment is resolved by type key, then by size key in the load case, then by
                // the template's Aux GUID in the catalog. Any miss throws. The catalog element's
                // class then decides how many pieces are made and how Count is used.
                if (!lLoadCase.AvailableEquipment.TryGet(lEquipment.EquipmentTypeKey, out lEquipTypeCollection))
                {
                    throw (new Exception("No equipment of type " + lEquipment.EquipmentTypeKey + " in schema"));
                }

                LoadCalc.LoadCase.EquipmentTemplate lTemplateEquip;
                if (!lEquipTypeCollection.TryGet(lEquipment.EquipmentSizeKey, out lTemplateEquip))
                {
                    throw (new Exception("No equipment of type " + lEquipment.EquipmentTypeKey + "." + lEquipment.EquipmentSizeKey + " in schema"));
                }

                Guid lGuid;
                if (!Guid.TryParse(lTemplateEquip.Aux, out lGuid))
                {
                    throw (new Exception("Unable to parse EquipmentGuid " + lTemplateEquip.Aux));
                }

                PPLElement lElement = GetElementByGuid(lGuid, cRootElement);
                if (lElement is PPLCrossArm)
                {
                    PPLCrossArm lCrossArm = FixDescription(lElement.CopyElement()) as PPLCrossArm;
                    lCrossArm.CoordinateA = lEquipment.BearingRadians();
                    lCrossArm.CoordinateZ = lEquipment.HeightSpecification.AbsHeightInches(cAnalysis) + cPole.SettingDepth;
                    cPole.AddChild(lCrossArm);
                    if (lEquipment.Owner != String.Empty)
                    {
                        lCrossArm.SetValue("Owner", lEquipment.Owner);
                    }
                    // Crossarm equipment makes one arm, and its Count value is capped at 2: any
                    // count above 1 gives 2.
                    if (lEquipment.Count > 1)
                    {
                        lCrossArm.SetValue("Count", 2);
                    }
                    else
                    {
                        lCrossArm.SetValue("Count", 1);
                    }

                    RecordAuxData(lEquipment.Aux, lCrossArm);

                    if (ElementCreated != null)
                    {
                        ElementCreated(lCrossArm, lElement);
                    }

                    if (EquipmentCreated != null)
                    {
                        EquipmentCreated(cSchema, cAnalysis, lEquipment, lCrossArm);
                    }

                    // Skips the type chain below, which would otherwise throw for a crossarm
                    // element.
                    continue;
                }
                if (lElement is PPLStreetlight)
                {
                    // Streetlights, generic equipment and risers are made once per unit of Count.
                    // A Count of 0 makes none and raises no events.
                    for (int lIndex = 0; lIndex < lEquipment.Count; lIndex++)
                    {
                        PPLStreetlight lStreetlight = FixDescription(lElement.CopyElement()) as PPLStreetlight;
                        lStreetlight.CoordinateA = lEquipment.BearingRadians();
                        lStreetlight.CoordinateZ = lEquipment.HeightSpecification.AbsHeightInches(cAnalysis) + cPole.SettingDepth;
                        cPole.AddChild(lStreetlight);
                        if (lEquipment.Owner != String.Empty)
                        {
                            lStreetlight.SetValue("Owner", lEquipment.Owner);
                        }

                        RecordAuxData(lEquipment.Aux, lStreetlight);

                        if (ElementCreated != null)
                        {
                            ElementCreated(lStreetlight, lElement);
                        }

                        if (EquipmentCreated != null)
                        {
                            EquipmentCreated(cSchema, cAnalysis, lEquipment, lStreetlight);
                        }
                    }
                }
                else if (lElement is PPLTransformer)
                {
                    PPLTransformer lTransformer = FixDescription(lElement.CopyElement()) as PPLTransformer;
                    lTransformer.CoordinateA = lEquipment.BearingRadians();
                    lTransformer.CoordinateZ = lEquipment.HeightSpecification.AbsHeightInches(cAnalysis) + cPole.SettingDepth;
                    // A transformer is a single element whose Qty holds the count. The rack pass
                    // below reads that Qty.
                    lTransformer.SetValue("Qty", lEquipment.Count);
                    cPole.AddChild(lTransformer);
                    if (lEquipment.Owner != String.Empty)
                    {
                        lTransformer.SetValue("Owner", lEquipment.Owner);
                    }

                    RecordAuxData(lEquipment.Aux, lTransformer);

                    if (ElementCreated != null)
                    {
                        ElementCreated(lTransformer, lElement);
                    }

                    if (EquipmentCreated != null)
                    {
                        EquipmentCreated(cSchema, cAnalysis, lEquipment, lTransformer);
                    }
                }
                else if (lElement is PPLGenericEquipment)
                {
                    for (int lIndex = 0; lIndex < lEquipment.Count; lIndex++)
                    {
                        PPLGenericEquipment lEquip = FixDescription(lElement.CopyElement()) as PPLGenericEquipment;
                        lEquip.CoordinateA = lEquipment.BearingRadians();
                        lEquip.CoordinateZ = lEquipment.HeightSpecification.AbsHeightInches(cAnalysis) + cPole.SettingDepth;
                        cPole.AddChild(lEquip);
                        if (lEquipment.Owner != String.Empty)
                        {
                            lEquip.SetValue("Owner", lEquipment.Owner);
                        }

                        RecordAuxData(lEquipment.Aux, lEquip);

                        if (ElementCreated != null)
                        {
                            ElementCreated(lEquip, lElement);
                        }

                        if (EquipmentCreated != null)
                        {
                            EquipmentCreated(cSchema, cAnalysis, lEquipment, lEquip);
                        }
                    }
                }
                else if (lElement is PPLRiser)
                {
                    for (int lCounter = 0; lCounter < lEquipment.Count; lCounter++)
                    {
                        PPLRiser lRiser = FixDescription(lElement.CopyElement()) as PPLRiser;
                        lRiser.CoordinateA = lEquipment.BearingRadians();
                        // A riser stores its above-ground height as LengthAboveGLInInches, without
                        // adding SettingDepth. Its CoordinateZ is not set here.
                        lRiser.SetValue("LengthAboveGLInInches", lEquipment.HeightSpecification.AbsHeightInches(cAnalysis));
                        cPole.AddChild(lRiser);
                        if (lEquipment.Owner != String.Empty)
                        {
                            lRiser.SetValue("Owner", lEquipment.Owner);
                        }

                        RecordAuxData(lEquipment.Aux, lRiser);

                        if (ElementCreated != null)
                        {
                            ElementCreated(lRiser, lElement);
                        }

                        if (EquipmentCreated != null)
                        {
                            EquipmentCreated(cSchema, cAnalysis, lEquipment, lRiser);
                        }
                    }
                }
                else
                {
                    // A catalog element of any other class throws.
                    throw (new Exception("Unexpected type in collected equipment " + lElement.GetSchemaKey()));
                }
            }


            //
            // Now change the angle of all of the insulators so that they bisect
            // the span
            //
            foreach (PPLElement lChild in cPole.Children)
            {
                // Only direct children of the pole are visited, which means pole-top and tie
                // insulators. Insulators on arms are not visited, and Pin insulators are skipped.
                if (lChild is PPLInsulator)
                {
                    if (lChild.TypeString != "Pin")
                    {
                        (lChild as PPLInsulator).BisectSpanAngles();
                    }
                }
                else if (lChild is PPLCrossArm)
                {
                    // The arm is aimed with no Offset, then keeps the Offset it had (1.0 for a
                    // diagonal arm).
                    double lOffset = lChild.GetValueDouble("Offset");
                    lChild.SetValue("Offset", 0.0);
                    (lChild as PPLCrossArm).BisectSpanAngles();
                    lChild.SetValue("Offset", lOffset);
                }
            }


            //
            // Do anchor merging
            //
            while (true)
            {
                // Each pass takes the first anchor whose IsMerged returns true and calls
                // MergeAnchors on it, then rescans from the first child. The loop ends once a full
                // scan finds no such anchor.
                PPLAnchor lSelectedAnchor = null;
                //
                // Find the first anchor that has mergeanchor == true
                //
                foreach (PPLElement lChild in cPole.Children)
                {
                    if (lChild is PPLAnchor)
                    {
                        if ((lChild as PPLAnchor).IsMerged())
                        {
                            lSelectedAnchor = (lChild as PPLAnchor);
                            break;
                        }
                    }
                }
                if (lSelectedAnchor == null)
                {
                    break;
                }
                lSelectedAnchor.MergeAnchors();
            }

            // Turn transformers into racks as necessary
            foreach (PPLElement lChild in cPole.Children)
            {
                if (lChild is PPLTransformer)
                {
                    // A transformer whose Type is Transformer and whose Qty, taken from the
                    // equipment count, is above 1 is switched to rack mounting. Count 2 gives
                    // Mount Rack, while Count 1 leaves Mount as it was.
                    if (lChild.GetValueAndConvertToString("Type") == "Transformer")
                    {
                        if (lChild.GetValueInt("Qty") > 1)
                        {
                            lChild.SetValue("Mount", "Rack");
                        }
                    }
                }
            }

            // Coordinates are constrained after every piece exists and before Species Code and
            // FinalizePole, so the handler sees the constrained model.
            cPole.ConstrainCoordinatesIncludingChildren();
            foreach (PPLElement lChild in cPole.Children)
            {
                if (lChild is PPLEnvironment)
                {
                    // The Species Code comes from the Method value of the first environment child,
                    // which is the one added at the start of the build.
                    cPole.SetValue("Species Code", lChild.GetValueAndConvertToString("Method"));
                    break;
                }
            }

            if (FinalizePole != null)
            {
                FinalizePole(cSchema, cAnalysis, cPole);
            }
        }

        /// <summary>
        /// A SerializationWriter that renders whatever the analysis's Save writes as indented plain
        /// text for the field note. StartBlock prints a framed heading and indents the block's
        /// contents by 6. SetAttr prints name : value lines, and EndBlock only moves the indent
        /// back.
        /// </summary>
        public class DocumentationWriter : LoadCalc.SerializationWriter
        {
            protected StringBuilder cStringBuilder = new StringBuilder();
            protected const int cTabSize = 6;
            /// <summary>
            /// The text starts 2 spaces in, and every open block adds cTabSize to that.
            /// </summary>
            protected int cIndent = 2;

            public DocumentationWriter()
            {
            }

            /// <summary>
            /// Builds a run of pCount copies of the character. A count of zero or less gives an
            /// empty string.
            /// </summary>
            protected String Repeat(char pChar, int pCount)
            {
                StringBuilder lBuilder = new StringBuilder();
                for (int lCounter = 0; lCounter < pCount; lCounter++)
                {
                    lBuilder.Append(pChar);
                }
                return lBuilder.ToString();
            }

            public override void StartBlock(string pKey)
            {
                cStringBuilder.Append(Repeat(' ', cIndent));
                // The rules end at column 80. At indent 2 a rule is 2 spaces and 78 dashes, and
                // one block deeper it is 8 spaces and 72 dashes.
                cStringBuilder.AppendLine(Repeat('-', 80 - cIndent));
                cStringBuilder.Append(Repeat(' ', cIndent));
                cStringBuilder.Append("|  ");
                cStringBuilder.AppendLine(pKey);
                cStringBuilder.Append(Repeat(' ', cIndent));
                cStringBuilder.AppendLine(Repeat('-', 80 - cIndent));
                // The indent grows after the heading, so the heading itself sits at the parent
                // level.
                cIndent += cTabSize;
            }

            public override void SetAttr(string pAttrName, String pValue)
            {
                cStringBuilder.Append(Repeat(' ', cIndent));
                cStringBuilder.Append(pAttrName);
                cStringBuilder.Append(" : ");
                cStringBuilder.AppendLine(pValue);
            }

            public override void EndBlock()
            {
                // Nothing is printed when a block ends. Unbalanced StartBlock and EndBlock calls
                // would leave later lines at the wrong indent.
                cIndent -= cTabSize;
            }

            public String GetString()
            {
                return cStringBuilder.ToString();
            }
        }

        /// <summary>
        /// Stores the aux text under the working-data-store key OLE_AUX, and only when it is
        /// neither null nor empty.
        /// </summary>
        protected void RecordAuxData(String pAux, PPL_Lib.PPLElement pElement)
        {
            if (pAux != null && pAux.Length > 0)
            {
                pElement.WriteWorkingDataStore("OLE_AUX", pAux);
            }
        }

        /// <summary>
        /// Stores the midspan height under OLE_MIDSPAN as three space-separated parts: the distance
        /// in feet, then the type name, then the accuracy name. With no midspan height, nothing is
        /// written.
        /// </summary>
        protected void RecordSpanData(DistanceBearingPair pDBP, PPLSpan pSpan)
        {
            if (pDBP.MidspanHeight != null)
            {
                pSpan.WriteWorkingDataStore("OLE_MIDSPAN", pDBP.MidspanHeight.DistanceInFeet.ToString() + " " + pDBP.MidspanHeight.Type.ToString() + " " + pDBP.MidspanHeight.Accuracy.ToString());
            }
        }

        /// <summary>
        /// Gives an empty string for null, otherwise the value's ToString.
        /// </summary>
        protected String SVal(object pInput)
        {
            if (pInput == null)
            {
                return String.Empty;
            }
            return pInput.ToString();
        }

        protected double DVal(object pInput)
        {
            if (pInput == null)
            {
                return 0;
            }
            return Convert.ToDouble(pInput);
        }

        /// <summary>
        /// Gives pH1 minus pH2 in inches, with the sign flipped when pH1 is a TIP measurement.
        /// Distances of 300 and 280 give 20, or -20 for TIP.
        /// </summary>
        protected double DeltaHeightInches(LoadCalc.HeightSpecification pH1, LoadCalc.HeightSpecification pH2)
        {
            if (pH1.Type == LoadCalc.HeightSpecification.MeasurementType.TIP)
            {
                return -(pH1.DistanceInInches - pH2.DistanceInInches);
            }
            return (pH1.DistanceInInches - pH2.DistanceInInches);
        }

        //
        // Returns the x offset in inches from the center.
        //
        protected double Delta(int pSpanIndex, int pNumberOfSpans, double pCorssarmLength)
        {
            // For an even count, the index is shifted up by one, so the centre slot (index 0) is
            // skipped and the spans pair off on either side.
            if (pNumberOfSpans % 2 == 0)
            {
                pSpanIndex++;
            }

            // The usable half-length is (length - 6) / 2. A 96 in arm gives 45: indices 1 and 2
            // sit at +45 and -45, 3 and 4 at ±22.5, and 5 and 6 at ±11.25. So Count 3 gives 0, 45
            // and -45, and Count 2 gives 45 and -45.
            pCorssarmLength -= 6;

            pCorssarmLength = pCorssarmLength / 2.0;

            if (pSpanIndex == 0)
            {
                return 0;
            }
            else if (pSpanIndex == 1)
            {
                return pCorssarmLength;
            }
            else if (pSpanIndex == 2)
            {
                return -pCorssarmLength;
            }

            pCorssarmLength = pCorssarmLength / 2.0;

            if (pSpanIndex == 3)
            {
                return pCorssarmLength;
            }
            else if (pSpanIndex == 4)
            {
                return -pCorssarmLength;
            }

            pCorssarmLength = pCorssarmLength / 2.0;

            if (pSpanIndex == 5)
            {
                return pCorssarmLength;
            }
            else if (pSpanIndex == 6)
            {
                return -pCorssarmLength;
            }

            // Indices beyond 6, which occur when Count exceeds 6 or is 6 and even-shifted, fall
            // back to the centre at 0.
            return 0;
        }

        /// <summary>
        /// Looks for the pole template in this order: manufactured poles by PoleKey, then wood
        /// poles by PoleKey, then a new wood pole described by parsing PoleKey. For catalog poles,
        /// SettingDepth is total length minus length above groundline: 480 in with 414 in above
        /// ground gives 66. That value is set on the cached catalog element itself.
        /// </summary>
        protected PPLPole GetPoleTemplate()
        {
            PPLPole lTemplatePole;
            LoadCalc.ManufacturedPole lManufacturedPole = null;
            if (cSchema.ManufacturedPoles.TryGet(cAnalysis.PoleKey, out lManufacturedPole))
            {
                lTemplatePole = GetElementByGuid(lManufacturedPole.Aux, cRootElement) as PPLPole;
                double lTotalProjectPoleLength = lTemplatePole.LengthInInches;
                lTemplatePole.SettingDepth = lTotalProjectPoleLength - cAnalysis.LengthAboveGroundlineIn;
                return lTemplatePole;
            }

            LoadCalc.WoodPole lWoodPole = null;
            if (cSchema.WoodPoles.TryGet(cAnalysis.PoleKey, out lWoodPole))
            {
                lTemplatePole = GetElementByGuid(lWoodPole.Aux, cRootElement) as PPLPole;
                double lTotalProjectPoleLength = lTemplatePole.LengthInInches;
                lTemplatePole.SettingDepth = lTotalProjectPoleLength - cAnalysis.LengthAboveGroundlineIn;
                return lTemplatePole;
            }

            // Makes up to three parse attempts. A "length and class" error replaces PoleKey with
            // the key the helper rebuilds and retries at once, with the third argument true. A
            // "valid species" error sets the species to OTHER and rewrites PoleKey for the next
            // attempt. Any other error retries the same key. These repairs change
            // cAnalysis.PoleKey in place.
            LoadCalcEngine.LoadCalcEngine.WoodPoleKeyHelperAdvanced lHelper = new LoadCalcEngine.LoadCalcEngine.WoodPoleKeyHelperAdvanced();
            //
            // Try 3 times to get patched up
            // If the Speciecies is not valid then substitute other.
            int lAttempt = 0;
            bool lSuccess = false;
            while (lAttempt < 3)
            {
                lAttempt++;
                try
                {
                    lHelper.ParseWoodPoleKey(cAnalysis.PoleKey, true, false);
                    lSuccess = true;
                }
                catch (System.Exception ex)
                {
                    // Errors are told apart only by a lower-cased substring of the exception
                    // message.
                    if (ex.Message.ToLower().Contains("length and class"))
                    {
                        cAnalysis.PoleKey = lHelper.GetWoodPoleKey();
                        try
                        {
                            lHelper.ParseWoodPoleKey(cAnalysis.PoleKey, true, true);
                            lSuccess = true;
                            break;
                        }
                        catch
                        {
                        }
                        continue;
                    }
                    if (ex.Message.ToLower().Contains("valid species"))
                    {
                        lHelper.Species = "OTHER";
                        cAnalysis.PoleKey = lHelper.GetWoodPoleKey();
                        try
                        {
                            lHelper.ParseWoodPoleKey(cAnalysis.PoleKey, true, false);
                        }
                        catch { }
                    }
                    continue;
                }
                break;
            }


            // If no attempt succeeded, the new wood pole is returned without class, length or
            // species values. The groundline circumference below is still applied.
            lTemplatePole = new PPLWoodPole(cPPLMain.cSchema);
            //
            // Record pole information
            //
            if (lSuccess)
            {
                lTemplatePole.SetValue("Class", lHelper.Class);

                // The helper's length is in feet, so it is multiplied by 12. For a 40 ft pole that
                // gives 480 in, and with 414 in above ground the bury depth is 66 in.
                double lTotalPoleLength = lHelper.cDimensions.cLengthFt * 12;

                lTemplatePole.SetValue("LengthInInches", lTotalPoleLength);
                lTemplatePole.SetValue("BuryDepthInInches", lTotalPoleLength - cAnalysis.LengthAboveGroundlineIn);
                lTemplatePole.SetValue("Species", lHelper.cWoodPole.Name);
                lTemplatePole.SetValue("PoleMfgLength", lTotalPoleLength);
                lTemplatePole.SetValue("Table No", lHelper.cWoodPole.Table);
                lTemplatePole.SetValue("Modulus of Rupture", lHelper.cWoodPole.MOR);
                lTemplatePole.SetValue("Modulus of Elasticity", lHelper.cWoodPole.MOE);
                // 1728 is 12 cubed, so a density per cubic foot becomes a density per cubic inch.
                lTemplatePole.SetValue("Density", lHelper.cWoodPole.Density / 1728.0);
                // Radius is circumference divided by 2π, so 31.4 in around gives about 5.0 in.
                lTemplatePole.SetValue("RadiusAtTipInInches", lHelper.cDimensions.cCircumAtTipIn / (2.0 * Math.PI));
                lTemplatePole.SetValue("Circum6ft", lHelper.cDimensions.cCircumAt6FtMarkIn);
            }

            // A measured groundline circumference above 0 overrides the method with By Specs and
            // sets the radius by the same circumference-to-radius rule. A value of 0 or less
            // leaves the template's values as they were.
            if (cAnalysis.GroundlineCircumferenceIn > 0)
            {
                lTemplatePole.SetValue("GLCircumMethod", "By Specs");
                lTemplatePole.SetValue("MeasuredRadiusGL", cAnalysis.GroundlineCircumferenceIn / (2.0 * Math.PI));
            }

            return lTemplatePole;
        }

        /// <summary>
        /// Parses the GUID text, throwing if it is not a GUID, then searches as below.
        /// </summary>
        protected PPLElement GetElementByGuid(String pGuidAsSrting, PPLElement pElem)
        {
            Guid lGuid;
            if (!Guid.TryParse(pGuidAsSrting, out lGuid))
            {
                throw (new Exception("Unable to parse Guid in GetElementByGuid"));
            }
            return GetElementByGuid(lGuid, pElem);
        }

        /// <summary>
        /// Depth-first search starting with pElem itself. The first element whose Guid matches is
        /// returned, and null is returned when no element in the subtree matches.
        /// </summary>
        protected PPLElement GetElementByGuid(Guid pGuid, PPLElement pElem)
        {
            if (pElem.Guid == pGuid)
            {
                return pElem;
            }

            foreach (PPLElement lChild in pElem.Children)
            {
                PPLElement lReturnValue = GetElementByGuid(pGuid, lChild);
                if (lReturnValue != null)
                {
                    return lReturnValue;
                }
            }
            return null;
        }

        /// <summary>
        /// For an environment with a blank Name, cuts the description override down to the text
        /// after the first " - " when that separator starts past index 2: "ABC - Heavy" becomes
        /// "Heavy". Any other element has its override cleared. The same element is returned, so
        /// calls can be chained.
        /// </summary>
        protected PPLElement FixDescription(PPLElement pElem)
        {
            if ((pElem is PPLEnvironment) && (pElem.GetValueString("Name").Trim() == String.Empty))
            {
                int lDashIndex = pElem.cDescriptionOverride.IndexOf(" - ");
                if (lDashIndex > 2)
                {
                    pElem.cDescriptionOverride = pElem.cDescriptionOverride.Substring(lDashIndex + 3);
                }
            }
            else
            {
                pElem.cDescriptionOverride = String.Empty;
            }
            return pElem;
        }
    }
}
