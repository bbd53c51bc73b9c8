// Stand-in for the host's structure serializer (PPL_Lib). The layout it reads and writes is the stand-in's own:
// <Name><ElementClass Guid="..."><VALUE NAME="key" TYPE="String|Double|Int32|Boolean">text</VALUE>...child elements...</ElementClass></Name>
using System;
using System.Globalization;
using System.Xml;

namespace PPL_Lib
{
    public partial class PPLSerializer
    {
        private readonly XmlDocument cDocument = new XmlDocument();
        private XmlElement cRoot;

        /// <summary>pName is the element that wraps the serialized elements when saved, e.g. "PPLScene".</summary>
        public PPLSerializer(string pName)
        {
            cRoot = cDocument.CreateElement(string.IsNullOrEmpty(pName) ? "PPLScene" : pName);
            cDocument.AppendChild(cRoot);
        }

        public bool IsLoaded { get; private set; }

        /// <summary>Reads the element the reader stands on, with everything inside it.</summary>
        public void LoadFromXMLstream(XmlReader pReader)
        {
            while (pReader.NodeType != XmlNodeType.Element)
                if (!pReader.Read()) throw new Exception("Unexpected end of XML");
            cDocument.RemoveAll();
            cRoot = (XmlElement)cDocument.ReadNode(pReader);
            cDocument.AppendChild(cRoot);
            IsLoaded = true;
        }

        public void SaveToXMLstream(XmlWriter pWriter)
        {
            cRoot.WriteTo(pWriter);
        }

        /// <summary>Reads every element of pElement's class at the top (a catalog's folders side by side) into pElement.</summary>
        internal void ReadInto(PPLElement pElement)
        {
            bool lFound = false;
            foreach (XmlNode lNode in cRoot.ChildNodes)
            {
                if (lNode is XmlElement && lNode.Name == pElement.GetType().Name)
                {
                    Read((XmlElement)lNode, pElement);
                    lFound = true;
                }
            }
            if (!lFound) throw new Exception(pElement.GetType().Name + " element not found in " + cRoot.Name);
        }

        internal void Write(PPLElement pElement)
        {
            cRoot.AppendChild(Write(pElement, cDocument));
        }

        private static void Read(XmlElement pNode, PPLElement pElement)
        {
            Guid lGuid;
            if (Guid.TryParse(pNode.GetAttribute("Guid"), out lGuid)) pElement.Guid = lGuid;
            foreach (XmlNode lNode in pNode.ChildNodes)
            {
                XmlElement lChild = lNode as XmlElement;
                if (lChild == null || pElement.ReadWorkingData(lChild)) continue;
                if (lChild.Name == "VALUE")
                {
                    pElement.SetValue(lChild.GetAttribute("NAME"), ParseValue(lChild.GetAttribute("TYPE"), lChild.InnerText));
                    continue;
                }
                Type lType = typeof(PPLElement).Assembly.GetType("PPL_Lib." + lChild.Name);
                if (lType == null || !typeof(PPLElement).IsAssignableFrom(lType))
                    throw new Exception("Unknown element \"" + lChild.Name + "\"");
                PPLElement lElement = (PPLElement)Activator.CreateInstance(lType, new object[] { null });
                Read(lChild, lElement);
                pElement.AddChild(lElement);
            }
        }

        private static XmlElement Write(PPLElement pElement, XmlDocument pDocument)
        {
            XmlElement lNode = pDocument.CreateElement(pElement.GetType().Name);
            lNode.SetAttribute("Guid", pElement.Guid.ToString());
            foreach (string lKey in pElement.Keys)
            {
                object lValue = pElement.GetValue(lKey);
                XmlElement lValueNode = pDocument.CreateElement("VALUE");
                lValueNode.SetAttribute("NAME", lKey);
                lValueNode.SetAttribute("TYPE", lValue == null ? "String" : lValue.GetType().Name);
                lValueNode.InnerText = Convert.ToString(lValue, CultureInfo.InvariantCulture) ?? "";
                lNode.AppendChild(lValueNode);
            }
            pElement.WriteWorkingData(lNode);
            foreach (PPLElement lChild in pElement.Children)
                lNode.AppendChild(Write(lChild, pDocument));
            return lNode;
        }

        private static object ParseValue(string pType, string pText)
        {
            switch (pType)
            {
                case "Double": return double.Parse(pText, CultureInfo.InvariantCulture);
                case "Int32": return int.Parse(pText, CultureInfo.InvariantCulture);
                case "Boolean": return bool.Parse(pText);
                default: return pText;
            }
        }
    }
}
