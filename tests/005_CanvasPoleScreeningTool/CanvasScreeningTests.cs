/*
 * Builds a pole from a Canvas screening submission. ScreeningData.Prepare loads the catalog and
 * returns the mapping path, the test writes a submission XML, and registry values under
 * HKCU\Software\CANVAS2OCP point the plug-in at the input, the mapping and the code. These values
 * must be written before the toolbar item is clicked, because the plug-in reads its paths from
 * there. The click is answered with "Process", and the test then checks the pole, crossarm, telco,
 * guy, load case and note that the host ends up holding.
 */
extern alias P005;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;
using PPL_Lib;
using Xunit;

namespace Tests
{
    public class CanvasScreeningTests
    {
        /// <summary>
        /// Takes label and value strings in pairs, so Group("Level", "2", "Type", "Telco") gives
        /// two Responses; with an odd count, the last string is dropped by the integer division.
        /// </summary>
        static XElement Group(params string[] pResponses)
        {
            return new XElement("ResponseGroup", Enumerable.Range(0, pResponses.Length / 2).Select(i => new XElement("Response",
                new XElement("Label", pResponses[2 * i]), new XElement("Value", pResponses[2 * i + 1]), new XElement("Type", "Text"))));
        }

        static XElement Section(string pName, params XElement[] pGroups)
        {
            return new XElement("Section", new XElement("Name", pName), pGroups);
        }

        /// <summary>Structure > Canvas Pole Screening: the submission's pole comes from the catalog (two folders side by
        /// side), its crossarm (with the catalog arm's CU value) primary,
        /// pole-face telco, guy and load case are built on it, and a note of the pole data is added.</summary>
        [Fact]
        public void BuildsTheSubmittedPole()
        {
            string lDir = Path.Combine(Path.GetTempPath(), "canvas_test");
            using (PPLMain lMain = new PPLMain())
            {
                string lMapping = ScreeningData.Prepare(lMain, lDir);
                string lInput = Path.Combine(lDir, "submission.xml");
                // Pole 40 ft, class 4, Southern Pine; a level 2 telco on the pole face with fore
                // and back lengths 40 and 30; a level 1 three-phase primary on a crossarm whose
                // back side is slack; and a guy at level 2 that names no zone.
                new XElement("Submission", new XAttribute("Id", "17"), new XElement("UserName", "u"), new XElement("FirstName", "f"), new XElement("LastName", "l"),
                    new XElement("ResponseID", "g"), new XElement("Date", "2020-01-01"), new XElement("Sections",
                    Section("Pole", Group("Pole ID", "P-17", "Length", "40", "Class", "4", "Species", "Southern Pine", "Circumference", "36", "Framing", "Type 1")),
                    Section("Span", Group("Level", "2", "Type", "Telco", "Construction", "On Pole", "Fore Length", "40", "Fore Angle", "10", "Back Length", "30", "Back Angle", "190"),
                        Group("Level", "1", "Type", "Primary", "Construction", "Crossarm", "Quantity", "3", "Fore Length", "50", "Fore Angle", "0",
                        "Back Length", "50", "Back Angle", "180", "Back Tension", "Slack")),
                    Section("Guys", Group("Level", "2", "Size", "0.375", "Lead Length", "20", "Angle", "0")))).Save(lInput);
                using (RegistryKey lKey = Registry.CurrentUser.CreateSubKey(@"Software\CANVAS2OCP"))
                {
                    lKey.SetValue("InputPath", lInput);
                    lKey.SetValue("MappingPath", lMapping);
                    lKey.SetValue("Code", "NESC");
                }
                lMain.AddPlugin(new P005::RenneRix.Plugin());
                lMain.Show();
                // Answer runs the click and answers its dialog with the "Process" button; the one
                // empty string means exactly one dialog appeared, and its caption was blank.
                Assert.Equal(new[] { "" }, HostDriver.Answer(lMain, HostDriver.FindItem(lMain.cToolStrip, "Canvas Pole Screening").PerformClick, "Process"));

                PPLPole lPole = lMain.GetPole();
                Assert.Equal("P-17", lPole.GetValueString("Pole Number"));
                // The description joins length, class and species: 40, 4 and Southern Pine give
                // "40-4 SP".
                Assert.Equal("40-4 SP", lPole.GetValueString("Description"));
                PPLElement lArm = lPole.Children.OfType<PPLCrossArm>().Single();
                // Quantity 3 in the primary group gives three insulators on the arm.
                Assert.Equal(3, lArm.Children.Count);
                // The leading zeros must survive the spreadsheet read, so the value is compared as
                // text, not as a number.
                Assert.Equal("00417", lArm.ReadWorkingDataStore("CU Code"));
                // Each insulator carries two spans, fore and back, so every inner sequence has two
                // entries.
                Assert.All(lArm.Children, i => Assert.Equal(new[] { 1800.0, 1800.0 }, i.Children.Select(s => s.GetValueDouble("SpanDistanceInInches"))));
                // Each span takes its own side's tension, and a sag template's midspan scales with its own length.
                Assert.All(lArm.Children, i => Assert.Equal(new[] { "Static", "Slack" }, i.Children.Select(s => s.GetValueString("Tension Type"))));
                PPLElement lTelco = lPole.Children.OfType<PPLInsulator>().Single();
                // The midspans keep the 40:30 ratio of the fore and back lengths, 0.36 per foot
                // (40 × 0.36 = 14.4, 30 × 0.36 = 10.8). Rounding to six places absorbs
                // floating-point error.
                Assert.Equal(new[] { 14.4, 10.8 }, lTelco.Children.Select(s => Math.Round(s.GetValueDouble("MidspanDeflection"), 6)));
                // 18 × 12 + 72 = 288 inches for the level 2 telco; the level 1 arm must sit above
                // it, so a lower level number means higher on the pole.
                Assert.Equal(18 * 12 + 72.0, lTelco.CoordinateZ);
                Assert.True(lArm.CoordinateZ > lTelco.CoordinateZ);
                // A guy given no zone takes the zone of the span whose level is nearest at or before its own: the telco's.
                PPLElement lGuy = lPole.Children.OfType<PPLAnchor>().Single().Children.Single();
                Assert.Equal(0.375, lGuy.GetValueDouble("Diameter"));
                // The guy lands at the telco's height, since level 2 is the nearest span level at
                // or before its own.
                Assert.Equal(lTelco.CoordinateZ, lGuy.CoordinateZ);
                Assert.Single(lPole.Children.OfType<PPLEnvironment>());
                Assert.Equal("Pole Data", lPole.Children.OfType<PPLNotes>().Single().GetValueString("Description"));
                Assert.True(lMain.AutoSummary);
            }
        }
    }
}
