/*
 * Keeps a list of 3D points in a docked window and draws them as red squares, placing each one by
 * the transform of the main program's 3D viewport. A click can pick a point and use it to set a
 * selected element's height. Points come from a regular grid, from sampling triangle edges of the
 * main structure's meshes, or from a comma-separated text file, and can be saved back in the same
 * format. After Connect, camera changes, repaints, new data and clicks all restart a 750 ms timer,
 * and only its tick redraws, so a burst of changes gives one redraw. The last chosen file path is
 * kept in the current user's registry and sets where the file dialogs open.
 */
using System;
using System.IO;
using System.Globalization;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Media.Media3D;
using System.Windows.Forms;
using System.Collections.Generic;
using WeifenLuo.WinFormsUI.Docking;
using PPL_Lib;
using Petzold.Media3D;

namespace LiDAR_Viewer
{
	public class LiDAR : DockContent
	{
		/// <summary>
		/// Returned by GetPersistString, so the docking layout knows this window by this value; the
		/// caller must set it before the layout is saved.
		/// </summary>
		public Guid cGuid;
		/// <summary>
		/// The only data that is drawn, saved and searched; each data source replaces the list
		/// rather than adding to it.
		/// </summary>
		List<Point3D> cPointCloud = new List<Point3D>();
		private Random random = new Random();
		private PPLMain cPPLMain;

		/// <summary>
		/// Set by Connect; it gates every redraw request and disables the Connect item, so the
		/// camera handler is never subscribed twice.
		/// </summary>
		bool cConnected=false;

		private IContainer components;
		private ToolStrip toolStrip1;
		private ToolStripDropDownButton toolStripDropDownButton1;
		private ToolStripMenuItem loadToolStripMenuItem;
		private ToolStripMenuItem saveToolStripMenuItem;
		private ToolStripButton toolStripButtonRefresh;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem connectToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem dummyDataToolStripMenuItem;
		private ToolStripMenuItem syntheticDataToolStripMenuItem;
		private System.Windows.Forms.Timer timer1;

		protected override string GetPersistString()
		{
			return cGuid.ToString();
		}

		public LiDAR(PPLMain pPPLMain)
        {
			cPPLMain = pPPLMain;
            InitializeComponent();
        }

		void LiDAR_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Restarts the timer instead of drawing, so drawing waits until 750 ms pass with no
		/// further change.
		/// </summary>
		void camera_Changed(object sender, EventArgs e)
		{
			if (timer1.Enabled)
			{
				timer1.Stop();
			}
			timer1.Enabled = true;
			timer1.Start();
		}

		/// <summary>
		/// Works as a one-shot timer: it stops itself, clears the client area, then draws each
		/// point as a 4x4 square centred on its transformed X and Y; the transformed Z is not used.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			timer1.Stop();
			timer1.Enabled = false;

			Matrix3D point3DTransform = ViewportInfo.GetTotalTransform(cPPLMain.c3DView.pole3Dview1.cViewport3D);
			using (Graphics g = CreateGraphics())
			{
				// Clear the previous drawing
				g.FillRectangle(Brushes.LightBlue, ClientRectangle);

				// For each point in the point cloud, convert it to a 2D point in the viewport
				// Then, draw a red dot at that location in the viewport
				foreach (Point3D pt3D in cPointCloud)
				{
					Point3D pt2D = point3DTransform.Transform(pt3D); // Use the get point3DTransform to convert the point to 2D
					g.FillRectangle(Brushes.Red, (int)(pt2D.X - 2), (int)(pt2D.Y - 2), 4, 4);
				}
			}
		}

		private void viewport3D_SourceUpdated(object sender, DataTransferEventArgs e)
		{
		}

		/// <summary>
		/// Does nothing when there is no main program. Subscribing does not draw anything, so
		/// camera_Changed is called once to schedule the first redraw.
		/// </summary>
		private void connectToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (cPPLMain != null)
			{
				PPLViewport3D viewport3D = cPPLMain.c3DView.pole3Dview1.cViewport3D;
				viewport3D.SourceUpdated += new EventHandler<DataTransferEventArgs>(viewport3D_SourceUpdated);
				viewport3D.Camera.Changed += new EventHandler(camera_Changed);
				camera_Changed(sender, e);
				cConnected = true;
			}
		}

		private void toolStripDropDownButton1_DropDownOpened(object sender, EventArgs e)
		{
			// Connect stays disabled once connected, because a second click would add the handlers
			// again.
			connectToolStripMenuItem.Enabled = !cConnected;
		}

		/// <summary>
		/// Each axis takes -1000, -700, -400, -100, 200, 500 and 800 (seven values below 1000), so
		/// the grid holds 7 x 7 x 7 = 343 points.
		/// </summary>
		private void dummyDataToolStripMenuItem_Click(object sender, EventArgs e)
		{
			cPointCloud = new List<Point3D>();
			for (int j = -1000; j < 1000; j += 300)
			{
				for (int i = -1000; i < 1000; i += 300)
				{
					for (int k = -1000; k < 1000; k += 300)
					{
						cPointCloud.Add(new Point3D(j, i, k));
					}
				}
			}
			if (cConnected)
			{
				camera_Changed(sender, e);
			}
		}

		/// <summary>
		/// Points are built only when the main structure is a PPLPole; otherwise the cloud is left
		/// empty and nothing is redrawn.
		/// </summary>
		private void syntheticDataToolStripMenuItem_Click(object sender, EventArgs e)
		{
			cPointCloud = new List<Point3D>();
			PPLElement cMain = cPPLMain.GetMainStructure();
			if (cMain is PPLPole)
			{
				BuildPointCloud(cMain);
				if (cConnected)
				{
					camera_Changed(sender, e);
				}
			}
		}

		/// <summary>
		/// Splits the segment at its midpoint until both ends lie within 7.2 of each other, then
		/// adds both ends. Example: a length of 20 splits to 10, then to 5, which is added. Shared
		/// midpoints are offered more than once, and AddPoint drops the repeats.
		/// </summary>
		private void AddPoints(Point3D pt1, Point3D pt2)
		{
			if (!InRange(pt1, pt2, 7.2))
			{
				Point3D cMidPt = new Point3D((pt1.X + pt2.X) / 2, (pt1.Y + pt2.Y) / 2, (pt1.Z + pt2.Z) / 2);
				AddPoints(pt1, cMidPt);
				AddPoints(pt2, cMidPt);
			}
			else
			{
				AddPoint(pt1);
				AddPoint(pt2);
			}
		}

		private double Wiggle()
		{
			// Random.Next excludes its upper bound, so the offset runs from -1.2 to 1.1 in steps
			// of 0.1.
			return (random.Next(-12, 12)/10.0);
		}

		/// <summary>
		/// Jitters the point, then drops it if it lies within 7.5 of any stored point. The scan is
		/// linear, so the total work grows with the square of the cloud size.
		/// </summary>
		private void AddPoint(Point3D pt)
		{
			Point3D cNewPt = new Point3D(pt.X + Wiggle(), pt.Y + Wiggle(), pt.Z + Wiggle());
			foreach (Point3D cTest in cPointCloud)
			{
				if (InRange(cNewPt, cTest, 7.5))
				{
					return;
				}
			}
			cPointCloud.Add(cNewPt);
		}

		/// <summary>
		/// Rejects cheaply on any single axis, then compares squared distance strictly against the
		/// squared threshold. Example: a gap of (5,5,0) with threshold 7.2 passes each axis, and 50
		/// &lt; 51.84 gives true.
		/// </summary>
		private bool InRange(Point3D pt1, Point3D pt2, double pThresh)
		{
			double cDiff;
			cDiff = Math.Abs(pt1.X - pt2.X);
			if (cDiff > pThresh)
			{
				return false;
			}
			cDiff = Math.Abs(pt1.Y - pt2.Y);
			if (cDiff > pThresh)
			{
				return false;
			}
			cDiff = Math.Abs(pt1.Z - pt2.Z);
			if (cDiff > pThresh)
			{
				return false;
			}
			double cTest = pThresh*pThresh;
			cDiff = Math.Abs(pt1.X - pt2.X);
			cDiff*= cDiff;
			double cDiff2 = Math.Abs(pt1.Y - pt2.Y);
			cDiff+= cDiff2 * cDiff2;
			cDiff2 = Math.Abs(pt1.Z - pt2.Z);
			cDiff+= cDiff2 * cDiff2;
			return cDiff < cTest;
		}

		/// <summary>
		/// Walks the element and its children depth first. From each triangle only the edge from v0
		/// to v1 is sampled.
		/// </summary>
		private void BuildPointCloud(PPLElement pElem)
		{
			if (pElem.DisplayedGeometries.Count > 0)
			{
				foreach (GeometryModel3D cModel in pElem.DisplayedGeometries)
				{
					if (cModel.Geometry is System.Windows.Media.Media3D.MeshGeometry3D)
					{
						MeshGeometry3D m = (cModel.Geometry as MeshGeometry3D);

						for (int i = 0; i < m.TriangleIndices.Count; i += 3)
						{
							Point3D v0 = m.Positions[m.TriangleIndices[i]];
							Point3D v1 = m.Positions[m.TriangleIndices[i+1]];
							// Next(255) returns 0..254, so 154 of 255 values (about 60%) pass and
							// sample the edge.
							if (random.Next(255) > 100)
							{
								AddPoints(v0, v1);
							}
						}
					}
				}
			}
			foreach (PPLElement cChild in pElem.Children)
			{
				BuildPointCloud(cChild);
			}
		}

		/// <summary>
		/// The dialog opens in the directory of the last stored path. When no path is stored, the
		/// application data folder is passed to Path.GetDirectoryName.
		/// </summary>
		private void saveToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SaveFileDialog cSaveFileDialog = new SaveFileDialog();
			cSaveFileDialog.Filter = "Point Cloud (.xyz)|*.xyz";
			cSaveFileDialog.Title = "Select Point Cloud";
			cSaveFileDialog.CheckFileExists = false;

			string cRegistryBase = PPLMain.cRegistryBase + "PointCloud";
			string cRegistryKey = "LiDAR";
			PPLMain.PPLRegistry.RegistryKey cKey;
			cKey = PPLMain.PPLRegistry.Registry.CurrentUser.OpenSubKey(cRegistryBase);
			if (cKey == null)
			{
				// If the key does not already exist, create one
				cKey = PPLMain.PPLRegistry.Registry.CurrentUser.CreateSubKey(cRegistryBase);
			}

			cSaveFileDialog.InitialDirectory = Path.GetDirectoryName(cKey.GetValue(cRegistryKey, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)).ToString());
			if (cSaveFileDialog.ShowDialog() == DialogResult.OK)
			{
				// Create a new key
				cKey = PPLMain.PPLRegistry.Registry.CurrentUser.CreateSubKey(cRegistryBase);
				// The full file name is stored, but only its directory is used the next time a
				// dialog opens.
				cKey.SetValue(cRegistryKey, cSaveFileDialog.FileName);
				// Sweet, a vanilla implementation of _text_ file read/write
				using (StreamWriter cWriter = new StreamWriter(cSaveFileDialog.FileName))
				{
					foreach (Point3D cPt in cPointCloud)
					{
						// One "X,Y,Z" line per point, numbers with a '.' decimal point whatever the
						// culture, so that the ',' separates fields only.
						cWriter.Write(cPt.X.ToString(CultureInfo.InvariantCulture));
						cWriter.Write(",");
						cWriter.Write(cPt.Y.ToString(CultureInfo.InvariantCulture));
						cWriter.Write(",");
						cWriter.WriteLine(cPt.Z.ToString(CultureInfo.InvariantCulture));
					}
				}
				PPLMessageBox.Show("Point cloud written");
			}
		}

		private void loadToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OpenFileDialog cOpenFileDialog = new OpenFileDialog();
			cOpenFileDialog.Filter = "Point Cloud (.xyz)|*.xyz";
			cOpenFileDialog.Title = "Select Point Cloud";
			cOpenFileDialog.Multiselect = false;

			string cRegistryBase = PPLMain.cRegistryBase + "PointCloud";
			string cRegistryKey = "LiDAR";
			PPLMain.PPLRegistry.RegistryKey cKey;
			cKey = PPLMain.PPLRegistry.Registry.CurrentUser.OpenSubKey(cRegistryBase);
			if (cKey == null)
			{
				// If the key does not already exist, create one
				cKey = PPLMain.PPLRegistry.Registry.CurrentUser.CreateSubKey(cRegistryBase);
			}

			cOpenFileDialog.InitialDirectory = Path.GetDirectoryName(cKey.GetValue(cRegistryKey, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)).ToString());
			if (cOpenFileDialog.ShowDialog() == DialogResult.OK)
			{
				cPointCloud = new List<Point3D>();
				// Create a new key
				cKey = PPLMain.PPLRegistry.Registry.CurrentUser.CreateSubKey(cRegistryBase);
				cKey.SetValue(cRegistryKey, cOpenFileDialog.FileName);
				// Sweet, a vanilla implementation of _text_ file read/write
				using (StreamReader cReader = new StreamReader(cOpenFileDialog.FileName))
				{
					string cInput = cReader.ReadLine();
					while (cInput != null)
					{
						string[] cParseString = cInput.Split(new char[]{','});
						// Lines that do not split into exactly three fields are skipped. Numbers
						// are read with a '.' decimal point, as Save writes them.
						if (cParseString.Length == 3)
						{
							Point3D cPt = new Point3D(Convert.ToDouble(cParseString[0], CultureInfo.InvariantCulture), Convert.ToDouble(cParseString[1], CultureInfo.InvariantCulture), Convert.ToDouble(cParseString[2], CultureInfo.InvariantCulture));
							cPointCloud.Add(cPt);
						}
						cInput = cReader.ReadLine();
					}
				}
				if (cConnected)
				{
					camera_Changed(sender, e);
				}
			}
		}

		/// <summary>
		/// Paint draws nothing itself; it only schedules the timer redraw, so until Connect the
		/// window shows only its background.
		/// </summary>
		private void LiDAR_Paint(object sender, PaintEventArgs e)
		{
			if (cConnected)
			{
				camera_Changed(sender, e);
			}
		}

		/// <summary>
		/// Finds the projected point nearest the click within 15 pixels. cPtDist shrinks to the
		/// best distance so far, so each later match must be at least as close.
		/// </summary>
		private void LiDAR_MouseClick(object sender, MouseEventArgs e)
		{
			// Search the data
			Matrix3D point3DTransform = ViewportInfo.GetTotalTransform(cPPLMain.c3DView.pole3Dview1.cViewport3D);
			double cPtDist = 15;
			Point3D cPtFound = new Point3D(0, 0, 0);
			bool cFound = false;
			// Clearing here wipes the drawn points; they come back only through the redraw
			// scheduled at the end.
			using (Graphics g = CreateGraphics())
			{
				// Clear the previous drawing
				g.FillRectangle(Brushes.LightBlue, ClientRectangle);

				// Convert all the points to the 3D viewport
				// Search for the smallest distance from the click
				// If this is less than the click tolerance, 
				//		Prompt with a dialog box to ask if the selected index should be updated to reflect this height
				// A future prompt could update the object height instead, but this option is sufficient

				// For each point in the point cloud, convert it to a 2D point in the viewport
				foreach (Point3D cPt3D in cPointCloud)
				{
					Point3D cPt2D = point3DTransform.Transform(cPt3D); // Use the get point3DTransform to convert the point to 2D
					double cDetectDiffX = Math.Abs(e.X - cPt2D.X);
					if (cDetectDiffX > cPtDist)
					{
						continue;
					}

					double cDetectDiffY = Math.Abs(e.Y - cPt2D.Y);
					if (cDetectDiffY > cPtDist)
					{
						continue;
					}
					// Example: offsets of 9 and 12 give 15, which is not greater than 15, so the
					// point is accepted; a later point at an equal distance replaces it.
					double cDetectDiffG = Math.Sqrt(cDetectDiffX*cDetectDiffX + cDetectDiffY*cDetectDiffY);
					if (cDetectDiffG > cPtDist)
					{
						continue;
					}
					cPtDist = cDetectDiffG;
					cPtFound = new Point3D(cPt3D.X, cPt3D.Y, cPt3D.Z);
					cFound = true;
				}
			}
			if (cFound)
			{
				if (PPLMessageBox.Show("X: " + cPtFound.X.ToString() + "\nY: " + cPtFound.Y.ToString() + "\nZ: " + cPtFound.Z.ToString(), "Apply Coordinate?", MessageBoxButtons.YesNo) ==DialogResult.Yes)
				{
					// Only the first selected element whose parent is a pole and that has a
					// CoordinateZ attribute is changed; the undo snapshot is taken before the
					// change.
					bool cFirst = true;
					foreach (PPLElement cElem in cPPLMain.cInventory.GetSelectedElements())
					{
						if ((cElem.Parent is PPLPole) && (cElem.Object.cAttrIndexes.ContainsKey("CoordinateZ")))
						{
							
							if (cFirst)
							{
								cFirst = false;
								cPPLMain.SnapForUndo("Set height from LiDAR", cElem);
								// The cloud's Y is used as height above the pole's setting depth.
								// Example: a depth of 6 and Y of 30 give 36.
								cElem.CoordinateZ = (cElem.Parent as PPLPole).SettingDepth + cPtFound.Y;
							}
						}
					}
					// The displays are rebuilt only when an element was actually changed.
					if (!cFirst)
					{
						cPPLMain.RebuildAllDisplays();
						cPPLMain.ForceReloadDEP();
					}
				}
			}
			if (cConnected)
			{
				camera_Changed(sender, e);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the File menu and the Refresh button, sets the timer to 750 ms, and wires the
		/// Load, Paint and MouseClick handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(LiDAR));
			this.toolStrip1 = new ToolStrip();
			this.toolStripDropDownButton1 = new ToolStripDropDownButton();
			this.loadToolStripMenuItem = new ToolStripMenuItem();
			this.saveToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItem1 = new ToolStripSeparator();
			this.connectToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItem2 = new ToolStripSeparator();
			this.dummyDataToolStripMenuItem = new ToolStripMenuItem();
			this.syntheticDataToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripButtonRefresh = new ToolStripButton();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new ToolStripItem[] {
				this.toolStripDropDownButton1,
				this.toolStripButtonRefresh});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(748, 25);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// toolStripDropDownButton1
			// 
			this.toolStripDropDownButton1.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripDropDownButton1.DropDownItems.AddRange(new ToolStripItem[] {
				this.loadToolStripMenuItem,
				this.saveToolStripMenuItem,
				this.toolStripMenuItem1,
				this.connectToolStripMenuItem,
				this.toolStripMenuItem2,
				this.dummyDataToolStripMenuItem,
				this.syntheticDataToolStripMenuItem});
			this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
			this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
			this.toolStripDropDownButton1.Size = new System.Drawing.Size(38, 22);
			this.toolStripDropDownButton1.Text = "&File";
			this.toolStripDropDownButton1.DropDownOpened += new EventHandler(this.toolStripDropDownButton1_DropDownOpened);
			// 
			// loadToolStripMenuItem
			// 
			this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
			this.loadToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
			this.loadToolStripMenuItem.Text = "&Load";
			this.loadToolStripMenuItem.Click += new EventHandler(this.loadToolStripMenuItem_Click);
			// 
			// saveToolStripMenuItem
			// 
			this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
			this.saveToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
			this.saveToolStripMenuItem.Text = "&Save";
			this.saveToolStripMenuItem.Click += new EventHandler(this.saveToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(147, 6);
			// 
			// connectToolStripMenuItem
			// 
			this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
			this.connectToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
			this.connectToolStripMenuItem.Text = "&Connect";
			this.connectToolStripMenuItem.Click += new EventHandler(this.connectToolStripMenuItem_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(147, 6);
			// 
			// dummyDataToolStripMenuItem
			// 
			this.dummyDataToolStripMenuItem.Name = "dummyDataToolStripMenuItem";
			this.dummyDataToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
			this.dummyDataToolStripMenuItem.Text = "Dummy Data";
			this.dummyDataToolStripMenuItem.Click += new EventHandler(this.dummyDataToolStripMenuItem_Click);
			// 
			// syntheticDataToolStripMenuItem
			// 
			this.syntheticDataToolStripMenuItem.Name = "syntheticDataToolStripMenuItem";
			this.syntheticDataToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
			this.syntheticDataToolStripMenuItem.Text = "Synthetic Data";
			this.syntheticDataToolStripMenuItem.Click += new EventHandler(this.syntheticDataToolStripMenuItem_Click);
			// 
			// toolStripButtonRefresh
			// 
			this.toolStripButtonRefresh.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripButtonRefresh.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRefresh.Image")));
			this.toolStripButtonRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
			this.toolStripButtonRefresh.Size = new System.Drawing.Size(50, 22);
			this.toolStripButtonRefresh.Text = "Refresh";
			// 
			// timer1
			// 
			this.timer1.Interval = 750;
			this.timer1.Tick += new EventHandler(this.timer1_Tick);
			// 
			// LiDAR
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(748, 538);
			this.CloseButton = false;
			this.CloseButtonVisible = false;
			this.Controls.Add(this.toolStrip1);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "LiDAR";
			this.Text = "LiDAR";
			this.Load += new EventHandler(this.LiDAR_Load);
			this.Paint += new PaintEventHandler(this.LiDAR_Paint);
			this.MouseClick += new MouseEventHandler(this.LiDAR_MouseClick);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
