// Stand-in for the host pieces the CU Item Mapping form (004) calls (PPL_Lib): a catalog's name and its save back to
// the catalog file (working data included), and the reporting tokens an Excel template is filled with.
// Written from how the part calls it; not the host's own code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Xml;

namespace PPL_Lib
{
    public partial class PPLCatalogManager
    {
        public partial class CatalogDefinition
        {
            /// <summary>The catalog's name: its file name without the extension.</summary>
            public string cName;
            /// <summary>The catalog file it was loaded from and is saved to.</summary>
            public string cPath;

            /// <summary>Writes the catalog's elements, with their working data, back to its file in the layout
            /// LoadCatalog reads; unless pSilent, says so in a message.</summary>
            public void SaveCatalog(bool pSilent)
            {
                if (cCatalog.pplTreeBase1.Nodes.Count == 0) return;
                PPLMain.WriteSceneDocument(new XmlTextWriter(cPath, Encoding.UTF8), ((PPLElement)cCatalog.pplTreeBase1.Nodes[0].Tag).Parent);
                if (!pSilent) PPLMessageBox.Show("Catalog saved to " + cPath, "Save Catalog");
            }
        }
    }

    public partial class PPLElement
    {
        /// <summary>Every element below this one, at any depth (for a pole: every element on it).</summary>
        public PPLElementCollection GetElementList()
        {
            PPLElementCollection lList = new PPLElementCollection();
            foreach (PPLElement lChild in Children)
            {
                lList.Add(lChild);
                lList.AddRange(lChild.GetElementList());
            }
            return lList;
        }
    }

    public partial class ReportItems
    {
        /// <summary>The tokens a report template holds, "%Name%" for each report parameter (e.g. %Pole_ID%,
        /// %Pole_Class%, %Pole_Mfg_Length%), with the parameter's value as text.</summary>
        public Dictionary<string, string> BuildReportingTokens()
        {
            Dictionary<string, string> lTokens = new Dictionary<string, string>();
            foreach (FieldInfo lField in typeof(ReportParameters).GetFields())
            {
                object lValue = lField.GetValue(cReportParameters);
                lTokens["%" + lField.Name + "%"] = lValue is double ? ((double)lValue).ToString("0.##", CultureInfo.InvariantCulture) : Convert.ToString(lValue);
            }
            return lTokens;
        }
    }
}
