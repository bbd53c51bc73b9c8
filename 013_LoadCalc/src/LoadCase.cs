/*
 * Holds one load case: a fixed set of named analysis settings, plus template catalogs for spans,
 * drops, equipment, guys and user-defined records. It writes all of this through
 * SerializationWriter and reads it back through SerializationReader. Save emits a LoadCase block
 * whose child blocks come in a fixed order. Each Restore method calls pReader.Read until it
 * reaches its own block start, so the Restore calls must run in the same order Save wrote the
 * blocks. Every catalog stores entries under Tokenizer.Tokenize of a name, and every lookup
 * tokenizes its argument the same way first. GetSpanOrDropTemplate resolves a collected span
 * against the span catalog, then the drop catalog.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace LoadCalc
{

    /// <summary>
    /// Top-level serializable load case. It overrides Save and Restore from Serializer and calls
    /// the nested collections' own Save and Restore in sequence.
    /// </summary>
    public class LoadCase:Serializer
    {
        #region Class Members

        /// <summary>
        /// Maps a setting name to its text value. The constructor seeds the key set, and Save and
        /// Restore only write and read keys present here, so a new setting must be added in the
        /// constructor to persist.
        /// </summary>
        public Dictionary<string,string> AnalysisEnvironment;
        /// <summary>
        /// Two-level catalog: span type name to a size-keyed collection of SpanTemplate.
        /// AvaliableDrops has the same shape for drops.
        /// </summary>
        public SpanTemplateCollectionByType AvaliableSpans;
        public SpanTemplateCollectionByType AvaliableDrops;

        /// <summary>
        /// Equipment type name to a size-keyed collection of EquipmentTemplate.
        /// </summary>
        public EquipmentTemplateCollectionByType AvailableEquipment;
        /// <summary>
        /// Guy templates keyed by their Key. Restore fills in generated defaults when the file
        /// supplies none.
        /// </summary>
        public GuyTemplateCollection AvailableGuys;

        public UserDefinedRecordTemplateCollection AvailableUserDefinedRecords;

        #endregion

        #region Constructor
        public LoadCase()
        {
            AnalysisEnvironment = new Dictionary<string, string>();
            // Every setting starts as an empty string. Restore later replaces each one with the
            // matching attribute, or with an empty string when the attribute is null.
            AnalysisEnvironment.Add("WindSpeedMPH", string.Empty);
            AnalysisEnvironment.Add("IceThicknessIn", string.Empty);
            AnalysisEnvironment.Add("IceDensityLbsIn3", string.Empty);
            AnalysisEnvironment.Add("StandardsBody", string.Empty);
            AnalysisEnvironment.Add("WindDistrict", string.Empty);
            AnalysisEnvironment.Add("WindCalculation", string.Empty);
            AnalysisEnvironment.Add("PoleStrengthFactor", string.Empty);
            AnalysisEnvironment.Add("PoleWindLoadFactor", string.Empty);
            AnalysisEnvironment.Add("VerticalLoadFactor", string.Empty);
            AnalysisEnvironment.Add("WireUnguyedTangentLoadFactor", string.Empty);
            AnalysisEnvironment.Add("WireGuyedAngleOrJunctionTensionLF", string.Empty);
            AnalysisEnvironment.Add("WireGuyedDeadendLoadFactor", string.Empty);
            AnalysisEnvironment.Add("ConstructionGrade", string.Empty);
            AnalysisEnvironment.Add("AtCrossing", string.Empty);
            AnalysisEnvironment.Add("WindRuleToApply", string.Empty);
            AnalysisEnvironment.Add("SoilClass", string.Empty);
            AnalysisEnvironment.Add("ApplyFSR_Per_ANSI", string.Empty);
            AnalysisEnvironment.Add("PDelta", string.Empty);
            AnalysisEnvironment.Add("CrossarmAllowance", string.Empty);

            // The argument only sets the block name, SpanTypes or DropTypes. Any other value makes
            // the SpanTemplateCollectionByType constructor throw.
            AvaliableSpans = new SpanTemplateCollectionByType("Span");
            AvaliableDrops = new SpanTemplateCollectionByType("Drop");
            AvailableEquipment = new EquipmentTemplateCollectionByType();
            AvailableGuys = new GuyTemplateCollection();

            AvailableUserDefinedRecords = new UserDefinedRecordTemplateCollection();

            // These start empty rather than null, so a fresh instance writes empty attributes and
            // IsNullOrEmpty(SameAs) is true.
            Name = string.Empty;
            Aux = string.Empty;
            SameAs = string.Empty;
        }
        #endregion

        #region Properties

        public string Name { get; set; }
        public string Aux { get; set; }
        public string SameAs { get; set; }

        #endregion

        #region Helpers
        /// <summary>
        /// True for any StandardsBody value containing the substring 95. A missing key gives false.
        /// </summary>
        public bool IsGO95()
        {
            if (AnalysisEnvironment.TryGetValue("StandardsBody", out string value))
            {
                return value.Contains("95");
            }
            return false;
        }
        /// <summary>
        /// The span catalog is searched before the drop catalog, so a type and size present in both
        /// resolves to the span template. A miss in both throws ArgumentException naming the span.
        /// </summary>
        public SpanTemplate GetSpanOrDropTemplate(CollectedSpan pSpan)
        {
            SpanTemplate retval;
            if (AvaliableSpans.TryGetTemplate(pSpan,out retval))
            {
                return retval;
            }
            if (AvaliableDrops.TryGetTemplate(pSpan,out retval))
            {
                return retval;
            }
            throw new ArgumentException("Unable to locate " + pSpan.ToString() + " in schema");
        }
        /// <summary>
        /// Attribute order is Name, Aux, every environment setting, then SameAs. Five child blocks
        /// follow: spans, drops, equipment, guys, user-defined records. Restore reads the children
        /// in this same order.
        /// </summary>
        public override void Save(SerializationWriter pWriter)
        {
            pWriter.StartBlock("LoadCase");
            pWriter.SetAttr("Name", this.Name);
            pWriter.SetAttr("Aux", this.Aux);
            this.SaveAttrs(pWriter);
            pWriter.SetAttr("SameAs", this.SameAs);
            // A load case with a SameAs value stores empty catalogs. Each SaveBlank still writes
            // its block, with Count 0, so the block layout stays the same and Restore finds every
            // block.
            if (!string.IsNullOrEmpty(this.SameAs))
            {
                this.AvaliableSpans.SaveBlank(pWriter);
                this.AvaliableDrops.SaveBlank(pWriter);
                this.AvailableEquipment.SaveBlank(pWriter);
                this.AvailableGuys.SaveBlank(pWriter);
                this.AvailableUserDefinedRecords.SaveBlank(pWriter);
            }
            else
            {
                this.AvaliableSpans.Save(pWriter);
                this.AvaliableDrops.Save(pWriter);
                this.AvailableEquipment.Save(pWriter);
                this.AvailableGuys.Save(pWriter);
                this.AvailableUserDefinedRecords.Save(pWriter);
            }
            pWriter.EndBlock();
        }
        /// <summary>
        /// Writes one attribute per environment entry, named by the setting key, in the
        /// dictionary's enumeration order.
        /// </summary>
        public void SaveAttrs(SerializationWriter pWriter)
        {
            foreach (var env in this.AnalysisEnvironment)
            {
                pWriter.SetAttr(env.Key, env.Value);
            }
        }
        public override void Restore(SerializationReader pReader)
        {
            // Reads past tokens until the LoadCase block start, so the attributes read below
            // belong to that block.
            while (!((pReader.State == SerializationReader.ReaderState.BlockStart) && (pReader.BlockName == "LoadCase")))
            {
                pReader.Read();
            }
            this.Name = pReader.GetAttr("Name");
            this.Aux = pReader.GetAttr("Aux");
            // The keys are copied out first because a Dictionary cannot be modified while it is
            // being enumerated. Re-adding from this list keeps the constructor's key set, so
            // attributes in the file with other names are ignored.
            var keys = new List<string>();
            foreach (var env in this.AnalysisEnvironment)
            {
                keys.Add(env.Key);
            }
            this.AnalysisEnvironment.Clear();
            foreach (var key in keys)
            {
                // SVal turns a null attribute value into an empty string, so no setting is left
                // null.
                this.AnalysisEnvironment.Add(key, this.SVal(pReader.GetAttr(key)));
            }
            this.SameAs = pReader.GetAttr("SameAs");
            // Child catalogs are restored in the order Save wrote them. Each call scans forward
            // from wherever the previous one left the reader.
            this.AvaliableSpans.Restore(pReader);
            this.AvaliableDrops.Restore(pReader);
            this.AvailableEquipment.Restore(pReader);
            this.AvailableGuys.Restore(pReader);
            // If no guy templates were read, nine defaults are generated for diameters 1/8 through
            // 1 1/8 in steps of 1/8. Because 0.125 is exact in binary, the running sum hits 1.125
            // exactly and the last step is included.
            if (this.AvailableGuys.Count == 0)
            {
                // Set to true before the generated defaults are added to the collection.
                this.AvailableGuys.cAllowBlankKey = true;
                for (double diameter = 0.125; diameter <= 1.125; diameter += 0.125)
                {
                    var guy = new GuyTemplate();
                    // The key is EHS plus the fraction text. For example, 0.375 gives EHS 3/8 and
                    // 1.125 gives EHS 1 1/8.
                    guy.Key = "EHS " + this.FractionString(diameter);
                    // Capacity is 145000 times the area of a circle of this diameter. For 0.25, pi
                    // times 0.125 squared is about 0.0491, giving about 7118.
                    guy.Capacity = 145000.0 * (Math.PI * Math.Pow(diameter / 2.0, 2.0));
                    this.AvailableGuys.Add(guy);
                }
            }
            this.AvailableUserDefinedRecords.Restore(pReader);
        }
        /// <summary>
        /// Renders a value as a whole number plus eighths when, after rounding to three places, it
        /// is a multiple of 1/8; otherwise it returns plain ToString text. Examples: 1.125 gives 1
        /// 1/8, 0.5 gives 1/2, 2.0 gives 2, 0.3 gives 0.3, and 0 gives an empty string because
        /// neither part is positive.
        /// </summary>
        private string FractionString(double dval)
        {
            string retval = string.Empty;
            dval = Math.Round(dval, 3);
            if (dval % 0.125 != 0.0)
            {
                return dval.ToString();
            }
            int whole = (int)dval;
            // The value passed the multiple-of-1/8 check, so the remainder times 8 is a whole
            // count of eighths; for example, 0.75 gives 6.
            int eighths = (int)((dval - whole) * 8.0);
            if (whole > 0)
            {
                retval = whole.ToString();
            }
            if (eighths > 0)
            {
                // A space separates the whole part and the fraction only when both are present, as
                // in 1 1/8.
                if (whole > 0)
                {
                    retval += " ";
                }
                switch (eighths)
                {
                    case 1:
                        retval += "1/8";
                        break;
                    case 2:
                        retval += "1/4";
                        break;
                    case 3:
                        retval += "3/8";
                        break;
                    case 4:
                        retval += "1/2";
                        break;
                    case 5:
                        retval += "5/8";
                        break;
                    case 6:
                        retval += "3/4";
                        break;
                    case 7:
                        retval += "7/8";
                        break;
                }
            }
            return retval;
        }
        /// <summary>
        /// Null-safe ToString: null becomes an empty string, and anything else uses its own
        /// ToString.
        /// </summary>
        private string SVal(object pObject)
        {
            if (pObject == null)
            {
                return string.Empty;
            }
            return pObject.ToString();
        }
        /// <summary>
        /// Display symbol made of an RGB color and one character, stored as text R,G,B,Character.
        /// ToString and the string constructor use the same comma format, so a saved symbol reads
        /// back to the same values.
        /// </summary>
        public class SymbolDef
        {
            public ColorDef Color = new ColorDef();
            public string Character = "S";

            public class ColorDef
            {
                public int R;
                public int G;
                /// <summary>
                /// With nothing parsed, the symbol is blue (0,0,255) with the character S.
                /// </summary>
                public int B = 255;
            }

            public SymbolDef()
            {
            }
            /// <summary>
            /// Parses the parts left to right and stops silently at the first failure, keeping
            /// defaults for the rest. For example, 10,20 sets R and G, then the missing third part
            /// ends parsing with B still 255 and Character S. Null or empty input keeps every
            /// default, and parts after the fourth are ignored.
            /// </summary>
            public SymbolDef(string pDef)
            {
                try
                {
                    if (string.IsNullOrEmpty(pDef))
                    {
                        return;
                    }
                    string[] args = pDef.Split(',');
                    this.Color.R = Convert.ToInt32(args[0]);
                    this.Color.G = Convert.ToInt32(args[1]);
                    this.Color.B = Convert.ToInt32(args[2]);
                    // The character part is trimmed, so 0,0,255, S yields S.
                    this.Character = args[3].Trim();
                }
                catch
                {
                }
            }
            public override string ToString()
            {
                return this.Color.R.ToString() + "," + this.Color.G.ToString() + "," + this.Color.B.ToString() + "," + this.Character;
            }
        }

        #endregion

        #region Collections
        /// <summary>
        /// Size-keyed span templates for one span type. They travel together with their symbol,
        /// collection flags, and owner and insulator choice lists in one Spans block.
        /// </summary>
        public class SpanTemplateCollection : IEnumerable<SpanTemplate>
        {
            public string Name { get; set; }
            public SymbolDef Symbol = new SymbolDef("0,0,255,S");
            public bool CollectMidspan;
            public bool CollectDeltaHeight;

            public List<string> AvailableOwners = new List<string>();
            public List<string> AvailableInsulators = new List<string>();

            /// <summary>
            /// Writes the Spans block: Name, Symbol, Count, optional flags and lists, then one
            /// child block per template.
            /// </summary>
            public void Save(SerializationWriter pWriter)
            {
                pWriter.StartBlock("Spans");
                pWriter.SetAttr("Name", this.Name);
                pWriter.SetAttr("Symbol", this.Symbol.ToString());
                // Count tells Restore how many template blocks follow this one.
                pWriter.SetAttr("Count", this.cCollection.Count.ToString());
                // Flags are written only when true, and BVal reads an absent flag back as false.
                if (this.CollectMidspan)
                {
                    pWriter.SetAttr("Midspan", "Y");
                }
                if (this.CollectDeltaHeight)
                {
                    pWriter.SetAttr("Delta", "Y");
                }
                // Owners are joined with a backtick, so A and B become A`B. Restore splits on the
                // same character, so a name containing a backtick would come back as two names.
                if (this.AvailableOwners.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    var first = true;
                    foreach (var s in this.AvailableOwners)
                    {
                        if (!first)
                        {
                            sb.Append("`");
                        }
                        first = false;
                        sb.Append(s);
                    }
                    pWriter.SetAttr("Owners",sb.ToString());
                }
                if (this.AvailableInsulators.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    var first = true;
                    foreach (var s in this.AvailableInsulators)
                    {
                        if (!first)
                        {
                            sb.Append("`");
                        }
                        first = false;
                        sb.Append(s);
                    }
                    pWriter.SetAttr("Insulators", sb.ToString());
                }
                foreach (var d in this.cCollection)
                {
                    d.Value.Save(pWriter);
                }
                pWriter.EndBlock();
            }
            /// <summary>
            /// Only the exact text Y reads as true. A null attribute, or any exception thrown while
            /// fetching it, gives false.
            /// </summary>
            private bool BVal(SerializationReader pReader, string pKey)
            {
                try
                {
                    var val = pReader.GetAttr(pKey);
                    if (val == null)
                    {
                        return false;
                    }
                    return (val == "Y");
                }
                catch
                {
                    return false;
                }
            }
            /// <summary>
            /// Reads past tokens to the next Spans block start, then loads its attributes and Count
            /// child templates.
            /// </summary>
            public void Restore(SerializationReader pReader)
            {
                while (!((pReader.State == SerializationReader.ReaderState.BlockStart) && (pReader.BlockName == "Spans")))
                {
                    pReader.Read();
                }
                // The template map is emptied first; the owner and insulator lists below are
                // extended with AddRange.
                this.cCollection.Clear();
                this.Name = pReader.GetAttr("Name");
                this.Symbol = new SymbolDef(pReader.GetAttr("Symbol"));
                this.CollectMidspan = this.BVal(pReader, "Midspan");
                this.CollectDeltaHeight = this.BVal(pReader, "Delta");

                var owners = pReader.GetAttr("Owners");
                // A null or empty Owners attribute adds nothing; otherwise each backtick-separated
                // part becomes one entry.
                if ((owners != null) && (owners.Length > 0))
                {
                    AvailableOwners.AddRange(owners.Split('`'));
                }
                var insulators = pReader.GetAttr("Insulators");
                if ((insulators != null) && (insulators.Length > 0))
                {
                    AvailableInsulators.AddRange(insulators.Split('`'));
                }
                // Each new SpanTemplate restores from the current reader position. Add then stores
                // it under its tokenized SizeKey.
                int count = pReader.GetAttrInt("Count");
                for (int ii = 0; ii < count; ii++)
                {
                    var item = new SpanTemplate();
                    item.Restore(pReader);
                    this.Add(item);
                }
            }
            /// <summary>
            /// Sets the template's back-reference to this collection and stores it under the
            /// tokenized SizeKey. Get, TryGet and ContainsKey tokenize their argument the same way,
            /// so lookups match on the token form, not the raw text.
            /// </summary>
            public void Add(SpanTemplate pItem)
            {
                pItem.Parent = this;
                this.cCollection.Add(Tokenizer.Tokenize(pItem.SizeKey), pItem);
            }
            public SpanTemplate Get(string pName)
            {
                pName = Tokenizer.Tokenize(pName);
                return this.cCollection.GetAt(pName);
            }
            /// <summary>
            /// Returns false, with pOut null, when the tokenized name is not present.
            /// </summary>
            public bool TryGet(string pName, out SpanTemplate pOut)
            {
                pName = Tokenizer.Tokenize(pName);
                pOut = null;
                if (this.cCollection.ContainsKey(pName))
                {
                    pOut = this.cCollection.GetAt(pName);
                }
                return pOut != null;
            }
            public bool ContainsKey(string pName)
            {
                pName = Tokenizer.Tokenize(pName);
                return this.cCollection.ContainsKey(pName);
            }
            public void Clear()
            {
                this.cCollection.Clear();
            }
            /// <summary>
            /// Yields the stored templates without their keys.
            /// </summary>
            public IEnumerator<SpanTemplate> GetEnumerator()
            {
                foreach (var ii in this.cCollection)
                {
                    yield return ii.Value;
                }
                yield break;
            }
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator(); 
            }
            private OrderedDictionary<string, SpanTemplate> cCollection = new OrderedDictionary<string, SpanTemplate>();
        }

        /// <summary>
        /// Equipment counterpart of SpanTemplateCollection, saved as an Equipment block. It has an
        /// owner list but no insulator list or collection flags.
        /// </summary>
        public class EquipmentTemplateCollection : IEnumerable<EquipmentTemplate>
        {
            public string Name { get; set; }
            public SymbolDef Symbol = new SymbolDef("0,255,0,E");

            public List<string> AvailableOwners = new List<string>();

            /// <summary>
            /// Writes Name, Symbol, optional Owners and Count, then one child block per template.
            /// </summary>
            public void Save(SerializationWriter pWriter)
            {
                pWriter.StartBlock("Equipment");
                pWriter.SetAttr("Name", this.Name);
                pWriter.SetAttr("Symbol", this.Symbol.ToString());
                if (this.AvailableOwners.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    var first = true;
                    foreach (var s in this.AvailableOwners)
                    {
                        if (!first)
                        {
                            sb.Append("`");
                        }
                        first = false;
                        sb.Append(s);
                    }
                    pWriter.SetAttr("Owners", sb.ToString());
                }
                pWriter.SetAttr("Count", this.cCollection.Count.ToString());
                foreach (var d in this.cCollection)
                {
                    d.Value.Save(pWriter);
                }
                pWriter.EndBlock();
            }
            /// <summary>
            /// Reads past tokens to the next Equipment block start, then reads Count child
            /// templates into the cleared map.
            /// </summary>
            public void Restore(SerializationReader pReader)
            {
                while (!((pReader.State == SerializationReader.ReaderState.BlockStart) && (pReader.BlockName == "Equipment")))
                {
                    pReader.Read();
                }
                this.cCollection.Clear();
                this.Name = pReader.GetAttr("Name");

                var owners = pReader.GetAttr("Owners");
                if ((owners != null) && (owners.Length > 0))
                {
                    AvailableOwners.AddRange(owners.Split('`'));
                }
                // A null Symbol attribute gives SymbolDef's own default, blue S, in place of the
                // field's initial green E.
                this.Symbol = new SymbolDef(pReader.GetAttr("Symbol"));
                int count = pReader.GetAttrInt("Count");
                for (int ii = 0; ii < count; ii++)
                {
                    var item = new EquipmentTemplate();
                    item.Restore(pReader);
                    this.Add(item);
                }
            }
            /// <summary>
            /// Sets the back-reference and stores the template under its tokenized SizeKey, the
            /// same form Get and TryGet look up.
            /// </summary>
            public void Add(EquipmentTemplate pItem)
            {
                pItem.Parent = this;
                this.cCollection.Add(Tokenizer.Tokenize(pItem.SizeKey), pItem);
            }
            public EquipmentTemplate Get(string pName)
            {
                pName = Tokenizer.Tokenize(pName);
                return this.cCollection.GetAt(pName);
            }
            public bool TryGet(string pName, out EquipmentTemplate pOut)
            {
                pName = Tokenizer.Tokenize(pName);
                pOut = null;
                if (this.cCollection.ContainsKey(pName))
                {
                    pOut = this.cCollection.GetAt(pName);
                }
                return pOut != null;
            }
            public bool ContainsKey(string pName)
            {
                pName = Tokenizer.Tokenize(pName);
                return this.cCollection.ContainsKey(pName);
            }
            public void Clear()
            {
                this.cCollection.Clear();
            }
            public IEnumerator<EquipmentTemplate> GetEnumerator()
            {
                foreach (var ii in this.cCollection)
                {
                    yield return ii.Value;
                }
                yield break;
            }
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }
            private OrderedDictionary<string, EquipmentTemplate> cCollection = new OrderedDictionary<string, EquipmentTemplate>();
        }
        /// <summary>
        /// Template for a user-defined record: a key, a symbol and an ordered list of field
        /// definitions. It is saved as one block with a field Count and one UserDataField child per
        /// field.
        /// </summary>
        public class UserDefinedRecordTemplate : Serializer
        {
            /// <summary>
            /// One field definition: a name, a TYPE, default text and, when used, a list of choice
            /// items.
            /// </summary>
            public class UserDataFieldDefinition : Serializer
            {
                public enum TYPE
                {
                    String,Number,Integer,List,CheckBox,CheckList,Date,Time
                }
                public string Name { get; set; }
                public TYPE FieldType { get; set; }
                public string Default { get; set; }
                /// <summary>
                /// Null means no items. Save writes items only when there is at least one, and
                /// Restore leaves this null in that case.
                /// </summary>
                public List<string> ListItems = null;

                public override void Save(SerializationWriter pWriter)
                {
                    pWriter.StartBlock("UserDataField");
                    pWriter.SetAttr("Name", this.Name);
                    pWriter.SetAttr("Type", this.FieldType.ToString());
                    pWriter.SetAttr("Default", this.Default);
                    if ((this.ListItems != null) && (this.ListItems.Count > 0))
                    {
                        // ListCount tells Restore how many nested ListItem blocks follow, each
                        // carrying one Value attribute.
                        pWriter.SetAttr("ListCount", this.ListItems.Count.ToString());
                        foreach (var i in this.ListItems)
                        {
                            pWriter.StartBlock("ListItem");
                            pWriter.SetAttr("Value", i);
                            pWriter.EndBlock();
                        }
                    }

                    pWriter.EndBlock();
                }
                public override void Restore(SerializationReader pReader)
                {
                    while (!((pReader.State == SerializationReader.ReaderState.BlockStart) && (pReader.BlockName == "UserDataField")))
                    {
                        pReader.Read();
                    }
                    this.Name = pReader.GetAttr("Name");
                    var typ = pReader.GetAttr("Type");
                    // Enum.Parse expects the text written by FieldType.ToString, such as
                    // CheckList. A null or unknown name throws.
                    this.FieldType = (TYPE)Enum.Parse(typeof(TYPE), typ);
                    this.Default = pReader.GetAttr("Default");
                    string hasItems = pReader.GetAttr("ListCount");
                    this.ListItems = null;
                    int itmCount;
                    // Items are read only when ListCount parses to a positive integer. A null,
                    // non-numeric or zero ListCount leaves ListItems null.
                    if ((hasItems!=null) && (int.TryParse(hasItems,out itmCount)) && (itmCount>0))
                    {
                        this.ListItems = new List<string>();
                        for (int ii = 0; ii < itmCount; ii++)
                        {
                            while (!((pReader.State == SerializationReader.ReaderState.BlockStart) && (pReader.BlockName == "ListItem")))
                            {
                                pReader.Read();
                            }
                            this.ListItems.Add(pReader.GetAttr("Value"));
                            // Steps off the current ListItem start so the next search does not
                            // match the same block again.
                            pReader.Read();
                        }
                    }
                    // With no items, one Read steps off this field's block start. Without it, the
                    // next field's search would match this block again.
                    if ((this.ListItems==null) || (this.ListItems.Count==0))
                    {
                        pReader.Read();
                    }
                }
            }
            /// <summary>
            /// Default symbol for record templates. Restore replaces it only when the Symbol
            /// attribute has more than one character.
            /// </summary>
            public SymbolDef Symbol = new SymbolDef("120,155,200,U");
            public List <UserDataFieldDefinition> Fields = new List<UserDataFieldDefinition>();
            /// <summary>
            /// Set by UserDefinedRecordTemplateCollection.Add.
            /// </summary>
            public UserDefinedRecordTemplateCollection Parent;
            public string Key { get; set; }
            /// <summary>
            /// Writes Key, Symbol and the field Count, then each field's own UserDataField block in
            /// list order.
            /// </summary>
            public override void Save(SerializationWriter pWriter)
            {
                pWriter.StartBlock("UserDefinedRecordTemplate");
                pWriter.SetAttr("Key", this.Key);
                pWriter.SetAttr("Symbol", this.Symbol.ToString());
                pWriter.SetAttr("Count", this.Fields.Count.ToString());
                foreach (var f in this.Fields)
                {
                    f.Save(pWriter);
                }
                pWriter.EndBlock();
            }
            public override void Restore(SerializationReader pReader)
            {
                while (!((pReader.State == SerializationReader.ReaderState.BlockStart) && (pReader.BlockName == "UserDefinedRecordTemplate")))
                {
                    pReader.Read();
                }
                this.Key = pReader.GetAttr("Key");
                var sym = pReader.GetAttr("Symbol");
                if ((sym != null) && (sym.Length > 1))
                {
                    this.Symbol = new SymbolDef(sym);
                }
                this.Fields = new List<UserDataFieldDefinition>();
                // Convert.ToInt32 turns a null Count into 0 and throws on non-numeric text.
                var fldCount = Convert.ToInt32(pReader.GetAttr("Count"));
                for (int ii = 0; ii < fldCount; ii++)
                {
                    var f = new UserDataFieldDefinition();
                    f.Restore(pReader);
                    this.Fields.Add(f);
                }
            }
        }
        /// <summary>
        /// Record templates keyed by their tokenized Key, stored in a UserDefinedRecords block.
        /// </summary>
        public class UserDefinedRecordTemplateCollection : IEnumerable<UserDefinedRecordTemplate>
        {
            private OrderedDictionary<string, UserDefinedRecordTemplate> cCollection = new OrderedDictionary<string, UserDefinedRecordTemplate>();
            /// <summary>
            /// Writes the block with Count 0 and no children, so Restore still finds the block.
            /// </summary>
            public void SaveBlank(SerializationWriter pWriter)
            {
                pWriter.StartBlock("UserDefinedRecords");
                pWriter.SetAttr("Count", "0");
                pWriter.EndBlock();
            }
            public void Save(SerializationWriter pWriter)
            {
                pWriter.StartBlock("UserDefinedRecords");
                pWriter.SetAttr("Count", this.cCollection.Count.ToString());
                foreach (var d in this.cCollection)
                {
                    d.Value.Save(pWriter);
                }
                pWriter.EndBlock();
            }
            public void Restore(SerializationReader pReader)
            {
                // If the LoadCase block ends before a UserDefinedRecords block appears, the method
                // returns and the current templates stay as they are.
                while (!((pReader.State == SerializationReader.ReaderState.BlockStart) && (pReader.BlockName == "UserDefinedRecords")))
                {
                    if ((pReader.State == SerializationReader.ReaderState.BlockEnd) && (pReader.BlockName == "LoadCase"))
                    {
                        return;
                    }
                    pReader.Read();
                }
                this.cCollection.Clear();

                int count = pReader.GetAttrInt("Count");
                for (int ii = 0; ii < count; ii++)
                {
                    var item = new UserDefinedRecordTemplate();
                    item.Restore(pReader);
                    this.Add(item);
                }
            }
            public int Count
            {
                get
                {
                    return this.cCollection.Count;
                }
            }
            /// <summary>
            /// Sets the back-reference and stores the template under its tokenized Key.
            /// </summary>
            public void Add(UserDefinedRecordTemplate pItem)
            {
                pItem.Parent = this;
                this.cCollection.Add(Tokenizer.Tokenize(pItem.Key), pItem);
            }
            public UserDefinedRecordTemplate Get(string pName)
            {
                pName = Tokenizer.Tokenize(pName);
                return this.cCollection.GetAt(pName);
            }
            public bool TryGet(string pName, out UserDefinedRecordTemplate pOut)
            {
                pName = Tokenizer.Tokenize(pName);
                pOut = null;
                if (this.cCollection.ContainsKey(pName))
                {
                    pOut = this.cCollection.GetAt(pName);
                }
                return pOut != null;
            }
            public bool ContainsKey(string pName)
            {
                pName = Tokenizer.Tokenize(pName);
                return this.cCollection.ContainsKey(pName);
            }
            public void Clear()
            {
                this.cCollection.Clear();
            }
            public IEnumerator<UserDefinedRecordTemplate> GetEnumerator()
            {
                foreach (var ii in this.cCollection)
                {
                    yield return ii.Value;
                }
                yield break;
            }
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

        }
        /// <summary>
        /// Guy templates keyed by tokenized Key, with an owner list, saved as a Guys block.
        /// </summary>
        public class GuyTemplateCollection : IEnumerable<GuyTemplate>
        {
            private OrderedDictionary<string, GuyTemplate> cCollection = new OrderedDictionary<string, GuyTemplate>();
            public List<string> AvailableOwners = new List<string>();
            /// <summary>
            /// Set to true by LoadCase.Restore before it adds generated default guys.
            /// </summary>
            public bool cAllowBlankKey;
            public void Save(SerializationWriter pWriter)
            {
                pWriter.StartBlock("Guys");
                if (this.AvailableOwners.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    var first = true;
                    foreach (var s in this.AvailableOwners)
                    {
                        if (!first)
                        {
                            sb.Append("`");
                        }
                        first = false;
                        sb.Append(s);
                    }
                    pWriter.SetAttr("Owners", sb.ToString());
                }
                pWriter.SetAttr("Count", this.cCollection.Count.ToString());
                foreach (var d in this.cCollection)
                {
                    d.Value.Save(pWriter);
                }
                pWriter.EndBlock();
            }
            /// <summary>
            /// Writes only Count 0, with no Owners attribute and no children.
            /// </summary>
            public void SaveBlank(SerializationWriter pWriter)
            {
                pWriter.StartBlock("Guys");
                pWriter.SetAttr("Count", "0");
                pWriter.EndBlock();
            }
            public void Restore(SerializationReader pReader)
            {
                // If the LoadCase block ends with no Guys block, the method returns and leaves the
                // collection unchanged. If it was empty, LoadCase.Restore then generates the
                // defaults.
                while (!((pReader.State == SerializationReader.ReaderState.BlockStart) && (pReader.BlockName == "Guys")))
                {
                    if ((pReader.State == SerializationReader.ReaderState.BlockEnd) && (pReader.BlockName == "LoadCase"))
                    {
                        return;
                    }
                    pReader.Read();
                }
                this.cCollection.Clear();
                var owners = pReader.GetAttr("Owners");
                if ((owners != null) && (owners.Length > 0))
                {
                    AvailableOwners.AddRange(owners.Split('`'));
                }

                // Count child GuyTemplate blocks follow, each restored from the current reader
                // position.
                int count = pReader.GetAttrInt("Count");
                for (int ii = 0; ii < count; ii++)
                {
                    var item = new GuyTemplate();
                    item.Restore(pReader);
                    this.Add(item);
                }
            }
            public int Count
            {
                get
                {
                    return this.cCollection.Count;
                }
            }
            /// <summary>
            /// Sets the back-reference and stores the guy under its tokenized Key. Generated
            /// defaults such as EHS 1/8 are stored the same way.
            /// </summary>
            public void Add(GuyTemplate pItem)
            {
                pItem.Parent = this;
                this.cCollection.Add(Tokenizer.Tokenize(pItem.Key), pItem);
            }
            public GuyTemplate Get(string pName)
            {
                pName = Tokenizer.Tokenize(pName);
                return this.cCollection.GetAt(pName);
            }
            public bool TryGet(string pName, out GuyTemplate pOut)
            {
                pName = Tokenizer.Tokenize(pName);
                pOut = null;
                if (this.cCollection.ContainsKey(pName))
                {
                    pOut = this.cCollection.GetAt(pName);
                }
                return pOut != null;
            }
            public bool ContainsKey(string pName)
            {
                pName = Tokenizer.Tokenize(pName);
                return this.cCollection.ContainsKey(pName);
            }
            public void Clear()
            {
                this.cCollection.Clear();
            }
            public IEnumerator<GuyTemplate> GetEnumerator()
            {
                foreach (var ii in this.cCollection)
                {
                    yield return ii.Value;
                }
                yield break;
            }
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }
        }
        /// <summary>
        /// Maps a tokenized span-type name to a SpanTemplateCollection. One instance serves spans
        /// and one serves drops; they differ only in cKey.
        /// </summary>
        public class SpanTemplateCollectionByType : IEnumerable<SpanTemplateCollection>
        {
            private string cKey;
            private OrderedDictionary<string, SpanTemplateCollection> cCollection = new OrderedDictionary<string, SpanTemplateCollection>();
            /// <summary>
            /// Only Span or Drop are accepted, since cKey forms the block name SpanTypes or
            /// DropTypes.
            /// </summary>
            public SpanTemplateCollectionByType(string pKey)
            {
                if ((pKey != "Span")  && (pKey != "Drop"))
                {
                    throw new ArgumentException("Invalid key (must be \"Span\" or \"Drop\" " + pKey);
                }
                this.cKey = pKey;
            }
            /// <summary>
            /// Two-step lookup. The tokenized SpanTypeKey picks the type collection, then that
            /// collection's TryGet tokenizes SpanSizeKey. A miss at either step returns false with
            /// a null result.
            /// </summary>
            public bool TryGetTemplate(CollectedSpan pSpan,out SpanTemplate pResult)
            {
                pResult = null;
                if (this.cCollection.TryGetValue(Tokenizer.Tokenize(pSpan.SpanTypeKey),out SpanTemplateCollection sub))
                {
                    if (sub.TryGet(pSpan.SpanSizeKey,out pResult))
                    {
                        return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// Writes Count and then each type collection's Spans block, under SpanTypes or
            /// DropTypes.
            /// </summary>
            public void Save(SerializationWriter pWriter)
            {
                pWriter.StartBlock(this.cKey + "Types");
                pWriter.SetAttr("Count", this.cCollection.Count.ToString());
                foreach (var d in this.cCollection)
                {
                    d.Value.Save(pWriter);
                }
                pWriter.EndBlock();
            }
            public void SaveBlank(SerializationWriter pWriter)
            {
                pWriter.StartBlock(this.cKey + "Types");
                pWriter.SetAttr("Count", "0");
                pWriter.EndBlock();
            }
            public void Restore(SerializationReader pReader)
            {
                // The scan also stops at EquipmentTypes. Reaching that block first means this
                // type's block is absent, so the reader is left on EquipmentTypes for the
                // equipment catalog.
                while (!(
                    ((pReader.State == SerializationReader.ReaderState.BlockStart)) 
                    && ((pReader.BlockName == this.cKey + "Types") || (pReader.BlockName == "EquipmentTypes"))
                    )
                )
                {
                    pReader.Read();
                }
                // Stopped on EquipmentTypes, so nothing is read and the current contents are kept.
                if (pReader.BlockName != this.cKey + "Types")
                {
                    return;
                }
                this.Clear();
                // Each of the Count child collections reads its own Spans block.
                int count = pReader.GetAttrInt("Count");
                for (int ii = 0; ii < count; ii++)
                {
                    var item = new SpanTemplateCollection();
                    item.Restore(pReader);
                    this.Add(item);
                }
            }
            /// <summary>
            /// Stored under the tokenized collection Name, the same form TryGetTemplate looks up
            /// from SpanTypeKey.
            /// </summary>
            public void Add(SpanTemplateCollection pItem)
            {
                this.cCollection.Add(Tokenizer.Tokenize(pItem.Name), pItem);
            }
            public SpanTemplateCollection Get(string pName)
            {
                pName = Tokenizer.Tokenize(pName);
                return this.cCollection.GetAt(pName);
            }
            public bool TryGet(string pName, out SpanTemplateCollection pOut)
            {
                pName = Tokenizer.Tokenize(pName);
                pOut = null;
                if (this.cCollection.ContainsKey(pName))
                {
                    pOut = this.cCollection.GetAt(pName);
                }
                return pOut != null;
            }
            public bool ContainsKey(string pName)
            {
                pName = Tokenizer.Tokenize(pName);
                return this.cCollection.ContainsKey(pName);
            }
            public void Clear()
            {
                this.cCollection.Clear();
            }
            public int Count
            {
                get
                {
                    return this.cCollection.Count;
                }
            }
            public IEnumerator<SpanTemplateCollection> GetEnumerator()
            {
                foreach (var ii in this.cCollection)
                {
                    yield return ii.Value;
                }
                yield break;
            }
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }
        }
        /// <summary>
        /// Maps a tokenized equipment-type name to an EquipmentTemplateCollection, saved as an
        /// EquipmentTypes block.
        /// </summary>
        public class EquipmentTemplateCollectionByType : IEnumerable<EquipmentTemplateCollection>
        {
            private OrderedDictionary<string, EquipmentTemplateCollection> cCollection = new OrderedDictionary<string, EquipmentTemplateCollection>();
            public string Name { get; set; }
            public void Save(SerializationWriter pWriter)
            {
                pWriter.StartBlock("EquipmentTypes");
                pWriter.SetAttr("Name", this.Name);
                pWriter.SetAttr("Count", this.cCollection.Count.ToString());
                foreach (var d in this.cCollection)
                {
                    d.Value.Save(pWriter);
                }
                pWriter.EndBlock();
            }
            /// <summary>
            /// The blank form still writes Name, along with Count 0.
            /// </summary>
            public void SaveBlank(SerializationWriter pWriter)
            {
                pWriter.StartBlock("EquipmentTypes");
                pWriter.SetAttr("Name", this.Name);
                pWriter.SetAttr("Count", "0");
                pWriter.EndBlock();
            }
            /// <summary>
            /// Reads past tokens until an EquipmentTypes block start; this scan has no stop at the
            /// end of LoadCase.
            /// </summary>
            public void Restore(SerializationReader pReader)
            {
                while (
                    !(
                    ((pReader.State == SerializationReader.ReaderState.BlockStart))
                    && (pReader.BlockName == "EquipmentTypes")
                    )
                )
                {
                    pReader.Read();
                }
                this.Clear();
                this.Name = pReader.GetAttr("Name");

                int count = pReader.GetAttrInt("Count");
                for (int ii = 0; ii < count; ii++)
                {
                    var item = new EquipmentTemplateCollection();
                    item.Restore(pReader);
                    this.Add(item);
                }
            }
            /// <summary>
            /// Stored under the tokenized collection Name.
            /// </summary>
            public void Add(EquipmentTemplateCollection pItem)
            {
                this.cCollection.Add(Tokenizer.Tokenize(pItem.Name), pItem);
            }
            public EquipmentTemplateCollection Get(string pName)
            {
                pName = Tokenizer.Tokenize(pName);
                return this.cCollection.GetAt(pName);
            }
            public bool TryGet(string pName, out EquipmentTemplateCollection pOut)
            {
                pName = Tokenizer.Tokenize(pName);
                pOut = null;
                if (this.cCollection.ContainsKey(pName))
                {
                    pOut = this.cCollection.GetAt(pName);
                }
                return pOut != null;
            }
            public bool ContainsKey(string pName)
            {
                pName = Tokenizer.Tokenize(pName);
                return this.cCollection.ContainsKey(pName);
            }
            public void Clear()
            {
                this.cCollection.Clear();
            }
            public int Count
            {
                get
                {
                    return this.cCollection.Count;
                }
            }
            public IEnumerator<EquipmentTemplateCollection> GetEnumerator()
            {
                foreach (var ii in this.cCollection)
                {
                    yield return ii.Value;
                }
                yield break;
            }
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }
        }


        #endregion

        #region Items
        /// <summary>
        /// Physical properties of one wire size, a default height, and a tension table keyed by
        /// distance in feet.
        /// </summary>
        public class SpanTemplate : Serializer
        {
            public string SizeKey { get; set; }
            public string Description { get; set; }
            /// <summary>
            /// Sorted by distance, so interpolation can walk the keys in increasing order.
            /// </summary>
            public SortedDictionary<double, double> TensionTable = new SortedDictionary<double, double>();

            public double WeightPerLinearInchLbs { get; set; }
            public double CrossSectionIn { get; set; }

            public double WindDragCoefficient { get; set; }
            public string Aux { get; set; }

            public HeightSpecification DefaultHeight = new HeightSpecification();
            public SpanTemplateCollection Parent;

            /// <summary>
            /// Interpolate tension value for a given span distance along span length
            /// </summary>
            /// <param name="pPosition">position along span length (in feet)</param>
            /// <returns>interpolated value in lbs</returns>
            public double GetTensionValueAtLengthInFeet(double pPosition)
            {
                // NaN marks a slot not yet filled while walking the table.
                double previousPosition=double.NaN;
                double previousValue = double.NaN;
                double nextPosition=double.NaN;
                double nextValue = double.NaN;
                // Slides a two-entry window through the table and stops at the first key at or
                // beyond pPosition. If no key is that large, the window ends on the last two
                // entries.
                foreach(var p in this.TensionTable)
                {
                    previousPosition = nextPosition;
                    previousValue = nextValue;
                    nextPosition = p.Key;
                    nextValue = p.Value;
                    if (nextPosition>=pPosition)
                    {
                        break;
                    }
                }
                // An empty table leaves nextPosition NaN and throws, naming the size and
                // description.
                if (double.IsNaN(nextPosition))
                {
                    throw new Exception(this.SizeKey + " " + this.Description + " tension table is empty");
                }
                // A pPosition at or before the first key, or a single-entry table, returns that
                // first tension unchanged.
                if (double.IsNaN(previousPosition))
                {
                    return nextValue;
                }
                //Now we have previousPosition, previousValue, nextPosition and nextValue.
                double retval=((previousValue - nextValue)/(previousPosition-nextPosition))*(pPosition-previousPosition) + previousValue;

                // Straight-line interpolation between the window's two points. For a table of
                // 0:100 and 100:300 at 50, the slope is 2, so 2 times 50 plus 100 gives 200. Past
                // the last key the same line extends, and any negative result becomes 0.
                return Math.Max(0.0,retval);
            }
            /// <summary>
            /// Writes DefaultHeight before the TensionTable block, and RestoreChildren reads them
            /// in this same order.
            /// </summary>
            public override void SaveChildren(SerializationWriter pWriter)
            {
                this.DefaultHeight.Save(pWriter);
                pWriter.StartBlock("TensionTable");
                pWriter.SetAttr("Count", this.TensionTable.Count.ToString());
                foreach (var t in this.TensionTable)
                {
                    pWriter.StartBlock("Tension");
                    // Each pair becomes a Tension block with Dist and Tens attributes, in
                    // ascending distance.
                    pWriter.SetAttr("Dist", t.Key.ToString());
                    pWriter.SetAttr("Tens", t.Value.ToString());
                    pWriter.EndBlock();
                }
                pWriter.EndBlock();
            }
            public override void RestoreChildren(SerializationReader pReader)
            {
                // DefaultHeight is read first, matching the order SaveChildren wrote it.
                this.DefaultHeight.Restore(pReader);

                while (!((pReader.State == SerializationReader.ReaderState.BlockStart) && (pReader.BlockName == "TensionTable")))
                {
                    pReader.Read();
                }
                this.TensionTable.Clear();
                int count = pReader.GetAttrInt("Count");
                for (int ii = 0; ii < count; ii++)
                {
                    while (!((pReader.State == SerializationReader.ReaderState.BlockStart) && (pReader.BlockName == "Tension")))
                    {
                        pReader.Read();
                    }
                    var dist = pReader.GetAttrDouble("Dist");
                    var tens = pReader.GetAttrDouble("Tens");
                    // A repeated Dist value in the file makes SortedDictionary.Add throw.
                    this.TensionTable.Add(dist, tens);
                    pReader.Read(); // Should point to the next tension object, or the end of the tension table.
                }
            }

        }
        /// <summary>
        /// Weight, offset, wind area and drag for one equipment size, plus a default height saved
        /// as its only child block.
        /// </summary>
        public class EquipmentTemplate : Serializer
        {
            public string SizeKey { get; set; }
            public string Description { get; set; }

            public double WeightPerUnitLbs { get; set; }
            public double OffestDistanceIn { get; set; }
            public double WindAreaIn2 { get; set; }

            public double WindDragCoefficient { get; set; }
            public string Aux { get; set; }
            public HeightSpecification DefaultHeight = new HeightSpecification();
            public EquipmentTemplateCollection Parent;

            public override void SaveChildren(SerializationWriter pWriter)
            {
                this.DefaultHeight.Save(pWriter);
            }
            /// <summary>
            /// Reads DefaultHeight, the one child block SaveChildren writes.
            /// </summary>
            public override void RestoreChildren(SerializationReader pReader)
            {
                this.DefaultHeight.Restore(pReader);
            }
        }
        /// <summary>
        /// Guy size entry with a key and a capacity. LoadCase.Restore builds defaults whose
        /// capacity comes from the diameter.
        /// </summary>
        public class GuyTemplate : Serializer
        {
            public string Key { get; set; }
            public double Capacity { get; set; }
            public string Aux { get; set; }
            public GuyTemplateCollection Parent;
        }

        #endregion
    }
}
