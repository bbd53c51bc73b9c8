using System.IO;
using PPL_Lib;

namespace Tests
{
    /// <summary>The sample catalog (a wood pole; arm, insulator, anchor, load case, spans, guy) and 030's mapping config the screening tools read.</summary>
    public static class ScreeningData
    {
        /// <summary>Loads the catalog into the host; returns the mapping config's path.</summary>
        public static string Prepare(PPLMain pMain, string pDir)
        {
            Directory.CreateDirectory(pDir);
            pMain.cCatalogManager.LoadCatalog(ReportDocument.Data("catalog.pplx"), PPLCatalogForm.CATALOG_TYPE.WOOD_POLE);
            return Path.GetFullPath(Path.Combine("..", "..", "..", "..", "030_GalvoLio", "PoleScreeningMapping.xml"));
        }
    }
}
