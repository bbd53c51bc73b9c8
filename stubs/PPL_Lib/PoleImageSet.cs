// Stand-in for the host's pole photo set (PPL_Lib.PPLPole.PoleImageSet): the photos of a pole with the measurement
// decorations drawn on them. The stand-in reads them from the pole's attributes:
//   "Image N" = photo file path, "Image N Embedded" = Boolean,
//   "Image N Decoration M" = "Line|Point|ControlPoint;x1;y1;x2;y2;#RRGGBB;font size;id;text" (image pixels).
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace PPL_Lib
{
    public partial class PPLPole
    {
        /// <summary>The pole's photos as its attributes list them now.</summary>
        public PoleImageSet cImages
        {
            get { return new PoleImageSet(this); }
        }

        public class PoleImageSet
        {
            public List<PoleImage> cImages = new List<PoleImage>();

            public PoleImageSet(PPLElement pPole)
            {
                for (int lImage = 1; pPole.GetValue("Image " + lImage) != null; lImage++)
                {
                    string lKey = "Image " + lImage;
                    PoleImage lPoleImage = new PoleImage { cImagePath = pPole.GetValueString(lKey), cEmbedded = pPole.GetValueBoolean(lKey + " Embedded") };
                    for (int lDecoration = 1; pPole.GetValue(lKey + " Decoration " + lDecoration) != null; lDecoration++)
                    {
                        if (lPoleImage.cDecorations == null) lPoleImage.cDecorations = new List<PoleImage.Decoration>();
                        lPoleImage.cDecorations.Add(PoleImage.Decoration.Parse(pPole.GetValueString(lKey + " Decoration " + lDecoration)));
                    }
                    cImages.Add(lPoleImage);
                }
            }

            public class PoleImage
            {
                public string cImagePath;
                public bool cEmbedded;
                public List<Decoration> cDecorations;

                public class Decoration
                {
                    public string cKind = "Point";
                    public double cPoint1_X, cPoint1_Y, cPoint2_X, cPoint2_Y;
                    public double cFontSize;
                    public string cId = "";
                    public string cText = "";
                    public Color Color { get; set; }

                    public bool IsLine()
                    {
                        return cKind == "Line";
                    }

                    /// <summary>A control point keeps its height delta in cPoint2_X.</summary>
                    public bool IsControlPoint()
                    {
                        return cKind == "ControlPoint";
                    }

                    public static Decoration Parse(string pText)
                    {
                        string[] lParts = (pText + ";;;;;;;;").Split(';');
                        double[] lNumbers = new double[4];
                        for (int i = 0; i < 4; i++) double.TryParse(lParts[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out lNumbers[i]);
                        Decoration lDecoration = new Decoration { cKind = lParts[0], cPoint1_X = lNumbers[0], cPoint1_Y = lNumbers[1], cPoint2_X = lNumbers[2], cPoint2_Y = lNumbers[3], cId = lParts[7], cText = lParts[8] };
                        lDecoration.Color = lParts[5] == "" ? Color.Red : ColorTranslator.FromHtml(lParts[5]);
                        if (!double.TryParse(lParts[6], NumberStyles.Float, CultureInfo.InvariantCulture, out lDecoration.cFontSize)) lDecoration.cFontSize = 10;
                        return lDecoration;
                    }
                }
            }
        }
    }
}
