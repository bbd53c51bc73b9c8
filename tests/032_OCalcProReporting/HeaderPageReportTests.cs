/*
 * Checks the header-page report of the P032 reporting plug-in on a host loaded from reports.pplx.
 * The tests cover the pole header and load-case texts, notes added to the structure, and a pole
 * stripped of its environments. Each test builds its own host in a using block, so edits made by
 * one test never reach another. The document's texts are gathered into a list, and Assert.Contains
 * on that list matches whole entries only.
 */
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
                // The report's applicability is asked directly with the main structure; a false
                // here stops the test before any document is built.
                Assert.True(lReport.IsApplicable(lMain, lMain.GetMainStructure()));
                List<string> lTexts = DocumentText.Texts(lMain.RunReport(lReport));
                Assert.Contains("SDG&E Header Page", lTexts);
                Assert.Contains("P-200", lTexts);
                Assert.Contains("PM-4711", lTexts);
                Assert.Contains("GO 95 Heavy", lTexts);
                // Because list entries are matched whole, "56.4" has to be a text of its own, not
                // part of a longer line.
                Assert.Contains("56.4", lTexts);
                Assert.Contains("Pass", lTexts);
                // Empty aux values are quoted to keep them from number formatting; the quotes never show.
                Assert.DoesNotContain("\"\"", lTexts);
            }
        }

        /// <summary>A clearance analysis note whose grid holds "Fail" fails the clearance; a summary note is printed.</summary>
        [Fact]
        public void ClearanceAndSummaryNotesByTheirKind()
        {
            using (PPLMain lMain = ReportDocument.Host("reports.pplx"))
            {
                // Both notes are built detached and only reach the report once added as children
                // of the main structure.
                PPLNotes lClearance = new PPLNotes(null), lSummary = new PPLNotes(null);
                lClearance.SetValue("Description", "Clearance Analysis");
                lClearance.SetValue("Grid", "Span 1: Fail");
                lSummary.SetValue("Description", "Pole Summary");
                lSummary.SetValue("Contents", "Replace the crossarm");
                lMain.GetMainStructure().AddChild(lClearance);
                lMain.GetMainStructure().AddChild(lSummary);
                List<string> lTexts = DocumentText.Texts(lMain.RunReport(new P032::OCalcProReporting.Report()));
                Assert.Contains("Fail", lTexts);
                Assert.Contains("Replace the crossarm", lTexts);
            }
        }

        [Fact]
        public void PoleWithoutLoadCasesStillGetsItsPage()
        {
            using (PPLMain lMain = ReportDocument.Host("reports.pplx"))
            {
                PPLPole lPole = lMain.GetMainStructure();
                // FindAll returns a separate list, so RemoveChild can change Children while
                // ForEach walks that copy.
                lPole.Children.FindAll(e => e is PPLEnvironment).ForEach(lPole.RemoveChild);
                List<string> lTexts = DocumentText.Texts(lMain.RunReport(new P032::OCalcProReporting.Report()));
                // With every PPLEnvironment gone there are no load cases, yet the "Loading
                // Results" heading must still be emitted.
                Assert.Contains("Loading Results", lTexts);
            }
        }
    }
}
