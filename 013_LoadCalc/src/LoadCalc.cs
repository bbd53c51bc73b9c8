/*
 * Holds load cases and wood poles in two keyed collections that save themselves into a named block
 * of a serialization stream and rebuild themselves from it. Load cases are keyed by the tokenized
 * form of their name, and poles by their key path. Save writes a block with a Count attribute and
 * then each item's own save. Restore skips forward to that block, empties the collection and
 * restores exactly Count items in sequence, so each item's Restore must leave the reader where the
 * next item starts.
 */
using IEnumerable = System.Collections.IEnumerable;
using System.Collections.Generic;

namespace LoadCalc
{
    public class LoadCaseCollection : IEnumerable<LoadCase>
    {
        /// <summary>
        /// Keyed by Tokenizer.Tokenize of the name, so Add, Get, TryGet and ContainsKey all
        /// tokenize first, and callers pass names untokenized.
        /// </summary>
        private Dictionary<string, LoadCase> cLoadCases = new Dictionary<string, LoadCase>();

    #region "Save, Restore"

        public void Save(SerializationWriter pWriter)
        {
            pWriter.StartBlock("LoadCases");
            pWriter.SetAttr("Count", cLoadCases.Count.ToString());
            foreach (var q in cLoadCases)
            {
                q.Value.Save(pWriter);
            }
            pWriter.EndBlock();
        }

        public void Restore(SerializationReader pReader)
        {
            // Reads forward until the reader sits on the start of a block named LoadCases,
            // skipping anything before it.
            while (pReader.State != SerializationReader.ReaderState.BlockStart || pReader.BlockName != "LoadCases")
            {
                pReader.Read();
            }
            // Clearing after the seek means restored cases replace existing ones instead of
            // merging with them.
            Clear();
            int loadCaseCount = pReader.GetAttrInt("Count");
            int i;
            for (i = 0; i < loadCaseCount; i++)
            {
                LoadCase lc = new LoadCase();
                lc.Restore(pReader);
                // Goes through Add so keys are tokenized just as for live additions; two cases
                // whose names tokenize alike make Dictionary.Add throw.
                Add(lc);
            }
        }

    #endregion

        public void Add(LoadCase pLoadCase)
        {
            cLoadCases.Add(Tokenizer.Tokenize(pLoadCase.Name), pLoadCase);
        }

        public LoadCase Get(string pName)
        {
            pName = Tokenizer.Tokenize(pName);
            // The indexer throws KeyNotFoundException when no case has this tokenized name; TryGet
            // avoids that.
            return cLoadCases[pName];
        }

        public bool TryGet(string pName, out LoadCase pOut)
        {
            pName = Tokenizer.Tokenize(pName);
            pOut = null;
            if (cLoadCases.ContainsKey(pName))
            {
                pOut = cLoadCases[pName];
            }

            return pOut != null;
        }

        public bool ContainsKey(string pName)
        {
            pName = Tokenizer.Tokenize(pName);
            return cLoadCases.ContainsKey(pName);
        }

        public void Clear()
        {
            cLoadCases.Clear();
        }

        /// <summary>
        /// Yields values in the dictionary's enumeration order, which is also the order Save writes
        /// them.
        /// </summary>
        public IEnumerator<LoadCase> GetEnumerator()
        {
            foreach (var q in cLoadCases)
            {
                yield return q.Value;
            }
        }
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public class WoodPoleCollection : IEnumerable<WoodPole>
    {
        /// <summary>
        /// Keyed by each pole's GetKeyPath() without tokenizing, so lookups need the exact key
        /// path.
        /// </summary>
        private Dictionary<string, WoodPole> cPoles = new Dictionary<string, WoodPole>();

        public int Count
        {
            get
            {
                return cPoles.Count;
            }
        }
        public void Save(SerializationWriter pWriter)
        {
            pWriter.StartBlock("WoodPoles");
            pWriter.SetAttr("Count", cPoles.Count.ToString());
            foreach (var q in cPoles)
            {
                q.Value.Save(pWriter);
            }

            pWriter.EndBlock();

        }

        public void Restore(SerializationReader pReader)
        {
            while (pReader.State != SerializationReader.ReaderState.BlockStart || pReader.BlockName != "WoodPoles")
            {
                pReader.Read();
            }

            cPoles.Clear();
            int PoleCount = pReader.GetAttrInt("Count");
            int i;
            for (i = 0; i < PoleCount; i++)
            {
                WoodPole lPole = new WoodPole();
                lPole.Restore(pReader);
                // Adds directly with the same key Add would use; a repeated key path throws.
                cPoles.Add(lPole.GetKeyPath(), lPole);
            }
        }

        public void Add(WoodPole pPole)
        {
            cPoles.Add(pPole.GetKeyPath(), pPole);
        }

        public bool ContainsKey(string pKeyPath)
        {
            return cPoles.ContainsKey(pKeyPath);
        }

        public WoodPole Get(string pKeyPath)
        {
            return cPoles[pKeyPath];
        }

        public bool TryGet(string pKeyPath, out WoodPole pOut)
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

        public IEnumerator<WoodPole> GetEnumerator()
        {
            foreach (var q in cPoles)
            {
                yield return q.Value;
            }
        }
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
