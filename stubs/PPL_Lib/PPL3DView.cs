// Stand-in for the host's 3-D view (PPL_Lib.PPLMain.c3DView, OpenGL in the host) and for the main window members the
// report parts call beside it (batch path, file delete, element lookup, inventory selection). The view is plain: it
// draws the pole it is given, seen from the side at an angle or from above, as lines (pole, crossarms, spans going
// out along their direction, guys) and marks (insulators, equipment) placed from the elements' heights and angles.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using IImageSource = MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource.IImageSource;

namespace PPL_Lib
{
    public partial class PPLMain
    {
        /// <summary>The host reads report images (MigraDocCore ImageSource.FromFile) through ImageSharp.</summary>
        static PPLMain()
        {
            if (MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource.ImageSourceImpl == null)
                MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource.ImageSourceImpl = new ReportImageSource();
        }

        /// <summary>Like MigraDoc, shows a missing image file as a blank placeholder instead of failing.</summary>
        private class ReportImageSource : PdfSharpCore.Utils.ImageSharpImageSource<SixLabors.ImageSharp.PixelFormats.Rgba32>
        {
            protected override IImageSource FromFileImpl(string pPath, int? pQuality)
            {
                if (File.Exists(pPath)) return base.FromFileImpl(pPath, pQuality);
                using (Bitmap lBlank = new Bitmap(8, 8))
                using (MemoryStream lStream = new MemoryStream())
                {
                    lBlank.Save(lStream, ImageFormat.Png);
                    byte[] lBytes = lStream.ToArray();
                    return FromBinaryImpl(pPath, () => lBytes, pQuality);
                }
            }
        }

        public readonly PPL3DView c3DView = new PPL3DView();
        public PPLInventory cInventory
        {
            get { return new PPLInventory(cTree); }
        }

        /// <summary>The file of the pole being reported in a batch: here the loaded file.</summary>
        public string LoadedPolePathBatch
        {
            get { return LoadedPolePath; }
        }

        public static void FileDelete(string pPath)
        {
            if (File.Exists(pPath)) File.Delete(pPath);
        }

        /// <summary>The element with the Guid at or below pScope, or null.</summary>
        public PPLElement FindElementByGuid(Guid pGuid, PPLElement pScope)
        {
            if (pScope == null) return null;
            if (pScope.Guid == pGuid) return pScope;
            foreach (PPLElement lChild in pScope.Children)
            {
                PPLElement lFound = FindElementByGuid(pGuid, lChild);
                if (lFound != null) return lFound;
            }
            return null;
        }

        /// <summary>The element tree of the main window.</summary>
        public partial class PPLInventory
        {
            private readonly TreeView cTree;

            internal PPLInventory(TreeView pTree)
            {
                cTree = pTree;
            }

            /// <summary>The element selected in the tree (none when nothing is selected).</summary>
            public List<PPLElement> GetSelectedElements()
            {
                List<PPLElement> lElements = new List<PPLElement>();
                if (cTree.SelectedNode != null && cTree.SelectedNode.Tag is PPLElement) lElements.Add((PPLElement)cTree.SelectedNode.Tag);
                return lElements;
            }

            public void Select(PPLElement pElement)
            {
                cTree.SelectedNode = Find(cTree.Nodes, pElement);
            }

            private static TreeNode Find(TreeNodeCollection pNodes, PPLElement pElement)
            {
                foreach (TreeNode lNode in pNodes)
                {
                    if (lNode.Tag == pElement) return lNode;
                    TreeNode lFound = Find(lNode.Nodes, pElement);
                    if (lFound != null) return lFound;
                }
                return null;
            }
        }
    }

    public partial class PPL3DView
    {
        private const double cViewAngle = Math.PI / 6;

        /// <summary>Writes a PNG of the pole: from the side at an angle, or from above when pOverhead.</summary>
        public void SaveToFileForPrinting(PPLPole pPole, string pPath, string pTitle, Size pSize, bool pOverhead, bool pTransparent)
        {
            List<PointF[]> lLines = new List<PointF[]>();
            List<PointF> lMarks = new List<PointF>();
            double lTop = pPole.GetValueDouble("LengthInInches") - pPole.GetValueDouble("BuryDepthInInches");
            lLines.Add(new[] { Project(0, 0, 0, pOverhead), Project(0, 0, lTop, pOverhead) });
            AddElement(pPole, 0, 0, lLines, lMarks, pOverhead);

            RectangleF lBounds = new RectangleF(Project(0, 0, 0, pOverhead), SizeF.Empty);
            foreach (PointF[] lLine in lLines) foreach (PointF lPoint in lLine) lBounds = RectangleF.Union(lBounds, new RectangleF(lPoint, SizeF.Empty));
            foreach (PointF lPoint in lMarks) lBounds = RectangleF.Union(lBounds, new RectangleF(lPoint, SizeF.Empty));
            lBounds.Inflate(24, 24);
            float lScale = Math.Min(pSize.Width / lBounds.Width, pSize.Height / lBounds.Height);

            using (Bitmap lBitmap = new Bitmap(pSize.Width, pSize.Height))
            using (Graphics lGraphics = Graphics.FromImage(lBitmap))
            using (Pen lPen = new Pen(Color.Black, 2))
            {
                lGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                lGraphics.Clear(pTransparent ? Color.Transparent : Color.White);
                lGraphics.TranslateTransform(pSize.Width / 2f, pSize.Height / 2f);
                lGraphics.ScaleTransform(lScale, lScale);
                lGraphics.TranslateTransform(-(lBounds.Left + lBounds.Width / 2), -(lBounds.Top + lBounds.Height / 2));
                lPen.Width = 2 / lScale;
                if (!pOverhead)
                    lGraphics.DrawLine(Pens.SaddleBrown, Project(-120, 0, 0, false), Project(120, 0, 0, false));
                foreach (PointF[] lLine in lLines) lGraphics.DrawLine(lPen, lLine[0], lLine[1]);
                float lMark = 4 / lScale;
                foreach (PointF lPoint in lMarks) lGraphics.FillRectangle(Brushes.Blue, lPoint.X - lMark, lPoint.Y - lMark, 2 * lMark, 2 * lMark);
                lBitmap.Save(pPath, ImageFormat.Png);
            }
        }

        /// <summary>Adds the children of an element standing at (pX, pY) around the pole axis.</summary>
        private static void AddElement(PPLElement pElement, double pX, double pY, List<PointF[]> pLines, List<PointF> pMarks, bool pOverhead)
        {
            foreach (PPLElement lChild in pElement.Children)
            {
                double lZ = lChild.GetRealWorldHeightFromGL();
                double lAngle = lChild.GetRealWorldCoordinateA();
                // An offset along an arm runs across the direction the arm faces.
                double lAcross = pElement.GetRealWorldCoordinateA() + Math.PI / 2;
                double lX = pX + lChild.GetValueDouble("CoordinateX") * Math.Cos(lAcross);
                double lY = pY + lChild.GetValueDouble("CoordinateX") * Math.Sin(lAcross);
                if (lChild is PPLCrossArm)
                {
                    double lHalf = lChild.GetValueDouble("LengthInInches") / 2;
                    double lAcrossArm = lAngle + Math.PI / 2;
                    pLines.Add(new[] { Project(lX - lHalf * Math.Cos(lAcrossArm), lY - lHalf * Math.Sin(lAcrossArm), lZ, pOverhead), Project(lX + lHalf * Math.Cos(lAcrossArm), lY + lHalf * Math.Sin(lAcrossArm), lZ, pOverhead) });
                }
                else if (lChild is PPLSpan || lChild is PPLGuyBrace)
                {
                    // A span is drawn a fifth of its length (at most 20 ft) out along its direction; a guy goes down to the ground.
                    double lLength = lChild is PPLSpan ? Math.Min(lChild.GetValueDouble("SpanDistanceInInches") / 5, 240) : lZ;
                    double lEndZ = lChild is PPLSpan ? lZ - lLength / 20 : 0;
                    pLines.Add(new[] { Project(lX, lY, lZ, pOverhead), Project(lX + lLength * Math.Cos(lAngle), lY + lLength * Math.Sin(lAngle), lEndZ, pOverhead) });
                }
                else if (lChild.GetValue("CoordinateZ") != null || lChild.GetValue("CoordinateX") != null)
                    pMarks.Add(Project(lX, lY, lZ, pOverhead));
                AddElement(lChild, lX, lY, pLines, pMarks, pOverhead);
            }
        }

        /// <summary>Page point of a point in inches (x east, y north, z up from the ground line).</summary>
        private static PointF Project(double pX, double pY, double pZ, bool pOverhead)
        {
            if (pOverhead) return new PointF((float)pX, (float)-pY);
            double lAcross = pX * Math.Cos(cViewAngle) - pY * Math.Sin(cViewAngle);
            double lDepth = pX * Math.Sin(cViewAngle) + pY * Math.Cos(cViewAngle);
            return new PointF((float)lAcross, (float)(-pZ + lDepth * 0.3));
        }
    }
}
