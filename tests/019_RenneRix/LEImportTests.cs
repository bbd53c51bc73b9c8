/*
 * Writes a configuration file and a collected-pole file to disk, then drives the import plug-in's
 * menu to build a pole in the host from them. It checks the pole's size and location, the crossarm
 * and span bearings, the guy anchor and the transformer mount. WriteConfiguration and
 * WriteAnalysis are shared with the wizard tests. The analysis carries the schema's SchemaID, and
 * each load case template points at its catalog element through the element's Guid string in Aux.
 * Both writers put their files in Dir, which the caller must create first.
 */
extern alias P019;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using LoadCalc;
using PPL_Lib;
using Xunit;

namespace Tests
{
    /// <summary>The LE import plug-in as the host joins it: a configuration (.lccfg, its catalog inside) and a
    /// collected pole (.lcanx) made here, chosen through the plug-in's file dialogs, built into a pole model.</summary>
    public class LEImportTests
    {
        /// <summary>
        /// This is a fixed folder, so every run overwrites the same test.lccfg and pole.lcanx.
        /// </summary>
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "le_import");

        /// <summary>Writes the configuration with its catalog (environment, span, transformer) and returns its path.</summary>
        internal static string WriteConfiguration(Schema pSchema)
        {
            // The catalog elements are made with no parent and hung under one root folder, which
            // is what gets serialised.
            PPLCatalogFolder lRoot = new PPLCatalogFolder(null);
            PPLEnvironment lEnv = new PPLEnvironment(null);
            lEnv.SetValue("Name", "Heavy");
            lEnv.SetValue("Method", "NESC");
            PPLSpan lSpan = new PPLSpan(null);
            lSpan.SetValue("Description", "1/0 ACSR");
            PPLTransformer lTransformer = new PPLTransformer(null);
            lTransformer.SetValue("Type", "Transformer");
            foreach (PPLElement lElement in new PPLElement[] { lEnv, lSpan, lTransformer }) lRoot.AddChild(lElement);

            // Aux holds the Guid of the matching catalog element, so the environment, span and
            // transformer templates each point at an element built above. The size keys match
            // those used in WriteAnalysis.
            LoadCase lCase = new LoadCase { Name = "Heavy", Aux = lEnv.Guid.ToString() };
            LoadCase.SpanTemplateCollection lSpans = new LoadCase.SpanTemplateCollection { Name = "Power" };
            lSpans.Add(new LoadCase.SpanTemplate { SizeKey = "1/0 ACSR", Aux = lSpan.Guid.ToString() });
            lCase.AvaliableSpans.Add(lSpans);
            LoadCase.EquipmentTemplateCollection lEquipment = new LoadCase.EquipmentTemplateCollection { Name = "Transformer" };
            lEquipment.Add(new LoadCase.EquipmentTemplate { SizeKey = "25 kVA", Aux = lTransformer.Guid.ToString() });
            lCase.AvailableEquipment.Add(lEquipment);
            lCase.AvailableGuys.Add(new LoadCase.GuyTemplate { Key = "EHS 3/8" });
            // The load case is added to the caller's schema, which the test later passes to
            // BuildPoleModel.
            pSchema.LoadCases.Add(lCase);

            PPLSerializer lSerializer = new PPLSerializer("OCalcLE_Config");
            lRoot.Serialize(lSerializer);
            using (MemoryStream lBytes = new MemoryStream())
            {
                // The writer and the zip stream are disposed before ToArray, so the gzip data is
                // complete. MemoryStream.ToArray still works after the zip stream has closed it.
                using (GZipStream lZip = new GZipStream(lBytes, CompressionMode.Compress))
                using (XmlWriter lWriter = XmlWriter.Create(lZip))
                {
                    lWriter.WriteStartElement("PPL");
                    lSerializer.SaveToXMLstream(lWriter);
                    lWriter.WriteEndElement();
                }
                // The catalog travels inside the schema as base64 text of gzipped XML.
                pSchema.cReferenceCatalog = Convert.ToBase64String(lBytes.ToArray());
            }
            string lPath = Path.Combine(Dir, "test.lccfg");
            using (XmlWriter lWriter = XmlWriter.Create(lPath)) pSchema.Save(new SerializationWriterXml(lWriter));
            return lPath;
        }

        /// <summary>A collected pole: a 40 ft class 3 pine, a line through on a diagonal crossarm, a down guy, a transformer.</summary>
        internal static string WriteAnalysis(Guid pSchemaID)
        {
            // 408 in above ground on a 40 ft, 480 in pole leaves 72 in buried, which the test
            // checks as SettingDepth.
            Analysis lPole = new Analysis { SchemaID = pSchemaID, PoleID = "P-7", EnvironmentKey = "Heavy", PoleKey = "ANSI,40,3,SOUTHERN PINE", LengthAboveGroundlineIn = 408, Latitude = 45.5 };
            CollectedSpan lSpan = new CollectedSpan { SpanTypeKey = "Power", SpanSizeKey = "1/0 ACSR", Count = 1, Construction = CollectedSpan.ConstructionCode.CROSSARM, Orientation = CollectedSpan.OrientationCode.DIAGONAL };
            // 30 ft up gives the arm 30 * 12 + 72 = 432 in from the butt.
            lSpan.HeightSpecification.DistanceInFeet = 30;
            // Two legs of one span, at bearings 10 and 170, form a line through; the arm is
            // expected to face 90, between them.
            lSpan.DistancesAndBearings.Add(new DistanceBearingPair(150, 10));
            lSpan.DistancesAndBearings.Add(new DistanceBearingPair(140, 170));
            lPole.Spans.Add(lSpan);
            // 20 ft out becomes an anchor at 240 in.
            CollectedGuy lGuy = new CollectedGuy { Type = CollectedGuy.GuyType.DOWN, Key = "EHS 3/8", DistanceAndBearing = new DistanceBearingPair(20, 270) };
            lGuy.HeightSpecification.DistanceInFeet = 28;
            lPole.Guys.Add(lGuy);
            CollectedEquipment lTransformer = new CollectedEquipment { EquipmentTypeKey = "Transformer", EquipmentSizeKey = "25 kVA", Count = 2, BearingDeg = 90 };
            lTransformer.HeightSpecification.DistanceInFeet = 25;
            lPole.Equipment.Add(lTransformer);
            // Every call uses the same path, so a second WriteAnalysis replaces the file that an
            // earlier returned path still names.
            string lPath = Path.Combine(Dir, "pole.lcanx");
            using (XmlWriter lWriter = XmlWriter.Create(lPath)) lPole.Save(new SerializationWriterXml(lWriter));
            return lPath;
        }

        [Fact]
        public void ImportsACollectedPoleIntoAPoleModel()
        {
            // Dir must exist before either writer runs.
            Directory.CreateDirectory(Dir);
            Schema lSchema = new Schema { Name = "LE Test", SchemaID = Guid.NewGuid() };
            string lConfig = WriteConfiguration(lSchema);
            string lAnalysis = WriteAnalysis(lSchema.SchemaID);
            using (PPLMain lMain = new PPLMain())
            {
                lMain.AddPlugin(new P019::RenneRix.Plugin());
                lMain.Show();
                ToolStripMenuItem lImport = (ToolStripMenuItem)HostDriver.FindItem(lMain.cToolStrip, "Import Collected Pole");
                ToolStripItem Item(string pText) => lImport.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == pText);
                ToolStripDropDownButton lStructure = (ToolStripDropDownButton)lMain.cToolStrip.Items[3];
                Func<string, bool> Offered = pText => HostDriver.Offered(Item(pText), lStructure, lImport);
                // Clearing first means Import Analysis is not offered until a configuration is
                // chosen.
                Item("Clear Configuration").PerformClick();
                Assert.False(Offered("Import Analysis"));
                // The answer string names the file and the dialog button to press.
                HostDriver.Answer(lMain, Item("Select Configurations").PerformClick, lConfig + "|Open");
                Assert.True(Offered("Import Analysis"));
                HostDriver.Answer(lMain, Item("Import Analysis").PerformClick, lAnalysis + "|Open");

                PPLPole lPole = lMain.GetPole();
                Assert.Equal("P-7", lPole.GetValueString("Pole Number"));
                // 480 and 72 follow from the 40 ft key and the 408 in above ground.
                Assert.Equal(480, lPole.LengthInInches);
                Assert.Equal(72, lPole.SettingDepth);
                Assert.Equal(45.5, lMain.cCurrentGroundlineElement.cPoleLocation.Latitude);
                Assert.Equal("NESC", lPole.GetValueString("Species Code"));
                Assert.Contains(lPole.Children, c => c is PPLNotes && c.GetValueString("Description") == "Field Note");

                // Line through on one arm: the arm faces between the two spans, which keep their bearings
                PPLCrossArm lArm = lPole.Children.OfType<PPLCrossArm>().Single();
                Assert.Equal(30 * 12 + 72, lArm.CoordinateZ, 6);
                // Pi over 2 is 90 degrees, midway between bearings 10 and 170.
                Assert.Equal(Math.PI / 2, lArm.CoordinateA, 6);
                Assert.Equal(1, lArm.GetValueDouble("Offset"));
                PPLElement[] lSpans = lArm.Children.Single().Children.ToArray();
                // Bearings are rounded and taken modulo 360, so a full turn compares equal.
                Assert.Equal(new[] { 10.0, 170.0 }, lSpans.Select(s => Math.Round(s.GetRealWorldCoordinateA() * 180 / Math.PI, 6) % 360));
                // 140 ft is 1680 in.
                Assert.Equal(140 * 12, lSpans[1].GetValueDouble("SpanDistanceInInches"), 6);

                PPLAnchor lAnchor = lPole.Children.OfType<PPLAnchor>().Single();
                Assert.Equal(240, lAnchor.CoordinateX, 6);
                Assert.Equal("Down", lAnchor.Children.OfType<PPLGuyBrace>().Single().TypeString);
                PPLTransformer lTransformer = lPole.Children.OfType<PPLTransformer>().Single();
                Assert.Equal("Rack", lTransformer.GetValueString("Mount"));

                // Edit Analysis > Current Analysis opens the LE window on the imported pole
                ToolStripItem lCurrent = ((ToolStripMenuItem)Item("Edit Analysis")).DropDownItems[0];
                Assert.True(Offered("Edit Analysis") && lCurrent.Enabled);
                // The single caption answered is the window that the Current Analysis item opens.
                Assert.Equal(new[] { "LoadCalc Analysis" }, HostDriver.Answer(lMain, lCurrent.PerformClick));

                // The generator's own overloads start each pole afresh: a first span on the "same" arm gets an arm of the new pole
                Analysis lCollected = new Analysis();
                // The file is read back into a fresh Analysis so the generator can be called
                // directly, without the menu.
                using (XmlReader lReader = XmlReader.Create(lAnalysis)) lCollected.Restore(new SerializationReaderXml(lReader));
                OCalcLE_ModelGen.ModelGenerator lGenerator = new OCalcLE_ModelGen.ModelGenerator(lMain);
                // Each build is answered No to one dialog. The second build, with the first span
                // set to SAME, still yields one crossarm, because it starts a new pole instead of
                // adding to the last one.
                HostDriver.Answer(lMain, () => lGenerator.BuildPoleModel(lSchema, lCollected), "No");
                lCollected.Spans[0].Construction = CollectedSpan.ConstructionCode.SAME;
                HostDriver.Answer(lMain, () => lGenerator.BuildPoleModel(lSchema, lCollected), "No");
                Assert.Single(lMain.cCurrentGroundlineElement.Children.OfType<PPLPole>().Single().Children.OfType<PPLCrossArm>());

                // The built pole is unsaved (the host asks first); a pole collected under a configuration not loaded is refused with a message, no pole left open
                WriteAnalysis(Guid.NewGuid());
                // Three dialogs are answered: No to the unsaved pole, the file to open, then OK to
                // the refusal.
                Assert.Equal(3, HostDriver.Answer(lMain, Item("Import Analysis").PerformClick, "No", lAnalysis + "|Open", "OK").Count);
                Assert.Null(lMain.GetPole());
            }
        }
    }
}
