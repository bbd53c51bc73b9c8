using System.IO;
using System.Linq;
using System.Xml.Linq;
using PPL_Lib;

namespace Tests
{
    /// <summary>Catalogs (a wood pole; arm, insulator, anchor, load case, spans, guy) and the mapping config the screening tools read.</summary>
    public static class ScreeningData
    {
        static XElement E(string pClass, string pName, params object[] pValues)
        {
            XElement lE = new XElement(pClass, new XElement("VALUE", new XAttribute("NAME", "Description"), new XAttribute("TYPE", "String"), pName));
            for (int i = 0; i < pValues.Length; i += 2)
                lE.Add(new XElement("VALUE", new XAttribute("NAME", pValues[i]), new XAttribute("TYPE", pValues[i + 1] is string ? "String" : "Double"), pValues[i + 1]));
            return lE;
        }

        static string Catalog(string pDir, string pName, params XElement[] pElements)
        {
            string lPath = Path.Combine(pDir, pName);
            new XElement("PPL", new XElement("PPLScene", new XElement("PPLCatalogFolder", pElements))).Save(lPath);
            return lPath;
        }

        /// <summary>Loads both catalogs into the host and writes the mapping config; returns its path.</summary>
        public static string Prepare(PPLMain pMain, string pDir)
        {
            Directory.CreateDirectory(pDir);
            pMain.cCatalogManager.LoadCatalog(Catalog(pDir, "poles.pplx", E("PPLWoodPole", "40-4 SP", "Class", "4", "PoleMfgLength", 480.0,
                "LengthInInches", 480.0, "BuryDepthInInches", 72.0, "Species", "SOUTHERN PINE", "Species Code", "NESC")), PPLCatalogForm.CATALOG_TYPE.WOOD_POLE);
            pMain.cCatalogManager.LoadCatalog(Catalog(pDir, "parts.pplx", E("PPLCrossArm", "Arm"), E("PPLInsulator", "Pin"), E("PPLAnchor", "Anchor"),
                E("PPLEnvironment", "Heavy"), E("PPLSpan", "Primary Wire", "SpanType", "Primary"), E("PPLSpan", "Telco Cable", "SpanType", "Telco"),
                E("PPLGuyBrace", "Guy", "Type", "Down")), PPLCatalogForm.CATALOG_TYPE.DEFAULT);
            string[] lMap = { "Cross Arm", "Arm", "Alley Arm", "Arm", "Comm Arm", "Arm", "Pole Extension", "Arm", "Pin Insulator", "Pin", "Post Insulator", "Pin",
                "Deadend Insulator", "Pin", "Underhung Insulator", "Pin", "Davit Insulator", "Pin", "Spool Insulator", "Pin", "Bolt", "Pin", "J-Hook", "Pin",
                "Guy Anchor", "Anchor", "Default LoadCase", "Heavy", "Primary", "Primary Wire", "Medium Copper", "Primary Wire", "Telco", "Telco Cable", "Down Guy", "Guy" };
            string lPath = Path.Combine(pDir, "mapping.xml");
            new XElement("Mapping", new XElement("Framing", new XAttribute("Key", "Type 1"), new XAttribute("PowerSpacingIn", 12), new XAttribute("ServiceSpacingIn", 12),
                new XAttribute("BottomCommHeightFt", 18), new XAttribute("CommsSpacingIn", 12)),
                Enumerable.Range(0, lMap.Length / 2).Select(i => new XElement("Element", new XAttribute("Key", lMap[2 * i]), new XAttribute("Catalog", lMap[2 * i + 1])))).Save(lPath);
            return lPath;
        }
    }
}
