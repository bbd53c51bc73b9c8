/*
 * Drives the pole screening command end to end. It writes a two-asset JSON submission into a fresh
 * temp folder, points the plugin at it through values under the current user's registry key, and
 * clicks the menu item while answering its dialogs. It then opens one saved pole file and reads
 * the CSV written beside the output folder. ElementTree supplies the recursive search that the
 * insulator count uses.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using PPL_Lib;
using Xunit;

namespace Tests
{
    public class BelvavioScreeningTests
    {
        /// <summary>Structure > Belvavio Pole Screening: each asset of the JSON submission is built from the catalog pole
        /// with its HV bays as one span pair, and saved as a .pplx in the output folder.</summary>
        [Fact]
        public void BuildsAndSavesEachAsset()
        {
            string lDir = Path.Combine(Path.GetTempPath(), "belvavio_test"), lOut = Path.Combine(lDir, "out");
            // Removes files from an earlier run so that the assertions see only what this run
            // writes.
            if (Directory.Exists(lDir)) Directory.Delete(lDir, true);
            using (PPLMain lMain = new PPLMain())
            {
                string lMapping = ScreeningData.Prepare(lMain, lDir);
                Directory.CreateDirectory(lOut);
                // Flat key and value pairs in that order; Asset turns each pair into one
                // assetProperties entry.
                string[] lProps = { "C - Pole Length (m)", "12", "B - Wood Species", "Southern Pine", "E - Diameter at GL (mm)", "300", "Bay 1 Length (M)", "40",
                    "Bay 1 HV Conductor No.", "3", "Bay 1 HV Conductor Type", "Medium Copper", "Bay 2 Length (M)", "30", "Bay 2 Angle", "170",
                    "Bay 2 HV Conductor No.", "3", "Bay 2 HV Conductor Type", "Medium Copper" };
                // Pole 102 has no location description: its CSV row must not take 101's, which holds a comma.
                JObject Asset(string pName, params string[] pMore)
                {
                    // Takes lAll.Length / 2 pairs, item 2i as the key and item 2i+1 as its value,
                    // with pMore added after the shared properties.
                    string[] lAll = lProps.Concat(pMore).ToArray();
                    return new JObject(new JProperty("name", pName), new JProperty("latitude", -33.8), new JProperty("longitude", 151.2),
                        new JProperty("assetProperties", new JArray(Enumerable.Range(0, lAll.Length / 2).Select(i => new JObject(new JProperty("key", lAll[2 * i]), new JProperty("value", lAll[2 * i + 1]))))));
                }
                // Two jobs and two empty response lists, the same count as the assets.
                JObject lRoot = new JObject(
                    new JProperty("assets", new JArray(Asset("Pole 101", "A - Location Description", "Main St, North"), Asset("Pole 102"))),
                    new JProperty("jobs", new JArray(new JObject(new JProperty("groupName", "North"), new JProperty("siteName", "Site")), new JObject(new JProperty("groupName", "North"), new JProperty("siteName", "Site")))),
                    new JProperty("responses", JArray.Parse("[[],[]]")));
                string lInput = Path.Combine(lDir, "submission.json");
                File.WriteAllText(lInput, lRoot.ToString());
                // CreateSubKey also opens an existing key, so values left from earlier runs are
                // overwritten here.
                using (RegistryKey lKey = Registry.CurrentUser.CreateSubKey(@"Software\BELVAVIO2OCP"))
                {
                    lKey.SetValue("InputPath", lInput);
                    lKey.SetValue("PhotoPath", lOut);
                    lKey.SetValue("MappingPath", lMapping);
                }
                lMain.AddPlugin(new AldeZa.Plugin());
                lMain.Show();
                // The end-of-run box opens inside the Process click, while the driver's timer is busy: a second timer answers it.
                bool lLogOffered = false;
                // Every 200 ms the tick looks for a visible View Log form, presses No and records
                // in lLogOffered that the box appeared.
                using (Timer lTimer = new Timer { Interval = 200, Enabled = true })
                {
                    lTimer.Tick += delegate
                    {
                        foreach (Form lForm in Application.OpenForms)
                            if (lForm.Text == "View Log" && lForm.Visible) { lLogOffered = true; HostDriver.Find<Button>(lForm, b => b.Text == "No").PerformClick(); return; }
                    };
                    // Process is the reply given to the dialog that the menu click opens.
                    HostDriver.Answer(lMain, HostDriver.FindItem(lMain.cToolStrip, "Belvavio Pole Screening").PerformClick, "Process");
                }
                Assert.True(lLogOffered);

                // The output file is named by pole number, which is the asset name without its
                // prefix.
                lMain.LoadPoleFromFile(Path.Combine(lOut, "101.pplx"));
                PPLPole lPole = lMain.GetPole();
                Assert.Equal("101", lPole.GetValueString("Pole Number"));
                // Three HV conductors per bay, each insulator holding two children: the two bays
                // were joined into one span pair per conductor.
                Assert.Equal(3, lPole.Descendants<PPLInsulator>().Count(i => i.Children.Count == 2));
                // The CSV is written next to the output folder, named after it; row 0 is the
                // header, so the assets start at row 1.
                string[] lRows = File.ReadAllLines(lOut + ".csv");
                Assert.StartsWith("101,\"Main St, North\",", lRows[1]);
                Assert.StartsWith("102,N/A,", lRows[2]);
            }
        }
    }

    static class ElementTree
    {
        /// <summary>
        /// Depth-first, each element before its own descendants; a match is yielded and its
        /// children are still searched, so nested matches are found too.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<T> Descendants<T>(this PPLElement pElement) where T : PPLElement
        {
            foreach (PPLElement lChild in pElement.Children)
            {
                if (lChild is T) yield return (T)lChild;
                foreach (T lT in lChild.Descendants<T>()) yield return lT;
            }
        }
    }
}
