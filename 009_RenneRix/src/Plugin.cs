/*
 * Writes the pole model open in the host application to a Frame3DD control file, from a menu item
 * the plugin adds to the host toolbar. Plugin hooks into the host, keeps the item enabled only
 * while the current pole uses FEM load info, and on click runs FEM_Export. FEM_Export picks the
 * file, selects the active load case and has the pole fill a Frame3DD model. It then switches the
 * thread to invariant culture and calls WriteControlFile. The nested Frame3DD model serializes
 * nodes, reactions, elements and one static load case as fixed-width text, converting inch-pound
 * values into either kip-inch or newton-millimetre units.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using PPL_Lib;
using PPL_FiniteElementAnalysis;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

namespace RenneRix
{
    /// <summary>
    /// Host plugin entry point; the host reads Type, Name and Description, then calls AddToMenu,
    /// after which all work is driven by the menu item's events.
    /// </summary>
    public class Plugin : PPLPluginInterface
    {
        /// <summary>
        /// Host reference kept from AddToMenu; every later event handler depends on it, so they
        /// assume AddToMenu ran first.
        /// </summary>
        private PPLMain cPPLMain;
        /// <summary>
        /// Menu item created in AddToMenu; tsb_DropDownOpened toggles its Enabled state and its
        /// Click runs the export.
        /// </summary>
        private ToolStripMenuItem cFEMbutton;

        #region INTERFACE Definition

        /// <summary>
        /// MENU_ITEM tells the host to call AddToMenu; AddForm below throws instead of building a
        /// docked form.
        /// </summary>
        public PLUGIN_TYPE Type
        {
            get { return PLUGIN_TYPE.MENU_ITEM; }
        }

        public string Name
        {
            get { return "FEM Model Export"; }
        }

        public string Description
        {
            get { return Name; }
        }

        /// <summary>
        /// Only docked plugins get a form, so this throws NotImplementedException with the plugin
        /// name in the message.
        /// </summary>
        public void AddForm(PPLMain pPPLMain)
        {
            throw new NotImplementedException(Name + " is not a docked plugin.");
        }

        public void AddToMenu(PPLMain pPPLMain, ToolStrip pToolStrip)
        {
            // Stored before anything else so the Click and DropDownOpened handlers can reach the
            // host.
            cPPLMain = pPPLMain;

            cFEMbutton = new ToolStripMenuItem(Name);

            int lToolbarIndex = 0;

            // Only the first toolbar item is checked; if it is not a drop-down button, the item is
            // never inserted and the DropDownOpened handler is never attached.
            if (pToolStrip.Items[lToolbarIndex] is ToolStripDropDownButton)
            {
                ToolStripDropDownButton tsb = pToolStrip.Items[lToolbarIndex] as ToolStripDropDownButton;
                // Inserting at Count - 1 keeps the drop-down's last entry at the end: with entries
                // [A, B, Last] this gives [A, B, FEM, Last].
                tsb.DropDownItems.Insert(tsb.DropDownItems.Count - 1, cFEMbutton);

                // Count has grown by one, so Count - 1 now points at Last again and the separator
                // lands between the new item and it: [A, B, FEM, Separator, Last].
                tsb.DropDownItems.Insert(tsb.DropDownItems.Count - 1, new System.Windows.Forms.ToolStripSeparator());

                // Enabled state is recomputed each time the drop-down opens, so it follows
                // whichever pole and solver are current at that moment.
                tsb.DropDownOpened += new EventHandler(tsb_DropDownOpened);
            }

            cFEMbutton.Click += new EventHandler(FEM_Click);
        }

        /// <summary>
        /// Last-resort handler: any exception that escapes FEM_Export is shown in a plain message
        /// box instead of reaching the host's UI thread.
        /// </summary>
        private void FEM_Click(object sender, EventArgs e)
        {
            
            try
            {
                FEM_Export();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Item is enabled only when the host reference is set, a main structure exists and the
        /// current pole load info is a PoleLoadInfoFEM; otherwise it stays disabled.
        /// </summary>
        void tsb_DropDownOpened(object sender, EventArgs e)
        {
            bool bEnabled = false;
            if (cPPLMain != null)
            {
                bEnabled = false;
                if (cPPLMain.GetMainStructure() != null)
                {
                    bEnabled = (cPPLMain.CurrentPoleLoadInfo is PoleLoadInfoFEM);
                }
            }
            cFEMbutton.Enabled = bEnabled;
        }

        /// <summary>
        /// This plugin supplies no clearance sag provider, so null is returned to the host.
        /// </summary>
        public PPLClearance.ClearanceSagProvider GetClearanceSagProvider(PPLMain pMain)
        {
            return null;
        }

        #endregion

        #region MENU_METHODS

        /// <summary>
        /// Checks the solver type, asks for a file and writes the control file; each rejected case
        /// shows a message and returns without writing the model.
        /// </summary>
        private void FEM_Export()
        {
            if (cPPLMain.CurrentPoleLoadInfo is PoleLoadInfoFEM)
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Filter = "Frame3DD control file|*.f3dd";
                    sfd.Title = "Frame3DD";
                    // Starting folder comes from the host registry entry
                    // "Plugins/Frame3DD"/"Path", falling back to the user's Personal folder when
                    // nothing is stored yet.
                    sfd.InitialDirectory = cPPLMain.GetRegistryValueString("Plugins/Frame3DD", "Path", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            // The writer is created before the structure checks, so every early
                            // return below leaves through this using block, which disposes it.
                            using (StreamWriter sw = new StreamWriter(sfd.FileName))
                            {
                                PPLPole pPole = cPPLMain.GetMainStructure();
                                // Only these five structure kinds are exported; any other pole
                                // reaches the "No FEM capable structure" message.
                                if (pPole is PPLLatticeStructure || pPole is PPLWoodPole || pPole is PPLMultiPoleStructure || pPole is PPLSteelPole || pPole is PPLSegmentedPole)
                                {
                                    PPLEnvironment pLoadCase = null;
                                    LoadAnalysisConstants pLAC = null;
                                    List<PPLEnvironment> wLoadcases = pPole.GetEnvironments();
                                    if (wLoadcases.Count > 0)
                                    {
                                        // Index comes from the host's active load case combo box,
                                        // so its item order must match GetEnvironments; a
                                        // SelectedIndex of -1 throws and is reported by the outer
                                        // catch as a save error.
                                        pLoadCase = wLoadcases[cPPLMain.toolStripComboBoxActiveLoadCase.SelectedIndex];
                                        pLAC = new LoadAnalysisConstants(pLoadCase);
                                    }
                                    else if (!(pPole is PPLMultiPoleStructure))
                                    {
                                        PPLMessageBox.Show("No LoadCase available.");
                                        return;
                                    }
                                    Frame3DD wFrame3DD = new Frame3DD();
                                    StringCollection wMessages = new StringCollection();
                                    // Fills wFrame3DD with nodes, beams and loads. A true result
                                    // with messages is still treated as a creation error, and a
                                    // false result shows the collected messages under a different
                                    // title.
                                    if (pPole.BuildFiniteElementModel(wFrame3DD, ref pLoadCase, ref pLAC, wMessages, true, null))
                                    {
                                        if (wMessages.Count > 0)
                                        {
                                            StringBuilder sb = new StringBuilder();
                                            foreach (string str in wMessages)
                                            {
                                                sb.AppendLine(str);
                                            }
                                            PPLMessageBox.Show(sb.ToString(), "FEM Engine Creation Error");
                                            return;
                                        }

                                        try
                                        {
                                            // Lattice structures skip the capacity step; other
                                            // kinds need FEM load info built from the same
                                            // analysis constants before capacities can be set on
                                            // the model.
                                            if (!(pPole is PPLLatticeStructure))
                                            {
                                                PoleLoadInfo pPoleLoadInfo = pPole.GetPoleLoadInfo(pLAC, true);
                                                if (pPoleLoadInfo is PoleLoadInfoFEM)
                                                    pPole.SetFiniteElementCapacities(wFrame3DD, pPoleLoadInfo as PoleLoadInfoFEM);
                                                else
                                                {
                                                    PPLMessageBox.Show("Pole is not FEM capable.");
                                                    return;
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            PPLMessageBox.Show("Unable to set pole capacities.");
                                            return;
                                        }

                                        // The solver reads numbers with a decimal point, whatever the user's culture.
                                        CultureInfo lCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                                        // The culture is restored in finally, so a throw from
                                        // WriteControlFile (for example a triangular load) still
                                        // leaves the host thread with its own culture before the
                                        // outer catch runs.
                                        System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                                        try
                                        {
                                            wFrame3DD.WriteControlFile(sw);
                                        }
                                        finally
                                        {
                                            System.Threading.Thread.CurrentThread.CurrentCulture = lCulture;
                                        }

                                        // Flushed and closed here so the file is complete before
                                        // the success message; the Dispose at the end of the using
                                        // block then has nothing left to write.
                                        sw.Flush();
                                        sw.Close();
                                        wFrame3DD = null;

                                        // Forces a full collection and waits for finalizers after
                                        // the model reference is dropped; this blocks the UI
                                        // thread until they finish.
                                        GC.Collect();
                                        GC.WaitForPendingFinalizers();
                                    }
                                    else
                                    {
                                        StringBuilder sb = new StringBuilder();
                                        foreach (string str in wMessages)
                                        {
                                            sb.AppendLine(str);
                                        }
                                        PPLMessageBox.Show(sb.ToString(), "FEM Creation Errors");
                                        return;
                                    }
                                }
                                else
                                {
                                    PPLMessageBox.Show("No FEM capable structure");
                                    return;
                                }
                            }
                            // Reached only when no branch above returned, so it reports a written
                            // file.
                            PPLMessageBox.Show("Frame3DD control file saved to \"" + sfd.FileName + "\"");
                        }
                        catch (Exception exc)
                        {
                            // Catches write errors, triangular-load rejections and a bad load case
                            // index alike, and shows the exception text after the file name.
                            PPLMessageBox.Show("Error saving to \"" + sfd.FileName + "\".  " + exc.Message);
                        }
                        

                        // Remembers the chosen folder for the next dialog; the early returns
                        // inside the try leave the method before this line, so those cases do not
                        // update it.
                        cPPLMain.SetRegistryValue("Plugins/Frame3DD", "Path", Path.GetDirectoryName(sfd.FileName));
                    }
                }
            }
            else
            {
                PPLMessageBox.Show("FEM Solver is not selected for current pole");
            }
        }

        #endregion

        #region FEM
        /// <summary>
        /// Model that only writes itself to Frame3DD text. The node, beam and load-case collections
        /// filled by BuildFiniteElementModel are read by WriteControlFile, and SolveCycle reports
        /// false without solving anything.
        /// </summary>
        public class Frame3DD : FiniteElementBase
        {
            /// <summary>
            /// Built once in the constructor and handed out unchanged by GetCapabilities.
            /// </summary>
            FiniteElementBase.Capabilities cCapabilities;
            public override bool SolveCycle(PPL_FiniteElementAnalysis.FiniteElementBase.Algorithm pAlgorithm)
            {
                return false;
            }

            public enum UNITS_CONVENTION { ENGLISH, METRIC };

            public string cName = "Name not set";
            public string cDescription = "Description not set";
            /// <summary>
            /// Chooses the branch of every converter and units header below; ENGLISH or any
            /// non-METRIC value writes kip-inch units.
            /// </summary>
            public UNITS_CONVENTION cUnitsConvention = UNITS_CONVENTION.ENGLISH;

            public Frame3DD() : base("UNKEYED")
            {
                // Marks which load kinds this writer can emit; TriangularLoadOnBeam is false,
                // matching the exception WriteControlFile throws when triangular loads are
                // present.
                cCapabilities = new Capabilities();

                cCapabilities.PointLoadAtNode = true;
                cCapabilities.HeavingRackingAtNode = true;
                cCapabilities.PointLoadOnBeam = true;
                cCapabilities.DistributedLoadOnBeam = true;
                cCapabilities.TrapezoidalLoadOnBeam = true;
                cCapabilities.TriangularLoadOnBeam = false;
                cCapabilities.InherentGravityOnElements = true;
            }

            public override FiniteElementBase.Capabilities GetCapabilities()
            {
                return cCapabilities;
            }

            /// <summary>
            /// Output target shared by Skip, Format and Write. It is set only at the start of
            /// WriteControlFile, so those helpers throw NullReferenceException if called before it.
            /// </summary>
            StreamWriter cSw;

            /// <summary>
            /// Writes an empty line; WriteControlFile uses it to separate one section from the
            /// next.
            /// </summary>
            private void Skip()
            {
                cSw.WriteLine();
            }


            /// <summary>
            /// Turns a name into "# name" so it sits as trailing comment text on a data row; null
            /// or empty gives null, which Format skips, so unnamed items get no comment column.
            /// </summary>
            private string Comment(string pInput)
            {
                if (pInput == null)
                    return null;
                if (pInput == string.Empty)
                    return null;
                return "# " + pInput;
            }

            /// <summary>
            /// Writes one row with up to 15 values, one every 10 columns. Null arguments write
            /// nothing but still advance the target, so later values keep their columns.
            /// Format("12", "3.5") writes "12 ", pads with seven spaces to column 11, then writes
            /// "3.5 ".
            /// </summary>
            private void Format(string p1 = null, string p2 = null, string p3 = null,
                                string p4 = null, string p5 = null, string p6 = null,
                                string p7 = null, string p8 = null, string p9 = null,
                                string p10 = null, string p11 = null, string p12 = null,
                                string p13 = null, string p14 = null, string p15 = null)
            {
                //this is formatting for a fixed with file with data spaced by 10
                int wCurrentCol = 1;
                int wTargetCol = 1;
                int wIncrement = 10;
                Write(p1, wTargetCol, ref wCurrentCol);
                wTargetCol += wIncrement;
                Write(p2, wTargetCol, ref wCurrentCol);
                wTargetCol += wIncrement;
                Write(p3, wTargetCol, ref wCurrentCol);
                wTargetCol += wIncrement;
                Write(p4, wTargetCol, ref wCurrentCol);
                wTargetCol += wIncrement;
                Write(p5, wTargetCol, ref wCurrentCol);
                wTargetCol += wIncrement;
                Write(p6, wTargetCol, ref wCurrentCol);
                wTargetCol += wIncrement;
                Write(p7, wTargetCol, ref wCurrentCol);
                wTargetCol += wIncrement;
                Write(p8, wTargetCol, ref wCurrentCol);
                wTargetCol += wIncrement;
                Write(p9, wTargetCol, ref wCurrentCol);
                wTargetCol += wIncrement;
                Write(p10, wTargetCol, ref wCurrentCol);
                wTargetCol += wIncrement;
                Write(p11, wTargetCol, ref wCurrentCol);
                wTargetCol += wIncrement; 
                Write(p12, wTargetCol, ref wCurrentCol);
                wTargetCol += wIncrement;
                Write(p13, wTargetCol, ref wCurrentCol);
                wTargetCol += wIncrement;
                Write(p14, wTargetCol, ref wCurrentCol);
                wTargetCol += wIncrement;
                Write(p15, wTargetCol, ref wCurrentCol);
                wTargetCol += wIncrement;
                // Ends the row after all 15 slots; trailing null slots add no characters.
                cSw.WriteLine();
            }

            /// <summary>
            /// Pads with spaces up to the target column, then writes the value and one space. A
            /// value longer than the 10-column slot pushes the current column past the next target;
            /// the next value then follows after that single space, and the columns shift.
            /// </summary>
            private void Write(string pString, int pTargetCol,ref int pCurrentCol)
            {
                if (pString == null)
                    return;
                // When pCurrentCol is already at or past the target, no padding is written.
                while (pCurrentCol < pTargetCol)
                {
                    cSw.Write(" ");
                    pCurrentCol++;
                }
                cSw.Write(pString);
                pCurrentCol += pString.Length;
                cSw.Write(" ");
                pCurrentCol++;
            }

            /// <summary>
            /// Writes a flag as "1" or "0", the form used for reaction fixities and the analysis
            /// switches.
            /// </summary>
            private string SBool(bool pValue)
            {
                if (pValue)
                    return "1";
                else
                    return "0";
            }

            /// <summary>
            /// Any convention other than METRIC falls to the default branch and keeps inches;
            /// metric multiplies by 25.4, so 10 in becomes "254".
            /// </summary>
            private string InchesToLengthUnits(double pInches)
            {
                //note:
                //1.8   degree F  equal to     1 degree C
                //1.0   inch      equal to    25.4 millimeters
                switch (cUnitsConvention)
                {
                    default:
                        return pInches.ToString();
                    case UNITS_CONVENTION.METRIC:
                        return (pInches * 25.4).ToString();
                }
            }

            /// <summary>
            /// Inverse of InchesToLengthUnits, returning a number instead of a string: 254 in
            /// metric gives 10.
            /// </summary>
            private double UnitsToInches(double pUnits)
            {
                switch (cUnitsConvention)
                {
                    default:
                        return pUnits;
                    case UNITS_CONVENTION.METRIC:
                        return pUnits / 25.4;
                }
            }

            /// <summary>
            /// Converts radians to degrees rounded to two places, the same in both conventions: 0.5
            /// rad gives 28.65. WriteControlFile also passes each node's cNodeRadius through it.
            /// </summary>
            private string RadiansToRotationUnits(double pRadians)
            {
                return Math.Round(pRadians * 180 / Math.PI, 2).ToString();
            }

            /// <summary>
            /// The metric factor 645.16 is 25.4 squared, so 2 in² becomes 1290.32 mm²; "G8" keeps
            /// at most eight significant digits.
            /// </summary>
            private string In2toAreaUnits(double pInput)
            {
                switch (cUnitsConvention)
                {
                    default:  //literally in^2
                        return (pInput).ToString("G8");
                    case UNITS_CONVENTION.METRIC:  //basically mm^2
                        return (pInput * 645.16).ToString("G8");
                }
            }

            /// <summary>
            /// The metric factor is 25.4 to the fourth power, so 1 in⁴ becomes 416231.426 mm⁴; "G8"
            /// again limits the digits.
            /// </summary>
            private string In4toSecondMomentUnits(double pInput)
            {
                switch (cUnitsConvention)
                {
                    default:
                        return (pInput).ToString("G8");  //literally in^4
                    case UNITS_CONVENTION.METRIC:
                        return (pInput * 416231.426).ToString("G8");
 
                }
            }

            /// <summary>
            /// Default divides by 1000 to give ksi: 29,000,000 psi becomes 29000. Metric multiplies
            /// by the psi-to-MPa factor, giving about 199948 MPa for the same input.
            /// </summary>
            private string Psi2units(double pInput)
            {
                switch (cUnitsConvention)
                {
                    default:  //literally thousands of pounds (no letter symbol) per square inch
                        return (pInput / 1000d).ToString();
                    case UNITS_CONVENTION.METRIC:  //MPa
                        return (pInput * 0.006894759086775369).ToString();
                }
            }

            /// <summary>
            /// Default gives thousands of pounds per cubic inch, so 0.283 becomes 0.000283; metric
            /// gives tonnes per mm³, about 7.83e-09 for the same input.
            /// </summary>
            private string LbsPerIn3toDensityUnits(double pInput)
            {
                switch (cUnitsConvention)
                {
                    default:
                        return (pInput/1000.0).ToString();
                    case UNITS_CONVENTION.METRIC:
                        return (pInput * 2.76799047e-08).ToString();   //  in Tonnes per (mm3)
                }
            }

            /// <summary>
            /// The "0.00###E+0" format always writes scientific notation with two to five decimals:
            /// 1500 lbs becomes "1.50E+0" kips, or "6.67233E+3" newtons in metric.
            /// </summary>
            private string LbsToForceUnits(double pInput)
            {
                switch (cUnitsConvention)
                {
                    default: //literally thousands of pounds
                        return (pInput / 1000.0).ToString("0.00###E+0");
                    case UNITS_CONVENTION.METRIC:  //  Newtons
                        return (pInput * 4.44822162825).ToString("0.00###E+0");
                }
            }

            /// <summary>
            /// Inverse of LbsToForceUnits as a number: 1.5 kips gives 1500 lbs, and metric divides
            /// newtons by the same force factor.
            /// </summary>
            private double ForceToLbs(double pInput)
            {
                switch (cUnitsConvention)
                {
                    default: //literally thousands of pounds
                        return pInput * 1000.0;
                    case UNITS_CONVENTION.METRIC:  //  Newtons
                        return pInput / 4.44822162825;
                }
            }

            /// <summary>
            /// Default gives kip-inches: 12000 in·lbs becomes 12. Metric multiplies by the
            /// pound-to-newton and inch-to-millimetre factors, about 1,355,818 N·mm for the same
            /// input.
            /// </summary>
            private string InLbsToMomentUnits(double pInput)
            {
                switch (cUnitsConvention)
                {
                    default: //literally thousands of inch*pounds
                        return (pInput / 1000.0).ToString();
                    case UNITS_CONVENTION.METRIC:
                        return (pInput * 4.448221609000 * 25.4).ToString();
                }
            }
            /// <summary>
            /// Default multiplies by 1000, so 12 gives 12000; the metric branch divides by
            /// 4.448221609.
            /// </summary>
            private double MomentToInLbs(double pInput)
            {
                switch (cUnitsConvention)
                {
                    default: //literally thousands of inch*pounds
                        return pInput * 1000.0;
                    case UNITS_CONVENTION.METRIC:
                        return pInput  / 4.448221609000;
                }
            }
            

            /// <summary>
            /// Default gives kips per inch; the metric factor 0.175126835 is the newton factor over
            /// 25.4, so 10 lb/in becomes 1.75126835 N/mm.
            /// </summary>
            private string LbsPerInToForcePerUnitLen(double pInput)
            {
                switch (cUnitsConvention)
                {
                    default://literally thousands of pound per inch
                        return (pInput / 1000.0).ToString();
                    case UNITS_CONVENTION.METRIC://Newton per millimeter
                        return (pInput * 0.175126835).ToString();
                }
            }

            /// <summary>
            /// A coefficient per Fahrenheit degree is multiplied by 1.8 to give one per Celsius
            /// degree, since one Celsius degree spans 1.8 Fahrenheit degrees: 6.5e-6 becomes
            /// 1.17e-5.
            /// </summary>
            private string ThermExpInInFtoExpUnits(double pInput)
            {
                switch (cUnitsConvention)
                {
                    default:
                        return (pInput).ToString();
                    case UNITS_CONVENTION.METRIC:
                        return (pInput * 1.8).ToString();
                }
            }

            /// <summary>
            /// For example, a difference of 180 °F becomes 100 in metric.
            /// </summary>
            private string DegFarenToTempUnits(double pFahrenheit)
            {
                // Only scales by 1.8 and never subtracts 32, so the input must be a temperature
                // change, not an absolute reading.
                switch (cUnitsConvention)
                {
                    default:
                        return pFahrenheit.ToString();
                    case UNITS_CONVENTION.METRIC:
                        return (pFahrenheit / 1.8).ToString();
                }
            }

            /// <summary>
            /// Writes the title line, then nodes, reactions, elements, analysis flags and one
            /// static load case, each section separated by a blank line. Every section starts with
            /// its count so the rows that follow can be read by number.
            /// </summary>
            public void WriteControlFile(StreamWriter pSw)
            {
                // Must be assigned before any helper call, because Skip, Format and Write all
                // write through cSw and never see pSw.
                cSw = pSw;

                pSw.Write(cName);
                pSw.Write(":");
                pSw.Write(cDescription);
                pSw.WriteLine(" --- static and dynamic analysis (kip,in)");
                Skip();

                int wCount;

                wCount = cNodes.Count;
                // Count in column 1 and its label in column 11; the label's leading "#" makes it
                // comment text.
                Format(wCount.ToString(), "# number of nodes");
                Format("#ID", "X", "Y", "Z", "R");
                switch (cUnitsConvention)
                {
                    default:
                        Format("#", "in", "in", "in", "deg");
                        break;
                    case UNITS_CONVENTION.METRIC:
                        Format("#", "mm", "mm", "mm", "deg");
                        break;
                }
                
                // One row per node: ID, X, Y, Z converted as lengths, the radius column through
                // the degree conversion, and the node name as a trailing comment when it has one.
                foreach (Node wNode in cNodes)
                {
                    Format(wNode.cNodeId.ToString(),
                                InchesToLengthUnits(wNode.cCoordinateX),
                                InchesToLengthUnits(wNode.cCoordinateY),
                                InchesToLengthUnits(wNode.cCoordinateZ),
                                RadiansToRotationUnits(wNode.cNodeRadius),
                                Comment(wNode.cNodeName));
                }
                Skip();

                // Only nodes whose IsConstrained is true are listed, so the reaction count can be
                // smaller than the node count, and is 0 with no rows when nothing is fixed.
                List<Node> lFixedList = new List<Node>();
                foreach (Node wNode in cNodes)
                {
                    if (wNode.IsConstrained)
                        lFixedList.Add(wNode);
                }
                wCount = lFixedList.Count;
                Format(wCount.ToString(), "# number of nodes with reactions");
                Format("#ID", "X", "Y", "Z", "XX", "YY", "ZZ", "0: Free; 1: Fixed");
                foreach (Node wNode in lFixedList)
                {
                    // Six fixity flags in X, Y, Z, XX, YY, ZZ order, 1 for fixed and 0 for free,
                    // as the header line states.
                    Format(wNode.cNodeId.ToString(),
                                SBool(wNode.cXconst),
                                SBool(wNode.cYconst),
                                SBool(wNode.cZconst),
                                SBool(wNode.cXXconst),
                                SBool(wNode.cYYconst),
                                SBool(wNode.cZZconst));
                }
                Skip();

                wCount = cBeams.Count;
                Format(wCount.ToString(), "# number of elements");
                // Thirteen headings plus the name comment make 14 arguments, within the 15 slots
                // Format takes.
                Format("#ID", "node1", "node2", "Ax", "Asy", "Asz", "Jxx", "Iyy", "Izz", "E", "G", "roll", "density");
                switch (cUnitsConvention)
                {
                    default:
                        Format("#", "*", "*", "in^2", "in^2", "in^2", "in^4", "in^4", "in^4", "ksi", "ksi", "deg", "klbs/in^3");
                        break;
                    case UNITS_CONVENTION.METRIC:
                        Format("#", "*", "*", "mm^2", "mm^2", "mm^2", "mm^4", "mm^4", "mm^4", "MPa", "MPa", "deg", "tonne/mm^3");
                        break;
                }
                foreach (Beam wBeam in cBeams)
                {
                    // Every element row takes both node IDs from cNode1 and cNode2, so each beam
                    // must reference nodes whose IDs also appear in the node section.
                    Format(wBeam.cBeamId.ToString(),
                            wBeam.cNode1.cNodeId.ToString(),
                            wBeam.cNode2.cNodeId.ToString(),
                            In2toAreaUnits(wBeam.cMaterial.cCrossSectionArea),
                            In2toAreaUnits(wBeam.cMaterial.cShearAreaY),
                            In2toAreaUnits(wBeam.cMaterial.cShearAreaZ),
                            In4toSecondMomentUnits(wBeam.cMaterial.cMomentOfInertiaAxial),
                            In4toSecondMomentUnits(wBeam.cMaterial.cMomentOfInertiaY),
                            In4toSecondMomentUnits(wBeam.cMaterial.cMomentOfInertiaZ),
                            Psi2units(wBeam.cMaterial.cModulusOfElasticity),
                            Psi2units(wBeam.cMaterial.cShearModulus),
                            RadiansToRotationUnits(wBeam.cRollInRadians),
                            LbsPerIn3toDensityUnits(wBeam.cMaterial.cDensity),
                            Comment(wBeam.cBeamName));
                }
                Skip();

                // Analysis switches follow the elements; when cInternalForce is false, "-1" is
                // written in place of the increment, as the label on that row says.
                Format(SBool(cSheerDeformation), "# include shear deformation");
                Format(SBool(cGeometricStiffness), "# include geometric stiffness");
                Format(cExagStatic.ToString(), "# exaggerate static mesh deformations");
                if (!cInternalForce)
                    Format("-1", "# x-axis increment for internal forces (if -1 then internal force calculations are skipped)");
                else
                    Format(cInternalForceIncr.ToString(), "# x-axis increment for internal forces");
                Skip();

                // Exactly one static load case is always declared, and it is always cLoadCase.
                Format("1", "# number of static load cases");

                LoadCase wLoadCase = cLoadCase;

                cSw.WriteLine("#---------------------------------------------------------------------------------");
                Format("# Begin Static Load Case");
                Skip();

                string wGAUnits = string.Empty;
                switch (cUnitsConvention)
                {
                    default:
                        wGAUnits = "in/second^2";
                        break;
                    case UNITS_CONVENTION.METRIC:
                        wGAUnits = "mm/second^2";
                        break;
                }


                // Gravity goes through InchesToLengthUnits because the acceleration unit is length
                // per second squared: -100 in/s² becomes -2540 mm/s².
                Format("# gravitational acceleration for self-weight loading", wGAUnits, "(global)");
                Format("#" + wGAUnits + " X", wGAUnits + " Y", wGAUnits + " Z");
                Format(InchesToLengthUnits(wLoadCase.cGravitationalAccellerationX),
                       InchesToLengthUnits(wLoadCase.cGravitationalAccellerationY),
                       InchesToLengthUnits(wLoadCase.cGravitationalAccellerationZ), "# gravity X, Y, Z");
                Skip();

                // The count line is always written; the column headers and rows only appear when
                // there is at least one node load.
                wCount = wLoadCase.cNodeLoads.Count;
                Format(wCount.ToString(), "# number of loaded nodes (forces and bending moments)");
                if (wLoadCase.cNodeLoads.Count > 0)
                {
                    Format("#Node", "Fx", "Fy", "Fz", "Mxx", "Myy", "Mzz");
                    switch (cUnitsConvention)
                    {
                        default:
                            Format("#", "klbs", "klbs", "klbs", "kin_lbs", "kin_lbs", "kin_lbs");

                            break;
                        case UNITS_CONVENTION.METRIC:
                            Format("#", "N", "N", "N", "N_mm", "N_mm", "N_mm");
                            break;
                    }
                    
                    foreach (LoadCase.NodeLoad wNodeLoad in wLoadCase.cNodeLoads)
                    {
                        // Forces use scientific notation through LbsToForceUnits, while moments
                        // use plain ToString through InLbsToMomentUnits.
                        Format(wNodeLoad.cNode.cNodeId.ToString(),
                               LbsToForceUnits(wNodeLoad.cForceX),
                               LbsToForceUnits(wNodeLoad.cForceY),
                               LbsToForceUnits(wNodeLoad.cForceZ),
                               InLbsToMomentUnits(wNodeLoad.cMomentX),
                               InLbsToMomentUnits(wNodeLoad.cMomentY),
                               InLbsToMomentUnits(wNodeLoad.cMomentZ),
                               Comment(wNodeLoad.cNodeLoadName));
                    }
                }
                Skip();

                wCount = wLoadCase.cBeamUniformLoads.Count;
                Format(wCount.ToString(), "#  number of uniformly distributed element loads (in element local coordinates)");
                if (wLoadCase.cBeamUniformLoads.Count > 0)
                {
                    Format("#Element", "Lx", "Ly", "Lz");
                    switch (cUnitsConvention)
                    {
                        default:
                            Format("#", "klbs/in", "klbs/in", "klbs/in");

                            break;
                        case UNITS_CONVENTION.METRIC:
                            Format("#", "N/mm", "N/mm", "N/mm");
                            break;
                    }
                    
                    
                    foreach (LoadCase.BeamUniformLoad wBeamUniform in wLoadCase.cBeamUniformLoads)
                    {
                        // Loads already in element-local axes are written unchanged; the rest are
                        // first rotated into the beam's local axes by GlobalToLocal.
                        if (wBeamUniform.cCoordinateSpace == LoadCase.BeamUniformLoad.COORDINATE_SPACE.LOCAL)
                            Format(wBeamUniform.cBeam.cBeamId.ToString(),
                                LbsPerInToForcePerUnitLen(wBeamUniform.cBeamUniformLoadX),
                                LbsPerInToForcePerUnitLen(wBeamUniform.cBeamUniformLoadY),
                                LbsPerInToForcePerUnitLen(wBeamUniform.cBeamUniformLoadZ),
                                Comment(wBeamUniform.cBeamUniformLoadName));
                        else  //it is just force, so it is okay to use the rotation command to rotate it to the global environment
                        {
                            double wLoadXinLocal;
                            double wLoadYinLocal;
                            double wLoadZinLocal;
                            wBeamUniform.cBeam.GlobalToLocal(
                                                        wBeamUniform.cBeamUniformLoadX,
                                                        wBeamUniform.cBeamUniformLoadY,
                                                        wBeamUniform.cBeamUniformLoadZ,
                                                        out wLoadXinLocal,
                                                        out wLoadYinLocal,
                                                        out wLoadZinLocal);
                            Format(wBeamUniform.cBeam.cBeamId.ToString(),
                                LbsPerInToForcePerUnitLen(wLoadXinLocal),
                                LbsPerInToForcePerUnitLen(wLoadYinLocal),
                                LbsPerInToForcePerUnitLen(wLoadZinLocal),
                                Comment(wBeamUniform.cBeamUniformLoadName));
                        }
                    }
                }
                Skip();

                // Any triangular load aborts the whole write before the trapezoidal section; the
                // exception passes through the culture-restoring finally to FEM_Export's catch,
                // which shows it as a save error.
                if (wLoadCase.cBeamTriangularLoads.Count > 0)
                    throw (new Exception("Frame3DD does not support triangular loads (see capabilities block).  Convert to two trapezoidal loads)"));

                wCount = wLoadCase.cBeamTrapezoidalLoads.Count;
                Format(wCount.ToString(), "#  number of trapezoidal element loads (in element local X coordinate)");
                if (wLoadCase.cBeamTrapezoidalLoads.Count > 0)
                {
                    Format("#Element", "Start Pos", "End Pos", "Load Start", "Load End");
                    switch (cUnitsConvention)
                    {
                        default:
                            Format("#", "in", "in", "klbs/in", "klbs/in");

                            break;
                        case UNITS_CONVENTION.METRIC:
                            Format("#", "mm", "mm", "N/mm", "N/mm");
                            break;
                    }
                    // Only the local X components are written: start and end positions as lengths,
                    // and start and end intensities as force per length.
                    foreach (LoadCase.BeamTrapezoidalLoad wTrapLoad in wLoadCase.cBeamTrapezoidalLoads)
                    {
                        Format(wTrapLoad.cBeam.cBeamId.ToString(),
                            InchesToLengthUnits(wTrapLoad.cStartX),
                            InchesToLengthUnits(wTrapLoad.cStopX),
                            LbsPerInToForcePerUnitLen(wTrapLoad.cLstartX),
                            LbsPerInToForcePerUnitLen(wTrapLoad.cLstopX),
                            Comment(wTrapLoad.cBeamTrapezoidalLoadName));
                    }
                }
                Skip();

                wCount = wLoadCase.cBeamPointLoads.Count;
                Format(wCount.ToString(), "#  number of internal concentrated loads (in element local coordinates)");
                if (wLoadCase.cBeamPointLoads.Count > 0)
                {
                    Format("#Element", "Lx", "Ly", "Lz", "Position");
                    switch (cUnitsConvention)
                    {
                        default:
                            Format("#", "klbs", "klbs", "klbs", "in");

                            break;
                        case UNITS_CONVENTION.METRIC:
                            Format("#", "N", "N", "N", "mm");
                            break;
                    }
                    // Point loads follow the same local-or-rotated rule as uniform loads; the
                    // position along the element is converted as a length and is never rotated.
                    foreach (LoadCase.BeamPointLoad wBeamPointLoad in wLoadCase.cBeamPointLoads)
                    {
                        if (wBeamPointLoad.cCoordinateSpace == LoadCase.BeamPointLoad.COORDINATE_SPACE.LOCAL)
                            Format(wBeamPointLoad.cBeam.cBeamId.ToString(),
                                LbsToForceUnits(wBeamPointLoad.cBeamPointLoadX),
                                LbsToForceUnits(wBeamPointLoad.cBeamPointLoadY),
                                LbsToForceUnits(wBeamPointLoad.cBeamPointLoadZ),
                                InchesToLengthUnits(wBeamPointLoad.cLocation),
                                Comment(wBeamPointLoad.cBeamPointLoadName));
                        else
                        {
                            double wLoadXinLocal;
                            double wLoadYinLocal;
                            double wLoadZinLocal;
                            wBeamPointLoad.cBeam.GlobalToLocal(
                                                    wBeamPointLoad.cBeamPointLoadX,
                                                    wBeamPointLoad.cBeamPointLoadY,
                                                    wBeamPointLoad.cBeamPointLoadZ,
                                                    out wLoadXinLocal,
                                                    out wLoadYinLocal,
                                                    out wLoadZinLocal);
                            Format(wBeamPointLoad.cBeam.cBeamId.ToString(),
                                LbsToForceUnits(wLoadXinLocal),
                                LbsToForceUnits(wLoadYinLocal),
                                LbsToForceUnits(wLoadZinLocal),
                                InchesToLengthUnits(wBeamPointLoad.cLocation),
                                Comment(wBeamPointLoad.cBeamPointLoadName));
                        }
                    }
                }
                Skip();

                wCount = wLoadCase.cBeamThermalLoads.Count;
                Format(wCount.ToString(), "#  number of thermal expansion loads");
                if (wLoadCase.cBeamThermalLoads.Count > 0)
                {
                    Format("#Element", "Coef", "DepthY", "DepthZ", "DeltaTy+", "DeltaTy-", "DeltaTx+", "DeltaTx-");
                    switch (cUnitsConvention)
                    {
                        default:
                            Format("#", "(in/in)/f°", "in", "in", "f°", "f°", "f°", "f°");

                            break;
                        case UNITS_CONVENTION.METRIC:
                            Format("#", "(mm/mm)/C°", "mm", "mm", "C°", "C°", "C°", "C°");
                            break;
                    }

                    // Each row holds the coefficient, the section depths in Y and Z, and four
                    // temperature changes, all converted to the active convention.
                    foreach (LoadCase.BeamThermalLoad wBeamThermalLoad in wLoadCase.cBeamThermalLoads)
                        Format(wBeamThermalLoad.cBeam.cBeamId.ToString(),
                            ThermExpInInFtoExpUnits(wBeamThermalLoad.cThermalCoefficient),
                            InchesToLengthUnits(wBeamThermalLoad.cDepthY),
                            InchesToLengthUnits(wBeamThermalLoad.cDepthZ),
                            DegFarenToTempUnits(wBeamThermalLoad.cTPy),
                            DegFarenToTempUnits(wBeamThermalLoad.cTNy),
                            DegFarenToTempUnits(wBeamThermalLoad.cTPz),
                            DegFarenToTempUnits(wBeamThermalLoad.cTNz),
                            Comment(wBeamThermalLoad.cBeamThermalLoadName));
                }
                Skip();

                wCount = wLoadCase.cNodeSettlings.Count;
                Format(wCount.ToString(), "#  number of prescribed displacements (settling, heaving, racking)");
                if (wLoadCase.cNodeSettlings.Count > 0)
                {
                    Format("#Node", "Dx", "Dy", "Dz", "Dxx", "Dyy", "Dzz");
                    switch (cUnitsConvention)
                    {
                        default:
                            Format("#", "in", "in", "in", "radian", "radian", "radian");
                            break;
                        case UNITS_CONVENTION.METRIC:
                            Format("#", "mm", "mm", "mm", "radian", "radian", "radian");
                            break;
                    }
                    // Displacements are converted as lengths, while the three rotations are
                    // written unconverted because the header gives them in radians in both
                    // conventions.
                    foreach (LoadCase.NodeSettling wNodeSettle in wLoadCase.cNodeSettlings)
                        Format(wNodeSettle.cNode.cNodeId.ToString(),
                            InchesToLengthUnits(wNodeSettle.cNodeSettlingX),
                            InchesToLengthUnits(wNodeSettle.cNodeSettlingY),
                            InchesToLengthUnits(wNodeSettle.cNodeSettlingZ),
                            wNodeSettle.cNodeRackingX.ToString(),
                            wNodeSettle.cNodeRackingY.ToString(),
                            wNodeSettle.cNodeRackingZ.ToString(),
                            Comment(wNodeSettle.cNodeSettlingName));
                }
                Skip();

                // The closing marker and dashed rule end the single load case; the writer is
                // flushed and closed by the caller.
                Format("# End of Static Load Case");

                cSw.WriteLine("#---------------------------------------------------------------------------------");
                Skip();
            }
        }
        #endregion
    }
}
