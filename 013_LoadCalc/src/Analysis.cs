/*
 * Holds the data collected for one pole: its identifiers, location and dimensions, plus
 * collections of bays, spans, equipment, guys and user-defined records. SetLOL pushes a single
 * line-of-lead value into the bays, the span distance/bearing pairs, the equipment and the guys.
 * SaveChildren writes each collection as a named block with a Count attribute, and RestoreChildren
 * reads them back in the same order: Bays, Spans, Equipment, Guys, then an optional UDRs block.
 * RestoreChildren scans forward to each block by name, so the writer's block order and the
 * reader's order must stay in step. A nested helper packs standards body, length, class and
 * species into one comma-separated key and parses it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LoadCalc
{
    public class Analysis: LoadCalc.Serializer
    {
        public enum GUY_ADEQUACY
        {
            NOT_APPLICABLE,
            GUYS_ADEQUATE,
            GUYS_INADEQUATE
        };

        /// <summary>
        /// Keyed by each pair's BayKey; RestoreChildren uses Dictionary.Add, so two restored bays
        /// with the same key make the restore throw.
        /// </summary>
        public Dictionary<string, LoadCalc.DistanceBearingPair> Bays = new Dictionary<string, LoadCalc.DistanceBearingPair>();
        public List<LoadCalc.CollectedSpan> Spans = new List<LoadCalc.CollectedSpan>();
        public List<LoadCalc.CollectedEquipment> Equipment = new List<LoadCalc.CollectedEquipment>();
        public List<LoadCalc.CollectedGuy> Guys = new List<LoadCalc.CollectedGuy>();
        public List<LoadCalc.CollectedUserDefinedRecord> UserDefinedRecords = new List<LoadCalc.CollectedUserDefinedRecord>();

        /// <summary>
        /// Name and GuyStatus are not set here and start as null, so GuyStatus must be assigned
        /// before GetGuysAdequacy is called, since ToUpper on null throws.
        /// </summary>
        public Analysis()
        {
            ProjectID = string.Empty;
            PoniID = Guid.Empty;
            SchemaID = Guid.Empty;
            EnvironmentKey = string.Empty;
            PoleKey = string.Empty;
            Aux = string.Empty;
            PoleID = string.Empty;
            Latitude = 0.0;
            Longitude = 0.0;
            Elevation = 0.0;
        }

        public string ProjectID { get; set; }
        public Guid PoniID { get; set; }
        public Guid SchemaID { get; set; }
        public string EnvironmentKey { get; set; }
        public string PoleKey { get; set; }
        public string Aux { get; set; }
        public string Name { get; set; }
        public string PoleID { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Elevation { get; set; }
        public double LineOfLead { get; set; }
        public int BackspanAzimuth { get; set; }

        public double GroundlineCircumferenceIn { get; set; }       // get/set in inches
        public double LengthAboveGroundlineIn { get; set; }         // get/set in inches

        /// <summary>
        /// Stored in inches, so 40 ft becomes 480 in.
        /// </summary>
        public void SetLengthAboveGroundlineFt(double pFeet) { LengthAboveGroundlineIn = pFeet * 12.0; }
        /// <summary>
        /// Rounds to three decimals, so 481 in gives 40.083 ft rather than 40.0833.
        /// </summary>
        public double GetLengthAboveGroundlineFt() { return Math.Round(LengthAboveGroundlineIn / 12.0,3); }

        public double GroundlineCapacityUtilization { get; set; }


        public double WorstWindAngleDegrees { get; set; }

        public string GuyStatus { get; set; }

        /// <summary>
        /// The status text is checked first, so a status marked not applicable wins whatever the
        /// utilization is.
        /// </summary>
        public GUY_ADEQUACY GetGuysAdequacy()
        {
            // ToUpper makes the match case-insensitive, and Contains matches "NOT" anywhere,
            // including inside a longer word.
            if (GuyStatus.ToUpper().Contains("NOT"))
            {
                return GUY_ADEQUACY.NOT_APPLICABLE;
            }
            // The boundary is inclusive: 0.99 counts as adequate and 1.0 as inadequate.
            if (GroundlineCapacityUtilization >= 1.0)
            {
                return GUY_ADEQUACY.GUYS_INADEQUATE;
            } 
            return GUY_ADEQUACY.GUYS_ADEQUATE;
        }


        /// <summary>
        /// Reaches every place that holds a distance and bearing, so all of them share one line of
        /// lead after the call.
        /// </summary>
        public void SetLOL(double pLOL)
        {
            foreach (KeyValuePair<string,LoadCalc.DistanceBearingPair> p in Bays)
            {
                p.Value.SetLOL(pLOL);
            }
            foreach (LoadCalc.CollectedSpan s in Spans)
            {
                foreach (LoadCalc.DistanceBearingPair dbp in s.DistancesAndBearings)
                {
                    dbp.SetLOL(pLOL);
                }
            }
            foreach (LoadCalc.CollectedEquipment e in Equipment)
            {
                e.SetLOL(pLOL);
            }
            foreach (LoadCalc.CollectedGuy g in Guys)
            {
                g.DistanceAndBearing.SetLOL(pLOL);
            }
        }

        // Used to set display scale in Wireframe view
        public double MaxBayLength()
        {
            // With no bays, a fixed 100 ft scale is returned.
            if (Bays.Count == 0) return 100.0;
            // Starting at 1.0 sets a floor, so bays that are all 0.5 ft long still give 1.0.
            double ans = 1.0;
            foreach (KeyValuePair<string, LoadCalc.DistanceBearingPair> p in Bays)
            {
                if (p.Value.DistanceFt > ans)
                {
                    ans = p.Value.DistanceFt;
                }
            }
            return ans;
        }

        /// <summary>
        /// The four main blocks are always written, even with a Count of 0, because RestoreChildren
        /// searches for each one in turn; UDRs is written only when there is at least one record.
        /// </summary>
        public override void SaveChildren(SerializationWriter pWriter)
        {
            pWriter.StartBlock("Bays");
            pWriter.SetAttr("Count", Bays.Count.ToString());
            foreach (KeyValuePair<string,LoadCalc.DistanceBearingPair> p in Bays)
            {
                p.Value.Save(pWriter);
            }
            pWriter.EndBlock();

            pWriter.StartBlock("Spans");
            pWriter.SetAttr("Count", Spans.Count.ToString());
            foreach (LoadCalc.CollectedSpan s in Spans)
            {
                s.Save(pWriter);
            }
            pWriter.EndBlock();

            pWriter.StartBlock("Equipment");
            pWriter.SetAttr("Count", Equipment.Count.ToString());
            foreach(LoadCalc.CollectedEquipment e in Equipment)
            {
                e.Save(pWriter);
            }
            pWriter.EndBlock();

            pWriter.StartBlock("Guys");
            pWriter.SetAttr("Count", Guys.Count.ToString());
            foreach(LoadCalc.CollectedGuy g in Guys)
            {
                g.Save(pWriter);
            }
            pWriter.EndBlock();

            if (UserDefinedRecords.Count > 0)
            {
                pWriter.StartBlock("UDRs");
                pWriter.SetAttr("Count", UserDefinedRecords.Count.ToString());
                foreach (LoadCalc.CollectedUserDefinedRecord udr in UserDefinedRecords)
                {
                    udr.Save(pWriter);
                }
                pWriter.EndBlock();
            }
        }

        public override void RestoreChildren(SerializationReader pReader)
        {
            // Reads forward until the reader sits on the start of the Bays block, then uses its
            // Count attribute to decide how many child restores follow, each one consuming its own
            // entry.
            while(pReader.State != SerializationReader.ReaderState.BlockStart || pReader.BlockName != "Bays")
            {
                pReader.Read();
            }
            int count = pReader.GetAttrInt("Count");
            // Clearing first means a restore replaces the existing bays rather than appending to
            // them.
            Bays.Clear();
            for(int i=0; i<count; i++)
            {
                // The pair is built with zero distance and bearing and then handed to Restore
                // before it is keyed into the dictionary.
                LoadCalc.DistanceBearingPair dbp = new LoadCalc.DistanceBearingPair(0.0, 0.0, LoadCalc.DistanceBearingPair.MeasurementAccuracy.MEASURED);
                dbp.Restore(pReader);
                Bays.Add(dbp.BayKey, dbp);
            }

            while (pReader.State != SerializationReader.ReaderState.BlockStart || pReader.BlockName != "Spans")
            {
                pReader.Read();
            }
            count = pReader.GetAttrInt("Count");
            Spans.Clear();
            for (int i = 0; i < count; i++)
            {
                LoadCalc.CollectedSpan span = new LoadCalc.CollectedSpan();
                span.Restore(pReader);
                Spans.Add(span);
            }

            while (pReader.State != SerializationReader.ReaderState.BlockStart || pReader.BlockName != "Equipment")
            {
                pReader.Read();
            }
            count = pReader.GetAttrInt("Count");
            Equipment.Clear();
            for (int i = 0; i < count; i++)
            {
                LoadCalc.CollectedEquipment equipment = new LoadCalc.CollectedEquipment();
                equipment.Restore(pReader);
                Equipment.Add(equipment);
            }

            while (pReader.State != SerializationReader.ReaderState.BlockStart || pReader.BlockName != "Guys")
            {
                pReader.Read();
            }
            count = pReader.GetAttrInt("Count");
            Guys.Clear();
            for (int i = 0; i < count; i++)
            {
                LoadCalc.CollectedGuy guy = new LoadCalc.CollectedGuy();
                guy.Restore(pReader);
                Guys.Add(guy);
            }

            // Note can't just read the entire file looking for a Block named "UDRs", because
            // we should make sure it lives at the correct level.
            while (pReader.State != SerializationReader.ReaderState.BlockStart || pReader.BlockName != "UDRs")
            {
                // Reaching the end of the Analysis block means no UDRs block was saved, so the
                // search stops there instead of running into data that belongs to later blocks.
                // Returning here also skips the Clear below, so any existing records are left as
                // they were.
                if ((pReader.State == SerializationReader.ReaderState.BlockEnd) && (pReader.BlockName == "Analysis"))
                {
                    return;
                }
                pReader.Read();
            }
            count = pReader.GetAttrInt("Count");
            UserDefinedRecords.Clear();
            for (int i = 0; i < count; i++)
            {
                LoadCalc.CollectedUserDefinedRecord udr = new LoadCalc.CollectedUserDefinedRecord();
                udr.Restore(pReader);
                UserDefinedRecords.Add(udr);
            }
        }

        


        // Helper for aggregation of pole info into a single key
        public class WoodPoleKeyHelper
        {
            /// <summary>
            /// Defaults to ANSI. Length, Class and Species start as null until they are parsed or
            /// set.
            /// </summary>
            public WoodPoleKeyHelper()
            {
                StandardsBody = STANDARDS_BODY.ANSI;
            }

            public enum STANDARDS_BODY
            {
                ANSI,
                CSA
            };

            public STANDARDS_BODY StandardsBody { get; set; }
            public string Length { get; set; }
            public string Class { get; set; }
            public string Species { get; set; }

            /// <summary>
            /// The match is exact and case-sensitive, so "ansi" throws the same way any unknown
            /// value does.
            /// </summary>
            public void ParseStandardsBody(string pStandard)
            {
                if (pStandard == "ANSI")
                {
                    StandardsBody = STANDARDS_BODY.ANSI;
                    return;
                }
                if (pStandard == "CSA")
                {
                    StandardsBody = STANDARDS_BODY.CSA;
                    return;
                }
                throw new ArgumentException("Bad standards body " + pStandard);
            }


            /// <summary>
            /// The enum is written by its name, so the key looks like "ANSI,40,3,SOUTHERN PINE". A
            /// null part leaves an empty field between the commas.
            /// </summary>
            public string GetWoodPoleKey() { return StandardsBody + "," + Length + "," + Class + "," + Species; }

            /// <summary>
            /// On a bad key it either throws or, when pThrowOnError is false, overwrites all four
            /// parts with fixed fallback values.
            /// </summary>
            public void ParseWoodPoleKey(string pKey, bool pThrowOnError = true)
            {
                if (!TryParseWoodPoleKey(pKey))
                {
                    if (pThrowOnError) throw new ArgumentException("Key is incomplete");
                    // Use safe defaults.
                    StandardsBody = STANDARDS_BODY.ANSI;
                    Length = "25";
                    Class = "5";
                    Species = "SOUTHERN PINE";
                }
            }

            /// <summary>
            /// Returns false instead of throwing. The catch covers a null key and an unknown
            /// standards body.
            /// </summary>
            public bool TryParseWoodPoleKey(string pKey)
            {
                try
                {
                    string[] strings = pKey.Split(new char[] { ',' });
                    // Exactly four fields are required, so a species name that contains a comma
                    // makes the key fail.
                    if (strings.Length != 4)
                    {
                        return false;
                    }
                    // The standards body is parsed before the other parts are assigned, so a bad
                    // body leaves Length, Class and Species unchanged.
                    ParseStandardsBody(strings[0]);
                    Length = strings[1];
                    Class = strings[2];
                    Species = strings[3];
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

    }
    
}
