/*
 * Holds one user-defined record, a key plus an ordered list of string values, and checks the key
 * against the load case's available records. Save writes the values as flat attributes, ValCount
 * followed by Val0, Val1 and so on. Restore scans forward to the matching block and reads them
 * back in the same order.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace LoadCalc
{
	public class CollectedUserDefinedRecord : Serializer
	{
		public string Key { get; set; }
		public List<string> Values = new List<string>();


		public CollectedUserDefinedRecord()
		{
			this.Key = string.Empty;
		}


		/// <summary>
		/// Only Key is copied, so the Values of the new record start empty.
		/// </summary>
		public CollectedUserDefinedRecord(CollectedUserDefinedRecord pOriginal)
		{
			this.Key = pOriginal.Key;
		}


		public CollectedUserDefinedRecord(LoadCase.UserDefinedRecordTemplate pTemplate)
		{
			this.Key = pTemplate.Key;
		}


		/// <summary>
		/// Throws an exception if any of the properties contain invalid information...
		/// </summary>
		public void TestValid(LoadCase pLoadCase)
		{
			// The key must already exist in the load case; an empty Key passes only if that
			// collection holds an empty key.
			if (!pLoadCase.AvailableUserDefinedRecords.ContainsKey(this.Key))
				throw new Exception("Invalid UDR key : \"" + this.Key + "\"");
		}


		public override string ToString()
		{
			return this.Key;
		}

		public override void Save(SerializationWriter pWriter)
		{
			pWriter.StartBlock(this.SerializationKey);
			pWriter.SetAttr("Key", this.Key);

			Int32 aCount = this.Values.Count;
			// For the values "A" and "B" this writes ValCount=2, Val0=A and Val1=B.
			pWriter.SetAttr("ValCount", aCount.ToString());

			for(Int32 idx = 0; idx < aCount; ++idx)
				pWriter.SetAttr("Val" + idx.ToString(), this.Values[idx]);

			pWriter.EndBlock();
		}


        public override void Restore(SerializationReader pReader)
        {
            // Skips reader output until it reaches a block start with this record's serialization
            // key.
            while ((pReader.State != SerializationReader.ReaderState.BlockStart) || (pReader.BlockName != this.SerializationKey))
                pReader.Read();

            // Restore replaces any values the record held before rather than appending to them.
            this.Values.Clear();

            this.Key = pReader.GetAttr("Key");

            try
            {
                Int32 aCount = Convert.ToInt32(pReader.GetAttr("ValCount"));

                for (Int32 idx = 0; idx < aCount; ++idx)
                    this.Values.Add(pReader.GetAttr("Val" + idx.ToString()));
            }
            catch { }

            // Moves the reader one step on once the attributes have been read.
            pReader.Read();
        }

	}
}
