/*
 * Runs the P035 span report on a host loaded from reports.pplx under two subtypes. With
 * SubtypeIndex 1 the report applies at once and yields two landscape sections with two chart
 * images that exist on disk. With SubtypeIndex 0 it applies only after an inventory selection is
 * made, and then yields one section.
 */
extern alias P035;
using System.Collections.Generic;
using System.IO;
using MigraDocCore.DocumentObjectModel;
using PPL_Lib;
using Xunit;

namespace Tests
{
    [Collection("WinForms")]
    public class SpanInfoReportTests
    {
        [Fact]
        public void AllSpansGetAPageWithTheirSagChart()
        {
            using (PPLMain lMain = ReportDocument.Host("reports.pplx"))
            {
                P035::OCalcProReporting.Report lReport = new P035::OCalcProReporting.Report { SubtypeIndex = 1 };
                Assert.True(lReport.IsApplicable(lMain, lMain.GetMainStructure()));
                Document lDocument = lMain.RunReport(lReport);
                Assert.Equal(2, lDocument.Sections.Count);
                List<string> lImages = new List<string>();
                // The second argument collects the image paths met while the texts are gathered;
                // the texts themselves are not used here.
                DocumentText.Texts(lDocument, lImages);
                Assert.Equal(2, lImages.Count);
                Assert.All(lImages, i => Assert.True(File.Exists(i)));
                Assert.Equal(Orientation.Landscape, lDocument.Sections[0].PageSetup.Orientation);
            }
        }

        [Fact]
        public void SelectedSpansFollowTheInventorySelection()
        {
            using (PPLMain lMain = ReportDocument.Host("reports.pplx"))
            {
                P035::OCalcProReporting.Report lReport = new P035::OCalcProReporting.Report { SubtypeIndex = 0 };
                PPLPole lPole = lMain.GetMainStructure();
                // With nothing selected in the inventory, subtype 0 must not be applicable.
                Assert.False(lReport.IsApplicable(lMain, lPole));
                // Selecting the first child of the pole's insulator is the step that makes the
                // selected-span report applicable.
                lMain.cInventory.Select(lPole.Children.Find(e => e is PPLInsulator).Children[0]);
                Assert.True(lReport.IsApplicable(lMain, lPole));
                Assert.Equal(1, lMain.RunReport(lReport).Sections.Count);
            }
        }
    }
}
