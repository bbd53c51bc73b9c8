/*
 * Builds a document with one page for each pole image. CreateReport stores the PPLMain and creates
 * an empty document, so it must run before AddPole. AddPole renders each of a pole's images
 * through a hidden image control into a JPEG in the temp folder, then ImagesToDocument adds one
 * section for each file, scaled to fit the page. GetReport hands back the shared document, and
 * Reset drops it. The imageNum counter runs across all AddPole calls, so each temp file gets its
 * own number.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections.Specialized;

using MigraDocCore.DocumentObjectModel;
using Shapes = MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using Orientation = MigraDocCore.DocumentObjectModel.Orientation;


using PPL_Lib;

namespace OCalcProReporting
{
	public class Report : ReportTemplate
	{
		private Document					cDocument     = null;
		private PPLMain						cPPLMain      = null;

	#region // Recommended Properties and Methods
		public override int					SubtypesCount { get { return 1; } }
		public override string				Name
		{
			get
			{
				// Subtype 0 is the original image, and any other index gives the annotated title.
				if (SubtypeIndex == 0)  return "Pole Images (Original)";
				else                    return "Pole Images (Annotated)";
			}
		}
		public override REPORT_TYPE			Type { get { return REPORT_TYPE.PER_POLE;     } }
		public override string				Description { get { return "All Pole Images"; } }
		public override string				ToString() { return Name; }
        /// <summary>
        /// Returns true only when at least one listed image file exists on disk. A null pole, a
        /// missing image set or list, an empty list, or any exception all yield false.
        /// </summary>
        public override bool                IsApplicable(PPLMain pPPLMain, PPLPole pPole)
        {
            if (this.Filtered) return false;
            cPPLMain = pPPLMain;

            if (pPole == null) return false;
            try
            {
                if (pPole.cImages == null) return false;
                if (pPole.cImages.cImages == null) return false;
                if (pPole.cImages.cImages.Count < 1) return false;

                foreach (PPLPole.PoleImageSet.PoleImage i in pPole.cImages.cImages)
                    if (File.Exists(i.cImagePath) == true) return true;
            }
            catch { }

            return false;
        }
        /// <summary>
        /// Accepts every pole type unless the report is filtered.
        /// </summary>
        public override bool				IsApplicableForType(PPLMain.POLE_TYPE pType)
		{
			if (this.Filtered)   return false;
			return true;
		}
		public override void				CreateReport(PPLMain pPPLMain, List<FileInfo> pSelectedFiles)
		{
			cPPLMain = pPPLMain;

			cDocument          = new Document();
		}
		public override void				AddPole(PPLPole pPole, string pPoleName)
		{
			StringCollection poleImagePaths    =new StringCollection();
			foreach (PPLPole.PoleImageSet.PoleImage i in pPole.cImages.cImages)
			{
				try
				{
					// Incremented before rendering, so an image that later fails still uses up a
					// number.
					imageNum++;

					using (DrataTix.CorvusImageControl img = new DrataTix.CorvusImageControl())
					{
						img.ActivateCorvusImageControl("YOUR_ACTIVATION_KEY");
						img.UseDoubleBuffering  = false;
						img.Visible             = false;
						DrataTix.CorvusImageData id    = new DrataTix.CorvusImageData();
						id.cEmbeddedImage       = i.cEmbedded;
						if (i.cDecorations != null)
						{
							foreach (PPLPole.PoleImageSet.PoleImage.Decoration j in i.cDecorations)
							{
								if (id.cDecorations == null)  id.cDecorations = new List<DrataTix.CorvusImageData.Decoration>();

								DrataTix.CorvusImageData.Decoration    d = new DrataTix.CorvusImageData.Decoration(null);
								d.cColor                                = j.Color;
								d.cFontSize                             = j.cFontSize;
								d.cExternalId                           = j.cId;
								d.cText                                 = j.cText;
								if (j.IsLine() == true)
								{
									d.cPoints                           = new System.Drawing.PointF[2];
									d.cPoints[0]                        = new System.Drawing.PointF((float)j.cPoint1_X, (float)j.cPoint1_Y);
									d.cPoints[1]                        = new System.Drawing.PointF((float)j.cPoint2_X, (float)j.cPoint2_Y);
								}
								else
								{
									// A non-line decoration gets one point. For a control point,
									// the second X coordinate is stored as its height delta.
									if (j.IsControlPoint() == true)
									{
										d.cIsControlPoint               = true;
										d.cControlPointDeltaHeight      = j.cPoint2_X;
									}
									d.cPoints                           = new System.Drawing.PointF[1];
									d.cPoints[0]                        = new System.Drawing.PointF((float)j.cPoint1_X, (float)j.cPoint1_Y);
								}

								id.cDecorations.Add(d);
							}
						}
						id.cImagePath                           = i.cImagePath;

						id.LoadCalibrationPoints();
						// The control is sized to 700 by 800 before the image is added and zoomed
						// to fit.
						img.Width                               = 700;
						img.Height                              = 800;
						img.AddImage(id);
						img.ZoomToFit();

						string	tempPath    = System.IO.Path.GetTempPath();
						// A trailing separator is added so that the file name can simply be
						// appended.
						if (tempPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) == false) tempPath += System.IO.Path.DirectorySeparatorChar;

						string	poleFile    = string.Empty;
						try								{ poleFile = System.IO.Path.GetFileNameWithoutExtension(cPPLMain.LoadedPolePathBatch); }
						catch							{ }
						tempPath += poleFile;
						if (poleFile != string.Empty)   tempPath += "_";
						// For a batch loaded from "Line1.pplx" and imageNum 3, the file name
						// becomes "Line1_PoleImage0003.jpg". Without a batch path the prefix and
						// underscore are left off.
						tempPath += "PoleImage" + imageNum.ToString("0000") + ".jpg";

						// Removes any earlier file with the same name before saving. A failed
						// delete is ignored.
						try								{ PPLMain.FileDelete(tempPath); }
						catch							{ }
						// The second argument is true only for subtype 1, the annotated variant.
						img.SaveImageToFile(tempPath, (this.SubtypeIndex == 1));
						poleImagePaths.Add(tempPath);
					}
				}
				catch { }
			}

			ImagesToDocument(poleImagePaths);
		}
		private void						ImagesToDocument(StringCollection pImagePaths)
		{
			try
			{
				// An empty list throws here and is caught, so a pole that produced no files adds
				// no section.
				string first = pImagePaths[0];
			
				int imageWidth      = 0;
				int imageHeight     = 0; 

				Document	document = cDocument;

				// The usable page area is in inches. Landscape pages use 9.75 wide by 6.76 high,
				// and portrait pages swap the two.
				double pageWidth    = 9.75;
				double pageHeight   = 6.76;

				foreach (string i in pImagePaths)
				{
					using (System.Drawing.Image img = DrataTix.CorvusBitmap.FromFile(i))
					{
						imageWidth  = img.Width;
						imageHeight = img.Height;
						img.Dispose();
					}

					Section		section             = document.AddSection();
					Paragraph	paragraph           = section.AddParagraph();

					if (imageWidth > imageHeight)
					{
						section.PageSetup.Orientation       = Orientation.Landscape;

						Shapes.Image    imgPole         = paragraph.AddImage(ImageSource.FromFile(i));
						paragraph.Format.Alignment      = ParagraphAlignment.Center;

						// For a 1400 by 1000 image, 9.75/1400 ≈ 0.00696 is not below 6.76/1000 =
						// 0.00676, so height is the tighter bound and is set to 6.76 inches.
						double          hFactorPole     = pageWidth  / imageWidth;
						double          vFactorPole     = pageHeight / imageHeight;
						if (hFactorPole < vFactorPole)	imgPole.Width  = new Unit(pageWidth,  UnitType.Inch);
						else                            imgPole.Height = new Unit(pageHeight, UnitType.Inch);
					}
					else
					{
						section.PageSetup.Orientation       = Orientation.Portrait;

						Shapes.Image    imgPole         = paragraph.AddImage(ImageSource.FromFile(i));
						paragraph.Format.Alignment      = ParagraphAlignment.Center;

						// For an 800 by 1000 image, 6.76/800 ≈ 0.00845 is below 9.75/1000 =
						// 0.00975, so width is set to 6.76 inches.
						double          hFactorPole     = pageHeight / imageWidth;
						double          vFactorPole     = pageWidth  / imageHeight;
						if (hFactorPole < vFactorPole)	imgPole.Width  = new Unit(pageHeight, UnitType.Inch);
						else                            imgPole.Height = new Unit(pageWidth, UnitType.Inch);
					}
				}
			}
			catch { }
		}
		/// <summary>
		/// Returns null before CreateReport or after Reset.
		/// </summary>
		public override Document			GetReport()
		{
			return cDocument;
		}
		public override void				ShowReport(PPLMain pPPLMain, PPLPole pPole)
		{
			// Per-pole reports are built through CreateReport, AddPole and GetReport, never
			// through this method.
			throw new NotImplementedException("Report is not REPORT_TYPE.STANDALONE");
		}
		/// <summary>
		/// Clears the document and main reference. imageNum is not reset, so numbering continues.
		/// </summary>
		public override void				Reset()
		{
			cPPLMain      = null;
			cDocument     = null;
		}
	#endregion


        /// <summary>
        /// Running image counter used to name temp files, shared across every pole added to this
        /// object.
        /// </summary>
        private int imageNum = 0;
	}
}
