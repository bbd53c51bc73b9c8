/*
 * Runs the OCalcProReporting side-view report on the sample pole. It checks the view's title, the
 * legend lines numbering the crossarm and the span, and that the document holds one image.
 */
extern alias P010;
using PPL_Lib;
using Xunit;
using static Tests.ReportDocument;

namespace Tests
{
    public class SchematicViewTests
    {
        [Fact]
        public void DrawsTheLoadedPolesSideViewWithItsLegend()
        {
            using (PPLMain lMain = Host("sample.pplx"))
            {
                P010::OCalcProReporting.Report lReport = new P010::OCalcProReporting.Report();
                Assert.True(Offered(lMain, lReport));
                MigraDocCore.DocumentObjectModel.Document lDocument = lMain.RunReport(lReport);
                string lText = Text(lDocument);
                Assert.Contains("Side View: WoodPole P-100", lText);
                Assert.Contains("1  CrossArm 8ft Arm", lText);
                Assert.Contains("3  Span Primary", lText);
                Assert.Single(Images(lDocument));
            }
        }
    }
}
