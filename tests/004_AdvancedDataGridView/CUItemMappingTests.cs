/*
 * Tests the Bill_of_Materials CU Item Mapping form end to end. It builds a CU list and a delivery
 * template as Excel workbooks, loads a copied catalog and picks that catalog and the list through
 * the form's menus. It then pastes CU values against two catalog rows, saves, and chooses the
 * template. A pole is then assembled from the saved catalog's elements and loaded, and CreateBOM
 * writes the workbook whose cells are checked last.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Bill_of_Materials;
using ClosedXML.Excel;
using PPL_Lib;
using Xunit;

namespace Tests
{
    public class CUItemMappingTests
    {
        /// <summary>
        /// Finds an entry by its text in the form's first MenuStrip.
        /// </summary>
        static ToolStripItem Item(Form pForm, string pText)
        {
            return HostDriver.FindItem(HostDriver.Find<MenuStrip>(pForm, m => true), pText);
        }

        /// <summary>
        /// Takes the arguments as triples of sheet name, cell address and text; a sheet is created
        /// the first time its name appears, so one sheet can take several cells.
        /// </summary>
        static void Workbook(string pPath, params string[] pSheetCellText)
        {
            using (XLWorkbook lBook = new XLWorkbook())
            {
                for (int i = 0; i < pSheetCellText.Length; i += 3)
                {
                    IXLWorksheet lSheet;
                    if (!lBook.TryGetWorksheet(pSheetCellText[i], out lSheet)) lSheet = lBook.AddWorksheet(pSheetCellText[i]);
                    lSheet.Cell(pSheetCellText[i + 1]).SetValue(pSheetCellText[i + 2]);
                }
                lBook.SaveAs(pPath);
            }
        }

        /// <summary>CU values pasted against catalog elements are saved into the catalog; a pole built from that catalog
        /// gets a bill of materials listing its mapped elements under the template's %BOM% with its tokens filled.</summary>
        [Fact]
        public void MapsCatalogElementsToCUsAndCreatesTheBillOfMaterials()
        {
            // A fresh folder per run, named with a GUID, so the copied catalog and the output
            // workbook start from nothing.
            string lDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bom004_" + Guid.NewGuid().ToString("N"))).FullName;
            string lCatalog = Path.Combine(lDir, "catalog.pplx"), lList = Path.Combine(lDir, "cu.xlsx"), lTemplate = Path.Combine(lDir, "template.xlsx");
            File.Copy(ReportDocument.Data("catalog.pplx"), lCatalog);
            // The list's first row gives the mapping columns, which become grid columns after
            // Catalog.
            Workbook(lList, "CU", "A1", "CU Number", "CU", "B1", "Quantity", "CU", "C1", "Unit");
            // Three tokens: the pole class and %BOM% on the BOM sheet, and the species on a second
            // sheet, Cover.
            Workbook(lTemplate, "BOM", "A1", "Class %Pole_Class% pole", "BOM", "B3", "%BOM%", "Cover", "A1", "%Pole_Species%");
            // Blanks the form's stored XLSXfile registry value before the form is built.
            PPLMain.PPLRegistry.SetValue("CU_Item_Mapping_Form", "XLSXfile", "");
            using (PPLMain lMain = new PPLMain())
            {
                lMain.cCatalogManager.LoadCatalog(lCatalog, PPLCatalogForm.CATALOG_TYPE.DEFAULT);
                using (CU_Item_Mapping_Form lForm = new CU_Item_Mapping_Form(lMain, true))
                {
                    lForm.Show();
                    HostDriver.ChooseInPopup(Item(lForm, "Select Catalog").PerformClick, "catalog");
                    HostDriver.Answer(lMain, Item(lForm, "Select CU Items List").PerformClick, lList + "|Open");
                    // The catalog is chosen again after the list is loaded; the grid then shows
                    // Catalog plus the list's three headings.
                    HostDriver.ChooseInPopup(Item(lForm, "Select Catalog").PerformClick, "catalog");
                    DataGridView lGrid = HostDriver.Find<DataGridView>(lForm, g => true);
                    Assert.Equal(new[] { "Catalog", "CU Number", "Quantity", "Unit" }, lGrid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                    Assert.Equal(8, lGrid.Rows.Count);

                    // Each pair is a catalog row's name and clipboard text of tab-separated CU
                    // values; the pin's text has only two fields, so its Unit stays empty.
                    foreach (string[] lPaste in new[] { new[] { "CrossArm Arm", "00417\t1\tEA\r\n" }, new[] { "Insulator Pin", "CU-PIN\t3" } })
                    {
                        lGrid.ClearSelection();
                        lGrid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == lPaste[0]).Selected = true;
                        Clipboard.SetText(lPaste[1]);
                        // OnKeyDown is protected, so Ctrl+V reaches the form through reflection.
                        typeof(Form).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lForm, new object[] { new KeyEventArgs(Keys.Control | Keys.V) });
                    }
                    Item(lForm, "Save").PerformClick();
                    // The template is picked through its open dialog and an OK, and the last
                    // caption met is "BOM Template".
                    Assert.Equal("BOM Template", HostDriver.Answer(lMain, Item(lForm, "Select Delivery Template").PerformClick, lTemplate + "|Open", "OK").Last());
                }

                // The pole: the saved catalog's pole carrying its arm (with the insulator) and an anchor without CU values.
                XmlDocument lDoc = new XmlDocument();
                lDoc.Load(lCatalog);
                XmlNode lFolder = lDoc.SelectSingleNode("//PPLCatalogFolder"), lPole = lFolder.SelectSingleNode("PPLWoodPole");
                lPole.AppendChild(lFolder.SelectSingleNode("PPLCrossArm")).AppendChild(lFolder.SelectSingleNode("PPLInsulator"));
                lPole.AppendChild(lFolder.SelectSingleNode("PPLAnchor"));
                // ReplaceChild returns the removed folder, and RemoveAll empties it, which
                // detaches the pole so the next line can move it under the new groundline.
                lFolder.ParentNode.ReplaceChild(lDoc.CreateElement("PPLGroundLine"), lFolder).RemoveAll();
                lDoc.SelectSingleNode("//PPLGroundLine").AppendChild(lPole);
                lDoc.Save(Path.Combine(lDir, "pole.pplx"));
                lMain.LoadPoleFromFile(Path.Combine(lDir, "pole.pplx"));

                using (CU_Item_Mapping_Form lBOM = new CU_Item_Mapping_Form(lMain, false))
                    HostDriver.Answer(lMain, lBOM.CreateBOM, "OK"); // under Mono the shell open of the saved file fails: a message says so
            }
            // The output workbook is named after the loaded pole file, with
            // _Bill_of_Materials.XLSX appended.
            using (XLWorkbook lBook = new XLWorkbook(Path.Combine(lDir, "pole_Bill_of_Materials.XLSX")))
            {
                IXLWorksheet lSheet = lBook.Worksheet("BOM");
                Assert.Equal("Class 4 pole", lSheet.Cell("A1").GetString());
                // Cells B3:D6 read row by row: the list's headings written where %BOM% stood, the
                // arm's 00417/1/EA, the pin's CU-PIN/3 with an empty unit, then a blank row, since
                // the anchor has no CU values.
                Assert.Equal(new[] { "CU Number", "Quantity", "Unit", "00417", "1", "EA", "CU-PIN", "3", "", "", "", "" },
                    Enumerable.Range(3, 4).SelectMany(r => Enumerable.Range(2, 3).Select(c => lSheet.Cell(r, c).GetString())));
                // Tokens are filled on every sheet, not only the one holding %BOM%.
                Assert.Equal("SOUTHERN PINE", lBook.Worksheet("Cover").Cell("A1").GetString());
            }
        }
    }
}
