/*
 * Tests the plug-in helper wrappers. Helper.GetHelper picks a typed wrapper for an element. Each
 * wrapper shows the element's text values as enum properties, whose allowed texts come from
 * Description attributes. One test edits a loaded pole through its helpers and a PropertyGrid,
 * saves it, and reloads it in a new host. Other tests check that only exact listed texts are
 * accepted and that every choice of every helper round-trips.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PPL_Lib;
using PPL_Plugin_Helper;
using Xunit;

namespace Tests
{
    public class PluginHelperTests
    {
        /// <summary>
        /// A deadend wood pole under a ground line, with an anchor holding one guy brace, and an
        /// environment as the ground line's second child. The texts "Span/Head" and "2nd Order P-Δ"
        /// must map to enum members whose names cannot hold those characters.
        /// </summary>
        const string Pole = "<?xml version=\"1.0\" encoding=\"utf-8\"?><PPL><PPLScene><PPLGroundLine>"
            + "<PPLWoodPole><VALUE NAME=\"Pole Number\" TYPE=\"String\">P-7</VALUE>"
            + "<VALUE NAME=\"Structure Type\" TYPE=\"String\">Deadend</VALUE><VALUE NAME=\"LengthInInches\" TYPE=\"Double\">480</VALUE>"
            + "<PPLAnchor><VALUE NAME=\"SoilClass\" TYPE=\"String\">Class 4</VALUE><PPLGuyBrace><VALUE NAME=\"Type\" TYPE=\"String\">Span/Head</VALUE></PPLGuyBrace></PPLAnchor>"
            + "</PPLWoodPole><PPLEnvironment><VALUE NAME=\"Deflection\" TYPE=\"String\">2nd Order P-Δ</VALUE></PPLEnvironment>"
            + "</PPLGroundLine></PPLScene></PPL>";

        [Fact]
        public void PicksTheHelperOfEachPoleKindAndNoneForOthers()
        {
            // Casting to PPLPole selects the overload that picks a helper from the element's
            // runtime type.
            Assert.IsType<PPLWoodPoleHelper>(Helper.GetHelper((PPLPole)new PPLWoodPole(null)));
            Assert.IsType<PPLConcretePoleHelper>(Helper.GetHelper((PPLPole)new PPLConcretePole(null)));
            Assert.IsType<PPLCompositePoleHelper>(Helper.GetHelper((PPLPole)new PPLCompositePole(null)));
            Assert.IsType<PPLSegmentedPoleHelper>(Helper.GetHelper((PPLPole)new PPLSegmentedPole(null)));
            Assert.IsType<PPLSteelPoleHelper>(Helper.GetHelper((PPLPole)new PPLSteelPole(null)));
            Assert.IsType<PPLMultiPoleStructureHelper>(Helper.GetHelper((PPLPole)new PPLMultiPoleStructure(null)));
            Assert.IsType<PPLLatticeStructureHelper>(Helper.GetHelper((PPLPole)new PPLLatticeStructure(null)));
            // The plain base pole has no helper, and a null pole gives null rather than throwing.
            Assert.Null(Helper.GetHelper(new PPLPole(null)));
            Assert.Null(Helper.GetHelper((PPLPole)null));
        }

        [Fact]
        public void EditsALoadedPolesAttributesThroughItsHelpersAndAPropertyGrid()
        {
            // The name is unique per run, and the file is deleted in the finally block even if an
            // assertion fails.
            string lFile = Path.Combine(Path.GetTempPath(), "helper_" + Guid.NewGuid() + ".pplx");
            File.WriteAllText(lFile, Pole);
            try
            {
                using (PPLMain lMain = new PPLMain())
                {
                    lMain.LoadPoleFromFile(lFile);
                    PPLWoodPoleHelper lPole = (PPLWoodPoleHelper)Helper.GetHelper(lMain.GetMainStructure());
                    Assert.Same(lMain.GetMainStructure(), lPole.Element);
                    Assert.Equal(PPLWoodPoleHelper.Structure_Type_val.Deadend, lPole.Structure_Type);
                    // The anchor is the pole's first child, and the guy brace is the anchor's
                    // first child.
                    PPLAnchorHelper lAnchor = Helper.GetHelper((PPLAnchor)lPole.Element.Children[0]);
                    Assert.Equal(PPLAnchorHelper.SoilClass_val.Class_4, lAnchor.SoilClass);
                    Assert.Equal(PPLGuyBraceHelper.Type_val.Span_Head, Helper.GetHelper((PPLGuyBrace)lAnchor.Element.Children[0]).Type);
                    // Under the ground line the pole comes first, so the environment is
                    // Children[1].
                    PPLEnvironmentHelper lEnvironment = Helper.GetHelper((PPLEnvironment)lMain.cCurrentGroundlineElement.Children[1]);
                    Assert.Equal(PPLEnvironmentHelper.Deflection_val.Deflection_2nd_Order_P_Delta, lEnvironment.Deflection);

                    using (PropertyGrid lGrid = new PropertyGrid { SelectedObject = lPole })
                    {
                        // The property is looked up through TypeDescriptor, as the grid lists it.
                        // Writing through that descriptor must reach the element just as a direct
                        // set does.
                        PropertyDescriptor lRow = TypeDescriptor.GetProperties(lGrid.SelectedObject)["Structure_Type"];
                        Assert.Equal("Standard", lRow.Category);
                        lRow.SetValue(lGrid.SelectedObject, PPLWoodPoleHelper.Structure_Type_val.Junction);
                    }
                    lPole.LengthInInches = 540;
                    lEnvironment.Deflection = PPLEnvironmentHelper.Deflection_val.Deflection_1_Iteration_P_Delta;
                    lMain.DoSavePole(lFile);
                }
                // A new host reads the saved file, so these checks see only what was written to
                // disk.
                using (PPLMain lMain = new PPLMain())
                {
                    lMain.LoadPoleFromFile(lFile);
                    // The enum member is stored as its listed text.
                    Assert.Equal("Junction", lMain.GetMainStructure().GetValueString("Structure Type"));
                    Assert.Equal(540, lMain.GetMainStructure().GetValueDouble("LengthInInches"));
                    Assert.Equal("1 Iteration P-Δ", lMain.cCurrentGroundlineElement.Children[1].GetValueString("Deflection"));
                }
            }
            finally { File.Delete(lFile); }
        }

        [Fact]
        public void ChoiceKeysAcceptOnlyTheirListedTextsExactly()
        {
            PPLWoodPole lPole = new PPLWoodPole(null);
            PPLWoodPoleHelper lHelper = Helper.GetHelper(lPole);
            // An empty text, a lower-case text and a text with a trailing space are all refused:
            // matching is exact.
            foreach (string lText in new[] { "", "deadend", "Deadend " })
            {
                lPole.SetValue("Structure Type", lText);
                // The getter throws a plain Exception with this exact message.
                Assert.Equal("string does not match enum value", Assert.Throws<Exception>(() => lHelper.Structure_Type).Message);
            }
            // 7 is not a member of the enum, so the setter throws.
            Assert.Throws<Exception>(() => lHelper.Structure_Type = (PPLWoodPoleHelper.Structure_Type_val)7);
            // The failed set leaves the last stored text, "Deadend " with its trailing space,
            // untouched.
            Assert.Equal("Deadend ", lPole.GetValueString("Structure Type"));
        }

        [Fact]
        public void EveryChoiceOfEveryHelperIsStoredAsItsListedTextAndReadBack()
        {
            // Every type in the helper assembly whose name ends in Helper is tested, except the
            // base class.
            foreach (Type lHelper in typeof(Helper).Assembly.GetTypes().Where(t => t.Name.EndsWith("Helper") && t != typeof(Helper)))
            {
                PropertyInfo lElementProperty = lHelper.GetProperty("Element");
                // The element type comes from the helper's Element property and is built with a
                // null argument, as the poles are above.
                PPLElement lElement = (PPLElement)Activator.CreateInstance(lElementProperty.PropertyType, new object[] { null });
                object lWrapper = Activator.CreateInstance(lHelper, lElement);
                foreach (PropertyInfo lProperty in lHelper.GetProperties().Where(p => p.PropertyType.IsEnum))
                {
                    // A property's Description gives the element key it writes.
                    string lKey = ((DescriptionAttribute)lProperty.GetCustomAttribute(typeof(DescriptionAttribute))).Description;
                    // The public static fields of an enum type are its members.
                    foreach (FieldInfo lChoice in lProperty.PropertyType.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        lProperty.SetValue(lWrapper, lChoice.GetValue(null));
                        // The stored text must be the member's own Description, and reading it
                        // back must give the same member.
                        Assert.Equal(((DescriptionAttribute)lChoice.GetCustomAttribute(typeof(DescriptionAttribute))).Description, lElement.GetValueString(lKey));
                        Assert.Equal(lChoice.GetValue(null), lProperty.GetValue(lWrapper));
                    }
                }
            }
        }
    }
}
