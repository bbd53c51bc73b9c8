/*
 * Checks the change report between two versions of a pole. It is offered only when a second
 * structure sits under the groundline, and it lists changed, removed and added elements with the
 * values that differ. When one version is a copy of the other, elements are paired one to one, so
 * only changes are listed.
 */
extern alias P016;
using PPL_Lib;
using Xunit;
using static Tests.ReportDocument;

namespace Tests
{
    public class MakeReadyTests
    {
        [Fact]
        public void ListsTheChangesBetweenTheTwoVersions()
        {
            using (PPLMain lMain = Host("versions.pplx"))
            {
                // Gives the second element under the groundline a species, so the report shows a
                // change from an empty value.
                lMain.cCurrentGroundlineElement.Children[1].SetValue("Species", "SOUTHERN PINE");
                P016::OCalcProReporting.Report lReport = new P016::OCalcProReporting.Report();
                Assert.True(Offered(lMain, lReport));
                string lText = Text(lMain.RunReport(lReport));
                Assert.Contains("Change Element : WoodPole P-100 Existing", lText);
                Assert.Contains("Change : Class from \"3\" to \"2\"", lText);
                Assert.Contains("Change : Species from \"\" to \"SOUTHERN PINE\"", lText);
                Assert.Contains("Remove Element : CrossArm 8ft Arm", lText);
                Assert.Contains("Add Element : CrossArm 10ft Arm", lText);
                Assert.Contains("Weight = \"55\"", lText);
                // The ActiveVersion value is left out of the listed changes.
                Assert.DoesNotContain("ActiveVersion", lText);
            }
        }

        [Fact]
        public void VersionCopiedFromTheOtherIsMatchedElementByElement()
        {
            using (PPLMain lMain = Host("sample.pplx"))
            {
                P016::OCalcProReporting.Report lReport = new P016::OCalcProReporting.Report();
                Assert.False(Offered(lMain, lReport));
                // A second host loads the same file and its main structure is taken as the copy;
                // only one coordinate changes, so every element has an unchanged twin.
                PPLPole lCopy = Host("sample.pplx").GetMainStructure();
                lCopy.Children[0].SetValue("CoordinateZ", 400.0);
                lMain.cCurrentGroundlineElement.AddChild(lCopy);
                Assert.True(Offered(lMain, lReport));

                string lText = Text(lMain.RunReport(lReport));
                Assert.Contains("Change Element : CrossArm 8ft Arm", lText);
                // 390 is the sample's value and 400 the value set on the copy.
                Assert.Contains("Change : CoordinateZ from \"390\" to \"400\"", lText);
                Assert.DoesNotContain("Remove Element", lText);
                Assert.DoesNotContain("Add Element", lText);
            }
        }
    }
}
