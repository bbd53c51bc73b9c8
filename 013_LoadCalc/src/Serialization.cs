/*
 * Provides a small block-and-attribute serialization layer. Serializer walks an object's declared
 * properties and writes each as a string attribute inside a block named after its type, with
 * SaveChildren and RestoreChildren hooks for nested data. Writers and readers are abstract, so the
 * same objects can go to XML, to a base64 string of that XML, or to a flat list of name and value
 * lines. Readers only move forward: Restore skips nodes to the matching start tag, reads
 * attributes there, then steps past it, so children must be read in the order they were saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Xml;
using System.IO;

using System.Reflection;

namespace LoadCalc
{
    // Removes whitespace and double quotes from a string.
    public static class Tokenizer
    {
        /// <summary>
        /// Keeps every other character in order, e.g. ' "A 1" ' becomes "A1".
        /// </summary>
        public static string Tokenize(string pInput)
        {
            StringBuilder lSb = new StringBuilder();
            foreach (char lLetter in pInput)
            {
                if (!char.IsWhiteSpace(lLetter) && lLetter != '"')
                {
                    lSb.Append(lLetter);
                }
            }
            return lSb.ToString();
        }
    }

    public abstract class SerializationWriter
    {

        public abstract void StartBlock(string pKey);

        public abstract void SetAttr(string pAttrName, string pValue);

        public abstract void EndBlock();


    }

    public abstract class SerializationReader
    {

        public enum ReaderState { Other, BlockStart, BlockEnd }

        public abstract ReaderState State { get; }

        public abstract string BlockName { get; }

        public abstract void Read();

        /// <summary>
        /// Parses through GetAttrDouble and rounds with Math.Round's default to-even rule, so "2.5"
        /// gives 2 and "3.5" gives 4.
        /// </summary>
        public int GetAttrInt(string pAttrName)
        {
            double lVal = this.GetAttrDouble(pAttrName);
            return (int)Math.Round(lVal);
        }

        /// <summary>
        /// Returns 0.0 both for a null attribute and for text that double.TryParse rejects, so
        /// callers cannot tell an absent value from zero.
        /// </summary>
        public double GetAttrDouble(string pAttrName)
        {
            string lAttr = this.GetAttr(pAttrName);
            if (lAttr == null)
            {
                return 0.0;
            }
            double lVal;
            bool lIsDouble = double.TryParse(lAttr, out lVal);
            if (lIsDouble)
            {
                return lVal;
            }
            return 0.0;
        }

        public abstract string GetAttr(string pAttrName);
    }

    public class Serializer
    {

        #region properties

        public virtual string SerializationKey
        {
            get { return this.GetType().Name; }
        }

        #endregion

        public virtual void Save(SerializationWriter pWriter)
        {
            // DeclaredProperties lists only properties declared on the runtime type itself, not
            // inherited ones, so SerializationKey on this class is not written for subclasses.
            var lDeclaredProperties = (this.GetType()).GetTypeInfo().DeclaredProperties;

            pWriter.StartBlock(this.SerializationKey);

            foreach (PropertyInfo lInfo in lDeclaredProperties)
            {
                if (lInfo.Name.Contains("SeriaizationKey"))
                {
                    continue;
                }

                object lValObj = lInfo.GetValue(this, null);
                // Null values are skipped here, and the XML writer also drops empty strings, so
                // both come back as empty strings on restore.
                if (lValObj != null)
                {
                    pWriter.SetAttr(lInfo.Name, lValObj.ToString());
                }
            }

            SaveChildren(pWriter);

            pWriter.EndBlock();
        }

        public virtual void SaveChildren(SerializationWriter pWriter)
        {
        }

        public virtual void Restore(SerializationReader pReader)
        {
            // Reads forward until a start tag named SerializationKey; with the XML readers,
            // running off the end throws EndOfStreamException instead of looping forever.
            while (pReader.State != SerializationReader.ReaderState.BlockStart || pReader.BlockName != this.SerializationKey)
            {
                pReader.Read();
            }

            var lDeclaredProperties = (this.GetType()).GetTypeInfo().DeclaredProperties; ;

            foreach (var lInfo in lDeclaredProperties)
            {
                if (lInfo.Name.Contains("SeriaizationKey"))
                {
                    continue;
                }

                // Per-property failures are swallowed, so one bad property keeps its current value
                // and the rest still load; property types not handled below are left unchanged.
                try
                {
									var lAttr = pReader.GetAttr(lInfo.Name);
									var lType = lInfo.PropertyType;
									var lStringType = typeof(string);

									if (lType == lStringType)
                    {
                    		// make sure we get an empty string instead of a null
                    	  if(default(string) == lAttr) lAttr = string.Empty;
                        lInfo.SetValue(this, lAttr);
                    }
                    else if (lType == typeof(double))
                    {
                        double lVal = 0.0;
                        // A failed parse leaves lVal at 0, so an absent or malformed number
                        // restores as 0.
                        double.TryParse(lAttr, out lVal);
                        lInfo.SetValue(this, lVal);
                    }
                    else if (lType == typeof(int))
                    {
                        int lVal = 0;
                        int.TryParse(lAttr, out lVal);
                        lInfo.SetValue(this, lVal);
                    }
                    else if (lType == typeof(bool))
                    {
                        bool lVal = false;
                        bool.TryParse(lAttr, out lVal);
                        lInfo.SetValue(this, lVal);
                    }
                    else if (lType == typeof(Guid))
                    {
                        Guid lVal = Guid.Empty;
                        Guid.TryParse(lAttr, out lVal);
                        lInfo.SetValue(this, lVal);
                    }
                    else if (lType == typeof(DateTime))
                    {
                        DateTime lVal = System.DateTime.Now;
                        System.DateTime.TryParse(lAttr, out lVal);
                        lInfo.SetValue(this, lVal);
                    }
                }
                catch
                {
                }

            } // foreach prop

            // Steps off this object's start tag so the scans in RestoreChildren begin after it.
            pReader.Read();

            this.RestoreChildren(pReader);
        }

        public virtual void RestoreChildren(SerializationReader pReader)
        {
        }

    }

    /// <summary>
    /// Only SetAttr is supported, adding lines shaped "name :  value"; StartBlock and EndBlock
    /// throw, so a full Serializer.Save cannot target it.
    /// </summary>
    public class SerializationWriterStringList : SerializationWriter
    {
        private List<string> cWriter;

        public SerializationWriterStringList(List<string> pWriter)
        {
            this.cWriter = pWriter;
        }

        public override void StartBlock(string pKey)
        {
            throw new System.NotImplementedException("Not supported in string list writer");
        }

        public override void SetAttr(string pAttrName, string pValue)
        {
            cWriter.Add(pAttrName + " :  " + pValue);
        }

        public override void EndBlock()
        {
            throw new System.NotImplementedException("Not supported in string list writer");
        }

    }

    // Writes serialized data as a base64 encoded XML string.
    public class SerializationWriterBase64String : SerializationWriter
    {
        private SerializationWriterXml cWriter;
        private XmlWriter cXmlWriter;

        private StringBuilder cStringBuilder = new StringBuilder();

        public SerializationWriterBase64String()
        {
            var lSettings = new XmlWriterSettings();
            lSettings.Indent = true;
            lSettings.Encoding = System.Text.Encoding.UTF8;

            // The XmlWriter buffers into cStringBuilder, which GetBase64String later reads back.
            this.cXmlWriter = XmlWriter.Create(this.cStringBuilder, lSettings);
            this.cWriter = new SerializationWriterXml(this.cXmlWriter);
        }

        public override void StartBlock(string pKey)
        {
            this.cWriter.StartBlock(pKey);
        }

        public override void SetAttr(string pAttrName, string pValue)
        {
            this.cWriter.SetAttr(pAttrName, pValue);
        }

        public override void EndBlock()
        {
            this.cWriter.EndBlock();
        }

        public string GetBase64String()
        {
            // Flush pushes buffered XML into the builder first; call this after the last EndBlock
            // so the text is complete.
            this.cXmlWriter.Flush();
            var lInput = this.cStringBuilder.ToString();
            var lBytes = System.Text.Encoding.UTF8.GetBytes(lInput);
            var lBase64 = Convert.ToBase64String(lBytes);
            return lBase64;
        }

    }

    public class SerializationReaderBase64String : SerializationReader
    {

        private SerializationReaderXml cReader;

        public SerializationReaderBase64String(string pInput)
        {
            // Reverses GetBase64String: base64 to UTF-8 bytes to XML text, then read through the
            // same XML reader wrapper.
            byte[] lData = Convert.FromBase64String(pInput);
            string lConvertedString = System.Text.Encoding.UTF8.GetString(lData, 0, lData.Length);

            var lXmlReader = XmlReader.Create(new System.IO.StringReader(lConvertedString));
            this.cReader = new SerializationReaderXml(lXmlReader);
        }

        public override ReaderState State
        {
            get { return this.cReader.State; }
        }

        public override string BlockName
        {
            get { return this.cReader.BlockName; }
        }

        public override void Read()
        {
            this.cReader.Read();
        }

        public override string GetAttr(string pAttrName)
        {
            return this.cReader.GetAttr(pAttrName);
        }
    }

    public class SerializationWriterXml : SerializationWriter
    {
        private XmlWriter cWriter;
        public SerializationWriterXml(XmlWriter pWriter)
        {
            this.cWriter = pWriter;
        }

        public override void StartBlock(string pKey)
        {
            this.cWriter.WriteStartElement(pKey);
        }

        public override void SetAttr(string pAttrName, string pValue)
        {
            // Null and empty values write no attribute; the reader maps the missing attribute back
            // to an empty string.
            if (pValue == null) return;
            if (pValue == string.Empty) return;

            this.cWriter.WriteAttributeString(pAttrName, pValue);
        }

        public override void EndBlock()
        {
            cWriter.WriteEndElement();
        }
    }

    public class SerializationReaderXml : SerializationReader
    {
        private XmlReader cReader;

        public SerializationReaderXml(XmlReader pReader)
        {
            this.cReader = pReader;
        }

        public override ReaderState State
        {
            get
            {
                // Element starts count as BlockStart and end tags as BlockEnd. Text and
                // whitespace are Other.
                if (this.cReader.NodeType == XmlNodeType.Element)
                {
                    return ReaderState.BlockStart;
                }
                else if (this.cReader.NodeType == XmlNodeType.EndElement)
                {
                    return ReaderState.BlockEnd;
                }
                else
                {
                    return ReaderState.Other;
                }
            }
        }

        public override string BlockName
        {
            get { return this.cReader.Name; }
        }

        /// <summary>
        /// A fresh XmlReader sits before the first node with State Other, so the first seek loop in
        /// Restore performs the initial Read; a false return means the input ended.
        /// </summary>
        public override void Read()
        {
            if (!this.cReader.Read())
            {
                throw new System.IO.EndOfStreamException("Premature end of XML");
            }
        }

        public override string GetAttr(string pAttrName)
        {
            // GetAttribute reads attributes of the current element; an absent attribute becomes an
            // empty string, so callers never see null from this reader.
            string lRet = this.cReader.GetAttribute(pAttrName);
            if (lRet == null)
            {
                return string.Empty;
            }
            else
            {
                return lRet;
            }
        }
    }

}
