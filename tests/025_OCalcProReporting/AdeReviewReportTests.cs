/*
 * Runs the reporting plug-in's ADE review report on a host loaded with reports.pplx. It then reads
 * back every text and image file of the produced document, checking the header, pole data, span
 * order, guys, owners and three drawn views.
 */
extern alias P025;
using System.Collections.Generic;
using System.IO;
using PPL_Lib;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in the same xUnit collection do not run in parallel with one another.
    /// </summary>
    [Collection("WinForms")]
    public class AdeReviewReportTests
    {
        [Fact]
        public void ReportsPoleCapacityElementsGuysAndOwnersWithViews()
        {
            using (PPLMain lMain = ReportDocument.Host("reports.pplx"))
            {
                P025::OCalcProReporting.Report lReport = new P025::OCalcProReporting.Report();
                Assert.True(lReport.IsApplicable(lMain, lMain.GetMainStructure()));
                List<string> lImages = new List<string>();
                // Texts returns the document's texts and adds each image file it finds to the
                // list.
                List<string> lTexts = DocumentText.Texts(lMain.RunReport(lReport), lImages);

                Assert.Contains("O-Calc® Pro - ADE Review Report", lTexts);
                Assert.Contains("PM-4711", lTexts);
                Assert.Contains("Heavy", lTexts);
                // Spans under the arm and on the pole, top down, with their sag and tension.
                int lPrimary = lTexts.IndexOf("336 ACSR"), lTelco = lTexts.IndexOf("Fiber 0.7in");
                // Greater than zero means the primary span is not the first text, and the telco
                // span must follow it in the top-down order.
                Assert.True(lPrimary > 0 && lTelco > lPrimary);
                Assert.Contains("1500", lTexts);
                Assert.Contains(lTexts, t => t.StartsWith("▶ Screw Anchor"));
                Assert.Contains(lTexts, t => t.Contains("Down Guy (3/8 EHS)"));
                Assert.Contains("Telco", lTexts);
                // 3-D view, side view, overhead view, each drawn to a file.
                Assert.Equal(3, lImages.Count);
                // An image that was listed but never written would have length zero.
                Assert.All(lImages, i => Assert.True(new FileInfo(i).Length > 0));
            }
        }
    }
}
