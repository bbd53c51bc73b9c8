/*
 * Maps keys to values while keeping insertion order, using two parallel lists whose indexes match.
 * Add does not check for duplicates, so every lookup finds the first matching key. Lookups are
 * linear scans with IndexOf. Enumeration yields pairs in the order they were added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LoadCalc
{
    public class OrderedDictionary<TKey,TValue>
    {
        private List<TKey> cKeys = new List<TKey>();
        private List<TValue> cValues = new List<TValue>();

        /// <summary>
        /// Both lists must grow together to keep their indexes aligned. A duplicate key is stored
        /// again but can't be reached by lookup.
        /// </summary>
        public void Add(TKey pKey, TValue pValue)
        {
            cKeys.Add(pKey);
            cValues.Add(pValue);
        }

        public bool TryGetValue(TKey pKey, out TValue pValue)
        {
            pValue = default(TValue);
            int i = cKeys.IndexOf(pKey);
            if (i > -1)
            {
                pValue = cValues[i];
            }
            // Returns false when the key exists but its stored value is null, even though pValue
            // is then set.
            return i > -1 && pValue != null;
        }

        public IEnumerator<KeyValuePair<TKey,TValue>> GetEnumerator()
        {
            for(int idx=0; idx < cKeys.Count;idx++) 
            {
                yield return new KeyValuePair<TKey,TValue>(cKeys[idx], cValues[idx]);
            }
        }

        public int Count
        {
            get
            {
                return cKeys.Count();
            }
        }

        public bool ContainsKey(TKey pKey)
        {
            return cKeys.Contains(pKey);
        }

        public void Clear()
        {
            cKeys.Clear();
            cValues.Clear();
        }

        /// <summary>
        /// Unlike an indexer, an absent key returns default(TValue) instead of throwing.
        /// </summary>
        public TValue GetAt(TKey pKey)
        {
            TValue vValue;
            vValue = default(TValue);
            int i = cKeys.IndexOf(pKey);
            if (i > -1)
            {
                vValue = cValues[i];
            }
            return vValue;
        }

    }
}
