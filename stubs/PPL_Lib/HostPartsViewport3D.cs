// Stand-in for the host pieces the LiDAR viewer (012) calls (PPL_Lib): the attribute positions of an element's grid
// object, the reload of the element property panel, and the host 3-D view's WPF viewport (PPLMain.c3DView
// .pole3Dview1.cViewport3D, a Viewport3D), through which 012 projects its point cloud and whose camera it follows.
// Plain: the view of a structure in the display meshes' space (inches, Y up from the ground line) from a fixed camera,
// laid out at a fixed size and not shown. WPF's framework does not run under Mono, so the viewport is made only when a
// caller asks for it, through a class of its own: the 3-D view, the main window and the library's other types load
// without it, and the schema's element classes are taken from the library's types that load.
// Written from how the part calls it; not the host's own code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

namespace PPL_Lib
{
    public partial class PPL3DView
    {
        private PPLPole3DView cPole3DView;

        /// <summary>The pole view of the 3-D view, made on first use.</summary>
        public PPLPole3DView pole3Dview1
        {
            get { return cPole3DView ?? (cPole3DView = new PPLPole3DView()); }
        }
    }

    public partial class PPLPole3DView
    {
        /// <summary>Held as an object: Mono sets up a class's fields when it checks the class (as the schema does for
        /// every type of the library), and the viewport's class does not load there.</summary>
        private object cViewport;

        public PPLViewport3D cViewport3D
        {
            get { return (PPLViewport3D)(cViewport ?? (cViewport = new PPLViewport3D())); }
        }
    }

    /// <summary>An 800 x 600 viewport whose camera looks at a 40 ft pole from 100 ft, 30 degrees off its front.</summary>
    public partial class PPLViewport3D : Viewport3D
    {
        public PPLViewport3D()
        {
            Camera = new PerspectiveCamera(new Point3D(600, 240, 1039), new Vector3D(-600, 0, -1039), new Vector3D(0, 1, 0), 45);
            Measure(new Size(800, 600));
            Arrange(new Rect(0, 0, 800, 600));
        }
    }

    public partial class PPLGridModel
    {
        public partial class Object
        {
            /// <summary>The position of each attribute in cAttributes, by its name.</summary>
            public Dictionary<string, int> cAttrIndexes
            {
                get
                {
                    Dictionary<string, int> lIndexes = new Dictionary<string, int>();
                    for (int i = 0; i < cAttributes.Count; i++) lIndexes[cAttributes[i].cAttrName] = i;
                    return lIndexes;
                }
            }
        }
    }

    public partial class PPLMain
    {
        /// <summary>Shows the selected element's attributes again, as they are now.</summary>
        public void ForceReloadDEP()
        {
            ShowAttributes(cTree.SelectedNode == null ? null : cTree.SelectedNode.Tag as PPLElement);
        }
    }

    public partial class PPLSchema
    {
        /// <summary>The library's types that load: where WPF's framework does not (Mono), all but the viewport.</summary>
        private static IEnumerable<Type> LoadableTypes()
        {
            try { return typeof(PPLElement).Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException ex) { return ex.Types.Where(t => t != null); }
        }
    }
}
