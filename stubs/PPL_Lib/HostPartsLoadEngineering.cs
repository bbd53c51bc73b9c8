// Stand-in for the host pieces the LE parts (019, 020, 017, 022) call (PPL_Lib): catalog folders, guys and braces,
// risers, element copies and coordinates, span-angle bisecting, anchor merging, the pole's setting depth, registry
// values, and the host's pole life cycle (close, adopt a built pole, save). Plain: everything is read from and
// written to the elements' attributes. Written from how the parts call it; not the host's own code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace PPL_Lib
{
    public partial class PPLElement
    {
        /// <summary>The stand-in's schema keeps no definitions, so elements carry none.</summary>
        public PPLSchema Schema { get { return null; } }

        public bool TreeNodeExpanded { get; set; }

        /// <summary>The name the user gave this element in place of its own ("DescriptionOverride").</summary>
        public string cDescriptionOverride
        {
            get { return GetValueString("DescriptionOverride"); }
            set { SetValue("DescriptionOverride", value); }
        }

        public virtual string SynthDisplayedName(DISPLAY_NAME_MODE pMode)
        {
            return DisplayedName(pMode);
        }

        public string DisplayedName()
        {
            return cDescriptionOverride != "" ? cDescriptionOverride : DisplayedName(DISPLAY_NAME_MODE.STANDARD);
        }

        /// <summary>Inches from the pole butt (CoordinateZ), out along an arm (CoordinateX), bearing in radians (CoordinateA).</summary>
        public double CoordinateZ { get { return GetValueDouble("CoordinateZ"); } set { SetValue("CoordinateZ", value); } }
        public double CoordinateX { get { return GetValueDouble("CoordinateX"); } set { SetValue("CoordinateX", value); } }
        public double CoordinateA { get { return GetValueDouble("CoordinateA"); } set { SetValue("CoordinateA", value); } }

        /// <summary>The element's length; a crossarm without one is the common 8 ft arm.</summary>
        public double LengthInInches
        {
            get { return this is PPLCrossArm && GetValue("LengthInInches") == null ? 96 : GetValueDouble("LengthInInches"); }
            set { SetValue("LengthInInches", value); }
        }

        /// <summary>A copy of the element and everything on it, with new Guids.</summary>
        public PPLElement CopyElement()
        {
            PPLElement lCopy = ShallowCopyElement();
            foreach (PPLElement lChild in Children) lCopy.AddChild(lChild.CopyElement());
            return lCopy;
        }

        /// <summary>A copy of the element's own attributes and working data, without its children, with a new Guid.</summary>
        public PPLElement ShallowCopyElement()
        {
            PPLElement lCopy = (PPLElement)Activator.CreateInstance(GetType(), new object[] { null });
            foreach (string lKey in Keys) lCopy.SetValue(lKey, GetValue(lKey));
            foreach (KeyValuePair<string, string> lPair in cWorkingDataStore) lCopy.WriteWorkingDataStore(lPair.Key, lPair.Value);
            lCopy.TreeNodeExpanded = TreeNodeExpanded;
            return lCopy;
        }

        /// <summary>Turns the element to the bisector of its spans' bearings; the spans keep their real-world bearings.</summary>
        public void BisectSpanAngles()
        {
            List<PPLElement> lSpans = new List<PPLElement>();
            CollectSpans(this, lSpans);
            if (lSpans.Count == 0) return;
            double lX = 0, lY = 0;
            List<double> lBearings = new List<double>();
            foreach (PPLElement lSpan in lSpans)
            {
                double lBearing = lSpan.GetRealWorldCoordinateA();
                lBearings.Add(lBearing);
                lX += Math.Cos(lBearing);
                lY += Math.Sin(lBearing);
            }
            // Spans pulling in opposite directions (a tangent line) have no bisector: the element faces along the line.
            CoordinateA = Math.Abs(lX) < 1e-9 && Math.Abs(lY) < 1e-9 ? lBearings[0] : Math.Atan2(lY, lX);
            for (int lIndex = 0; lIndex < lSpans.Count; lIndex++)
                lSpans[lIndex].CoordinateA += lBearings[lIndex] - lSpans[lIndex].GetRealWorldCoordinateA();
        }

        private static void CollectSpans(PPLElement pElement, List<PPLElement> pSpans)
        {
            foreach (PPLElement lChild in pElement.Children)
            {
                if (lChild is PPLSpan) pSpans.Add(lChild);
                else CollectSpans(lChild, pSpans);
            }
        }
    }

    public partial class PPLPole
    {
        /// <summary>Inches of the pole below the ground line ("BuryDepthInInches").</summary>
        public double SettingDepth
        {
            get { return GetValueDouble("BuryDepthInInches"); }
            set { SetValue("BuryDepthInInches", value); }
        }

        /// <summary>Keeps every element on the pole between butt and top, and every bearing within one turn.</summary>
        public void ConstrainCoordinatesIncludingChildren()
        {
            foreach (PPLElement lChild in Children)
                if (lChild.GetValue("CoordinateZ") != null && LengthInInches > 0)
                    lChild.CoordinateZ = Math.Max(0, Math.Min(LengthInInches, lChild.CoordinateZ));
            ConstrainBearings(this);
        }

        private static void ConstrainBearings(PPLElement pElement)
        {
            foreach (PPLElement lChild in pElement.Children)
            {
                if (lChild.GetValue("CoordinateA") != null)
                {
                    double lTurn = 2 * Math.PI;
                    lChild.CoordinateA = ((lChild.CoordinateA % lTurn) + lTurn) % lTurn;
                }
                ConstrainBearings(lChild);
            }
        }
    }

    public partial class PPLAnchor
    {
        /// <summary>True while the anchor still asks to be merged with the anchors at its place ("MergeAnchors").</summary>
        public bool IsMerged()
        {
            return GetValueBoolean("MergeAnchors");
        }

        /// <summary>Takes the guys of every other anchor of the pole at the same bearing and distance and drops those anchors.</summary>
        public void MergeAnchors()
        {
            SetValue("MergeAnchors", false);
            if (Parent == null) return;
            foreach (PPLElement lOther in Parent.Children.ToArray())
            {
                if (!(lOther is PPLAnchor) || lOther == this) continue;
                if (Math.Abs(lOther.CoordinateA - CoordinateA) > 1e-6 || Math.Abs(lOther.CoordinateX - CoordinateX) > 0.5) continue;
                foreach (PPLElement lGuy in lOther.Children.ToArray()) AddChild(lGuy);
                lOther.SetValue("MergedWith", Guid.ToString());
                Parent.RemoveChild(lOther);
            }
        }
    }

    public partial class PPLSerializer
    {
        public void Clear()
        {
            cDocument.RemoveAll();
            IsLoaded = false;
        }
    }

    public static partial class PPLMessageBox
    {
        public static DialogResult Show(string pText)
        {
            return MessageBox.Show(pText);
        }

        public static DialogResult Show(string pText, string pCaption)
        {
            return MessageBox.Show(pText, pCaption);
        }
    }

    public partial class PPLMain
    {
        public static partial class PPLRegistry
        {
            private static Microsoft.Win32.RegistryKey Key(string pKey)
            {
                return Microsoft.Win32.Registry.CurrentUser.CreateSubKey(cRegistryBase + pKey);
            }

            public static void SetValue(string pKey, string pName, object pValue)
            {
                using (Microsoft.Win32.RegistryKey lKey = Key(pKey)) lKey.SetValue(pName, pValue is bool ? pValue.ToString() : pValue);
            }

            public static string GetValueString(string pKey, string pName, string pDefault)
            {
                using (Microsoft.Win32.RegistryKey lKey = Key(pKey)) return Convert.ToString(lKey.GetValue(pName, pDefault));
            }

            public static int GetValueInt(string pKey, string pName, int pDefault)
            {
                int lValue;
                return int.TryParse(GetValueString(pKey, pName, ""), out lValue) ? lValue : pDefault;
            }

            public static bool GetValueBool(string pKey, string pName, bool pDefault)
            {
                bool lValue;
                return bool.TryParse(GetValueString(pKey, pName, ""), out lValue) ? lValue : pDefault;
            }
        }

        public bool GetRegistryValueBool(string pKey, string pName, bool pDefault)
        {
            return PPLRegistry.GetValueBool(pKey, pName, pDefault);
        }

        /// <summary>Closes the current structure without asking.</summary>
        public void DoClosePole()
        {
            cCurrentGroundlineElement = null;
            LoadedPolePath = "";
            cModified = false;
            RebuildInventory();
        }

        /// <summary>Adopts the structure a plug-in built in cCurrentGroundlineElement as the current, unsaved one.</summary>
        public void PoleCreatedOrVersioned(bool pVersioned, bool pModified)
        {
            LoadedPolePath = "";
            cModified = pModified;
            RebuildInventory();
        }

        /// <summary>Writes the current structure as a .pplx into the stream.</summary>
        public void SavePoleToStream(Stream pStream)
        {
            WriteSceneDocument(new XmlTextWriter(pStream, Encoding.UTF8), cCurrentGroundlineElement);
        }

        /// <summary>Places a tool window over the main window.</summary>
        public void SetToolFormPosition(Form pForm)
        {
            pForm.StartPosition = FormStartPosition.Manual;
            pForm.Location = new System.Drawing.Point(Left + 40, Top + 40);
        }
    }

    /// <summary>The host's folder chooser.</summary>
    public class PPLFolderSelectDialog
    {
        public string Title = "";
        public string SelectedPath = "";

        public DialogResult ShowDialog()
        {
            using (FolderBrowserDialog lDialog = new FolderBrowserDialog { Description = Title, SelectedPath = SelectedPath })
            {
                DialogResult lResult = lDialog.ShowDialog();
                SelectedPath = lDialog.SelectedPath;
                return lResult;
            }
        }
    }

    /// <summary>The host's progress window for long work, with an optional Cancel button.</summary>
    public class PPLWorkingDialog : Form
    {
        public ProgressBar progressBar1 = new ProgressBar { Dock = DockStyle.Top };
        public TextBox textBox1 = new TextBox { Dock = DockStyle.Top, ReadOnly = true };
        private bool cCancelled;

        public PPLWorkingDialog(bool pShowCancel, PPLMain pPPLMain)
        {
            Text = "Working";
            Width = 360;
            Height = 130;
            StartPosition = FormStartPosition.CenterParent;
            Owner = pPPLMain;
            Button lCancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom, Visible = pShowCancel };
            lCancel.Click += delegate { cCancelled = true; };
            Controls.Add(lCancel);
            Controls.Add(textBox1);
            Controls.Add(progressBar1);
        }

        /// <summary>True once the user pressed Cancel; lets the window answer the user meanwhile.</summary>
        public bool Cancel()
        {
            Application.DoEvents();
            return cCancelled;
        }
    }
}
