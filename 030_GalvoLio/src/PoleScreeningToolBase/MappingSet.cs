/*
 * Loads a screening tool's XML mapping into two lookups: framing keys to spacing numbers, and
 * element keys to catalog element names. SetFraming picks the current framing by key. GetElement
 * resolves a mapped name by searching each loaded catalog's tree depth first and returns a copy of
 * the first match. Load must run before either lookup finds anything.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using PPL_Lib;

namespace PoleScreeningToolBase
{
    /// <summary>
    /// The mapping config of a screening tool, an XML file:
    /// &lt;Mapping&gt;&lt;Framing Key="Type 1" PowerSpacingIn="12" ServiceSpacingIn="12" BottomCommHeightFt="18" CommsSpacingIn="12"/&gt;
    /// &lt;Element Key="Cross Arm" Catalog="name of a catalog element"/&gt;...&lt;/Mapping&gt;
    /// </summary>
    public class MappingSet
    {
        public class FramingMapping
        {
            /// <summary>
            /// Parsed from the Framing attributes of the same names.
            /// </summary>
            public double cPowerSpacingIn, cServiceSpacingIn, cBottomCommHeightFt, cCommsSpacingIn;
        }

        /// <summary>
        /// Keyed by the Key attribute; a repeated key keeps the last entry read.
        /// </summary>
        private Dictionary<string, FramingMapping> cFramings = new Dictionary<string, FramingMapping>();
        private Dictionary<string, string> cElements = new Dictionary<string, string>();
        /// <summary>The framing SetFraming chose; null when its key is not mapped.</summary>
        public FramingMapping cCurrentFramingMapping;

        /// <summary>
        /// A file that fails to load throws before the clears, so the previous mappings stay in
        /// place; cCurrentFramingMapping is not reset by a reload.
        /// </summary>
        public void Load(string pPath)
        {
            XmlDocument lDocument = new XmlDocument();
            lDocument.Load(pPath);
            cFramings.Clear();
            cElements.Clear();
            // A missing numeric attribute reads as an empty string, and Number then throws on it.
            foreach (XmlElement lNode in lDocument.SelectNodes("/Mapping/Framing"))
                cFramings[lNode.GetAttribute("Key")] = new FramingMapping
                {
                    cPowerSpacingIn = Number(lNode, "PowerSpacingIn"), cServiceSpacingIn = Number(lNode, "ServiceSpacingIn"),
                    cBottomCommHeightFt = Number(lNode, "BottomCommHeightFt"), cCommsSpacingIn = Number(lNode, "CommsSpacingIn")
                };
            // An Element without a Catalog attribute maps its key to an empty name.
            foreach (XmlElement lNode in lDocument.SelectNodes("/Mapping/Element"))
                cElements[lNode.GetAttribute("Key")] = lNode.GetAttribute("Catalog");
        }

        private static double Number(XmlElement pNode, string pName)
        {
            // The invariant culture means "12.5" parses the same under any regional setting.
            return double.Parse(pNode.GetAttribute(pName), CultureInfo.InvariantCulture);
        }

        public void SetFraming(string pKey)
        {
            // An unknown key sets cCurrentFramingMapping to null.
            cFramings.TryGetValue(pKey, out cCurrentFramingMapping);
        }

        /// <summary>A copy of the first catalog element (depth first) whose name is the one mapped to the key, or null.</summary>
        public PPLElement GetElement(PPLMain pPPLMain, string pKey)
        {
            string lName;
            if (!cElements.TryGetValue(pKey, out lName)) return null;
            // Catalogs are searched in list order, and the first one holding the name wins.
            foreach (PPLCatalogManager.CatalogDefinition lCatalog in pPPLMain.cCatalogManager.cCatalogs)
            {
                PPLElement lFound = Find(lCatalog.cCatalog.pplTreeBase1.Nodes, lName);
                if (lFound != null) return lFound.CopyElement();
            }
            return null;
        }

        private static PPLElement Find(TreeNodeCollection pNodes, string pName)
        {
            foreach (TreeNode lNode in pNodes)
            {
                PPLElement lElement = lNode.Tag as PPLElement;
                // Folder elements never match by name, but their child nodes are still searched;
                // each node is checked before its children.
                if (lElement != null && !(lElement is PPLCatalogFolder) && lElement.DisplayedName(PPLElement.DISPLAY_NAME_MODE.STANDARD) == pName) return lElement;
                PPLElement lFound = Find(lNode.Nodes, pName);
                if (lFound != null) return lFound;
            }
            return null;
        }
    }
}
