extern alias P038;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PPL_Lib;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Tests
{
    /// <summary>The stub pole plug-in as the host joins it, on a pole with a span, a Span/Head guy (1000 lbs) on an
    /// anchor behind it and a down guy on another anchor.</summary>
    public class StubPoleTests
    {
        static string Value(string pName, string pType, object pValue)
        {
            return "<VALUE NAME=\"" + pName + "\" TYPE=\"" + pType + "\">" + pValue + "</VALUE>";
        }

        static PPLMain Start()
        {
            string lFile = Path.Combine(Path.GetTempPath(), "stubpole.pplx");
            File.WriteAllText(lFile, "<PPL><PPLScene><PPLGroundLine><PPLWoodPole>" + Value("Pole Number", "String", "P-200")
                + Value("LengthInInches", "Double", 480) + Value("BuryDepthInInches", "Double", 72) + Value("CircumferenceGLInInches", "Double", 35)
                + Value("ActiveVersion", "Boolean", true)
                + "<PPLSpan>" + Value("CoordinateZ", "Double", 390) + Value("Tension", "Double", 900) + Value("CoordinateA", "Double", 0) + "</PPLSpan>"
                + "<PPLAnchor>" + Value("Description", "String", "Anchor 1") + Value("CoordinateA", "Double", Math.PI) + Value("DistanceInInches", "Double", 240)
                + "<PPLGuyBrace>" + Value("Type", "String", "Span/Head") + Value("Tension", "Double", 1000) + Value("CoordinateZ", "Double", 380) + "</PPLGuyBrace></PPLAnchor>"
                + "<PPLAnchor>" + Value("Description", "String", "Anchor 2") + Value("CoordinateA", "Double", 0)
                + "<PPLGuyBrace>" + Value("Type", "String", "Down") + Value("Tension", "Double", 500) + Value("CoordinateZ", "Double", 370) + "</PPLGuyBrace></PPLAnchor>"
                + "</PPLWoodPole></PPLGroundLine></PPLScene></PPL>");
            PPLMain lMain = new PPLMain();
            lMain.AddPlugin(new P038::RenneRix.Plugin());
            lMain.Show();
            lMain.LoadPoleFromFile(lFile);
            return lMain;
        }

        static PPLElement Anchor(PPLPole pPole)
        {
            return pPole.Children.First(c => c is PPLAnchor);
        }

        /// <summary>Builds a wood stub pole at Anchor 1 through its context menu, answering the dialog with OK.</summary>
        static PPLPole BuildStub(PPLMain pMain)
        {
            PPLElement lAnchor = Anchor(pMain.GetPole());
            PPLPopupMenu lMenu = pMain.BuildInventoryMenu(lAnchor);
            Assert.Equal(new[] { "Wood Pole", "Steel Pole" }, ((ToolStripMenuItem)lMenu.Items[0]).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            Assert.Equal(new[] { "New Stub Wood Pole" }, HostDriver.Answer(pMain, () => pMain.RunInventoryMenuItem(lMenu, lAnchor, 3988), "OK"));
            return pMain.GetPole();
        }

        /// <summary>The texts of the message boxes the action shows, each closed with OK.</summary>
        static List<string> Messages(PPLMain pMain, Action pAction)
        {
            List<string> lTexts = new List<string>();
            Timer lTimer = new Timer { Interval = 200 };
            lTimer.Tick += delegate
            {
                foreach (Form lForm in Application.OpenForms.Cast<Form>().ToList())
                    if (lForm != pMain && lForm.Modal)
                    {
                        lTexts.Add(lForm.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(string))
                            .Select(f => (string)f.GetValue(lForm)).First(t => t != null && t.StartsWith("Stub")));
                        lForm.Close();
                    }
            };
            lTimer.Start();
            try { pAction(); }
            finally { lTimer.Dispose(); }
            return lTexts;
        }

        [Fact]
        public void ShowsItsFormDocked()
        {
            using (PPLMain lMain = Start())
            {
                DockContent lForm = lMain.cDockedPanels["eb496b8c-ed4a-453e-ba32-097a49584782"];
                Assert.Same(lMain.cDockPanel, lForm.DockPanel);
                Assert.Equal(DockState.Document, lForm.DockState);
                Assert.True(lForm.Visible);
                Assert.Equal("Hello World", lForm.Controls[0].Text);
            }
        }

        /// <summary>Structure > Stub Pole Load Calculator reports each anchor's holding strength: its Span/Head guys'
        /// tension over the pole's capacity utilisation; an anchor of other guys holds 0.</summary>
        [Fact]
        public void ReportsTheCapacityOfEachAnchor()
        {
            using (PPLMain lMain = Start())
            {
                double lMCU = lMain.CurrentPoleLoadInfo.CapacitySummaryMCU();
                Assert.Equal(new[] { "Stub Pole Capacity of Anchor 1 at 180°: " + 1000 / lMCU, "Stub Pole Capacity of Anchor 2 at 0°: 0" },
                    Messages(lMain, HostDriver.FindItem(lMain.cToolStrip, "Stub Pole Load Calculator").PerformClick));
            }
        }

        /// <summary>The stub is a new active version with the guy pulling back to the pole; the two are linked by
        /// numbers: the termination is the "Stub" side, the stub's termination the "Parent" side with the holding strength.</summary>
        [Fact]
        public void BuildsALinkedStubPoleVersion()
        {
            using (PPLMain lMain = Start())
            {
                PPLPole lPole = lMain.GetPole();
                double lHolding = 1000 / lMain.CurrentPoleLoadInfo.CapacitySummaryMCU();
                PPLPole lStub = BuildStub(lMain);
                Assert.NotSame(lPole, lStub);
                Assert.Equal(480, lStub.LengthInInches);
                PPLElement lAnchor = Anchor(lPole), lStubAnchor = Anchor(lStub);
                Assert.Equal(new[] { "Stub", lStub.ReadWorkingDataStore("PoleVersionNumber") }, new[] { lAnchor.ReadWorkingDataStore("StubOrParent"), lAnchor.ReadWorkingDataStore("PoleVersionNumber") });
                Assert.Equal(new[] { "Parent", lPole.ReadWorkingDataStore("PoleVersionNumber") }, new[] { lStubAnchor.ReadWorkingDataStore("StubOrParent"), lStubAnchor.ReadWorkingDataStore("PoleVersionNumber") });
                Assert.NotEqual(lPole.ReadWorkingDataStore("PoleVersionNumber"), lStub.ReadWorkingDataStore("PoleVersionNumber"));
                Assert.Equal(lHolding, lStubAnchor.GetValueDouble("HoldingStrength"));
                Assert.Equal(1, Math.Cos(lStubAnchor.CoordinateA), 6);
                Assert.Equal(1000, lStubAnchor.Children[0].GetValueDouble("Tension"));
            }
        }

        /// <summary>A value of the dialog that is not a number is shown, and no stub pole is built.</summary>
        [Fact]
        public void RefusesAStubWithAValueThatIsNotANumber()
        {
            using (PPLMain lMain = Start())
            {
                PPLPole lPole = lMain.GetPole();
                PPLPopupMenu lMenu = lMain.BuildInventoryMenu(Anchor(lPole));
                List<string> lSeen = new List<string>();
                Timer lTimer = new Timer { Interval = 200 };
                lTimer.Tick += delegate
                {
                    foreach (Form lForm in Application.OpenForms.Cast<Form>().ToList())
                        if (lForm is PPLNewWoodPoleForm && lForm.Visible)
                        {
                            lSeen.Add(lForm.Text);
                            ((PPLNewWoodPoleForm)lForm).comboBoxCircum6ft.Text = "37 in";
                            ((Button)lForm.AcceptButton).PerformClick();
                        }
                        else if (lForm != lMain && lForm.Modal) { lSeen.Add(lForm.Text); lForm.Close(); }
                };
                lTimer.Start();
                try { lMain.RunInventoryMenuItem(lMenu, Anchor(lPole), 3988); }
                finally { lTimer.Dispose(); }
                Assert.Equal(new[] { "New Stub Wood Pole", "" }, lSeen);
                Assert.Same(lPole, lMain.GetPole());
                Assert.Single(lPole.Parent.Children.OfType<PPLPole>());
            }
        }

        /// <summary>On the stub's linked termination: its holding strength goes to the termination on the parent pole.</summary>
        [Fact]
        public void AppliesCapacityToTheParentTermination()
        {
            using (PPLMain lMain = Start())
            {
                PPLPole lPole = lMain.GetPole(), lStub = BuildStub(lMain);
                PPLPopupMenu lMenu = lMain.BuildInventoryMenu(Anchor(lStub));
                Assert.Equal("Apply Capacity to Termination on Parent Pole", lMenu.Items.Cast<ToolStripItem>().Single().Text);
                lMain.RunInventoryMenuItem(lMenu, Anchor(lStub), 3999);
                // The stub (built from the dialog's fields) carries its guy's 1000 lbs: a finite holding strength
                double lStubMCU = lMain.CurrentPoleLoadInfo.CapacitySummaryMCU();
                Assert.True(lStubMCU > 0);
                Assert.Equal(1000 / lStubMCU, Anchor(lPole).GetValueDouble("HoldingStrength"));
            }
        }

        /// <summary>Back on the parent pole, a changed guy tension is carried to the stub's guy with the holding strength.</summary>
        [Fact]
        public void RecalculatesTensionAndCapacityToTheStub()
        {
            using (PPLMain lMain = Start())
            {
                PPLPole lPole = lMain.GetPole(), lStub = BuildStub(lMain);
                lPole.ActiveVersion = true;
                Anchor(lPole).Children[0].SetValue("Tension", 1200.0);
                PPLPopupMenu lMenu = lMain.BuildInventoryMenu(Anchor(lPole));
                Assert.Equal("Recalculate tension and capacity to stub pole", lMenu.Items[1].Text);
                lMain.RunInventoryMenuItem(lMenu, Anchor(lPole), 3999);
                Assert.Equal(1200, Anchor(lStub).Children[0].GetValueDouble("Tension"));
                Assert.Equal(1200 / lMain.CurrentPoleLoadInfo.CapacitySummaryMCU(), Anchor(lStub).GetValueDouble("HoldingStrength"));
            }
        }

        /// <summary>A copy of a linked version drops the link; the original keeps it.</summary>
        [Fact]
        public void ACopiedVersionDropsTheLink()
        {
            using (PPLMain lMain = Start())
            {
                PPLPole lStub = BuildStub(lMain);
                string lNumber = lStub.ReadWorkingDataStore("PoleVersionNumber");
                PPLPole lCopy = lMain.CopyPoleAsVersion();
                Assert.Same(lCopy, lMain.GetPole());
                Assert.Equal(new[] { "", "", "" }, new[] { lCopy.ReadWorkingDataStore("PoleVersionNumber"), Anchor(lCopy).ReadWorkingDataStore("PoleVersionNumber"), Anchor(lCopy).ReadWorkingDataStore("StubOrParent") });
                Assert.Equal(new[] { lNumber, "Parent" }, new[] { lStub.ReadWorkingDataStore("PoleVersionNumber"), Anchor(lStub).ReadWorkingDataStore("StubOrParent") });
            }
        }
    }
}
