extern alias P032;
using System.Collections.Generic;
using PPL_Lib;
using Xunit;

namespace Tests
{
    [Collection("WinForms")]
    public class HeaderPageReportTests
    {
        [Fact]
        public void ShowsPoleHeaderAndLoadCaseVerdict()
        {
            using (PPLMain lMain = ReportDocument.Host("reports.pplx"))
            {
                P032::OCalcProReporting.Report lReport = new P032::OCalcProReporting.Report();
                Assert.True(lReport.IsApplicable(lMain, lMain.GetMainStructure()));
                List<string> lTexts = DocumentText.Texts(lMain.RunReport(lReport));
                Assert.Contains("SDG&E Header Page", lTexts);
                Assert.Contains("P-200", lTexts);
                Assert.Contains("PM-4711", lTexts);
                Assert.Contains("GO 95 Heavy", lTexts);
                Assert.Contains("56.4", lTexts);
                Assert.Contains("Pass", lTexts);
                // Empty aux values are quoted to keep them from number formatting; the quotes never show.
                Assert.DoesNotContain("\"\"", lTexts);
            }
        }

        [Fact]
        public void PoleWithoutLoadCasesStillGetsItsPage()
        {
            using (PPLMain lMain = ReportDocument.Host("reports.pplx"))
            {
                PPLPole lPole = lMain.GetMainStructure();
                lPole.Children.FindAll(e => e is PPLEnvironment).ForEach(lPole.RemoveChild);
                List<string> lTexts = DocumentText.Texts(lMain.RunReport(new P032::OCalcProReporting.Report()));
                Assert.Contains("Loading Results", lTexts);
            }
        }
    }
}
