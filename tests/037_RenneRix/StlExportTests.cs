extern alias P037;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Tests
{
    public class StlExportTests
    {
        /// <summary>Export to STL writes the pole and crossarm mesh triangles of the 3-D view into the .stl file; where the
        /// meshes cannot be read (WPF under Mono), the failure is shown after the save dialog.</summary>
        [Fact]
        public void OffersExportWithAStructureAndWritesItsMeshes()
        {
            List<string> lCaptions = new List<string>();
            string lText = ColladaExportTests.Export(new P037::RenneRix.Plugin(), "Export to STL", Path.Combine(Path.GetTempPath(), "export037.stl"), lCaptions);
            if (lText == null)
            {
                Assert.Equal(2, lCaptions.Count);
                return;
            }
            Assert.Equal(24, lText.Split(new[] { "facet normal" }, StringSplitOptions.None).Length - 1);
            Assert.EndsWith("endsolid" + Environment.NewLine, lText);
        }
    }
}
