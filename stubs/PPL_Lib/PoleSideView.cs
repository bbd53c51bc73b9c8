// Stand-in for the host's side-view renderer (PPL_Lib.PoleSideView): draws the structure it is given plainly, as
// the pole above and below the ground line, crossarms, insulators and other elements at their heights (CoordinateZ
// from the pole butt, CoordinateX along the arm), and spans as lines leaving towards their bearing (CoordinateA),
// with labels and legend numbers; and puts that drawing into a report. Written from how the parts call it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;

namespace PPL_Lib
{
    public partial class PoleSideView
    {
        public bool cDrawLegendNumbers;
        public bool cDrawSpanButtons;

        /// <summary>What is drawn: a ground line (its active pole) or a pole.</summary>
        public PPLElement SceneToRender { get; set; }

        private readonly PPLPole cPole;
        private readonly PPLMain cPPLMain;
        private RectangleF cFitRect = new RectangleF(0, 0, 240, 480);
        private readonly List<PPLElement> cLegend = new List<PPLElement>();

        public PoleSideView(PPLPole pPole, PPLMain pPPLMain)
        {
            cPole = pPole;
            cPPLMain = pPPLMain;
            SceneToRender = pPole;
        }

        /// <summary>Asks for the pole drawn with a drafting break; the stand-in always draws the whole pole.</summary>
        public bool cDraftWithPoleBreak;

        /// <summary>Draws the scene into pGraphics fitted into pRect; the stand-in draws the same view whatever the two flags ask.</summary>
        public void DrawAll(RectangleF pRect, Graphics pGraphics, bool pFlag1, bool pFlag2)
        {
            Draw(pGraphics, pRect);
        }

        public void ZoomToFitRect(RectangleF pRect)
        {
            cFitRect = pRect;
        }

        /// <summary>The pole of the scene: the scene itself, else the active (or first) pole on it.</summary>
        private PPLPole ScenePole()
        {
            if (SceneToRender is PPLPole || SceneToRender == null) return (PPLPole)SceneToRender ?? cPole;
            return PPLMain.ActiveVersion(SceneToRender) ?? cPole;
        }

        /// <summary>Draws the scene fitted into pRect; fills cLegend with the numbered elements.</summary>
        private void Draw(Graphics pGraphics, RectangleF pRect)
        {
            cLegend.Clear();
            PPLPole lPole = ScenePole();
            if (lPole == null) return;
            double lBury = lPole.GetValueDouble("BuryDepthInInches");
            double lTop = lPole.GetValueDouble("LengthInInches") - lBury;
            double lSpanLength = Math.Max(lTop, 120) * 0.3;
            double lHalfWidth = lSpanLength + Math.Max(60, Extent(lPole, 0));
            double lHeight = lTop + lBury + 48;
            float lScale = (float)Math.Min(pRect.Width / (2 * lHalfWidth), pRect.Height / lHeight);
            float lCenterX = pRect.X + pRect.Width / 2, lGroundY = pRect.Y + (pRect.Height - (float)lHeight * lScale) / 2 + (float)((lTop + 36) * lScale);
            Func<double, double, PointF> lAt = (x, z) => new PointF(lCenterX + (float)(x * lScale), lGroundY - (float)(z * lScale));

            pGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            pGraphics.FillRectangle(Brushes.White, pRect);
            using (Font lFont = new Font(FontFamily.GenericSansSerif, Math.Max(6f, pRect.Height / 60f), GraphicsUnit.Pixel))
            using (Pen lGround = new Pen(Color.SaddleBrown, 2))
            {
                pGraphics.DrawLine(lGround, pRect.Left, lGroundY, pRect.Right, lGroundY);
                float lPoleWidth = Math.Max(3f, (float)(12 * lScale));
                PointF lPoleTop = lAt(0, lTop), lPoleBottom = lAt(0, -lBury);
                pGraphics.FillRectangle(Brushes.Peru, lPoleTop.X - lPoleWidth / 2, lPoleTop.Y, lPoleWidth, lGroundY - lPoleTop.Y);
                using (Pen lBelow = new Pen(Color.Peru, 1) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
                    pGraphics.DrawRectangle(lBelow, lPoleTop.X - lPoleWidth / 2, lGroundY, lPoleWidth, lPoleBottom.Y - lGroundY);
                pGraphics.DrawString(lPole.DisplayedName(PPLElement.DISPLAY_NAME_MODE.CONCISE), lFont, Brushes.Black, pRect.X + 2, pRect.Y + 2);
                foreach (PPLElement lChild in lPole.Children) DrawElement(pGraphics, lFont, lChild, 0, lSpanLength, lAt);
            }
        }

        /// <summary>The farthest an element reaches from the pole's axis, in inches.</summary>
        private static double Extent(PPLElement pElement, double pX)
        {
            double lX = pX + pElement.GetValueDouble("CoordinateX");
            double lReach = Math.Abs(lX) + (pElement is PPLCrossArm ? pElement.GetValueDouble("LengthInInches") / 2 : 0);
            foreach (PPLElement lChild in pElement.Children) lReach = Math.Max(lReach, Extent(lChild, lX));
            return lReach;
        }

        private void DrawElement(Graphics pGraphics, Font pFont, PPLElement pElement, double pX, double pSpanLength, Func<double, double, PointF> pAt)
        {
            if (pElement is PPLNotes) return;
            double lX = pX + pElement.GetValueDouble("CoordinateX");
            double lZ = pElement.HeightAboveGroundInInches();
            PointF lPoint = pAt(lX, lZ);
            PointF lLabel = lPoint;
            if (pElement is PPLCrossArm)
            {
                double lHalf = pElement.GetValueDouble("LengthInInches") / 2;
                using (Pen lPen = new Pen(Color.DimGray, 4)) pGraphics.DrawLine(lPen, pAt(lX - lHalf, lZ), pAt(lX + lHalf, lZ));
                lLabel = pAt(lX + lHalf, lZ);
            }
            else if (pElement is PPLSpan)
            {
                double lSide = Math.Cos(pElement.GetValueDouble("CoordinateA")) >= 0 ? 1 : -1;
                PointF lEnd = pAt(lX + lSide * pSpanLength, lZ - pSpanLength * 0.08);
                using (Pen lPen = new Pen(Color.Black, 1.5f)) pGraphics.DrawLine(lPen, lPoint, lEnd);
                lLabel = lSide > 0 ? lEnd : new PointF(lEnd.X, lEnd.Y - pFont.Height * 1.5f);
            }
            else
            {
                float lSize = Math.Max(4f, pFont.Height / 2f);
                pGraphics.FillEllipse(pElement is PPLInsulator ? Brushes.SteelBlue : Brushes.DarkOrange, lPoint.X - lSize / 2, lPoint.Y - lSize, lSize, lSize);
            }
            cLegend.Add(pElement);
            string lText = cDrawLegendNumbers ? cLegend.Count.ToString() : pElement.DisplayedName(PPLElement.DISPLAY_NAME_MODE.CONCISE);
            if (pElement is PPLSpan && cDrawLegendNumbers) lText += " " + pElement.DisplayedName(PPLElement.DISPLAY_NAME_MODE.STANDARD);
            pGraphics.DrawString(lText, pFont, Brushes.DarkBlue, lLabel.X + 2, lLabel.Y - pFont.Height);
            foreach (PPLElement lChild in pElement.Children) DrawElement(pGraphics, pFont, lChild, lX, pSpanLength, pAt);
        }

        /// <summary>Adds a section with the side view fitted into the zoom rectangle (in points), and the legend.</summary>
        public void BuildReport(Document pDocument)
        {
            const int lResolution = 3;
            string lPath = Path.Combine(Path.GetTempPath(), "PPL_SideView_" + Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap lBitmap = new Bitmap((int)(cFitRect.Width * lResolution), (int)(cFitRect.Height * lResolution)))
            {
                using (Graphics lGraphics = Graphics.FromImage(lBitmap))
                {
                    lGraphics.ScaleTransform(lResolution, lResolution);
                    Draw(lGraphics, new RectangleF(0, 0, cFitRect.Width, cFitRect.Height));
                }
                lBitmap.Save(lPath, ImageFormat.Png);
            }
            Section lSection = pDocument.AddSection();
            PPLPole lPole = ScenePole();
            Paragraph lTitle = lSection.AddParagraph("Side View" + (lPole == null ? "" : ": " + lPole.DisplayedName(PPLElement.DISPLAY_NAME_MODE.CONCISE)));
            lTitle.Format.Font.Bold = true;
            Paragraph lPicture = lSection.AddParagraph();
            lPicture.Format.Alignment = ParagraphAlignment.Center;
            MigraDocCore.DocumentObjectModel.Shapes.Image lImage = lPicture.AddImage(ImageSource.FromFile(lPath));
            lImage.Width = Unit.FromPoint(cFitRect.Width);
            lImage.Height = Unit.FromPoint(cFitRect.Height);
            if (!cDrawLegendNumbers) return;
            for (int lIndex = 0; lIndex < cLegend.Count; lIndex++)
                lSection.AddParagraph((lIndex + 1) + "  " + cLegend[lIndex].DisplayedName(PPLElement.DISPLAY_NAME_MODE.CONCISE));
        }
    }
}
