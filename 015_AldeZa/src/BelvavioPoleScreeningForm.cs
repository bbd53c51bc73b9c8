/*
 * Turns a JSON submission of surveyed poles into saved pole models. It writes one CSV row for each
 * asset it processes. ProcessPole runs ProcessPoleJSON, which loops over the assets by index and
 * pairs each one with the job and the response list at the same position. For each asset it fills
 * a PoleDefinition plus lists of BelvavioBay and BelvavioStay, downloads the photos, and calls
 * BuildBelvavioPole. That method turns bays and stays into PoleAttachment objects, builds the
 * model with GalvoLio.PoleModelBuilder, and adds notes and a restoration chosen from the
 * installedTruss field. The caller saves a .pplx only when cPoleBuilt comes back true, and cErrors
 * gathers every message for one report at the end of the run.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Specialized;
using Newtonsoft.Json;
using static GalvoLio.PoleModelBuilder;
using PPL_Lib;
using PoleScreeningToolBase;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Threading;
using System.Reflection;

namespace AldeZa
{
    /// <summary>
    /// Subclass of PoleScreeningForm that feeds the base form its registry path and open-file
    /// dialog settings and overrides ProcessPole. Run state lives in instance fields: cErrors,
    /// installedTruss, cPoleBuilt and the two catalog caches. The caches persist for the life of
    /// the form, while the other three are reset per run, per asset or per build as noted on each.
    /// </summary>
    public class BelvavioPoleScreeningForm : PoleScreeningForm
    {
        /// <summary>
        /// Created and opened on the first ConnectToSqlDatabase call and then reused; null means no
        /// connection has been made yet.
        /// </summary>
        private SqlConnection cSqlConnection;

        protected override string cRegBase
        {
            get { return "Software\\BELVAVIO2OCP"; }
        }

        /// <summary>
        /// Uses the OpenFileDialog filter format "label|pattern", so the dialog only lists .json
        /// files.
        /// </summary>
        protected override string cOfdFilter
        {
            get { return ("Belvavio Submission|*.json"); }
        }

        protected override string cOfdTitle
        {
            get { return ("Belvavio Submission File"); }
        }

        /// <summary>
        /// Shared error log for the whole run. BuildBelvavioPole and ProcessPoleJSON both append to
        /// it, ProcessPoleJSON clears it at the start, and at the end it offers to show the log
        /// when it is not empty.
        /// </summary>
        StringCollection cErrors = new StringCollection();
        /// <summary>
        /// Truss text for the asset being processed. ProcessPoleJSON sets it from the
        /// reinforcement-selection answer and BuildBelvavioPole reads it when choosing a
        /// restoration. An empty value matches no truss case, so that pole gets a "truss could not
        /// be found" message.
        /// </summary>
        public string installedTruss = "";
        /// <summary>
        /// Set false at the start of BuildBelvavioPole and true only after BuildPoleModel returns.
        /// ProcessPoleJSON reads it to decide whether to save the pole file.
        /// </summary>
        private bool cPoleBuilt = false;

        /// <summary>
        /// Guy elements from the default catalogs, keyed by TypeString. Filled on the first
        /// FindGuys call and never rebuilt, so catalog changes made later in the session are not
        /// seen.
        /// </summary>
        private Dictionary<string, PPLGuyBrace> cCandidateGuys;
        /// <summary>
        /// Span elements from the default catalogs, keyed by TypeString. Filled on the first
        /// FindSpan call and kept for the life of the form, like the guy cache.
        /// </summary>
        private Dictionary<string, PPLSpan> cCandidateSpans;

        /// <summary>
        /// Read only when ConnectToSqlDatabase first creates cSqlConnection.
        /// </summary>
        private string cConnectString = @"Server=sqlhost.example\UTIL_TST12;Database=Belvavio;User Id=<user>;Password=<password>";

        /// <summary>
        /// Hooks Load so the label changes run once the form loads rather than in the constructor.
        /// </summary>
        public BelvavioPoleScreeningForm(PPLMain pPPLMain)
            : base(pPPLMain)
        {
            Load += BelvavioPoleScreeningForm_Load;
        }

        /// <summary>
        /// Relabels PhotoLabel as "Output:" because photoPath.Text is used as the output folder.
        /// Pole files and images go inside that folder, and the CSV is written beside it as the
        /// folder text plus ".csv". For example, a folder text of "out" gives "out.csv" and
        /// "out\12345.pplx".
        /// </summary>
        void BelvavioPoleScreeningForm_Load(object sender, EventArgs e)
        {
            PhotoLabel.AutoSize = false;
            PhotoLabel.Text = "Output:";
            PhotoLabel.TextAlign = ContentAlignment.MiddleRight;
        }

        /// <summary>
        /// Connect to database if needed
        /// </summary>
        private void ConnectToSqlDatabase()
        {
            if (cSqlConnection == null)
            {
                cSqlConnection = new SqlConnection(cConnectString);
                cSqlConnection.Open();
            }
        }
               
        /// <summary>
        /// Maps a bay number 1 to 4 onto the column-name prefix used in the Bay table. Any other
        /// number gives an empty string, so the column names built from it would lose their prefix
        /// (for example just "Length").
        /// </summary>
        private string BayKey(int bayIdx)
        {
            string bayKey = string.Empty;
            switch (bayIdx)
            {
                case 1: bayKey = "BayOne"; break;
                case 2: bayKey = "BayTwo"; break;
                case 3: bayKey = "BayThree"; break;
                case 4: bayKey = "BayFour"; break;
            }
            return bayKey;
        }

        /// <summary>
        /// Maps a stay number 1 to 4 onto its key prefix, and returns an empty string for any other
        /// number, in the same way as BayKey.
        /// </summary>
        private string StayKey(int stayIdx)
        {
            string stayKey = string.Empty;
            switch (stayIdx)
            {
                case 1: stayKey = "StayOne"; break;
                case 2: stayKey = "StayTwo"; break;
                case 3: stayKey = "StayThree"; break;
                case 4: stayKey = "StayFour"; break;
            }
            return stayKey;
        }

        /// <summary>
        /// Clears the base form's cAutoClose flag, then runs the whole JSON import on the calling
        /// thread before returning.
        /// </summary>
        protected override void ProcessPole()
        {
            cAutoClose = false;

            // JSON
            ProcessPoleJSON();
        }

        /// <summary>
        /// Database-driven build. It loads the Species and Span lookup tables into id-to-name
        /// dictionaries, then for each Structure row with ID 1 it reads the Info and Bay rows with
        /// the same ID. From these it builds up to four bays and calls BuildBelvavioPole. This path
        /// does not save a pole file or write a CSV row. It connects before checking the
        /// configuration, so a connection failure surfaces before the config message.
        /// </summary>
        private void ProcessPoleSQL()
        {
            ConnectToSqlDatabase();

            #region Species

            Dictionary<int, string> speciesTypes = new Dictionary<int, string>();
            DataTable speciesTable = new DataTable();
            string speciesSqlSelect = "SELECT * FROM Species";
            SqlDataAdapter speciesDA = new SqlDataAdapter(speciesSqlSelect, cSqlConnection);
            speciesDA.Fill(speciesTable);
            foreach (DataRow r in speciesTable.Rows)
            {
                // Dictionary.Add throws on a repeated ID, and Convert.ToInt32 throws on a DBNull
                // ID, so both lookup tables need unique, non-null IDs.
                speciesTypes.Add(Convert.ToInt32(r["ID"]), r["SpeciesType"].ToString());
            }
            
            #endregion

            #region Spans

            Dictionary<int, string> spanTypes = new Dictionary<int, string>();
            DataTable spanTable = new DataTable();
            string spanSqlSelect = "SELECT * FROM Span";
            SqlDataAdapter spanDA = new SqlDataAdapter(spanSqlSelect, cSqlConnection);
            spanDA.Fill(spanTable);
            foreach (DataRow r in spanTable.Rows)
            {
                spanTypes.Add(Convert.ToInt32(r["ID"]), r["SpanType"].ToString());
            }
            
            #endregion

            if (!cConfigLoaded)
            {
                MessageBox.Show("Mapping Config not loaded.");
                return;
            }

            if (cPPLMain.IsCatalogLoaded(true) == false)
            {
                return;
            }

            #region Build pole

            // The saved AutoSummary value is put back once the loop over structure rows ends.
            cErrors.Clear();

            bool auto = cPPLMain.AutoSummary;
            cPPLMain.AutoSummary = false;

            DataTable poleTable = new DataTable();
            // The filter fixes the structure to ID 1, so the loop runs once for each row carrying
            // that ID.
            string poleSqlSelect = "SELECT * FROM Structure where ID = 1";
            SqlDataAdapter poleDA = new SqlDataAdapter(poleSqlSelect, cSqlConnection);
            poleDA.Fill(poleTable);
            foreach (DataRow p in poleTable.Rows)
            {
                #region POLE

                //Get ID
                DataTable poleQuickTable = new DataTable();
                String poleQuickSqlSelect = "SELECT * FROM Info where ID = @ID";
                SqlDataAdapter poleQuickDA = new SqlDataAdapter(poleQuickSqlSelect, cSqlConnection);
                poleQuickDA.SelectCommand.Parameters.AddWithValue("@ID", p["ID"]);
                poleQuickDA.Fill(poleQuickTable);

                // Needs at least one Info row for the structure; with none, Rows[0] throws. Only
                // the first row is used.
                DataRow row = poleQuickTable.Rows[0];

                DateTime dt = DateTime.Now;

                StringCollection poleImages = new StringCollection();
                StringCollection poleNotes = new StringCollection();

                PoleDefinition pPoleDef = new PoleDefinition();
                pPoleDef.cPoleNumber = row["PlantNum"].ToString();
                pPoleDef.cOwner = "Eastvale Energy";
                
                //Pole Length
                pPoleDef.cPoleLength = PPLGridModel.Attribute.MetersToFeet(Convert.ToDouble(p["PoleLength"]));
                
                pPoleDef.cPoleClass = "*";
                // WoodSpecies must hold an ID present in the Species table, or the dictionary
                // lookup throws KeyNotFoundException.
                pPoleDef.cSpecies = speciesTypes[Convert.ToInt32(p["WoodSpecies"])];

                // Code String - "Area"
                // & or % or *
                pPoleDef.cCode = PoleDefinition.CODE.ENGINEERING_DISTRIBUTION_ALL;
                
                //Get Pole details
                double lat = Convert.ToDouble(p["GIS_Latitude"]);
                double lon = Convert.ToDouble(p["GIS_Longitude"]);
                
                string framingKey = "Type 1";

                #endregion


                #region BAYS AND CONDUCTORS

                // Bay columns are named by prefix, for example "BayTwoLength", "BayTwoAngle" and
                // "BayTwo_HV_CondNum". Only the first Bay row for the ID is read.
                DataTable baySummaryTable = new DataTable();
                String baySummarySqlSelect = "SELECT * FROM Bay where ID = @ID";
                SqlDataAdapter baySummaryDA = new SqlDataAdapter(baySummarySqlSelect, cSqlConnection);
                baySummaryDA.SelectCommand.Parameters.AddWithValue("@ID", p["ID"]);
                baySummaryDA.Fill(baySummaryTable);

                DataRow baySummaryRow = baySummaryTable.Rows[0];

                List<BelvavioBay> pBays = new List<BelvavioBay>();

                // A bay whose length is null, DBNull or zero is left out. Only bays from the
                // second on read an angle, so the first kept bay always has angle 0. For example,
                // lengths 30, 0, 25, 0 give two bays: 30 m at angle 0, and 25 m at the BayThree
                // angle.
                for (int bayIndex = 1; bayIndex <= 4; bayIndex++)
                {
                    string bayKey = BayKey(bayIndex);
                    BelvavioBay pBay = new BelvavioBay();
                    pBay.cLengthMeters = GetDouble(baySummaryRow[bayKey + "Length"]);
                    if (pBay.cLengthMeters != 0.0)
                    {
                        pBays.Add(pBay);

                        if (bayIndex > 1)
                        {
                            pBay.cAngleDegrees = GetDouble(baySummaryRow[bayKey + "Angle"]);
                        }

                        pBay.cHVcount = GetInt(baySummaryRow[bayKey + "_HV_CondNum"]);
                        pBay.cHVtype = ConductorType(baySummaryRow[bayKey + "_HV_CondType"], spanTypes);
                        pBay.cLVcount = GetInt(baySummaryRow[bayKey + "_LV_CondNum"]);
                        pBay.cLVtype = ConductorType(baySummaryRow[bayKey + "_LV_CondType"], spanTypes);

                        // Data cable and earth conductor columns give a type only. A present type
                        // sets a count of 1, and an absent type leaves both count and type at
                        // their defaults.
                        string commType = ConductorType(baySummaryRow[bayKey + "_DataCable_Type"], spanTypes);
                        if (commType != string.Empty)
                        {
                            pBay.cCommType = commType;
                            pBay.cCommCount = 1;
                        }
                        string neutralType = ConductorType(baySummaryRow[bayKey + "_Earth_CondType"], spanTypes);
                        if (neutralType != string.Empty)
                        {
                            pBay.cNeutralType = neutralType;
                            pBay.cNeutralCount = 1;
                        }
                    }
                }

                #endregion

                #region STAYS

                // No stay data is read in this path, so BuildBelvavioPole gets an empty stay list.
                List<BelvavioStay> pStays = new List<BelvavioStay>();

                #endregion

                // Images and notes are empty collections here, so the built pole gets neither.
                BuildBelvavioPole(framingKey, pPoleDef, pBays, poleImages, poleNotes, pStays);
            }

            cPPLMain.AutoSummary = auto;
            Status = " ";
            #endregion
        }

        /// <summary>
        /// Turns a conductor-type ID into its name through the Span lookup. Null and DBNull give an
        /// empty string, which callers treat as "no conductor". An ID that is not in the lookup
        /// throws KeyNotFoundException.
        /// </summary>
        string ConductorType(object pObj, Dictionary<int, string> pCondType)
        {
            if (pObj == null) return string.Empty;
            if (pObj is DBNull) return string.Empty;
            int id = Convert.ToInt32(pObj);
            return pCondType[id];
        }

        /// <summary>
        /// Null and DBNull give 0. Anything else goes through Convert.ToInt32, which throws on text
        /// that is not a number.
        /// </summary>
        int GetInt(object pObj)
        {
            if (pObj == null) return 0;
            if (pObj is DBNull) return 0;
            return Convert.ToInt32(pObj);
        }

        double GetDouble(object pObj)
        {
            if (pObj == null) return 0;
            if (pObj is DBNull) return 0;
            return Convert.ToDouble(pObj);
        }

        // Look for Element in the Catalogs and return a Copy.  
        // Else use the default FindElement
        new private PPLElement FindGuys(string pGuyName)
        {
            if (cCandidateGuys == null)
            {
                cCandidateGuys = GetMasterCatalogGuys();
            }

            PPLGuyBrace pGuyCandidate;

            if (cCandidateGuys.TryGetValue(pGuyName, out pGuyCandidate))
            {
                return pGuyCandidate.CopyElement();
            }

            return GetElement(pGuyName);
        }

        /// <summary>
        /// Returns null when there is no PPLMain or no catalogs. Otherwise only catalogs of type
        /// DEFAULT are walked, in list order, so when two catalogs hold the same TypeString the
        /// first one wins.
        /// </summary>
        private Dictionary<string, PPLGuyBrace> GetMasterCatalogGuys()
        {
            if (cPPLMain == null) return null;
            if (cPPLMain.cCatalogManager.cCatalogs.Count == 0) return null;

            //Create dictionary of default guys
            Dictionary<string, PPLGuyBrace> guys = new Dictionary<string, PPLGuyBrace>();
            foreach (PPLCatalogManager.CatalogDefinition def in cPPLMain.cCatalogManager.cCatalogs)
            {
                //Retrieve guys from default catalogs
                if (def.cCatalog.cCatalogType == PPLCatalogForm.CATALOG_TYPE.DEFAULT)
                {
                    GetCatalogGuys(def.cCatalog.pplTreeBase1.Nodes, ref guys);
                }
            }
            return guys;
        }

        /// <summary>
        /// Depth-first walk over the catalog tree. Each PPLGuyBrace tag is copied before it is
        /// stored, so the cache never holds the tree's own objects. A TypeString already present is
        /// skipped, keeping the earliest one found. Children are visited under every node,
        /// including nodes that are guys themselves.
        /// </summary>
        private void GetCatalogGuys(TreeNodeCollection catalogNodeCollection, ref Dictionary<string, PPLGuyBrace> guys)
        {
            //For each of these elements, build dictionary of the various catalog guys
            //Ignore duplicates!

            foreach (TreeNode node in catalogNodeCollection)
            {
                if (node.Tag is PPLGuyBrace)
                {
                    PPLGuyBrace guy = (node.Tag as PPLGuyBrace).CopyElement() as PPLGuyBrace;
                    string sGuy = guy.TypeString;
                    if (!guys.ContainsKey(sGuy))
                    {
                        guys.Add(sGuy, guy);
                    }
                }

                //Recursive
                GetCatalogGuys(node.Nodes, ref guys);
            }
        }
        
        /// <summary>
        /// Same lookup as FindGuys, for spans: it fills cCandidateSpans on the first call, returns
        /// a copy on a hit, and otherwise falls back to GetElement. A null return leaves the
        /// attachment without a template until the fill step before BuildPoleModel.
        /// </summary>
        private PPLElement FindSpan(string pSpanName)
        {
            if (cCandidateSpans == null)
            {
                cCandidateSpans = GetMasterCatalogSpans();
            }

            PPLSpan candidateSpan;
            {
                if (cCandidateSpans.TryGetValue(pSpanName, out candidateSpan))
                {
                    return candidateSpan.CopyElement();
                }
            }

            return GetElement(pSpanName);
        }

        /// <summary>
        /// Same as GetMasterCatalogGuys for spans: null with no PPLMain or no catalogs, only
        /// DEFAULT catalogs are walked, and the first TypeString found wins.
        /// </summary>
        private Dictionary<string, PPLSpan> GetMasterCatalogSpans()
        {
            if (cPPLMain == null) return null;
            if (cPPLMain.cCatalogManager.cCatalogs.Count == 0) return null;

            //Create dictionary of default masterspans
            Dictionary<string, PPLSpan> spans = new Dictionary<string, PPLSpan>();
            foreach (PPLCatalogManager.CatalogDefinition def in cPPLMain.cCatalogManager.cCatalogs)
            {
                //Retrieve spans from default catalogs
                if (def.cCatalog.cCatalogType == PPLCatalogForm.CATALOG_TYPE.DEFAULT)
                {
                    GetCatalogSpans(def.cCatalog.pplTreeBase1.Nodes, ref spans);
                }
            }
            return spans;
        }

        /// <summary>
        /// Recursive walk matching GetCatalogGuys, copying each PPLSpan tag and skipping
        /// TypeStrings that are already stored.
        /// </summary>
        private void GetCatalogSpans(TreeNodeCollection catalogNodeCollection, ref Dictionary<string, PPLSpan> spans)
        {
            //For each of these elements, build dictionary of the various catalog spans
            //Ignore duplicates!

            foreach (TreeNode node in catalogNodeCollection)
            {
                if (node.Tag is PPLSpan)
                {
                    PPLSpan span = (node.Tag as PPLSpan).CopyElement() as PPLSpan;
                    string sSpan = span.TypeString;
                    if (!spans.ContainsKey(sSpan))
                    {
                        spans.Add(sSpan, span);
                    }
                }

                //Recursive
                GetCatalogSpans(node.Nodes, ref spans);
            }
        }
        
        /// <summary>
        /// Builds one attachment for a conductor group that runs through the pole: the fore side
        /// comes from one bay and the back side from the other, with lengths converted to feet by
        /// LengthFt. Construction is DUMMY only when pAllowArm is true and more than one conductor
        /// is present, otherwise RIGID. For example, HV with 3 conductors gives DUMMY, while LV
        /// with 3 conductors gives RIGID because LV calls pass false.
        /// </summary>
        private PoleAttachment MakeFullSpan(BelvavioBay fore, BelvavioBay back, int pCount, string stype, int pLocation, bool pAllowArm)
        {
            PoleAttachment span = new PoleAttachment();
            span.cLocation = pLocation;
            {
                span.cElementTemplate = FindSpan(stype);
            }
            span.cQuantity = pCount;
            span.cForeSpanLength = fore.LengthFt;
            span.cForeSpanAngle = fore.cAngleDegrees;
            span.cBackSpanLength = back.LengthFt;
            span.cBackSpanAngle = back.cAngleDegrees;
            if (pAllowArm && pCount > 1)
            {
                span.cConstruction = PoleAttachment.CONSTRUCTION.DUMMY;
            }
            else
            {
                span.cConstruction = PoleAttachment.CONSTRUCTION.RIGID;
            }
            return span;
        }

        /// <summary>
        /// Builds an attachment with only a fore side, with back length and angle set to 0. It is
        /// used when the two paired bays differ for a conductor group, and for the last unpaired
        /// bay. Construction follows the same DUMMY/RIGID rule as MakeFullSpan.
        /// </summary>
        private PoleAttachment MakeHalfSpan(BelvavioBay fore, int pCount, string stype, int pLocation, bool pAllowArm)
        {
            PoleAttachment span = new PoleAttachment();
            span.cLocation = pLocation;
            {
                span.cElementTemplate = FindSpan(stype);
            }
            span.cQuantity = pCount;
            span.cForeSpanLength = fore.LengthFt;
            span.cForeSpanAngle = fore.cAngleDegrees;
            span.cBackSpanLength = 0;
            span.cBackSpanAngle = 0;
            if (pAllowArm && pCount > 1)
            {
                span.cConstruction = PoleAttachment.CONSTRUCTION.DUMMY;
            }
            else
            {
                span.cConstruction = PoleAttachment.CONSTRUCTION.RIGID;
            }
            return span;
        }

        /// <summary>
        /// Builds one pole model from a definition, bays and stays, in this order: select framing,
        /// resolve interstitial elements, turn bays and stays into attachments, close the current
        /// pole, build the model, then add notes, restoration and images. Every exception is caught
        /// and logged to cErrors, so callers learn of failure only through cPoleBuilt. A failure
        /// after the model is built still leaves cPoleBuilt true.
        /// </summary>
        public void BuildBelvavioPole(string framingKey, GalvoLio.PoleModelBuilder.PoleDefinition pPoleDef, List<BelvavioBay> pBays, StringCollection poleImages, StringCollection poleNotes, List<BelvavioStay> pStays)
        {
            // Reset first, so that an early return or a caught exception leaves the flag false.
            cPoleBuilt = false;
            try
            {
                GalvoLio.PoleModelBuilder poleBuilder = new GalvoLio.PoleModelBuilder();

                //Select the Structure XML for the Framing
                cMappingSet.SetFraming(framingKey);

                // SetFraming leaves cCurrentFramingMapping null for an unknown key. The exception
                // thrown here is caught by this method's own handler and logged.
                if (cMappingSet.cCurrentFramingMapping == null)
                {
                    string errorMessage = string.Format("Framing Key \"{0}\" not found: {1}", framingKey, pPoleDef.cPoleNumber);
                    throw new Exception(errorMessage);
                }

                //Collect all the interstitial keys that we need keys for
                Dictionary<string, PPLElement> pInterstitialElements = new Dictionary<string, PPLElement>();
                // Every key the builder lists must resolve through GetElement. The first key that
                // does not logs a message and returns before DoClosePole, so the open pole is left
                // as it was and cPoleBuilt stays false.
                foreach (string key in poleBuilder.InterstitialKeysList)
                {
                    PPLElement pInterstitialElement = GetElement(key);
                    if (pInterstitialElement != null)
                    {
                        pInterstitialElements.Add(key, pInterstitialElement);
                    }
                    else
                    {
                        //Errors are printed at the end so we find all the errors in one pass
                        cErrors.Add("No interstital key for: " + key);
                        return;
                    }
                }

                // Create a collection of PoleAttachments from the Bays
                List<GalvoLio.PoleModelBuilder.PoleAttachment> pAttachments = new List<GalvoLio.PoleModelBuilder.PoleAttachment>();
                // Bays are taken in pairs: indexes 0 and 1, then 2 and 3, and an odd last bay on
                // its own. Within a pair each group (HV, LV, neutral, comm) is checked on its own.
                // It gets one full span when the first bay's count is positive and both type and
                // count match; otherwise each side with conductors gets a half span. For example,
                // HV 3 "A" with 3 "A" gives one full span of quantity 3, and LV 2 "B" with 4 "B"
                // gives two half spans.
                int i = 0;
                BelvavioBay firstBay, secondBay;
                while (i < pBays.Count)
                {
                    firstBay = pBays[i]; i++;
                    //Check for valid second bay
                    if (i < pBays.Count)
                    {
                        secondBay = pBays[i]; i++; // note that this increments!
                        //HighVoltage
                        if (firstBay.cHVcount > 0 && firstBay.cHVtype == secondBay.cHVtype && firstBay.cHVcount == secondBay.cHVcount)
                        {
                            // HV is the only group that passes pAllowArm true, so it is the only
                            // group that can get DUMMY construction.
                            pAttachments.Add(MakeFullSpan(firstBay, secondBay, firstBay.cHVcount, firstBay.cHVtype, (int)GalvoLio.PoleModelBuilder.PoleAttachment.LOCATION.HV, true));
                        }
                        else
                        {
                            //Unequal condctor types
                            if (firstBay.cHVcount > 0)
                            {
                                pAttachments.Add(MakeHalfSpan(firstBay, firstBay.cHVcount, firstBay.cHVtype, (int)GalvoLio.PoleModelBuilder.PoleAttachment.LOCATION.HV, true));
                            }
                            if (secondBay.cHVcount > 0)
                            {
                                pAttachments.Add(MakeHalfSpan(secondBay, secondBay.cHVcount, secondBay.cHVtype, (int)GalvoLio.PoleModelBuilder.PoleAttachment.LOCATION.HV, true));
                            }
                        }

                        //LowVoltage
                        if (firstBay.cLVcount > 0 && firstBay.cLVtype == secondBay.cLVtype && firstBay.cLVcount == secondBay.cLVcount)
                        {
                            pAttachments.Add(MakeFullSpan(firstBay, secondBay, firstBay.cLVcount, firstBay.cLVtype, (int)GalvoLio.PoleModelBuilder.PoleAttachment.LOCATION.LV, false));
                        }
                        else
                        {
                            //Unequal condctor types
                            if (firstBay.cLVcount > 0)
                            {
                                pAttachments.Add(MakeHalfSpan(firstBay, firstBay.cLVcount, firstBay.cLVtype, (int)GalvoLio.PoleModelBuilder.PoleAttachment.LOCATION.LV, false));
                            }
                            if (secondBay.cLVcount > 0)
                            {
                                pAttachments.Add(MakeHalfSpan(secondBay, secondBay.cLVcount, secondBay.cLVtype, (int)GalvoLio.PoleModelBuilder.PoleAttachment.LOCATION.LV, false));
                            }
                        }

                        //Neutral Condctor
                        if (firstBay.cNeutralCount > 0 && firstBay.cNeutralType == secondBay.cNeutralType && firstBay.cNeutralCount == secondBay.cNeutralCount)
                        {
                            pAttachments.Add(MakeFullSpan(firstBay, secondBay, firstBay.cNeutralCount, firstBay.cNeutralType, (int)GalvoLio.PoleModelBuilder.PoleAttachment.LOCATION.NEUTRAL, false));
                        }
                        else
                        {
                            //Unequal condctor types
                            if (firstBay.cNeutralCount > 0)
                            {
                                pAttachments.Add(MakeHalfSpan(firstBay, firstBay.cNeutralCount, firstBay.cNeutralType, (int)GalvoLio.PoleModelBuilder.PoleAttachment.LOCATION.NEUTRAL, false));
                            }
                            if (secondBay.cNeutralCount > 0)
                            {
                                pAttachments.Add(MakeHalfSpan(secondBay, secondBay.cNeutralCount, secondBay.cNeutralType, (int)GalvoLio.PoleModelBuilder.PoleAttachment.LOCATION.NEUTRAL, false));
                            }
                        }

                        // Communications
                        if (firstBay.cCommCount > 0 && firstBay.cCommType == secondBay.cCommType && firstBay.cCommCount == secondBay.cCommCount)
                        {
                            pAttachments.Add(MakeFullSpan(firstBay, secondBay, firstBay.cCommCount, firstBay.cCommType, (int)GalvoLio.PoleModelBuilder.PoleAttachment.LOCATION.COMM, false));
                        }
                        else
                        {
                            //Unequal condctor types
                            if (firstBay.cCommCount > 0)
                            {
                                pAttachments.Add(MakeHalfSpan(firstBay, firstBay.cCommCount, firstBay.cCommType, (int)GalvoLio.PoleModelBuilder.PoleAttachment.LOCATION.COMM, false));
                            }
                            if (secondBay.cCommCount > 0)
                            {
                                pAttachments.Add(MakeHalfSpan(secondBay, secondBay.cCommCount, secondBay.cCommType, (int)GalvoLio.PoleModelBuilder.PoleAttachment.LOCATION.COMM, false));
                            }
                        }
                    }
                    else
                    {
                        //For any existing last element
                        if (firstBay.cHVcount > 0)
                        {
                            // With an odd number of bays, the last bay gets one half span for each
                            // group whose count is above 0.
                            pAttachments.Add(MakeHalfSpan(firstBay, firstBay.cHVcount, firstBay.cHVtype, (int)GalvoLio.PoleModelBuilder.PoleAttachment.LOCATION.HV, true));
                        }
                        if (firstBay.cLVcount > 0)
                        {
                            pAttachments.Add(MakeHalfSpan(firstBay, firstBay.cLVcount, firstBay.cLVtype, (int)GalvoLio.PoleModelBuilder.PoleAttachment.LOCATION.LV, false));
                        }
                        if (firstBay.cNeutralCount > 0)
                        {
                            pAttachments.Add(MakeHalfSpan(firstBay, firstBay.cNeutralCount, firstBay.cNeutralType, (int)GalvoLio.PoleModelBuilder.PoleAttachment.LOCATION.NEUTRAL, false));
                        }
                        if (firstBay.cCommCount > 0)
                        {
                            pAttachments.Add(MakeHalfSpan(firstBay, firstBay.cCommCount, firstBay.cCommType, (int)GalvoLio.PoleModelBuilder.PoleAttachment.LOCATION.COMM, false));
                        }
                    }
                }

                // Each stay adds one attachment with the same fixed geometry and a quantity of 1;
                // its location is its position in the list. Two stays give locations 0 and 1.
                for (int stayIdx = 0; stayIdx < pStays.Count; stayIdx++)
                {
                    GalvoLio.PoleModelBuilder.PoleAttachment stay = new GalvoLio.PoleModelBuilder.PoleAttachment();
                    stay.cElementTemplate = FindGuys("Down Guy");
                    if (stay.cElementTemplate == null)
                    {
                        // Falls back to an empty PPLGuyBrace on a fresh schema when neither the
                        // catalog nor GetElement has a "Down Guy".
                        stay.cElementTemplate = new PPLGuyBrace(new PPLSchema());
                    }
                    stay.cLocation = stayIdx;
                    stay.cQuantity = 1;
                    stay.cLength = 10.0;
                    stay.cOrientation = 180.0 + 0;
                    stay.cAnchorRodDiameter = 2;
                    stay.cAnchorRodLength = 10;
                    stay.cSidewalkGuy = false;
                    stay.IsNotSpan();

                    stay.cForeSpanAngle = 180.0;
                    stay.cForeSpanLength = 20;
                    stay.cBackSpanAngle = 0;
                    stay.cBackSpanLength = 20;
                    stay.cHeightAboveGround = 0.0;
                    stay.cMeasuredGuyDiameter = 0.5;
                    pAttachments.Add(stay);
                }

                // When this returns false the method stops before closing the pole. cPoleBuilt
                // stays false, and ProcessPoleJSON logs that the pole was not saved.
                if (!cPPLMain.TestAndPromptSave())
                {
                    return;
                }
                // Closes the open pole before BuildPoleModel creates the new one.
                cPPLMain.DoClosePole();


                // Any attachment after the first whose template is still null takes the first
                // attachment's template. A null template on the first attachment stays null.
                for(int tmp = 0; tmp < pAttachments.Count; tmp++)
                {
                    if (pAttachments[tmp].cElementTemplate == null)
                    {
                        try
                        {
                            if (tmp > 0)
                            {
                                pAttachments[tmp].cElementTemplate = pAttachments[0].cElementTemplate;
                            }
                        }
                        catch (Exception ex)
                        {
                            cErrors.Add("There was an error attempting to resolve the null element template: " + ex.ToString());
                        }
                    }
                }
                // Spacing and comm-height values come from the framing selected at the start of
                // this method. The boolean arguments are passed as fixed values.
                poleBuilder.BuildPoleModel(
                    cPPLMain,
                    pPoleDef,
                    pAttachments,
                    pInterstitialElements, //interstital elements
                     cMappingSet.cCurrentFramingMapping.cPowerSpacingIn,
                     cMappingSet.cCurrentFramingMapping.cServiceSpacingIn,
                     cMappingSet.cCurrentFramingMapping.cBottomCommHeightFt,
                     cMappingSet.cCurrentFramingMapping.cCommsSpacingIn,
                     true,
                     false, false);
                // True from here on, even if adding notes, restoration or images below throws. In
                // that case the exception is logged and the caller still saves the pole.
                cPoleBuilt = true;

                // noteIdx picks the description by position: the first four notes become Job,
                // Asset, Bay and Response Data, and any later note has no description.
                // ProcessPoleJSON adds its four notes in that same order.
                int noteIdx = 0;
                PPLPole cPole = cPPLMain.GetPole();
                if (cPole != null)
                {
                    foreach (string s in poleNotes)
                    {
                        // A throwaway RichTextBox turns each plain-text note into RTF for the
                        // note's Contents value, and the using block disposes it after each note.
                        using (System.Windows.Forms.RichTextBox rtb = new System.Windows.Forms.RichTextBox())
                        {
                            rtb.AppendText(s);

                            //note is a PPLSubElement under PPLPole
                            PPLNotes note = new PPLNotes(cPPLMain.cSchema);
                            if (noteIdx == 0) note.SetValue("Description", "Job Data");
                            else if (noteIdx == 1) note.SetValue("Description", "Asset Data");
                            else if (noteIdx == 2) note.SetValue("Description", "Bay Data");
                            else if (noteIdx == 3) note.SetValue("Description", "Response Data");
                            noteIdx++;
                            note.SetValue("Author", "Belvavio");
                            note.SetValue("Date", DateTime.Now.ToShortDateString());
                            note.SetValue("Contents", rtb.Rtf);
                            note.TreeNodeExpanded = true;

                            // The parent link and the Children entry are both set by hand, so the
                            // note is linked in both directions.
                            note.Parent = cPole;
                            cPole.Children.Add(note);
                        }
                    }

                    // Placeholder that is replaced by a copy whenever a second restoration is
                    // added.
                    PPLRestoration r = new PPLRestoration(cPPLMain.cSchema);

                    // Truss numbers are matched as substrings in this fixed order, and the first
                    // match wins. Any "D" anywhere in the text also adds a copy with CoordinateA
                    // set to Math.PI instead of 0. For example, "C2-7110-6 D" matches the 7110
                    // case and gets two restorations. Every case uses the same length, CoordinateZ
                    // and first CoordinateA. Cases differ only in description, type and moment
                    // table.
                    if (installedTruss.Contains("3610"))
                    {
                        PPLRestoration c = new PPLRestoration(cPPLMain.cSchema);

                        c.SetValue("Description", "3610");
                        c.SetValue("Type", "C2");
                        c.SetValue("LengthInInches", 118);
                        c.SetValue("MomentCapacityTable", "Moment;0,33190.2;59.06,33190.2;");
                        c.SetValue("CoordinateZ", 137);
                        c.SetValue("CoordinateA", 0);
                        c.cDescriptionOverride = "Restoration: 3610 C2";
                        cPole.AddChild(c);

                        if (installedTruss.Contains("D"))
                        {
                            r = c.CopyElement() as PPLRestoration;
                            r.SetValue("CoordinateA", Math.PI);
                            cPole.AddChild(r);
                        }
                    }
                    else if (installedTruss.Contains("4910"))
                    {
                        PPLRestoration b = new PPLRestoration(cPPLMain.cSchema);

                        b.SetValue("Description", "4910");
                        b.SetValue("Type", "C2");
                        b.SetValue("LengthInInches", 118);
                        b.SetValue("MomentCapacityTable", "Moment;0,47941.5;59.06,47941.5;");
                        b.SetValue("CoordinateZ", 137);
                        b.SetValue("CoordinateA", 0);
                        b.cDescriptionOverride = "Restoration:4910 C2";
                        cPole.AddChild(b);
                        if (installedTruss.Contains("D"))
                        {
                            r = b.CopyElement() as PPLRestoration;
                            r.SetValue("CoordinateA", Math.PI);
                            cPole.AddChild(r);
                        }
                    }
                    else if (installedTruss.Contains("5610"))
                    {
                        PPLRestoration d = new PPLRestoration(cPPLMain.cSchema);
                        d.SetValue("Description", "5610");
                        d.SetValue("Type", "C2");
                        d.SetValue("LengthInInches", 118);
                        d.SetValue("MomentCapacityTable", "Moment;0,62692.7;59.06,62692.7;");
                        d.SetValue("CoordinateZ", 137);
                        d.SetValue("CoordinateA", 0);
                        d.cDescriptionOverride = "Restoration:5610 C2";
                        cPole.AddChild(d);
                        if (installedTruss.Contains("D"))
                        {
                            r = d.CopyElement() as PPLRestoration;
                            r.SetValue("CoordinateA", Math.PI);
                            cPole.AddChild(r);
                        }
                    }
                    else if (installedTruss.Contains("7110"))
                    {
                        PPLRestoration e = new PPLRestoration(cPPLMain.cSchema);

                        e.SetValue("Description", "7110");
                        e.SetValue("Type", "C2");
                        e.SetValue("LengthInInches", 118);
                        e.SetValue("MomentCapacityTable", "Moment;0,77443.9;59.06,77443.9;");
                        e.SetValue("CoordinateZ", 137);
                        e.SetValue("CoordinateA", 0);
                        e.cDescriptionOverride = "Restoration:7110 C2";
                        cPole.AddChild(e);

                        if (installedTruss.Contains("D"))
                        {
                            r = e.CopyElement() as PPLRestoration;
                            r.SetValue("CoordinateA", Math.PI);
                            cPole.AddChild(r);
                        }
                    }
                    else if (installedTruss.Contains("1080"))
                    {
                        PPLRestoration f = new PPLRestoration(cPPLMain.cSchema);

                        f.SetValue("Description", "1080");
                        f.SetValue("Type", "C");
                        f.SetValue("LengthInInches", 118);
                        f.SetValue("MomentCapacityTable", "Moment;0,99570.9;59.06,99570.9;");
                        f.SetValue("CoordinateZ", 137);
                        f.SetValue("CoordinateA", 0);
                        f.cDescriptionOverride = "Restoration:1080 C";
                        cPole.AddChild(f);

                        if (installedTruss.Contains("D"))
                        {
                            r = f.CopyElement() as PPLRestoration;
                            r.SetValue("CoordinateA", Math.PI);
                            cPole.AddChild(r);
                        }
                    }
                    else if (installedTruss.Contains("1180"))
                    {
                        PPLRestoration g = new PPLRestoration(cPPLMain.cSchema);

                        g.SetValue("Description", "1180");
                        g.SetValue("Type", "C");
                        g.SetValue("LengthInInches", 118);
                        g.SetValue("MomentCapacityTable", "Moment;0,114322.1;59.06,114322.1;");
                        g.SetValue("CoordinateZ", 137);
                        g.SetValue("CoordinateA", 0);
                        g.cDescriptionOverride = "Restoration:1180 C";
                        cPole.AddChild(g);
                        if (installedTruss.Contains("D"))
                        {
                            r = g.CopyElement() as PPLRestoration;
                            r.SetValue("CoordinateA", Math.PI);
                            cPole.AddChild(r);
                        }
                    }
                    else if (installedTruss.Contains("1280"))
                    {
                        PPLRestoration h = new PPLRestoration(cPPLMain.cSchema);

                        h.SetValue("Description", "1280");
                        h.SetValue("Type", "C");
                        h.SetValue("LengthInInches", 118);
                        h.SetValue("MomentCapacityTable", "Moment;0,125385.6;59.06,125385.6;");
                        h.SetValue("CoordinateZ", 137);
                        h.SetValue("CoordinateA", 0);
                        h.cDescriptionOverride = "Restoration:1280 C";
                        cPole.AddChild(h);
                        if (installedTruss.Contains("D"))
                        {
                            r = h.CopyElement() as PPLRestoration;
                            r.SetValue("CoordinateA", Math.PI);
                            cPole.AddChild(r);
                        }
                    }
                    else if (installedTruss.Contains("1380"))
                    {
                        PPLRestoration j = new PPLRestoration(cPPLMain.cSchema);

                        j.SetValue("Description", "1380");
                        j.SetValue("Type", "C");
                        j.SetValue("LengthInInches", 118);
                        j.SetValue("MomentCapacityTable", "Moment;0,140136.8;59.06,140136.8;");
                        j.SetValue("CoordinateZ", 137);
                        j.SetValue("CoordinateA", 0);
                        j.cDescriptionOverride = "Restoration:1380 C";
                        cPole.AddChild(j);
                        if (installedTruss.Contains("D"))
                        {
                            r = j.CopyElement() as PPLRestoration;
                            r.SetValue("CoordinateA", Math.PI);
                            cPole.AddChild(r);
                        }
                    }
                    else
                    {
                        // Text that matches no case, including an empty installedTruss, is logged.
                        // The pole stays built and is still saved by ProcessPoleJSON.
                        cErrors.Add(pPoleDef.cPoleNumber + " truss could not be found");
                    }
                }

                // Only files that already exist or were downloaded are in this list, so failed
                // downloads are left out.
                if (poleImages.Count > 0)
                {
                    Status = "Adding images";
                    cPPLMain.SetPoleImages(poleImages);
                }

                // Pumps the message queue around the capacity summary update, with two 150 ms
                // pauses, all on the calling thread.
                PPLMain.DoEvents(this);
                cPPLMain.UpdateCapacitySummaryAndKillTimer();
                Thread.Sleep(150);
                PPLMain.DoEvents(this);
                Thread.Sleep(150);
                PPLMain.DoEvents(this);
            }
            catch (Exception ex)
            {
                // Logs the pole number, message and stack trace, followed by a blank line that
                // separates this entry from the next in the log.
                cErrors.Add("Error creating pole:" + pPoleDef.cPoleNumber);
                cErrors.Add(ex.Message);
                cErrors.Add(ex.StackTrace);
                cErrors.Add(string.Empty);
            }
        }


        #region JSON

        /// <summary>
        /// Returns an empty string when the key is missing. A key that is present with a null value
        /// returns that null.
        /// </summary>
        private string GetString(Dictionary<string, string> pData, string pKey)
        {
            string result;
            if (pData.TryGetValue(pKey, out result))
            {
                return result;
            }
            return string.Empty;
        }


        /// <summary>
        /// Missing, empty or non-integer text gives 0. Parsing uses int.TryParse with the current
        /// culture.
        /// </summary>
        private int GetInt(Dictionary<string, string> pData, string pKey)
        {
            string iString = GetString(pData, pKey);
            if (iString == string.Empty) return 0;

            int result;
            if (int.TryParse(iString, out result))
            {
                return result;
            }
            return 0;
        }

        /// <summary>
        /// Missing or unparsable text gives 0.0. double.TryParse uses the current culture, so the
        /// decimal separator follows the machine settings: "12.5" gives 12.5 only where '.' is the
        /// separator.
        /// </summary>
        private double GetDouble(Dictionary<string, string> pData, string pKey)
        {
            string iString = GetString(pData, pKey);
            if (iString == string.Empty) return 0;

            double result;
            if (double.TryParse(iString, out result))
            {
                return result;
            }
            return 0;
        }

        /// <summary>
        /// Main import. After checking config, catalog and input file, it opens the CSV and reads
        /// the JSON. Then for each asset it skips those whose .pplx already exists, downloads
        /// photos, builds the definition, bays and stays, writes a CSV row and four notes, then
        /// builds and saves the pole. Errors build up in cErrors and are offered to the user once
        /// the loop ends.
        /// </summary>
        protected void ProcessPoleJSON()
        {

            if (!cConfigLoaded)
            {
                MessageBox.Show("Mapping Config not loaded.");
                return;
            }
            if (cPPLMain.IsCatalogLoaded(true) == false)
            {
                return;
            }

            // inputPath.Text must name an existing JSON file; otherwise the run stops before the
            // CSV is created.
            string jsonFilePath = inputPath.Text;
            if (!File.Exists(jsonFilePath))
            {
                MessageBox.Show("Input JSON not found.");
                return;
            }

            // AutoSummary is turned off for the whole loop and put back after it.
            cErrors.Clear();
            bool auto = cPPLMain.AutoSummary;
            cPPLMain.AutoSummary = false;

            // Creates or overwrites the CSV named after the output folder text.
            // FileShare.ReadWrite lets other programs open it while the run is going. The header
            // lists 16 columns, in the same order as each row written later.
            StreamWriter sw = new StreamWriter(new FileStream(photoPath.Text + ".csv", FileMode.Create, FileAccess.Write, FileShare.ReadWrite));
            sw.WriteLine("Plant Number,Location Description,Equipment Number,Equipment Group ID,Equipment Name Code,Suburb Name,Region Name,District Name,Wood Species,Diameter At Ground Line,Area Category Name,Pole Length,Pole Wind REgion,GIS Lattitude,GIS Longitude,Truss Description");

            Status = "Reading json";

            // The whole file is read and deserialized in one step before any asset is processed.
            RootObject root = JsonConvert.DeserializeObject<RootObject>(File.ReadAllText(jsonFilePath));

            BelvavioBay pBay = new BelvavioBay();


            for (int assetNumber = 0; assetNumber < root.assets.Count; assetNumber++)
            {
                Asset assetCurrent = root.assets[assetNumber];
                // jobs and responses are indexed by the asset's position, so both lists must have
                // at least as many entries as assets, or the indexer throws
                // ArgumentOutOfRangeException.
                Job jobCurrent = root.jobs[assetNumber];
                List<Response> responseCurrent = root.responses[assetNumber];

                // Each asset starts empty: its CSV values and the truss it gets.
                string PlantNumber = "N/A";
                string LocDesc = "N/A";
                string EquipNumber = "N/A";
                string EquipGroupId = "N/A";
                string EquipNameCode = "N/A";
                string SuburbName = "N/A";
                string RegionName = "N/A";
                string DistrictName = "N/A";
                string WoodSpecies = "N/A";
                string DiameterAtGL = "N/A";
                string AreaCategory = "N/A";
                string PoleLength = "N/A";
                string PoleWindRegion = "N/A";
                string GISLatitude = "N/A";
                string GISLongitude = "N/A";
                string TrussDescription = "N/A";
                installedTruss = "";

                // Starts from the asset's own public properties as strings and then adds each
                // asset property. Dictionary.Add throws when an asset property key is already in
                // the dictionary, whether from a reflected property name or an earlier asset
                // property.
                Dictionary<string, string> properties = GetProperties(assetCurrent);

                // Every "Pole" substring is removed and the result trimmed; for example, "Pole
                // 12345" becomes "12345".
                PlantNumber = assetCurrent.name.ToString().Replace("Pole", "").Trim();

                GISLatitude = assetCurrent.latitude.ToString();
                GISLongitude = assetCurrent.longitude.ToString();

                // Each asset property is stored in properties and, when its key matches one of the
                // fixed labels below, also copied into the matching CSV value.
                foreach (AssetProperty assetProperty in assetCurrent.assetProperties)
                {
                    string key = assetProperty.key;
                    string value = assetProperty.value;
                    properties.Add(key, value);

                    if (key == "A - Location Description") { LocDesc = value; }
                    if (key == "Equipment Number") { EquipNumber = value; }
                    if (key == "Equipment Group Identifier") { EquipGroupId = value; }
                    if (key == "D - Equipment Identifier") { EquipNameCode = value; }
                    if (key == "Region Name") { RegionName = value; }
                    if (key == "B - Wood Species") { WoodSpecies = value; }
                    if (key == "E - Diameter at GL (mm)") { DiameterAtGL = value; }
                    if (key == "Area Category Name") { AreaCategory = value; }
                    if (key == "C - Pole Length (m)") { PoleLength = value; }
                    if (key == "Pole Wind Region") { PoleWindRegion = value; }
                    if (key == "Truss Description") { TrussDescription = value; }

                }

                // Only the groupName and siteName job values reach the CSV, as suburb and
                // district. The full job dictionary is written into the first note.
                Dictionary<string, string> jobprops = GetProperties(jobCurrent);

                foreach (System.Collections.Generic.KeyValuePair<string, string> item in jobprops)
                {
                    if (item.Key == "groupName") { SuburbName = item.Value; }
                    if (item.Key == "siteName") { DistrictName = item.Value; }
                }

                PoleDefinition pPoleDef = new PoleDefinition();

                DateTime dt = DateTime.Now;

                StringCollection poleImages = new StringCollection();
                StringCollection poleNotes = new StringCollection();

                // The pole number goes through PPLMain.MakeLegalFileName because it names the
                // .pplx and image files. The CSV PlantNumber keeps the unconverted text.
                pPoleDef.cPoleNumber = PPLMain.MakeLegalFileName(assetCurrent.name.ToString().Replace("Pole", "").Trim());

                //save with poleNumber, if it matches with what was in initial DB, then should be able to overwrite it.
                //if it doesn't match, then would be a new pole

                string poleFN = photoPath.Text.Trim();
                // Adds a trailing backslash only when one is missing, so "out" and "out\" both
                // give "out\12345.pplx".
                if (!poleFN.EndsWith("\\"))
                {
                    poleFN += "\\";
                }
                poleFN += pPoleDef.cPoleNumber.ToString().Trim() + ".pplx";

                //if exists, continue
                if (File.Exists(poleFN))
                {
                    // An existing pole file skips the asset before any download, CSV row or build,
                    // so rerunning into the same folder only processes poles not yet saved.
                    continue;
                }

  
                Status = "Processing " + pPoleDef.cPoleNumber;

                #region IMAGES - works 
                
                // Image numbers run from 01 for each pole across all of its responses, giving
                // names such as "12345_01.jpg" and "12345_02.jpg".
                int count = 1;

                foreach (Response responseX in responseCurrent)
                {
                    if (responseX != null && responseX.answers != null)
                    {
                        foreach (Answer answerX in responseX.answers)
                        {
                            // Any answer whose qType begins with "photo" counts, including
                            // "photo_fullres". Null answers and null value lists are passed over.
                            if (answerX != null && (answerX.qType.StartsWith("photo_fullres") || answerX.qType.StartsWith("photo")))
                            {
                                if (answerX.values != null)
                                {
                                    foreach (Value value in answerX.values)
                                    {
                                        // skipped is compared as the exact string "false", so any
                                        // other text, including "False", is treated as skipped.
                                        if (value.skipped == "false")
                                        {
                                            string imageName = value.value;
                                            // Every "-lofi" occurrence is removed from the value,
                                            // and the result is used as the download address.
                                            if (imageName.Contains("-lofi"))
                                            {
                                                imageName = imageName.Replace("-lofi", "");
                                            }

                                            string imageFN = photoPath.Text.Trim();
                                            if (!imageFN.EndsWith("\\"))
                                            {
                                                imageFN += "\\";
                                            }
                                            // count goes up before the existence check and the
                                            // download, so a failed download still uses up its
                                            // number and later images keep their positions.
                                            imageFN += pPoleDef.cPoleNumber.ToString().Trim() + "_" + count.ToString("00") + ".jpg";
                                            count++;

                                            //if image exists, dont download it again - no reason to redownload
                                            if (File.Exists(imageFN))
                                            {
                                                poleImages.Add(imageFN);
                                                continue;
                                            }

                                            //download image
                                            using (WebClient wc = new WebClient())
                                            {
                                                // A failed download is logged and its file left out
                                                // of poleImages; the remaining images are still
                                                // tried.
                                                try
                                                {
                                                    wc.DownloadFile(
                                                                    imageName,
                                                                    imageFN
                                                                    );
                                                    poleImages.Add(imageFN);
                                                }
                                                catch (Exception e)
                                                {
                                                    cErrors.Add("Error downloading image " + imageFN + " " + e.Message);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion




                // A length under 9.5 m, including a missing length, which reads as 0, is raised to
                // 9.5 m before the conversion to feet. For example, "8" gives 9.5 m and "12" gives
                // 12 m.
                if (GetDouble(properties, "C - Pole Length (m)") < 9.5)
                {
                    pPoleDef.cPoleLength = PPLGridModel.Attribute.MetersToFeet(9.5);
                }
                else
                {
                    pPoleDef.cPoleLength = PPLGridModel.Attribute.MetersToFeet(GetDouble(properties, "C - Pole Length (m)"));
                }
                pPoleDef.cPoleClass = "*";
                // The species is the raw property text. Only the two exact names below are
                // replaced, and any other text passes through unchanged.
                pPoleDef.cSpecies = GetString(properties, "B - Wood Species");

                if (GetString(properties, "B - Wood Species") == "Pinus Sylvestris/Baltic/Scotts")
                {
                    pPoleDef.cSpecies = "Baltic Pine";
                }
                if (GetString(properties, "B - Wood Species") == "Mahogany White")
                {
                    pPoleDef.cSpecies = "White Mahogany";
                }

                string framingKey = "Type 1";

                //Get Pole details
                pPoleDef.cLatitude = assetCurrent.latitude;
                pPoleDef.cLongitude = assetCurrent.longitude;

                DateTime dt1 = DateTime.Now;

                // Code String - "Area"
                // & or % or *
                pPoleDef.cCode = PoleDefinition.CODE.ENGINEERING_DISTRIBUTION_ALL;

                // The property is a diameter in millimetres; it is converted to inches and
                // multiplied by π to get the circumference. For example, 300 mm is about 11.81 in,
                // which gives about 37.1 in. A missing diameter gives 0. A later "New Groundline
                // Diameter" answer overrides this value.
                double groundlineDiameter = PPLGridModel.Attribute.MillimetersToInches(GetDouble(properties, "E - Diameter at GL (mm)"));
                pPoleDef.cGroundlineCircumference = groundlineDiameter * Math.PI;

                #region READ JSON DATA

                #region BAYS

                List<BelvavioBay> pBays = new List<BelvavioBay>();

                int bayIdx = 0;

                Boolean bayFlag = false;

                // bayIdx counts from 1 and looks for "Bay N Length (M)". Each index found adds a
                // bay. The first missing index after any bay has been added ends the loop. When
                // even "Bay 1" is missing, the default branch builds bays from the survey answers
                // and sets bayFlag, so the loop ends at the next missing index. For example, Bay 1
                // and Bay 2 present gives two bays, and the loop stops at Bay 3.
                while (true)
                {
                    bayIdx++;
                    string sValue;
                    if (properties.TryGetValue("Bay " + bayIdx.ToString() + " Length (M)", out sValue))
                    {
                        bayFlag = true;
                        BelvavioBay pBay1 = new BelvavioBay();
                        pBay1.cLengthMeters = GetDouble(properties, "Bay " + bayIdx.ToString() + " Length (M)");
                        pBay1.cAngleDegrees = 0;
                        if (bayIdx > 1) 
                        { 
                            pBay1.cAngleDegrees = 0;
                            string sValue2;
                            if (properties.TryGetValue("Bay " + bayIdx.ToString() + " Angle", out sValue2))
                            {
                                pBay1.cAngleDegrees = System.Convert.ToDouble(sValue2);
                            }
                        }
                        pBay1.cHVcount = GetInt(properties, "Bay " + bayIdx.ToString() + " HV Conductor No.");
                        pBay1.cHVtype = GetString(properties, "Bay " + bayIdx.ToString() + " HV Conductor Type");
                        pBay1.cLVcount = GetInt(properties, "Bay " + bayIdx.ToString() + " LV Conductor No.");
                        pBay1.cLVtype = GetString(properties, "Bay " + bayIdx.ToString() + " LV Conductor Type");

                        pBay1.cCommType = GetString(properties, "Bay " + bayIdx.ToString() + " Data Cable Type");
                        // A data cable or earth conductor type counts as one conductor whenever
                        // its text is not empty.
                        if (pBay1.cCommType != string.Empty) { pBay1.cCommCount = 1; }

                        pBay1.cNeutralType = GetString(properties, "Bay " + bayIdx.ToString() + " Earth Conductor Type");
                        if (pBay1.cNeutralType != string.Empty) { pBay1.cNeutralCount = 1; }

                        // The bay is added before the response scan, so the measured values below
                        // can overwrite it through pBays[bayIdx - 1].
                        pBays.Add(pBay1);

                        List<Value> bayLengthValues = new List<Value>();
                        List<Value> bayAngleValues = new List<Value>();

                        // Scans every response again for each bay. It collects the non-skipped bay
                        // length and bay angle answers in order, applies any new groundline
                        // diameter, and reads the reinforcement selection. The diameter and truss
                        // are applied again on each pass with the same outcome.
                        foreach (Response responseX0 in responseCurrent)
                        {
                            if (responseX0 != null && responseX0.answers != null)
                            {
                                foreach (Answer answerX0 in responseX0.answers)
                                {
                                    if (answerX0 != null)
                                    {
                                        if (answerX0.label.StartsWith("Pole - Geometry - Measure Bay Length") && answerX0.values != null)
                                        {
                                            foreach (Value value0 in answerX0.values)
                                            {
                                                if (value0.skipped == "false")
                                                {
                                                    bayLengthValues.Add(value0);
                                                }
                                            }
                                        }

                                        if (answerX0.label.StartsWith("Pole - Geometry - Measure Bay Angles") && answerX0.values != null)
                                        {
                                            foreach (Value value0 in answerX0.values)
                                            {
                                                if (value0.skipped == "false")
                                                {
                                                    bayAngleValues.Add(value0);
                                                }
                                            }
                                        }

                                        // Each parseable, non-skipped value replaces both the CSV
                                        // diameter text and the circumference, so the last one
                                        // wins.
                                        if (answerX0.label.StartsWith("Pole - New Groundline Diameter") && answerX0.values != null)
                                        {
                                            foreach (Value value0 in answerX0.values)
                                            {
                                                double dValue;
                                                if (value0.skipped == "false" && double.TryParse(value0.value, out dValue))
                                                {
                                                    //replaces overall diameter with new diameter
                                                    DiameterAtGL = dValue.ToString();

                                                    dValue = PPLGridModel.Attribute.MillimetersToInches(dValue);
                                                    pPoleDef.cGroundlineCircumference = dValue * Math.PI;
                                                }
                                            }
                                        }

                                        // Splits answerX0.options into 16 entries. Entry 0 is the
                                        // text before the first delimiter. Entries 1 to 14 each
                                        // begin two characters after a delimiter's start and run
                                        // to the next delimiter. Entry 15 is always the fixed
                                        // text, whatever the 16th segment says. Entry 14 needs a
                                        // fifteenth delimiter, so shorter option text makes
                                        // Substring throw.
                                        if (answerX0.label.StartsWith("Pole - Reinforcement Selection"))
                                        {
                                            String[] options =  { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

                                            int opIdx0 = 0;
                                            int opIdx1 = 0;

                                            for (int n = 0; n < 16; n++)
                                            {
                                                opIdx0 = answerX0.options.IndexOf(answerX0.optionsDelimiter, opIdx1);

                                                if (n > 0 && n != 15)
                                                {

                                                    opIdx1 = answerX0.options.IndexOf(answerX0.optionsDelimiter, opIdx0 + 2);
                                                    
                                                    options[n] = answerX0.options.Substring(opIdx0 + 2, opIdx1 - (opIdx0 + 2));
                                                }
                                                else if (n == 0)
                                                {
                                                    options[n] = answerX0.options.Substring(0, opIdx0);
                                                }
                                                else if (n == 15)
                                                {
                                                    options[n] = "C2-7110-6 D";
                                                }
                                            }

                                            if (answerX0.values != null)
                                            {

                                                foreach (Value valueRein in answerX0.values)
                                                {
                                                    if (valueRein.skipped == "false" && valueRein.value != null)
                                                    {
                                                        string checkValue = valueRein.value;
                                                        if (checkValue.Contains("["))
                                                        {
                                                            // Only the first "[" and the first "]" are removed;
                                                            // for example, "[3]" becomes "3", which then selects
                                                            // options[3].
                                                            checkValue = checkValue.Remove(checkValue.IndexOf("["), 1);
                                                        }
                                                        if (checkValue.Contains("]"))
                                                        {
                                                            checkValue = checkValue.Remove(checkValue.IndexOf("]"), 1);
                                                        }

                                                        int value;
                                                        Boolean parsed = int.TryParse(checkValue, out value);
                                                        // The parsed number indexes options directly, so it
                                                        // must be 0 to 15. When parsing fails,
                                                        // TrussDescription keeps its earlier value, and
                                                        // installedTruss is still set from it.
                                                        if (parsed) { TrussDescription = options[value]; }
                                                        // installedTruss is a field, not a local.
                                                        // BuildBelvavioPole reads whatever the most recent
                                                        // selection left in it.
                                                        installedTruss = TrussDescription;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Applies the measured answers only when there are at least as many bay
                        // length answers as bays built so far. Bay N then takes the Nth length
                        // answer, and the Nth angle answer when one exists. For example, two
                        // property bays and three length answers give bay 1 the first answer and
                        // bay 2 the second.
                        if (bayLengthValues.Count >= pBays.Count)
                        {
                            Double l;
                            if (double.TryParse(bayLengthValues[bayIdx - 1].value, out l))
                            {
                                pBays[bayIdx - 1].cLengthMeters = l;
                            }
                            if (bayIdx - 1 < bayAngleValues.Count)
                            {
                                Double a;
                                if (Double.TryParse(bayAngleValues[bayIdx - 1].value, out a))
                                {
                                    pBays[bayIdx - 1].cAngleDegrees = a;
                                }
                            }
                        }

                    }
                    else
                    {
                        // If the bays we need are not found but theres been a success with adding spans break out of the loop
                        if (bayFlag)
                        {
                            break;
                        }

                        //If there are no spans in the current job create a new span with default values (placing default spans)
                        BelvavioBay pBay1 = new BelvavioBay();

                        // A default bay has one HV and one LV conductor, both "Medium Copper", and
                        // no neutral or comm conductors.
                        pBay1.cHVcount = 1;
                        pBay1.cHVtype = "Medium Copper";
                        pBay1.cLVcount = 1;
                        pBay1.cLVtype = "Medium Copper";

                        pBay1.cNeutralCount = 0;

                        pBay1.cNeutralType = string.Empty;

                        pBay1.cCommCount = 0;

                        pBay1.cCommType = string.Empty;

                        // Uses the same response scan as the property branch, including the
                        // groundline diameter and truss updates, but the lengths and angles found
                        // here build default bays.
                        List<Value> bayLengthValues = new List<Value>();
                        List<Value> bayAngleValues = new List<Value>();


                        foreach (Response responseX0 in responseCurrent)
                        {
                            if (responseX0 != null && responseX0.answers != null)
                            {
                                foreach (Answer answerX0 in responseX0.answers)
                                {
                                    if (answerX0 != null)
                                    {
                                        if (answerX0.label.StartsWith("Pole - Geometry - Measure Bay Length") && answerX0.values != null)
                                        {
                                            foreach (Value value0 in answerX0.values)
                                            {
                                                if (value0.skipped == "false")
                                                {
                                                    bayLengthValues.Add(value0);
                                                }
                                            }
                                        }

                                        if (answerX0.label.StartsWith("Pole - Geometry - Measure Bay Angles") && answerX0.values != null)
                                        {
                                            foreach (Value value0 in answerX0.values)
                                            {
                                                if (value0.skipped == "false")
                                                {
                                                    bayAngleValues.Add(value0);
                                                }
                                            }
                                        }

                                        if (answerX0.label.StartsWith("Pole - New Groundline Diameter") && answerX0.values != null)
                                        {
                                            foreach (Value value0 in answerX0.values)
                                            {
                                                double dValue;
                                                if (value0.skipped == "false" && double.TryParse(value0.value, out dValue))
                                                {
                                                    //replaces overall diameter with new diameter
                                                    DiameterAtGL = dValue.ToString();

                                                    dValue = PPLGridModel.Attribute.MillimetersToInches(dValue);
                                                    pPoleDef.cGroundlineCircumference = dValue * Math.PI;
                                                }
                                            }
                                        }

                                        if (answerX0.label.StartsWith("Pole - Reinforcement Selection"))
                                        {
                                            String[] options = { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

                                            int opIdx0 = 0;
                                            int opIdx1 = 0;

                                            for (int n = 0; n < 16; n++)
                                            {
                                                opIdx0 = answerX0.options.IndexOf(answerX0.optionsDelimiter, opIdx1);

                                                if (n > 0 && n != 15)
                                                {

                                                    opIdx1 = answerX0.options.IndexOf(answerX0.optionsDelimiter, opIdx0 + 2);

                                                    options[n] = answerX0.options.Substring(opIdx0 + 2, opIdx1 - (opIdx0 + 2));
                                                }
                                                else if (n == 0)
                                                {
                                                    options[n] = answerX0.options.Substring(0, opIdx0);
                                                }
                                                else if (n == 15)
                                                {
                                                    options[n] = "C2-7110-6 D";
                                                }
                                            }

                                            if (answerX0.values != null)
                                            {

                                                foreach (Value valueRein in answerX0.values)
                                                {
                                                    if (valueRein.skipped == "false" && valueRein.value != null)
                                                    {
                                                        string checkValue = valueRein.value;
                                                        if (checkValue.Contains("["))
                                                        {
                                                            checkValue = checkValue.Remove(checkValue.IndexOf("["), 1);
                                                        }
                                                        if (checkValue.Contains("]"))
                                                        {
                                                            checkValue = checkValue.Remove(checkValue.IndexOf("]"), 1);
                                                        }

                                                        int value;
                                                        Boolean parsed = int.TryParse(checkValue, out value);
                                                        if (parsed) { TrussDescription = options[value]; }
                                                        installedTruss = TrussDescription;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }





                        // Each length answer updates pBay1, and the angle at the same position
                        // updates it when present. A parse failure keeps the previous value. Only
                        // answers 0 to 4 append a copy, so seven answers give five bays. With no
                        // length answers the pole gets no bays, and BuildBelvavioPole then makes
                        // no span attachments.
                        for (int j = 0; j < bayLengthValues.Count; j++)
                        {
                            Double l;
                            if (double.TryParse(bayLengthValues[j].value, out l))
                            {
                                pBay1.cLengthMeters = l;
                            }
                            if (j < bayAngleValues.Count)
                            {
                                Double a;
                                if (Double.TryParse(bayAngleValues[j].value, out a))
                                {
                                    pBay1.cAngleDegrees = a;
                                }
                            }

                            //Add up to 5 default bays
                            if (pBay1 != null)
                            {
                                switch (j)
                                {
                                    case 0:
                                        BelvavioBay pBay2 = new BelvavioBay();
                                        pBay2 = copyBay(pBay1);
                                        pBays.Add(pBay2);
                                        break;
                                    case 1:
                                        BelvavioBay pBay3 = new BelvavioBay();
                                        pBay3 = copyBay(pBay1);
                                        pBays.Add(pBay3);
                                        break;
                                    case 2:
                                        BelvavioBay pBay4 = new BelvavioBay();
                                        pBay4 = copyBay(pBay1);
                                        pBays.Add(pBay4);
                                        break;
                                    case 3:
                                        BelvavioBay pBay5 = new BelvavioBay();
                                        pBay5 = copyBay(pBay1);
                                        pBays.Add(pBay5);
                                        break;
                                    case 4:
                                        BelvavioBay pBay6 = new BelvavioBay();
                                        pBay6 = copyBay(pBay1);
                                        pBays.Add(pBay6);
                                        break;
                                } 
                            }
                            
                        }
                        // Set so that the next pass ends the loop, unless a "Bay 2 Length (M)"
                        // property happens to exist.
                        bayFlag = true;
                    }
                }

                // Logging values of pole

                sw.WriteLine(CsvField(PlantNumber) + "," + CsvField(LocDesc) + "," + CsvField(EquipNumber) + "," + CsvField(EquipGroupId) + "," + CsvField(EquipNameCode) + "," + CsvField(SuburbName) + "," + CsvField(RegionName) + "," + CsvField(DistrictName) + "," + CsvField(WoodSpecies) + "," + CsvField(DiameterAtGL) + "," + CsvField(AreaCategory) + "," + CsvField(PoleLength) + "," + CsvField(PoleWindRegion) + "," + CsvField(GISLatitude) + "," + CsvField(GISLongitude) + "," + CsvField(TrussDescription));
                // The row just written quotes each of the 16 values through CsvField, in header
                // order. It is written before the pole is built, so an asset whose build fails
                // still has a CSV row.
                Thread.Sleep(150);

                #endregion

                #endregion

                #region STAYS

                List<BelvavioStay> pStays = new List<BelvavioStay>();
                int workToDo = 0;
                // Only the first character of "Number of Stays" is parsed. For example, "2 stays"
                // gives 2, "12" gives 1, and an empty value or non-digit text gives no stays.
                string stayNumberString = GetString(properties, "Number of Stays");
                string sNum = "";
                if ((stayNumberString != null) && (stayNumberString != ""))
                {
                    sNum = stayNumberString.Substring(0, 1);
                }

                Boolean result = int.TryParse(sNum, out workToDo);

                int stayCount = 0;
                if (result && workToDo > 0)
                {
                    for (int i = 0; i < workToDo; i++)
                    {
                        stayCount++;
                        BelvavioStay pStay = new BelvavioStay();
                        // Stay type and wire size are read for each stay by number, starting at
                        // "Stay 1". The serviceability index is one shared property copied into
                        // every stay.
                        pStay.cStayType = GetString(properties, "Stay " + stayCount.ToString() + " Type");
                        pStay.cStayWireSize = GetString(properties, "Stay " + stayCount.ToString() + " Wire Size");
                        pStay.cStayServ = GetString(properties, "Stay Serviceability Index");
                        pStays.Add(pStay);
                    }
                }

                #endregion

                #region Notes/errors

                // Builds the four notes in the order BuildBelvavioPole labels them: job fields,
                // asset properties, bays, and survey responses.
                StringBuilder jobFieldsText = new StringBuilder();
                jobFieldsText.AppendLine("Job");
                jobFieldsText.AppendLine("------------------------------------------");
                foreach (System.Collections.Generic.KeyValuePair<string, string> item in jobprops)
                {
                    jobFieldsText.Append(item.Key);
                    jobFieldsText.Append(" : ");
                    jobFieldsText.AppendLine(item.Value);
                }
                poleNotes.Add(jobFieldsText.ToString());

                StringBuilder assetFieldsText = new StringBuilder();
                assetFieldsText.AppendLine("Assets");
                assetFieldsText.AppendLine("------------------------------------------");
                foreach (System.Collections.Generic.KeyValuePair<string, string> item in properties)
                {
                    assetFieldsText.Append(item.Key);
                    assetFieldsText.Append(" : ");
                    assetFieldsText.AppendLine(item.Value);
                }
                poleNotes.Add(assetFieldsText.ToString());

                // The bay note lists each bay's angle in degrees and length in metres, after any
                // survey overrides have been applied.
                StringBuilder bayFieldsText = new StringBuilder();
                bayFieldsText.AppendLine("Bays");
                bayFieldsText.AppendLine("------------------------------------------");
                foreach (BelvavioBay bay in pBays)
                {
                    bayFieldsText.Append("Angle : ");
                    bayFieldsText.AppendLine(bay.cAngleDegrees.ToString());
                    bayFieldsText.Append("Length : ");
                    bayFieldsText.AppendLine(bay.cLengthMeters.ToString());
                }
                poleNotes.Add(bayFieldsText.ToString());

                // Lists every answer's label and type, plus its non-skipped values. Each response
                // gets its own heading.
                StringBuilder responseFieldsText = new StringBuilder();
                responseFieldsText.AppendLine("Responses");
                responseFieldsText.AppendLine("------------------------------------------");
                foreach (Response responseX in responseCurrent)
                {
                    if (responseX != null && responseX.answers != null)
                    {
                        responseFieldsText.AppendLine();
                        responseFieldsText.AppendLine("  Response");
                        responseFieldsText.AppendLine("  ------------------------------------------");
                        foreach (Answer answerX in responseX.answers)
                        {
                            if (answerX != null)
                            {
                                responseFieldsText.Append("  Label : ");
                                responseFieldsText.AppendLine(answerX.label);
                                responseFieldsText.Append("  Type : ");
                                responseFieldsText.AppendLine(answerX.qType);
                                if (answerX.values != null)
                                {
                                    foreach (Value value in answerX.values)
                                    {
                                        if (value.skipped == "false")
                                        {
                                            responseFieldsText.Append("  Value : ");
                                            responseFieldsText.AppendLine(value.value);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                poleNotes.Add(responseFieldsText.ToString());

                #endregion

                // Also checked inside BuildBelvavioPole, but an unknown key throws here, outside
                // the try below, so the exception leaves ProcessPoleJSON.
                cMappingSet.SetFraming(framingKey);

                if (cMappingSet.cCurrentFramingMapping == null)
                {
                    string errorMessage = string.Format("Framing Key \"{0}\" not found: {1}", framingKey, pPoleDef.cPoleNumber);
                    throw new Exception(errorMessage);
                }

                try
                {

                    // Exceptions from the build or the save are logged and the loop moves on to
                    // the next asset.
                    BuildBelvavioPole(framingKey, pPoleDef, pBays, poleImages, poleNotes, pStays);

                    // A false return from the save is logged, and processing goes on with the next
                    // pole. A pole that was not built is not saved.
                    if (!cPoleBuilt)
                    {
                        cErrors.Add("Pole not built, not saved to " + poleFN);
                    }
                    else if (!cPPLMain.DoSavePole(poleFN, cPPLMain.SaveAsVersion, EmbedImagesChecked, false))
                    {
                        cErrors.Add("Failed saving pole to " + poleFN);
                    }
                }
                catch (Exception ex)
                {
                    cErrors.Add(ex.Message);
                    cErrors.Add(ex.StackTrace);
                }
            }
            // Puts back the AutoSummary value that was saved before the loop.
            cPPLMain.AutoSummary = auto;
            Status = " ";

            // Closing the writer flushes the buffered CSV rows to disk.
            sw.Close();
            // Errors from every asset in the run are shown together in one optional log view.
            if (cErrors.Count == 0)
            {
                PPLMessageBox.Show("JSON file completed");
            }
            else
            {
                if (PPLMessageBox.Show("JSON file completed with errors.  See Errors?", "View Log", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    PPLMain.ShowTextAsFile(cErrors);
                }
            }
            


        }

        /// <summary>
        /// Extacts properties and their values from an object into a dictionary
        /// </summary>
        /// <param name="pObject">Input Object</param>
        /// <returns></returns>
        private Dictionary<string, string> GetProperties(object pObject)
        {
            // Reads each public instance property by reflection and stores its ToString text under
            // the property name. Properties whose value is null are left out, so a missing JSON
            // field does not create a key.
            Dictionary<string, string> properties = new Dictionary<string, string>();
            foreach (PropertyInfo pi in pObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.SetProperty))
            {
                string sKey = pi.Name;
                object val = pi.GetValue(pObject, null);
                if (sKey != null && val != null)
                {
                    properties.Add(sKey, val.ToString());
                }
            }
            return properties;
        }

        /// <summary>
        /// Quotes a CSV value when it holds a comma, quote or line break.
        /// </summary>
        private string CsvField(string pValue)
        {
            if (pValue == null) return string.Empty;
            // Returns the value unchanged when it holds no comma, quote or line break. Otherwise
            // it doubles each quote and wraps the value in quotes, so a value that reads say "hi",
            // ok (quotes included) is written as "say ""hi"", ok" (outer quotes added, inner
            // quotes doubled).
            if (pValue.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0) return pValue;
            return "\"" + pValue.Replace("\"", "\"\"") + "\"";
        }

        private BelvavioBay copyBay(BelvavioBay pBay)
        {
            // Copies each field into a new object, so each bay added to the list is separate from
            // pBay1, which keeps being changed in the loop.
            BelvavioBay newBay = new BelvavioBay();
            newBay.cAngleDegrees = pBay.cAngleDegrees;
            newBay.cCommCount = pBay.cCommCount;
            newBay.cCommType = pBay.cCommType;
            newBay.cHVcount = pBay.cHVcount;
            newBay.cHVtype = pBay.cHVtype;
            newBay.cLengthMeters = pBay.cLengthMeters;
            newBay.cLVcount = pBay.cLVcount;
            newBay.cLVtype = pBay.cLVtype;
            newBay.cNeutralCount = pBay.cNeutralCount;
            newBay.cNeutralType = pBay.cNeutralType;

            return newBay;
        }
        #endregion

        #region PopulationClasses

        /// <summary>
        /// One bay from the pole: length in metres, angle in degrees, and for each conductor group
        /// a count and a type name. A count of 0 means the group is absent, and types default to an
        /// empty string.
        /// </summary>
        public class BelvavioBay
        {
            public double cLengthMeters = 0;
            public double cAngleDegrees = 0;

            public int cHVcount = 0;
            public int cLVcount = 0;
            public int cNeutralCount = 0;
            public int cCommCount = 0;

            /// <summary>
            /// Converted on every read, so a change to cLengthMeters shows up at once; for example,
            /// 30 m reads as about 98.4 ft.
            /// </summary>
            public double LengthFt { get { return PPLGridModel.Attribute.MetersToFeet(cLengthMeters); } }
            public double AngleRadians { get { return PPLGridModel.Attribute.DegreesToRadians(cAngleDegrees); } }

            public string cHVtype = string.Empty;
            public string cLVtype = string.Empty;
            public string cNeutralType = string.Empty;
            public string cCommType = string.Empty;
        }

        /// <summary>
        /// Stay data read from the asset properties, with each text field empty when its property
        /// is missing.
        /// </summary>
        public class BelvavioStay
        {
            public string cStayWireSize = string.Empty;
            public string cStayServ = string.Empty;
            public string cStayType = string.Empty;
        }



        #endregion

    }
}
