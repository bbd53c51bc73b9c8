/*
 * Drives the truss selector plug-in through the host window. Each test loads a one-span wood pole
 * from a temporary XML file, adds the plug-in, clicks its menu entry and picks up the selector
 * form, then reads or clicks the form's controls by name. Open must run before Control or Row,
 * since both search inside cForm, which only Open sets. Dispose puts the static units setting back
 * to imperial and closes the form and the host.
 */
extern alias P008;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using MigraDocCore.DocumentObjectModel;
using PPL_Lib;
using Xunit;
using ZedGraph;
using Selector = P008::ET_Truss_Selector.ET_Truss_Selector;

namespace Tests
{
    public class ETTrussSelectorTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own host,
        /// which Dispose closes.
        /// </summary>
        private readonly PPLMain cMain = new PPLMain();
        private Selector cForm;

        /// <summary>A 40 ft wood pole (30 in at ground line, 22 in at the top, 6 ft buried) whose one span pulls at 29 ft.</summary>
        private List<string> Open(double pTension)
        {
            Load(pTension);
            cMain.AddPlugin(new P008::ET_Truss_Selector.Plugin());
            cMain.Show();
            return Open();
        }

        private void Load(double pTension)
        {
            // The pole goes through a temporary file that is deleted right after loading.
            // CoordinateZ 420 on a 480 in pole with 72 in buried puts the crossarm 420 - 72 = 348
            // in, or 29 ft, above the ground line.
            string lFile = Path.GetTempFileName();
            File.WriteAllText(lFile, "<PPL><PPLScene><PPLGroundLine>" + Value("Latitude", 33.955123) + Value("Longitude", -83.375456) + "<PPLWoodPole>" + Value("Pole Number", "T-1") + Value("Class", "3")
                + Value("LengthInInches", 480) + Value("BuryDepthInInches", 72) + Value("CircumferenceGLInInches", 30) + Value("CircumferenceTopInInches", 22)
                + "<PPLCrossArm>" + Value("CoordinateZ", 420) + "<PPLSpan>" + Value("Tension", pTension) + "</PPLSpan></PPLCrossArm></PPLWoodPole></PPLGroundLine></PPLScene></PPL>");
            cMain.LoadPoleFromFile(lFile);
            File.Delete(lFile);
        }

        private List<string> Open()
        {
            // Cleared first so that when the selector refuses to open, cForm stays null;
            // AppliesTheTrussToThePole checks for this.
            cForm = null;
            List<string> lCaptions = HostDriver.Answer(cMain, HostDriver.FindItem(cMain.cToolStrip, "ET Truss Selector...").PerformClick);
            // Takes a selector form that is open and not disposed; if several are, the last one
            // enumerated wins.
            foreach (Form lForm in Application.OpenForms) if (lForm is Selector && !lForm.IsDisposed) cForm = (Selector)lForm;
            return lCaptions;
        }

        private static string Value(string pName, object pValue)
        {
            // Strings are tagged String and every other value Double, so an integer such as 480 is
            // still written as a Double value.
            return "<VALUE NAME=\"" + pName + "\" TYPE=\"" + (pValue is string ? "String" : "Double") + "\">" + pValue + "</VALUE>";
        }

        private T Control<T>(string pName) where T : System.Windows.Forms.Control
        {
            return HostDriver.Find<T>(cForm, c => c.Name == pName);
        }

        private string Row(string pLabel)
        {
            // Returns the second column of the first row whose label matches exactly, colon and
            // unit included. It returns null when no row matches, so a renamed row fails the
            // assertion instead of throwing.
            foreach (ListViewItem lItem in Control<ListView>("listView1").Items) if (lItem.Text == pLabel) return lItem.SubItems[1].Text;
            return null;
        }

        public void Dispose()
        {
            // The units setting is static, so a metric test would otherwise change the labels that
            // every later test reads.
            PPLGridModel.Attribute.UnitsConvention = PPLGridModel.Attribute.UNITS_CONVENTION.IMPERIAL;
            // The checkbox is reset while the form is still open, because Control searches inside
            // cForm.
            if (cForm != null && !cForm.IsDisposed) { Control<CheckBox>("allowDoubleTrusses").Checked = false; cForm.Close(); }
            cMain.Dispose();
        }

        /// <summary>On opening, the highest overloaded height sets the truss length and Auto takes the first catalog
        /// truss (one, then two when allowed) that holds the load and fits the pole; none when nothing is overloaded.</summary>
        [Theory]
        [InlineData(1500, false, false, "Not Overloaded", "None", 1, 0)]
        [InlineData(2000, false, false, "1.42", "ET-8", 1, 0)]
        [InlineData(2000, false, true, "0.43", "ET-8", 1, 0)]
        [InlineData(3500, false, false, "18.92", "None", 1, 1)]
        [InlineData(3500, true, false, "18.92", "ET-12", 2, 0)]
        public void OpensAndSelectsATruss(double pTension, bool pAllow2X, bool pMetric, string pOverload, string pTruss, int pCount, int pMessages)
        {
            // Metric is switched on before the selector opens, so its overload label is written in
            // m.
            if (pMetric) PPLGridModel.Attribute.UnitsConvention = PPLGridModel.Attribute.UNITS_CONVENTION.METRIC;
            Open(pTension);
            Control<CheckBox>("allowDoubleTrusses").Checked = pAllow2X;
            // The count of dialogs answered during Auto select is the expected message count. At a
            // tension of 3500 it is one when double trusses are not allowed, and no truss is
            // selected.
            Assert.Equal(pMessages, HostDriver.Answer(cMain, Control<Button>("autoSelectTruss").PerformClick).Count);
            // The overload row's label carries the unit, so it is looked up under m or ft to match
            // the convention set above.
            Assert.Equal(pOverload, Row("Height of Overload " + (pMetric ? "m" : "ft") + ":"));
            Assert.Equal(pTruss, Row("Selected Truss:"));
            Assert.Equal(pCount.ToString(), Row("Truss Count:"));
            Assert.Equal(pTruss != "None", Control<Button>("applyToPole").Enabled);
        }

        /// <summary>Size and count redraw the chart and the fit angle.</summary>
        [Fact]
        public void SizeAndCountRedrawTheChart()
        {
            Open(2000);
            // With a count of 2 the chart gains a second-truss curve; the expected curve list
            // below is in the order the curves were added.
            Control<NumericUpDown>("trussCount").Value = 2;
            Control<ComboBox>("selectedTruss").SelectedIndex = 2;
            Assert.Equal("94", Row("Fit Angle:"));
            List<string> lCurves = new List<string>();
            foreach (CurveItem lCurve in Control<ZedGraphControl>("zedGraphControl1").GraphPane.CurveList) lCurves.Add(lCurve.Label.Text);
            Assert.Equal(new[] { "Capacity (with truss)", "Capacity (2nd truss)", "Capacity (original)", "Bending Load" }, lCurves);
        }

        /// <summary>Apply adds the ET restoration across the wind with its capacity falling along its length, undoably;
        /// the tool then refuses the restored pole.</summary>
        [Fact]
        public void AppliesTheTrussToThePole()
        {
            Open(2000);
            Control<Button>("applyToPole").PerformClick();
            PPLPole lPole = cMain.GetMainStructure();
            PPLElement lTruss = lPole.Children.Find(e => e is PPLRestoration);
            Assert.Equal("ET-8", lTruss.GetValueString("Description"));
            Assert.Equal(108.5, lTruss.GetValueDouble("LengthInInches"));
            // The restoration is the ET-8 that Auto chose at a tension of 2000. Minus a quarter
            // turn places it across the wind.
            Assert.Equal(-Math.PI / 2, lTruss.GetRealWorldCoordinateA(), 6);
            // The table begins with Moment, then distance,capacity pairs: 12000 at 0 falling to
            // 10667 at 12.
            Assert.StartsWith("Moment;0,12000;12,10667;", lTruss.GetValueString("MomentCapacityTable"));
            // Reopening on the restored pole answers a single dialog and leaves no selector form.
            cForm.Close();
            Assert.Single(Open());
            Assert.Null(cForm);
            ((ToolStripDropDownButton)cMain.cToolStrip.Items[1]).DropDownItems[0].PerformClick();
            // Once the host's first undo entry runs, the restoration is gone, so Apply was
            // recorded as one undoable step.
            Assert.DoesNotContain(cMain.GetMainStructure().Children, e => e is PPLRestoration);
        }

        /// <summary>The report shows the pole and truss data and the chart in the host's report window.</summary>
        [Fact]
        public void ReportsTheTruss()
        {
            Open(2000);
            Document lDocument = null;
            // The report window is caught by a timer that polls every 200 ms on the UI thread. It
            // takes the window's document and closes the window, which lets the runReport click
            // return.
            Timer lTimer = new Timer { Interval = 200 };
            lTimer.Tick += delegate
            {
                foreach (Form lForm in Application.OpenForms)
                    if (lForm is MigraDocReportForm) { lDocument = ((MigraDocReportForm)lForm).cDocument; lForm.Close(); break; }
            };
            lTimer.Start();
            Control<Button>("runReport").PerformClick();
            lTimer.Dispose();
            List<string> lImages = new List<string>();
            List<string> lTexts = DocumentText.Texts(lDocument, lImages);
            Assert.Contains("ET Truss Size:", lTexts);
            Assert.Contains("ET-8", lTexts);
            Assert.Contains("68993", lTexts);
            // The latitude and longitude written by Load must reach the report text unchanged.
            Assert.Contains("33.955123", lTexts);
            Assert.Contains("-83.375456", lTexts);
            Assert.True(File.Exists(Assert.Single(lImages)));
            // A new Document must still default to portrait after the report has run.
            Assert.Equal(MigraDocCore.DocumentObjectModel.Orientation.Portrait, new Document().DefaultPageSetup.Orientation);
        }
    }
}
