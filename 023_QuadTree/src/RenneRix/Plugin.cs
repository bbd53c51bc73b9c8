/*
 * Plugs a landbase map panel into the PPL host: AddForm builds and docks the form, then fills its
 * quad tree with PPLX pole markers. When a binary index file exists under the PPLX folder, the
 * markers are read from it. Otherwise they are built from a CSV of pole positions by opening each
 * matching .pplx pole file in the host and collecting its spans, and the result is saved as the
 * index. LandbaseControl.cPPLX_Base must be set before the index is read or written, which is why
 * AddForm assigns it first. AddToMenu places a menu entry in the host's first tool strip
 * drop-down.
 */
using System.Windows.Forms;

using PPL_Lib;
using PPL_Lib.ExportImport;
using PPL_Lib.Conductors;
using PPL_Lib.Messages;
using PPL_Lib.CodeTables;
using System.IO;
using PPL_Lib.Functions;
using System;
using PPL_Lib.FloatingReports;
using PPL_Lib.Engines.Clearance;
using Oikonomos;

namespace RenneRix
{
    public class Plugin : PPLPluginInterface
    {
        #region PPLPluginInterface Members
        /// <summary>
        /// Set in AddForm and AddToMenu; AddForm later uses it to load and close poles.
        /// </summary>
        PPLMain cPPLMain = null;
        LandbaseForm cLandbaseForm;
        const double TwoPI = 2 * Math.PI;
        public PLUGIN_TYPE Type
        {
            get { return PLUGIN_TYPE.DATA_PROVIDER; }
        }

        public string Name
        {
            get { return "Oikonomos"; }
        }

        public string Description
        {
            get { return Name; }
        }

        public void AddForm(PPLMain pPPLMain)
        {
            cPPLMain = pPPLMain;

            cLandbaseForm = new LandbaseForm();
            // The settings OIKONOMOS_OMVT and OIKONOMOS_PPLX (environment variables, folders ending in a separator) point them elsewhere.
            LandbaseControl.cMapTileBase = Environment.GetEnvironmentVariable("OIKONOMOS_OMVT") ?? "G:\\OMVT\\";
            LandbaseControl.cPPLX_Base = Environment.GetEnvironmentVariable("OIKONOMOS_PPLX") ?? "G:\\PPLX\\";
            // Fixed identifier; its string form is the key under which the form is registered in
            // cDockedPanels.
            Guid myGuid = new Guid("ff7e715a-0bf2-471f-ac70-295efe511f8f");
            cLandbaseForm.cGuid = myGuid;
            cLandbaseForm.ppl_LandbaseControl1.MouseMove += new MouseEventHandler(cLandbaseForm_MouseMove);
            cLandbaseForm.ppl_LandbaseControl1.Setup(pPPLMain);
            cPPLMain.cDockedPanels.Add(cLandbaseForm.cGuid.ToString(), cLandbaseForm);
            // Shows the form as a document tab in each DockPanel among the host's top-level
            // controls.
            foreach (Control item in cPPLMain.Controls)
            {
                if (item is WeifenLuo.WinFormsUI.Docking.DockPanel)
                {
                    cLandbaseForm.Show(item as WeifenLuo.WinFormsUI.Docking.DockPanel, WeifenLuo.WinFormsUI.Docking.DockState.Document);
                }
            }

            // Binary cache of every PPLX marker, written by SaveIndex.
            string cIndexFile = LandbaseControl.cPPLX_Base + "PPL_Index.pplidx";
            if (File.Exists(cIndexFile))
            {
                using (StreamReader cReader = new StreamReader(cIndexFile))
                {
                    // Reads PPLX records back to back until the end of the stream; the
                    // PPLX(BinaryReader) constructor must consume exactly what PPLX.Write emits in
                    // SaveIndex, or later records are misread.
                    BinaryReader cBRder = new BinaryReader(cReader.BaseStream);
                    // Any exception ends loading silently, keeping the markers already added and
                    // skipping the remaining records.
                    try
                    {
                        while (cBRder.BaseStream.Position < cBRder.BaseStream.Length)
                        {
                            PPLX pplx = new PPLX(cBRder);
                            this.cLandbaseForm.ppl_LandbaseControl1.cQuadTree.Add(pplx);
                        }
                    }
                    catch
                    {
                    }

                }

            }
            else
            {


                Random cRandom = new Random();
                using (TextReader cTxtRdr = new StreamReader(LandbaseControl.cPPLX_Base + "LatLong_StrctNum_InspID.csv"))
                {
                    // The first line is discarded as a header; the columns used are 0 (latitude),
                    // 1 (longitude) and 3, which together with column 0 forms the pole file name.
                    string strLine = cTxtRdr.ReadLine();
                    strLine = cTxtRdr.ReadLine();
                    while (strLine != null)
                    {
                        string[] cLineComp = strLine.Replace("\"", "").Split(',');
                        int cLatitude = (int)(Convert.ToDouble(cLineComp[0]) * QuadTree.LandbaseUnitsConstants.CONST_INT);
                        int cLongitude = (int)(Convert.ToDouble(cLineComp[1]) * QuadTree.LandbaseUnitsConstants.CONST_INT);
                        string cPoleName = cLineComp[0] + "_" + cLineComp[3];
                        String cPPLPath = LandbaseControl.cPPLX_Base + cPoleName + ".pplx";
                        // Rows without a matching .pplx file are skipped and never enter the tree.
                        if (File.Exists(cPPLPath))
                        {
                            // Random.Next excludes its upper bound, so the angle is a whole number
                            // from 20 to 119.
                            float cRandomAngle = cRandom.Next(20, 120);
                            // The marker enters the tree before the pole loads; if no pole is
                            // obtained it keeps the file-based name and has no spans.
                            PPLX pplx = new PPLX(cLatitude, cLongitude, cPoleName, "Unset", cRandomAngle);
                            this.cLandbaseForm.ppl_LandbaseControl1.cQuadTree.Add(pplx);
                            // Each pole is opened, read and closed in turn, so only one pole is
                            // open in the host at a time.
                            this.cPPLMain.LoadPoleFromFile(cPPLPath, false, false);
                            PPLPole cPole = this.cPPLMain.GetPole();
                            if (cPole != null)
                            {
                                pplx.cName = cPole.GetValueString("Pole Number");
                                AggregateSpans(cPole, pplx);
                            }

                            this.cPPLMain.DoClosePole();

                        }
                        strLine = cTxtRdr.ReadLine();
                    }
                }
                // Writes the index so the next start takes the binary path.
                SaveIndex();
            }

            cLandbaseForm.Show();


        }
        /// <summary>
        /// Enumerates the whole quad tree, so each PPLX in it is written once; the StreamWriter
        /// creates or overwrites the file.
        /// </summary>
        private void SaveIndex()
        {
            using (StreamWriter cWriter = new StreamWriter(LandbaseControl.cPPLX_Base + "PPL_Index.pplidx"))
            {
                BinaryWriter cBWriter = new BinaryWriter(cWriter.BaseStream);
                foreach (PPLX aPPLX in this.cLandbaseForm.ppl_LandbaseControl1.cQuadTree)
                {
                    aPPLX.Write(cBWriter);
                }
                cBWriter.Flush();
                cWriter.Flush();
            }


        }
        /// <summary>
        /// Wraps the signed difference into [-π, π], e.g. first 0.1 and second 6.2 give 6.1, then
        /// 6.1 − 2π ≈ −0.183.
        /// </summary>
        private double DiffAngles(double firstAngle, double secondAngle)
        {
            double difference = secondAngle - firstAngle;
            while (difference < -Math.PI) difference += TwoPI;
            while (difference > Math.PI) difference -= TwoPI;
            return difference;
        }
        /// <summary>
        /// Walks the element tree depth-first and merges spans into pplx.cDisplayedSpans, one entry
        /// per direction holding the longest length seen. The early returns skip the whole subtree
        /// of an inactive pole version, of a span inside a PPLSpanBundle, and of a span under 36
        /// inches, because the recursion at the end is never reached for them.
        /// </summary>
        private void AggregateSpans(PPLElement pElement, PPLX pplx)
        {

            if (pElement is PPLPole && !((PPLPole)pElement).ActiveVersion)
            {
                return;
            }
            if (pElement is PPLSpan)
            {
                PPLSpan aSpan = (PPLSpan)pElement;
                if (aSpan.Parent != null && aSpan.Parent is PPLSpanBundle)
                    return;
                bool bFoundSimilar = false;
                float nLength = (float)aSpan.GetValueDouble("SpanDistanceInInches");
                if (nLength < 36.0)
                    return;
                float nAngle = (float)aSpan.GetRealWorldCoordinateA();
                foreach (PPLX.DisplayedSpan aDSpan in pplx.cDisplayedSpans)
                {

                    // Angles within 0.01 radian (about 0.57°) count as the same direction;
                    // wrapping through DiffAngles lets 0.001 and 2π − 0.001 match. Every matching
                    // entry gets the longer length, not just the first.
                    if (Math.Abs(DiffAngles(aDSpan.cRealWorldAngle, nAngle)) < 0.01)
                    {
                        bFoundSimilar = true;
                        if (nLength > aDSpan.cSpanLength)
                        {
                            aDSpan.cSpanLength = nLength;
                        }
                    }
                }
                if (!bFoundSimilar)
                {
                    PPLX.DisplayedSpan aDSpan = new PPLX.DisplayedSpan();
                    aDSpan.cSpanLength = nLength;
                    aDSpan.cRealWorldAngle = nAngle;
                    pplx.cDisplayedSpans.Add(aDSpan);
                }
            }
            foreach (PPLElement item in pElement.Children)
            {
                AggregateSpans(item, pplx);
            }
        }
        private void cLandbaseForm_MouseMove(object sender, MouseEventArgs e)
        {

            int cLatitude, cLongitude;
            // Converts the cursor pixel to landbase units, which the next lines divide by
            // CONST_INT to get decimal degrees.
            this.cLandbaseForm.ppl_LandbaseControl1.ViewportToLatLon(e.X, e.Y, out cLatitude, out cLongitude);
            double cLat = (double)cLatitude / (double)QuadTree.LandbaseUnitsConstants.CONST_INT;
            double cLon = (double)cLongitude / (double)QuadTree.LandbaseUnitsConstants.CONST_INT;

        }
        public PPL_Lib.PPLClearance.ClearanceSagProvider GetClearanceSagProvider(PPLMain pMain)
        {
            return null;
        }

        public void AddToMenu(PPLMain pPPLMain, ToolStrip pToolStrip)
        {
            cPPLMain = pPPLMain;
            cToolStripButton = new System.Windows.Forms.ToolStripMenuItem(this.Name);

            int nDex = 0; ;
            ToolStripDropDownButton cTSDDB;
            if (pToolStrip.Items[nDex] is ToolStripDropDownButton)
            {
                cTSDDB = pToolStrip.Items[nDex] as ToolStripDropDownButton;
                // The entry goes before the last drop-down item, then the separator goes at the
                // new Count − 1, giving ..., entry, separator, last item; an empty tool strip or
                // drop-down list makes these indexers or inserts throw.
                cTSDDB.DropDownItems.Insert(cTSDDB.DropDownItems.Count - 1, cToolStripButton);
                cTSDDB.DropDownItems.Insert(cTSDDB.DropDownItems.Count - 1, new ToolStripSeparator());
            }

            cToolStripButton.Click += new EventHandler(cToolStripButton_Click);
        }

        void cToolStripButton_Click(object sender, EventArgs e)
        {
        }
        ToolStripMenuItem cToolStripButton;

        #endregion
    }
}
