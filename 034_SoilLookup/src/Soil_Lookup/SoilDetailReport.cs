using System.Windows.Forms;

namespace Soil_Lookup
{
    /// <summary>
    /// Shows one map unit's attributes from the spatial service and the tabular soil rows returned
    /// for it (components, horizons, textures, sand/silt/clay fractions).
    /// </summary>
    public class SoilDetailReport : Form
    {
        public SoilDetailReport(SoilDataManager.SoilPolygonSet pSoilPolygonSet)
        {
            Text = "Soil Details";
            ClientSize = new System.Drawing.Size(800, 500);
            Label lMapUnit = new Label { Dock = DockStyle.Top, Height = 40, Text =
                "Area Symbol: " + pSoilPolygonSet.AreaSymbol + "   Map Unit Symbol: " + pSoilPolygonSet.MuSym + "   Map Unit Key: " + pSoilPolygonSet.MuKey +
                "   Acres: " + pSoilPolygonSet.MuAreaAcres + "\nTexture: " + (pSoilPolygonSet.cDataTable == null ? "" : pSoilPolygonSet.SoilTextureSummary) };
            DataGridView lGrid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, DataSource = pSoilPolygonSet.cDataTable };
            Button lClose = new Button { Dock = DockStyle.Bottom, Text = "Close", DialogResult = DialogResult.OK };
            Controls.Add(lGrid);
            Controls.Add(lMapUnit);
            Controls.Add(lClose);
            AcceptButton = lClose;
        }
    }
}
