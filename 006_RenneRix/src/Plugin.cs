/*
 * Adds a menu command to the host application that writes the current structure's 3D geometry to a
 * COLLADA (.dae) file. AddToMenu inserts the command into the host's first drop-down menu, and the
 * drop-down's opening event enables it only while a main structure exists. On click,
 * ExportToCollada asks for a path, then calls BuildMesh to walk the structure's element tree and
 * copy each triangle mesh into the shared cMeshes list. It then numbers the meshes and writes
 * materials, effects, geometries and one scene that share per-mesh IDs built by Token. cMeshes
 * exists only for the duration of one export.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using PPL_Lib;
using System.Drawing;
using System.IO;
using System.Windows.Media.Media3D;
using System.Windows.Media;
using System.Windows.Forms;
using Color = System.Drawing.Color;

namespace RenneRix
{
	/// <summary>
	/// Menu-type plugin: the host places it through AddToMenu, and AddForm rejects docking.
	/// </summary>
	public class Plugin : PPLPluginInterface
	{
		/// <summary>
		/// One exported mesh: the positions and triangle indices of a single MeshGeometry3D, plus
		/// its colour and a 1-based ID assigned after collection.
		/// </summary>
		private class Mesh
		{
			public int cMeshID = 0;
			public Color cColor = Color.Blue;
			public List<Point3D> cPoints = new List<Point3D>();
			/// <summary>
			/// Flat list of indices into cPoints, three per triangle.
			/// </summary>
			public List<int> cTrangles = new List<int>();
		}

		private PPLMain cPPLMain;
		private ToolStripMenuItem cExportToColladaButton;
		private List<Mesh> cMeshes;

		public PLUGIN_TYPE Type
		{
			get
			{
				return PLUGIN_TYPE.Menu;
			}
		}

		public string Name
		{
			get
			{
				// Also used as the menu item text and in the AddForm error message.
				return "Export to COLLADA";
			}
		}

		public string Description
		{
			get
			{
				return Name;
			}
		}

		public void AddForm(PPLMain pPPLMain)
		{
			throw new NotImplementedException(Name + " is not a docked plugin.");
		}

		/// <summary>
		/// The command is added only when the toolbar's first item is a drop-down button; the Click
		/// handler is wired either way.
		/// </summary>
		public void AddToMenu(PPLMain pPPLMain, ToolStrip pToolStrip)
		{
			cPPLMain = pPPLMain;
			cExportToColladaButton = new ToolStripMenuItem(Name);

			int lMenuIndex = 0;

			if (pToolStrip.Items[lMenuIndex] is ToolStripDropDownButton)
			{
				ToolStripDropDownButton lTSB = pToolStrip.Items[lMenuIndex] as ToolStripDropDownButton;
				// Both inserts use Count - 1, so the button and then a separator go just before
				// the last entry. Example: [A, B, Last] becomes [A, B, Export, Last], then [A, B,
				// Export, Separator, Last].
				lTSB.DropDownItems.Insert(lTSB.DropDownItems.Count - 1, cExportToColladaButton);

				lTSB.DropDownItems.Insert(lTSB.DropDownItems.Count - 1, new ToolStripSeparator());

				lTSB.DropDownOpened += new EventHandler(tsb_DropDownOpened);
			}

			cExportToColladaButton.Click += new EventHandler(exportToCollada_Click);
		}

		/// <summary>
		/// Any exception from the export is shown as a message box instead of reaching the host's
		/// event loop.
		/// </summary>
		private void exportToCollada_Click(object sender, EventArgs e)
		{
			try
			{
				ExportToCollada();
			}
			catch (Exception Err)
			{
				MessageBox.Show(Err.Message);
			}
		}

		/// <summary>
		/// Runs each time the menu opens, so the command stays disabled while there is no main
		/// structure to export.
		/// </summary>
		private void tsb_DropDownOpened(object sender, EventArgs e)
		{
			bool lBool = false;
			if (cPPLMain != null)
				lBool = cPPLMain.GetMainStructure() != null;
			cExportToColladaButton.Enabled = lBool;
		}

		public PPLClearance.ClearanceSagProvider GetClearanceSagProvider(PPLMain pMain)
		{
			return null;
		}

		/// <summary>
		/// Builds a per-mesh element ID, e.g. "Material" with mesh ID 3 gives "Material3". IDs are
		/// only distinct after ExportToCollada has numbered the meshes.
		/// </summary>
		private string Token(string pKey, Mesh pMesh)
		{
			return pKey + pMesh.cMeshID.ToString();

		}

		private void ExportToCollada()
		{
			try
			{
				string lFileName = PPLMain.MakeLegalFileName(cPPLMain.GetMainStructure().GetValueAndConvertToString("Pole Number"));

				// Export stops silently unless the main structure sits directly on a ground line.
				if (!(cPPLMain.GetMainStructure().Parent is PPLGroundLine))
					return;

				SaveFileDialog lSFD = new SaveFileDialog();
				lSFD.Filter = "Collada File (.dae)|*.dae";
				lSFD.Title = "Collada";

				// The last export directory is kept under the user's registry key. If the key is
				// missing it is created, and the value falls back to the Personal folder.
				string lExportDirectoryLocationRegistryLocation = PPLMain.cRegistryBase + "Export";
				string lKeyValue = "LastDAE";
				PPLMain.PPLRegistry.RegistryKey lExportDirectoryLocationKey = PPLMain.PPLRegistry.Registry.CurrentUser.OpenSubKey(lExportDirectoryLocationRegistryLocation);
				if (lExportDirectoryLocationKey == null)
				{
					lExportDirectoryLocationKey = PPLMain.PPLRegistry.Registry.CurrentUser.CreateSubKey(lExportDirectoryLocationRegistryLocation);
				}
				lSFD.InitialDirectory = lExportDirectoryLocationKey.GetValue(lKeyValue, Environment.GetFolderPath(Environment.SpecialFolder.Personal)).ToString();

				if (lSFD.ShowDialog() == DialogResult.OK)
				{
					lExportDirectoryLocationKey = PPLMain.PPLRegistry.Registry.CurrentUser.CreateSubKey(lExportDirectoryLocationRegistryLocation);
					// The chosen file's directory is stored so the next dialog opens there.
					lExportDirectoryLocationKey.SetValue(lKeyValue, Path.GetDirectoryName(lSFD.FileName));

					string lFullFileName = lSFD.FileName;
					PPLMain.FileDelete(lFullFileName);

					using (StreamWriter lStreamWriter = new StreamWriter(lFullFileName))
					{
						PPLElement lPPLElement = cPPLMain.GetMainStructure();
						cMeshes = new List<Mesh>();

						// cMeshes must already be a new list, because BuildMesh appends to it.
						BuildMesh(lPPLElement);

						int lID = 1;
						// IDs run 1..n in collection order. They must be set before any Token
						// call, or every element would get ID 0 and the references would collide.
						foreach (Mesh l in cMeshes)
						{
							l.cMeshID = lID;
							lID++;
						}

						// The XML is written by hand with single-quoted attributes. Each '#...'
						// reference below must match an id built by the same Token prefix for the
						// same mesh.
						lStreamWriter.WriteLine("<?xml version='1.0' encoding='utf-8'?>");
						lStreamWriter.WriteLine("<COLLADA xmlns='http://www.collada.org/2005/11/COLLADASchema' version='1.4.1'>");
						lStreamWriter.WriteLine("<asset>");
						lStreamWriter.WriteLine("  <contributor>");
						lStreamWriter.WriteLine("    <authoring_tool>OCalcPro</authoring_tool>");
						lStreamWriter.WriteLine("  </contributor>");
						// Coordinates are written unchanged, so the file declares them to be
						// inches with Y up.
						lStreamWriter.WriteLine("  <unit name='inches' meter='0.0254'/>");
						lStreamWriter.WriteLine("  <up_axis>Y_UP</up_axis>");
						lStreamWriter.WriteLine("</asset>");
						lStreamWriter.WriteLine("<library_materials>");
						// One material per mesh, each pointing to the effect with the same mesh
						// ID.
						foreach (Mesh l in cMeshes)
						{
							lStreamWriter.WriteLine("  <material id='" + Token("Material", l) + "' name='" + Token("Material", l) + "'>");
							lStreamWriter.WriteLine("    <instance_effect url='#" + Token("Effect", l) + "' />");
							lStreamWriter.WriteLine("  </material>");
						}
						lStreamWriter.WriteLine("</library_materials>");
						lStreamWriter.WriteLine("<library_effects>");
						foreach (Mesh l in cMeshes)
						{
							lStreamWriter.WriteLine("<effect id='" + Token("Effect", l) + "'>");
							lStreamWriter.WriteLine("    <profile_COMMON>");
							lStreamWriter.WriteLine("    <technique sid='COMMON'>");
							lStreamWriter.WriteLine("        <lambert>");
							lStreamWriter.WriteLine("        <diffuse>");
							lStreamWriter.Write("            <color>");
							// Channels are scaled from 0..255 to 0..1, e.g. R = 51 gives 0.2.
							// Invariant culture keeps '.' as the decimal separator in every
							// locale.
							lStreamWriter.Write((l.cColor.R / 255d).ToString(CultureInfo.InvariantCulture));
							lStreamWriter.Write(" ");
							lStreamWriter.Write((l.cColor.G / 255d).ToString(CultureInfo.InvariantCulture));
							lStreamWriter.Write(" ");
							lStreamWriter.Write((l.cColor.B / 255d).ToString(CultureInfo.InvariantCulture));
							lStreamWriter.Write(" ");
							lStreamWriter.Write((l.cColor.A / 255d).ToString(CultureInfo.InvariantCulture));
							lStreamWriter.WriteLine("</color>");
							lStreamWriter.WriteLine("        </diffuse>");
							lStreamWriter.WriteLine("        </lambert>");
							lStreamWriter.WriteLine("    </technique>");
							lStreamWriter.WriteLine("    <extra>");
							// Extra technique that marks the material double sided for that
							// profile's viewers.
							lStreamWriter.WriteLine("        <technique profile='GOOGLEEARTH'>");
							lStreamWriter.WriteLine("        <double_sided>1</double_sided>");
							lStreamWriter.WriteLine("        </technique>");
							lStreamWriter.WriteLine("    </extra>");
							lStreamWriter.WriteLine("    </profile_COMMON>");
							lStreamWriter.WriteLine("</effect>");
						}

						lStreamWriter.WriteLine("</library_effects>");
						lStreamWriter.WriteLine("<library_geometries>");
						foreach (Mesh l in cMeshes)
						{
							lStreamWriter.WriteLine("    <geometry id='" + Token("Geometry", l) + "'>");
							lStreamWriter.WriteLine("      <mesh>");
							lStreamWriter.WriteLine("        <source id='" + Token("VSource", l) + "'>");
							// The count is the number of floats, three per point, e.g. 4 points
							// give 12.
							lStreamWriter.Write("          <float_array id='" + Token("VData", l) + "' count='" + (l.cPoints.Count * 3).ToString() + "'>");
							foreach (Point3D p in l.cPoints)
							{
								lStreamWriter.Write(p.X.ToString(CultureInfo.InvariantCulture));
								lStreamWriter.Write(" ");
								lStreamWriter.Write(p.Y.ToString(CultureInfo.InvariantCulture));
								lStreamWriter.Write(" ");
								lStreamWriter.Write(p.Z.ToString(CultureInfo.InvariantCulture));
								// Two spaces separate one point's X Y Z from the next.
								lStreamWriter.Write("  ");
							}
							lStreamWriter.WriteLine("</float_array>");
							lStreamWriter.WriteLine("          <technique_common>");
							// The accessor count is the number of points, with stride 3 over the
							// same float array.
							lStreamWriter.WriteLine("            <accessor count='" + l.cPoints.Count.ToString() + "' source='#" + Token("VData", l) + "' stride='3'>");
							lStreamWriter.WriteLine("              <param name='X' type='float' />");
							lStreamWriter.WriteLine("              <param name='Y' type='float' />");
							lStreamWriter.WriteLine("              <param name='Z' type='float' />");
							lStreamWriter.WriteLine("            </accessor>");
							lStreamWriter.WriteLine("          </technique_common>");
							lStreamWriter.WriteLine("        </source>");
							lStreamWriter.WriteLine("        <vertices id='" + Token("Vertices", l) + "'>");
							lStreamWriter.WriteLine("          <input semantic='POSITION' source='#" + Token("VSource", l) + "' />");
							lStreamWriter.WriteLine("        </vertices>");
							// The triangle count is the index count divided by three, e.g. 6
							// indices give 2 triangles. Indices stay valid because each mesh keeps
							// its own positions.
							lStreamWriter.WriteLine("        <triangles count='" + (l.cTrangles.Count / 3).ToString() + "' material='" + Token("Material", l) + "'>");
							lStreamWriter.WriteLine("          <input offset='0' semantic='VERTEX' source='#" + Token("Vertices", l) + "' />");
							lStreamWriter.Write("          <p>");
							foreach (int i in l.cTrangles)
							{
								lStreamWriter.Write(i.ToString());
								lStreamWriter.Write(" ");
							}
							lStreamWriter.WriteLine("</p>");
							lStreamWriter.WriteLine("        </triangles>");

							lStreamWriter.WriteLine("      </mesh>");
							lStreamWriter.WriteLine("    </geometry>");
						}
						lStreamWriter.WriteLine("</library_geometries>");
						lStreamWriter.WriteLine("<library_visual_scenes>");
						lStreamWriter.WriteLine("  <visual_scene id='OCalcProScene' name='OCalcProScene'>");
						lStreamWriter.WriteLine("    <node id='OCalcProModel' name='OCalcProModel'>");
						// Every mesh is instanced once under a single node, binding the material
						// symbol to the material with the same ID.
						foreach (Mesh l in cMeshes)
						{
							lStreamWriter.WriteLine("        <instance_geometry url='#" + Token("Geometry", l) + "'>");
							lStreamWriter.WriteLine("          <bind_material>");
							lStreamWriter.WriteLine("            <technique_common>");
							lStreamWriter.WriteLine("              <instance_material symbol='" + Token("Material", l) + "' target='#" + Token("Material", l) + "'>");
							lStreamWriter.WriteLine("                <bind_vertex_input semantic='UVSET0' input_semantic='TEXCOORD' input_set='0' />");
							lStreamWriter.WriteLine("              </instance_material>");
							lStreamWriter.WriteLine("            </technique_common>");
							lStreamWriter.WriteLine("          </bind_material>");
							lStreamWriter.WriteLine("        </instance_geometry>");
						}
						lStreamWriter.WriteLine("    </node>");
						lStreamWriter.WriteLine("  </visual_scene>");
						lStreamWriter.WriteLine("</library_visual_scenes>");
						lStreamWriter.WriteLine("<scene>");
						lStreamWriter.WriteLine("  <instance_visual_scene url='#OCalcProScene'/>");
						lStreamWriter.WriteLine("</scene>");
						lStreamWriter.WriteLine("</COLLADA>");
						// The list is dropped after writing, so no mesh data is kept between
						// exports.
						cMeshes.Clear();
						cMeshes = null;
					}
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Depth-first, parent before children: each MeshGeometry3D among an element's displayed
		/// geometries becomes one Mesh, in order, and other geometry types are skipped.
		/// </summary>
		private void BuildMesh(PPLElement pElem)
		{
			if (pElem.DisplayedGeometries.Count > 0)
			{
				foreach (GeometryModel3D g in pElem.DisplayedGeometries)
				{
					if (g.Geometry is MeshGeometry3D)
					{
						Mesh lM = new Mesh();
						// The mesh is added before it is filled, so an element's meshes keep their
						// display order.
						cMeshes.Add(lM);
						MeshGeometry3D lMeshGeometry3D = g.Geometry as MeshGeometry3D;
						if (g.Material is DiffuseMaterial)
						{
							SolidColorBrush lBrush = (g.Material as DiffuseMaterial).Brush as SolidColorBrush;
							// Only RGB is taken from the brush, so alpha is always 255 and the
							// exported colour always ends in 1. Meshes whose material is not a
							// DiffuseMaterial with a solid colour brush keep the default blue.
							if (lBrush != null)
								lM.cColor = Color.FromArgb(lBrush.Color.R, lBrush.Color.G, lBrush.Color.B);
						}
						// Positions and indices are copied as stored, and the model's Transform is
						// not read.
						foreach (Point3D p in lMeshGeometry3D.Positions)
						{
							lM.cPoints.Add(p);
						}
						foreach (int t in lMeshGeometry3D.TriangleIndices)
						{
							lM.cTrangles.Add(t);
						}
					}
				}
			}
			// Recursion covers the whole subtree, so the export order is the pre-order walk of the
			// element tree.
			foreach (PPLElement oChild in pElem.Children)
			{
				BuildMesh(oChild);
			}
		}

	}
}
