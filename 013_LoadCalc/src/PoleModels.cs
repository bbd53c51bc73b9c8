/*
 * Defines two kinds of pole record, wood and manufactured, plus a keyed collection for the
 * manufactured ones. Each record inherits reflection-based Save and Restore from Serializer, so
 * its public properties become attributes of a block named after the class. Both records build the
 * same lookup key from Path and Name. The collection stores poles under that key, writes them
 * inside one ManufacturedPoles block with a Count attribute, and on restore reads that many pole
 * blocks back in sequence.
 */
using System.Collections.Generic;
using System.Linq;

namespace LoadCalc
{
    /// <summary>
    /// After Restore, an attribute missing from the input becomes 0 for numbers or empty for
    /// strings, not the constructor default: the XML reader returns an empty string, which fails to
    /// parse.
    /// </summary>
    public class WoodPole : Serializer
    {
        #region properties

        public string Name { get; set; }

        public int MOR { get; set; }

        public int MOE { get; set; }

        public int Density { get; set; }

        public double FSR { get; set; }

        public double TotalLenFt { get; set; }

        public double DefSetDepth { get; set; }

        public string Aux { get; set; }

        // This is where the pole definition came from.
        public string Path { get; set; }

        #endregion

        public WoodPole()
        {
            Name = string.Empty;
            MOR = 6600;
            MOE = 1000000;
            Density = 50;
            FSR = 0.5;

            TotalLenFt = 40.0;
            DefSetDepth = -1.0;

            Aux = string.Empty;
            Path = string.Empty;
        }

        /// <summary>
        /// Joins Path and Name with a backtick, e.g. Path "a.xml" and Name "P1" give "a.xml`P1", so
        /// equal names from different sources stay distinct keys.
        /// </summary>
        public string GetKeyPath()
        {
            return Path + "`" + Name;
        }


    }

    public class ManufacturedPole : Serializer
    {

        #region properties

        public string Name { get; set; }

        public double MomentCap { get; set; }

        public double TotalLenFt { get; set; }

        public double DefSetDepth { get; set; }

        public string Aux { get; set; }

        // This is where the pole definition came from.
        public string Path { get; set; }

        #endregion

        public ManufacturedPole()
        {
            Name = string.Empty;
            MomentCap = 50e3;
            TotalLenFt = 45.0;
            DefSetDepth = -1.0;
            Aux = string.Empty;
            Path = string.Empty;

        }

        public string GetKeyPath()
        {
            return Path + "`" + Name;
        }

    }


    public class ManufacturedPoleCollection : IEnumerable<ManufacturedPole>
    {
        /// <summary>
        /// Keyed by GetKeyPath; Dictionary.Add throws on a duplicate key, so two poles with the
        /// same Path and Name cannot both be held.
        /// </summary>
        private Dictionary<string, ManufacturedPole> cPoles = new Dictionary<string, ManufacturedPole>();

        #region properties

        public int Count
        {
            get
            {
                return cPoles.Count;
            }
        }

        #endregion

        public void Save(SerializationWriter pWriter)
        {
            pWriter.StartBlock("ManufacturedPoles");
            pWriter.SetAttr("Count", cPoles.Count.ToString());
            foreach (KeyValuePair<string, ManufacturedPole> lEntry in cPoles)
            {
                lEntry.Value.Save(pWriter);
            }
            pWriter.EndBlock();
        }

        public void Restore(SerializationReader pReader)
        {
            // Skips forward to the ManufacturedPoles start tag; each pole's own Restore then scans
            // past it to the next ManufacturedPole block.
            while (pReader.State != SerializationReader.ReaderState.BlockStart || pReader.BlockName != "ManufacturedPoles")
            {
                pReader.Read();
            }
            cPoles.Clear();
            // A missing or unparseable Count reads as 0, so no poles are loaded and the collection
            // stays empty after the Clear above.
            int lNr = pReader.GetAttrInt("Count");
            for (int lIdx = 0; lIdx < lNr; lIdx++)
            {
                ManufacturedPole lPole = new ManufacturedPole();
                lPole.Restore(pReader);
                cPoles.Add(lPole.GetKeyPath(), lPole);
            }
        }

        public void Add(ManufacturedPole pPole)
        {
            cPoles.Add(pPole.GetKeyPath(), pPole);
        }

        public bool ContainsKey(string pKeyPath)
        {
            return cPoles.ContainsKey(pKeyPath);
        }

        public ManufacturedPole Get(string pKeyPath)
        {
            // Throws KeyNotFoundException for an unknown key; TryGet suits lookups where absence
            // is expected.
            return cPoles[pKeyPath];
        }

        public bool TryGet(string pKeyPath, out ManufacturedPole pOut)
        {
            pOut = null;
            if (cPoles.ContainsKey(pKeyPath))
            {
                pOut = cPoles[pKeyPath];
            }
            return pOut != null;
        }

        public void Clear()
        {
            cPoles.Clear();
        }

        public IEnumerator<ManufacturedPole> GetEnumerator()
        {
            foreach (KeyValuePair<string, ManufacturedPole> lEntry in cPoles)
            {
                yield return lEntry.Value;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

    }





}
