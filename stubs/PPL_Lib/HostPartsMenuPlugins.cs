// Stand-in for host pieces the menu plug-ins call (006, 009, 024, 037, ...): message box overloads, legal file
// names, the load of a pole file with its flags, and the 3-D view's display meshes of an element (the host builds
// them with WPF Media3D; here a plain box for a pole or a crossarm, in inches, Y up). Written from how the parts call it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace PPL_Lib
{
    public static partial class PPLMessageBox
    {
        public static DialogResult Show(string pText, string pCaption, MessageBoxButtons pButtons, MessageBoxIcon pIcon)
        {
            return MessageBox.Show(pText, pCaption, pButtons, pIcon);
        }
    }

    public partial class PPLMain
    {
        /// <summary>The text with every character a file name cannot hold replaced by '_'.</summary>
        public static string MakeLegalFileName(string pText)
        {
            foreach (char lChar in Path.GetInvalidFileNameChars()) pText = pText.Replace(lChar, '_');
            return pText;
        }

        /// <summary>Loads a pole file; the flags (silent, show) change nothing in the stand-in's single view.</summary>
        public void LoadPoleFromFile(string pPath, bool pSilent, bool pShow)
        {
            LoadPoleFromFile(pPath);
        }
    }

    public partial class PPLElement
    {
        /// <summary>The models the 3-D view shows for this element: a box along a pole or a crossarm, else none.</summary>
        public List<GeometryModel3D> DisplayedGeometries
        {
            get
            {
                List<GeometryModel3D> lModels = new List<GeometryModel3D>();
                if (this is PPLPole)
                    lModels.Add(Box(-5, 0, -5, 5, GetValueDouble("LengthInInches") - GetValueDouble("BuryDepthInInches"), 5, Colors.SaddleBrown));
                else if (this is PPLCrossArm)
                {
                    double lHalf = GetValueDouble("LengthInInches") / 2, lZ = GetRealWorldHeightFromGL();
                    lModels.Add(Box(-lHalf, lZ - 2, 5, lHalf, lZ + 2, 9, Colors.Gray));
                }
                return lModels;
            }
        }

        private static GeometryModel3D Box(double pX0, double pY0, double pZ0, double pX1, double pY1, double pZ1, Color pColor)
        {
            MeshGeometry3D lMesh = new MeshGeometry3D();
            for (int i = 0; i < 8; i++)
                lMesh.Positions.Add(new Point3D((i & 1) == 0 ? pX0 : pX1, (i & 2) == 0 ? pY0 : pY1, (i & 4) == 0 ? pZ0 : pZ1));
            int[] lFaces = { 0, 2, 3, 1, 4, 5, 7, 6, 0, 1, 5, 4, 2, 6, 7, 3, 0, 4, 6, 2, 1, 3, 7, 5 };
            for (int f = 0; f < 24; f += 4)
                foreach (int k in new[] { 0, 1, 2, 0, 2, 3 }) lMesh.TriangleIndices.Add(lFaces[f + k]);
            return new GeometryModel3D(lMesh, new DiffuseMaterial(new SolidColorBrush(pColor)));
        }
    }
}

namespace PPL_Lib
{

    /// <summary>The analysis constants of a load case (its environment).</summary>
    public partial class LoadAnalysisConstants
    {
        public PPLEnvironment cEnvironment;

        public LoadAnalysisConstants(PPLEnvironment pEnvironment)
        {
            cEnvironment = pEnvironment;
        }
    }

    /// <summary>Load info of a pole analysed by the finite element solver (pole attribute "Analysis Method" = "FEM").</summary>
    public class PoleLoadInfoFEM : PoleLoadInfo
    {
        public PoleLoadInfoFEM(PPLPole pPole, LoadAnalysisCase pLAC) : base(pPole, pLAC) { }
    }

    public partial class PoleLoadInfo
    {
        public static PoleLoadInfo For(PPLPole pPole, LoadAnalysisCase pLAC)
        {
            return pPole != null && pPole.GetValueString("Analysis Method") == "FEM" ? new PoleLoadInfoFEM(pPole, pLAC) : new PoleLoadInfo(pPole, pLAC);
        }
    }

    public partial class PPLMain
    {
        private ToolStripComboBox cActiveLoadCase;

        /// <summary>The load cases of the main structure, in GetEnvironments() order; the choice is the ground
        /// line's SelectedLoadCase.</summary>
        public ToolStripComboBox toolStripComboBoxActiveLoadCase
        {
            get
            {
                if (cActiveLoadCase == null)
                {
                    cActiveLoadCase = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                    cToolStrip.Items.Add(cActiveLoadCase);
                    cActiveLoadCase.SelectedIndexChanged += delegate
                    {
                        if (cCurrentGroundlineElement != null) cCurrentGroundlineElement.SetValue("SelectedLoadCase", cActiveLoadCase.SelectedIndex);
                    };
                }
                List<PPLEnvironment> lCases = GetMainStructure() == null ? new List<PPLEnvironment>() : GetMainStructure().GetEnvironments();
                cActiveLoadCase.Items.Clear();
                foreach (PPLEnvironment lCase in lCases) cActiveLoadCase.Items.Add(lCase.GetValueString("Name"));
                if (lCases.Count > 0) cActiveLoadCase.SelectedIndex = Math.Max(0, Math.Min(cCurrentGroundlineElement.GetValueInt("SelectedLoadCase"), lCases.Count - 1));
                return cActiveLoadCase;
            }
        }

        public string GetRegistryValueString(string pKey, string pValueName, string pDefault)
        {
            PPLRegistry.RegistryKey lKey = PPLRegistry.Registry.CurrentUser.OpenSubKey(cRegistryBase + pKey);
            return lKey == null ? pDefault : Convert.ToString(lKey.GetValue(pValueName, pDefault));
        }

        public void SetRegistryValue(string pKey, string pValueName, string pValue)
        {
            PPLRegistry.Registry.CurrentUser.CreateSubKey(cRegistryBase + pKey).SetValue(pValueName, pValue);
        }
    }

    public partial class PPLPole
    {
        /// <summary>The load cases (PPLEnvironment children) of this pole.</summary>
        public List<PPLEnvironment> GetEnvironments()
        {
            List<PPLEnvironment> lCases = new List<PPLEnvironment>();
            foreach (PPLElement lChild in Children)
                if (lChild is PPLEnvironment) lCases.Add((PPLEnvironment)lChild);
            return lCases;
        }

        public PoleLoadInfo GetPoleLoadInfo(LoadAnalysisConstants pLAC, bool pFull)
        {
            return PoleLoadInfo.For(this, new LoadAnalysisCase { cEnvironment = pLAC.cEnvironment });
        }

        /// <summary>The stand-in's beams carry no capacities: nothing the parts read changes.</summary>
        public void SetFiniteElementCapacities(PPL_FiniteElementAnalysis.FiniteElementBase pModel, PoleLoadInfoFEM pInfo)
        {
        }

        /// <summary>The host's finite element model of the pole, plain: a round section (DiameterInInches, default 10)
        /// fixed at the ground line, a node at the height of each element on it and at the top; each element's force
        /// summary under the load case as a node load, wind on the pole as a uniform load, gravity down (Z up, inches).</summary>
        public bool BuildFiniteElementModel(PPL_FiniteElementAnalysis.FiniteElementBase pModel, ref PPLEnvironment pEnvironment, ref LoadAnalysisConstants pLAC,
            System.Collections.Specialized.StringCollection pMessages, bool pFull, object pOptions)
        {
            double lTop = GetValueDouble("LengthInInches") - GetValueDouble("BuryDepthInInches");
            if (lTop <= 0) { pMessages.Add("Pole has no length above the ground line."); return false; }
            LoadAnalysisCase lCase = pEnvironment == null ? new LoadAnalysisCase() : new LoadAnalysisCase { cEnvironment = pEnvironment };
            SortedDictionary<double, PPL_FiniteElementAnalysis.Node> lNodes = new SortedDictionary<double, PPL_FiniteElementAnalysis.Node>();
            lNodes[0] = null;
            lNodes[lTop] = null;
            foreach (PPLElement lChild in Children)
                if (!(lChild is PPLEnvironment)) lNodes[Math.Max(0, Math.Min(lTop, lChild.HeightAboveGroundInInches()))] = null;
            foreach (double lZ in new List<double>(lNodes.Keys))
            {
                PPL_FiniteElementAnalysis.Node lNode = new PPL_FiniteElementAnalysis.Node { cNodeId = pModel.cNodes.Count + 1, cCoordinateZ = lZ, cNodeName = lZ == 0 ? "Ground line" : "" };
                lNode.cXconst = lNode.cYconst = lNode.cZconst = lNode.cXXconst = lNode.cYYconst = lNode.cZZconst = lZ == 0;
                lNodes[lZ] = lNode;
                pModel.cNodes.Add(lNode);
            }
            double lDiameter = ValueOr("DiameterInInches", 10);
            double lE = ValueOr("Modulus of Elasticity", 1.6e6);
            double lArea = Math.PI * lDiameter * lDiameter / 4, lI = Math.PI * Math.Pow(lDiameter, 4) / 64;
            PPL_FiniteElementAnalysis.Material lMaterial = new PPL_FiniteElementAnalysis.Material
            {
                cCrossSectionArea = lArea, cShearAreaY = lArea * 0.9, cShearAreaZ = lArea * 0.9, cMomentOfInertiaAxial = 2 * lI, cMomentOfInertiaY = lI, cMomentOfInertiaZ = lI,
                cModulusOfElasticity = lE, cShearModulus = lE / 16, cDensity = ValueOr("Density", 35) / 1728
            };
            double lWind = lCase.WindPressurePsf / 144 * lDiameter;
            for (int i = 1; i < pModel.cNodes.Count; i++)
            {
                PPL_FiniteElementAnalysis.Beam lBeam = new PPL_FiniteElementAnalysis.Beam { cBeamId = i, cNode1 = pModel.cNodes[i - 1], cNode2 = pModel.cNodes[i], cMaterial = lMaterial, cBeamName = "Pole" };
                pModel.cBeams.Add(lBeam);
                if (lWind > 0)
                    pModel.cLoadCase.cBeamUniformLoads.Add(new PPL_FiniteElementAnalysis.LoadCase.BeamUniformLoad
                    {
                        cBeam = lBeam, cCoordinateSpace = PPL_FiniteElementAnalysis.LoadCase.BeamUniformLoad.COORDINATE_SPACE.GLOBAL,
                        cBeamUniformLoadX = lWind * Math.Cos(lCase.cWindAngle), cBeamUniformLoadY = lWind * Math.Sin(lCase.cWindAngle), cBeamUniformLoadName = "Wind on pole"
                    });
            }
            foreach (PPLElement lChild in Children)
            {
                if (lChild is PPLEnvironment) continue;
                ForceSummary lForces = lChild.BuildForceSummaryIncludingChildren(lCase, FORCE_SUMMARY_MODE.TRANSFORMED);
                pModel.cLoadCase.cNodeLoads.Add(new PPL_FiniteElementAnalysis.LoadCase.NodeLoad
                {
                    cNode = lNodes[Math.Max(0, Math.Min(lTop, lChild.HeightAboveGroundInInches()))], cForceX = lForces.ForceAxisA, cForceY = lForces.ForceAxisB,
                    cForceZ = -lForces.ForceVertical, cNodeLoadName = lChild.ToString()
                });
            }
            pModel.cLoadCase.cGravitationalAccellerationZ = -386.09;
            return true;
        }
    }
}

// Stand-in for the host's finite element library (PPL_FiniteElementAnalysis): the model a solver is handed (nodes,
// beams with their section and material, one load case), and the base class every solver derives from.
namespace PPL_FiniteElementAnalysis
{
    public abstract class FiniteElementBase
    {
        public enum Algorithm { LINEAR, NONLINEAR }

        public class Capabilities
        {
            public bool PointLoadAtNode, HeavingRackingAtNode, PointLoadOnBeam, DistributedLoadOnBeam, TrapezoidalLoadOnBeam, TriangularLoadOnBeam, InherentGravityOnElements;
        }

        public List<Node> cNodes = new List<Node>();
        public List<Beam> cBeams = new List<Beam>();
        public LoadCase cLoadCase = new LoadCase();
        public bool cSheerDeformation = true, cGeometricStiffness, cInternalForce;
        public double cExagStatic = 10, cInternalForceIncr = 12;
        public string cKey;

        protected FiniteElementBase(string pKey)
        {
            cKey = pKey;
        }

        public abstract bool SolveCycle(Algorithm pAlgorithm);
        public abstract Capabilities GetCapabilities();
    }

    public class Node
    {
        public int cNodeId;
        public double cCoordinateX, cCoordinateY, cCoordinateZ, cNodeRadius;
        public string cNodeName = "";
        public bool cXconst, cYconst, cZconst, cXXconst, cYYconst, cZZconst;

        public bool IsConstrained
        {
            get { return cXconst || cYconst || cZconst || cXXconst || cYYconst || cZZconst; }
        }
    }

    /// <summary>Section and material of a beam: in², in⁴, psi, lb/in³.</summary>
    public class Material
    {
        public double cCrossSectionArea, cShearAreaY, cShearAreaZ, cMomentOfInertiaAxial, cMomentOfInertiaY, cMomentOfInertiaZ, cModulusOfElasticity, cShearModulus, cDensity;
    }

    public class Beam
    {
        public int cBeamId;
        public Node cNode1, cNode2;
        public Material cMaterial;
        public double cRollInRadians;
        public string cBeamName = "";

        /// <summary>A global vector in the beam's axes: x from node 1 to node 2, y across it in the horizontal plane
        /// (for a vertical beam: global Y), z completing them.</summary>
        public void GlobalToLocal(double pX, double pY, double pZ, out double pLx, out double pLy, out double pLz)
        {
            double lDx = cNode2.cCoordinateX - cNode1.cCoordinateX, lDy = cNode2.cCoordinateY - cNode1.cCoordinateY, lDz = cNode2.cCoordinateZ - cNode1.cCoordinateZ;
            double lLength = Math.Sqrt(lDx * lDx + lDy * lDy + lDz * lDz);
            lDx /= lLength; lDy /= lLength; lDz /= lLength;
            double lYx = -lDy, lYy = lDx, lYz = 0, lH = Math.Sqrt(lYx * lYx + lYy * lYy);
            if (lH < 1e-9) { lYx = 0; lYy = 1; } else { lYx /= lH; lYy /= lH; }
            double lZx = lDy * lYz - lDz * lYy, lZy = lDz * lYx - lDx * lYz, lZz = lDx * lYy - lDy * lYx;
            pLx = pX * lDx + pY * lDy + pZ * lDz;
            pLy = pX * lYx + pY * lYy + pZ * lYz;
            pLz = pX * lZx + pY * lZy + pZ * lZz;
        }
    }

    /// <summary>One static load case: gravity (in/s²) and the loads on nodes and beams (lb, in·lb, lb/in, in, °F).</summary>
    public class LoadCase
    {
        public double cGravitationalAccellerationX, cGravitationalAccellerationY, cGravitationalAccellerationZ;
        public List<NodeLoad> cNodeLoads = new List<NodeLoad>();
        public List<BeamUniformLoad> cBeamUniformLoads = new List<BeamUniformLoad>();
        public List<BeamTrapezoidalLoad> cBeamTriangularLoads = new List<BeamTrapezoidalLoad>();
        public List<BeamTrapezoidalLoad> cBeamTrapezoidalLoads = new List<BeamTrapezoidalLoad>();
        public List<BeamPointLoad> cBeamPointLoads = new List<BeamPointLoad>();
        public List<BeamThermalLoad> cBeamThermalLoads = new List<BeamThermalLoad>();
        public List<NodeSettling> cNodeSettlings = new List<NodeSettling>();

        public class NodeLoad
        {
            public Node cNode;
            public double cForceX, cForceY, cForceZ, cMomentX, cMomentY, cMomentZ;
            public string cNodeLoadName = "";
        }

        public class BeamUniformLoad
        {
            public enum COORDINATE_SPACE { LOCAL, GLOBAL }
            public COORDINATE_SPACE cCoordinateSpace;
            public Beam cBeam;
            public double cBeamUniformLoadX, cBeamUniformLoadY, cBeamUniformLoadZ;
            public string cBeamUniformLoadName = "";
        }

        public class BeamTrapezoidalLoad
        {
            public Beam cBeam;
            public double cStartX, cStopX, cLstartX, cLstopX;
            public string cBeamTrapezoidalLoadName = "";
        }

        public class BeamPointLoad
        {
            public enum COORDINATE_SPACE { LOCAL, GLOBAL }
            public COORDINATE_SPACE cCoordinateSpace;
            public Beam cBeam;
            public double cBeamPointLoadX, cBeamPointLoadY, cBeamPointLoadZ, cLocation;
            public string cBeamPointLoadName = "";
        }

        public class BeamThermalLoad
        {
            public Beam cBeam;
            public double cThermalCoefficient, cDepthY, cDepthZ, cTPy, cTNy, cTPz, cTNz;
            public string cBeamThermalLoadName = "";
        }

        public class NodeSettling
        {
            public Node cNode;
            public double cNodeSettlingX, cNodeSettlingY, cNodeSettlingZ, cNodeRackingX, cNodeRackingY, cNodeRackingZ;
            public string cNodeSettlingName = "";
        }
    }
}

namespace PPL_Lib
{
    /// <summary>The schema's object model: one object for each element class of the library, keyed by its schema
    /// key. The stand-in defines no attributes of its own: an object's attributes are what its elements hold.</summary>
    public partial class PPLSchema
    {
        public PPLGridModel Model
        {
            get
            {
                PPLGridModel lModel = new PPLGridModel();
                foreach (Type lType in LoadableTypes())
                    if (!lType.IsAbstract && typeof(PPLElement).IsAssignableFrom(lType))
                        lModel.cObjects[lType.Name] = PPLGridModel.Kind(lType.Name);
                return lModel;
            }
        }
    }

    public partial class PPLGridModel
    {
        public SortedDictionary<string, Object> cObjects = new SortedDictionary<string, Object>();
        /// <summary>The attributes of each element kind (schema key), in the order its elements first held them.</summary>
        private static readonly Dictionary<string, List<Attribute>> cKinds = new Dictionary<string, List<Attribute>>();

        public partial class Object
        {
            public string cObjectName = "";
        }

        public partial class Attribute
        {
            /// <summary>Core attributes are kept alike for every element of a kind: in the stand-in only the host's own
            /// version flag, since its elements carry no catalogue item.</summary>
            public bool IsCoreAttribute;
        }

        /// <summary>The attributes the elements of a kind have held so far (a copy of the list).</summary>
        public static Object Kind(string pSchemaKey)
        {
            lock (cKinds)
            {
                List<Attribute> lAttributes;
                return new Object { cObjectName = pSchemaKey, cAttributes = cKinds.TryGetValue(pSchemaKey, out lAttributes) ? new List<Attribute>(lAttributes) : new List<Attribute>() };
            }
        }

        /// <summary>Adds an attribute to the element's kind when an element of that kind holds it first, typed by its
        /// value. The ground line's location is not among its attributes: it is its cPoleLocation.</summary>
        internal static void Hold(PPLElement pElement, string pKey, object pValue)
        {
            if (pElement is PPLGroundLine && (pKey == "Latitude" || pKey == "Longitude" || pKey == "Elevation")) return;
            lock (cKinds)
            {
                List<Attribute> lAttributes;
                if (!cKinds.TryGetValue(pElement.GetSchemaKey(), out lAttributes)) cKinds[pElement.GetSchemaKey()] = lAttributes = new List<Attribute>();
                if (!lAttributes.Exists(a => a.cAttrName == pKey))
                    lAttributes.Add(new Attribute
                    {
                        cAttrName = pKey, cVisible = pKey != "ActiveVersion", IsCoreAttribute = pKey == "ActiveVersion",
                        cAttrType = pValue is double ? Attribute.ATTR_TYPE.NUMBER : pValue is int ? Attribute.ATTR_TYPE.ENUM : pValue is bool ? Attribute.ATTR_TYPE.BOOL : Attribute.ATTR_TYPE.STRING
                    });
            }
        }
    }

    public partial class PPLElement
    {
        public enum HASH_MODE { ALL }

        /// <summary>The element's current value of each attribute, by name: of each attribute of its kind, the
        /// type's default (0, false, "") where it holds none.</summary>
        public Dictionary<string, object> Data
        {
            get
            {
                Dictionary<string, object> lData = new Dictionary<string, object>();
                foreach (PPLGridModel.Attribute lAttr in Object.cAttributes)
                    lData[lAttr.cAttrName] = lAttr.cAttrType == PPLGridModel.Attribute.ATTR_TYPE.NUMBER ? 0.0 : lAttr.cAttrType == PPLGridModel.Attribute.ATTR_TYPE.ENUM ? 0
                        : lAttr.cAttrType == PPLGridModel.Attribute.ATTR_TYPE.BOOL ? (object)false : "";
                foreach (string lKey in Keys) lData[lKey] = GetValue(lKey);
                return lData;
            }
        }

        /// <summary>A new element of the class named by the schema key.</summary>
        public static PPLElement ClassFactory(string pSchemaKey, PPLSchema pSchema)
        {
            return (PPLElement)Activator.CreateInstance(typeof(PPLElement).Assembly.GetType("PPL_Lib." + pSchemaKey, true), pSchema);
        }

        /// <summary>A Guid hashed from all the element holds (ALL): its class, its own Guid and every attribute value, so
        /// that the same element with the same values gets the same Guid, and two elements never share one.</summary>
        public Guid DeterministicGuid(HASH_MODE pMode)
        {
            System.Text.StringBuilder lText = new System.Text.StringBuilder(GetSchemaKey()).Append('\n').Append(Guid);
            foreach (string lKey in Keys) lText.Append('\n').Append(lKey).Append('=').Append(GetValueString(lKey));
            using (System.Security.Cryptography.MD5 lMD5 = System.Security.Cryptography.MD5.Create())
                return new Guid(lMD5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(lText.ToString())));
        }
    }

    public partial class PPLGroundLine
    {
        public static string SchemaKey = "PPLGroundLine";
    }

    public partial class PPLNotes
    {
        public static string SchemaKey = "PPLNotes";
    }

    public partial class PPLCatalogFolder
    {
        public static string SchemaKey = "PPLCatalogFolder";
    }

    public partial class PPLMain
    {
        /// <summary>The capacity summary of the main structure under the current load case (lbs, percent).</summary>
        public CapacitySummary CapacitySummaryData
        {
            get
            {
                ForceSummary lForces = GetMainStructure() == null ? new ForceSummary() : GetMainStructure().BuildForceSummaryIncludingChildren(CurrentPoleLoadInfo.cLAC, PPLElement.FORCE_SUMMARY_MODE.TRANSFORMED);
                return new CapacitySummary { HorizontalForce = Math.Sqrt(lForces.ForceAxisA * lForces.ForceAxisA + lForces.ForceAxisB * lForces.ForceAxisB), VerticalForce = lForces.ForceVertical };
            }
        }

        public class CapacitySummary
        {
            public double HorizontalForce { get; set; }
            public double VerticalForce { get; set; }
        }

        public static void DoEvents(object pSender)
        {
            Application.DoEvents();
        }

        /// <summary>Shows a structure that was built or changed in place.</summary>
        public void PoleCreatedOrVersioned()
        {
            RebuildInventory();
        }

        public partial class PPLInventory
        {
            public void SortInventory()
            {
                cTree.Sort();
            }
        }
    }
}
