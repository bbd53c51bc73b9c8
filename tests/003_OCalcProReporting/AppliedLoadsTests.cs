/*
 * Runs the OCalcProReporting applied-loads report on the sample pole with the wind turned to π/2.
 * It checks the load case name, one table of each element's loads and one chart image.
 */
extern alias P003;
using System;
using System.Linq;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using PPL_Lib;
using Xunit;
using static Tests.ReportDocument;

namespace Tests
{
    public class AppliedLoadsTests
    {
        static string CellText(Cell pCell)
        {
            // Joins the Text runs inside each paragraph's FormattedText elements; text placed
            // directly in a paragraph isn't counted.
            return string.Concat(pCell.Elements.OfType<Paragraph>().SelectMany(p => p.Elements.OfType<FormattedText>()).SelectMany(f => f.Elements.OfType<Text>()).Select(t => t.Content));
        }

        [Fact]
        public void TabulatesEachElementsLoadsUnderTheLoadCaseWithTheChart()
        {
            using (PPLMain lMain = Host("sample.pplx"))
            {
                lMain.cLoadCase.cWindAngle = Math.PI / 2;
                P003::OCalcProReporting.Report lReport = new P003::OCalcProReporting.Report();
                Assert.True(Offered(lMain, lReport));
                MigraDocCore.DocumentObjectModel.Document lDocument = lMain.RunReport(lReport);
                string lText = Text(lDocument);
                Assert.Contains("NESC Light", lText);
                // Row 2, column 1 holds the wind angle in degrees: π/2 radians gives 90.
                Assert.Equal("90", CellText(lDocument.LastSection.Elements.OfType<Table>().Single().Rows[2].Cells[1]));
                // Arm at 390 in on a pole buried 72 in; span tension 900 lbs across the wind, wind 9 psf on 0.5 in x 900 in, weights 40 + 5 + 0.01 x 900.
                Table lTable = lDocument.LastSection.Elements.OfType<Table>().Single();
                Assert.Equal(5, lTable.Rows.Count);
                // Row 4 follows the figures above: (390 − 72) in = 318 in = 26.5 ft; tension 900;
                // 9 psf × (0.5 × 900) in² / 144 = 28.125, shown as 28.13; and 40 + 5 + 9 = 54.
                Assert.Equal(new[] { "26.5", "900", "28.13", "54" }, Enumerable.Range(0, 4).Select(c => CellText(lTable.Rows[4].Cells[c])));
                Assert.Single(Images(lDocument));
            }
        }
    }
}
