/*
 * Shows one photo at a time from a thumbnail list, lets the user mark calibration points on a
 * visual target, a range pole or a single ground line, and turns later clicks into heights,
 * distances, diameters and angles. SetCurrentImage loads the bitmap, its EXIF data, target
 * distances and camera constants from XML files, and restores any stored calibration. The mouse
 * handlers step through the calibration stages and measurement modes. SetScene turns the marked
 * points into a cached CamScene that GetHeight and the distance code query. cZoom and the two
 * offsets map view pixels to image pixels for every drawing and measuring method.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Collections.Specialized;

using FenlaTix;

namespace DrataTix
{
    public partial class CorvusImageControl : UserControl
    {
        // Mouse capture through Windows Forms (user32 is not there under Mono).
        private IntPtr SetCapture(IntPtr hWnd) { this.Capture = true; return hWnd; }

        /// <summary>
        /// Pairs with SetCapture above. MouseUp, the wheel handler and the angle steps call it to
        /// end a drag; the shown callers ignore the returned value, which is always IntPtr.Zero.
        /// </summary>
        private IntPtr ReleaseCapture() { this.Capture = false; return IntPtr.Zero; }

        /// <summary>
        /// Win32 menu entry points bound from user32. With TPM_RETURNCMD in wFlags, TrackPopupMenu
        /// returns the identifier of the chosen item instead of posting a command message, and
        /// returns 0 when the menu is dismissed.
        /// </summary>
        [DllImport("user32", EntryPoint = "TrackPopupMenu")]
        public static extern int TrackPopupMenu(IntPtr hMenu, int wFlags, int x, int y, int nReserved, IntPtr hwnd, IntPtr lprc);
        public const int TPM_RETURNCMD = 0x100;

        /// <summary>
        /// AppendMenu with MF_STRING adds a text item and with MF_SEPERATOR adds a divider line;
        /// CreatePopupMenu gives an empty handle, and DestroyMenu frees it.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "AppendMenu")]
        public static extern int AppendMenu(IntPtr MenuHandle, int Props, int FlagsW, string text);
        public const int MF_STRING = 0;
        public const int MF_SEPERATOR = 0x800;
        [DllImport("user32.dll", EntryPoint = "CreatePopupMenu")]
        static private extern IntPtr CreatePopupMenu();
        [DllImport("user32.dll", EntryPoint = "GetMenuItemCount")]
        static private extern Int32 GetMenuItemCount(IntPtr hMenu);
        [DllImport("user32", EntryPoint = "DestroyMenu")]
        public static extern int DestroyMenu(IntPtr hMenu);

        /// <summary>
        /// ShowScrollBar picks the bar with SB_HORZ or SB_VERT. The ESB_ values are the flags used
        /// by the Win32 call that enables or disables scroll-bar arrows.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ShowScrollBar")]
        public static extern bool ShowScrollBar(IntPtr hWnd, int wBar, bool bShow);

        public const uint SB_HORZ = 0;
        public const uint SB_VERT = 1;
        public const uint ESB_DISABLE_BOTH = 0x00000003;
        public const uint ESB_ENABLE_BOTH = 0x00000000;

        /// <summary>
        /// GetAsyncKeyState sets the high bit of its result while the key is down. The codes below
        /// are the Win32 virtual keys for left and right Shift, Ctrl and Alt, plus the either-side
        /// Ctrl key.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetAsyncKeyState")]
        public static extern short GetAsyncKeyState(int vKey);

        private const int VK_LSHIFT = 0xA0;
        private const int VK_RSHIFT = 0xA1;
        private const int VK_LCONTROL = 0xA2;
        private const int VK_RCONTROL = 0xA3;
        private const int VK_LMENU = 0xA4;
        private const int VK_RMENU = 0xA5;
        private const int VK_CONTROL = 0x11;

        /// <summary>
        /// Static, so shared by every instance. gInvertMouseWheel swaps the wheel direction in
        /// on_MouseWheel. A non-empty cAlternateCameraCVTpath replaces the application-data root
        /// that SetCurrentImage searches for target and camera XML. gOffsetUnitsMetric makes
        /// groundline offsets be entered and labelled in meters.
        /// </summary>
        public static bool gInvertMouseWheel = false;
        public static string cAlternateCameraCVTpath = string.Empty;
        /// <summary>
        /// Holds "make - model" strings for cameras already warned about, so the unknown-camera
        /// message shows once per camera for the whole process, even across several controls.
        /// </summary>
        private static StringCollection gAlreadyIssuedWarnings = new StringCollection();
        public static bool gOffsetUnitsMetric = false;

        /// <summary>
        /// π and its multiples rounded to about ten digits; GenAngle uses them to build
        /// compass-style angles.
        /// </summary>
        public const double HalfPI = 1.570796327;
        public const double PI = 3.141592654;
        public const double PIandaHalf = 4.71238898;
        public const double TwoPI = 6.283185307;

        /// <summary>
        /// DecorationEdit is raised from a right-click hit test on a label. GetPoleLengthByRule
        /// lets the host supply a pole length in inches through its out parameter.
        /// </summary>
        public delegate void DecorationEditEventHandler(CorvusImageData.Decoration pDecoration, bool pHasControlPoint);
        public delegate void GetPoleLengthByRuleDelegate(out double pLengthInInches);

        /// <summary>
        /// Offset from pole base for control points
        /// </summary>
        public class CalibrationPoint
        {
            /// <summary>
            /// Coordinates are image pixels before zoom and offset, except that ImageToView returns
            /// a copy in view pixels. For Ike images, Aux2 with X equal to 0 holds a groundline
            /// offset in inches in Y.
            /// </summary>
            public double X = 0;
            public double Y = 0;

            /// <summary>
            /// Narrows the double coordinates to float for the drawing and scene code.
            /// </summary>
            public PointF PointF
            {
                get
                {
                    return new PointF((float)X, (float)Y);
                }
            }
            /// <summary>
            /// Vertical distance from ground in inches
            /// </summary>
            public double AbsHeightAGL = double.NaN;
            /// <summary>
            /// ACTUAL points enter the scene solve and count toward the three-point minimum.
            /// ESTIMATED points, made by Shift-clicking, are drawn light blue and left out by
            /// SetScene. New points start as ESTIMATED.
            /// </summary>
            public enum ActualOrEstimated : int { ACTUAL = 0, ESTIMATED = 1 }
            public ActualOrEstimated AorE = ActualOrEstimated.ESTIMATED;
            public CalibrationPoint()
            {
                this.X = 0;
                this.Y = 0;
                this.AorE = ActualOrEstimated.ESTIMATED;
            }
            public CalibrationPoint(double pX, double pY, ActualOrEstimated pAorE)
            {
                this.X = pX;
                this.Y = pY;
                this.AorE = pAorE;
            }
            /// <summary>
            /// Copies X, Y and AorE only, so the copy's AbsHeightAGL is back to NaN until SetScene
            /// sets it again.
            /// </summary>
            public CalibrationPoint Copy()
            {
                return new CalibrationPoint(this.X, this.Y, this.AorE);
            }
            /// <summary>
            /// Compares X and Y exactly and ignores AorE and AbsHeightAGL; a null argument throws.
            /// </summary>
            public bool SameAs(CalibrationPoint pOther)
            {
                return X == pOther.X && Y == pOther.Y;
            }
        }

        /// <summary>
        /// Converts image rows of a rangefinder camera photo to inches
        /// </summary>
        public class Ike
        {
            /// <summary>
            /// All NaN until the constructor runs. PixelToInches reads the field of view, range,
            /// image height and inclination.
            /// </summary>
            private double cCameraVerticalVieldOfViewRadians = double.NaN;
            private double cRangefinderDistanceInches = double.NaN;
            private double cCameraPitchRadians = double.NaN;
            private double cCameraRollRadians = double.NaN;
            private double cIncinationRadians = double.NaN;
            private double cCameraImageHeightPixels = double.NaN;

            /// <summary>
            /// The inclination is taken straight from the pitch. Callers pass radians and the image
            /// height in pixels.
            /// </summary>
            public Ike(double pCameraVerticalVieldOfViewRadians, double pRangefinderDistanceInches, double pCameraPitchRadians, double pCameraRollRadians, double pCameraImageHeightPixels)
            {
                this.cCameraVerticalVieldOfViewRadians = pCameraVerticalVieldOfViewRadians;
                this.cRangefinderDistanceInches = pRangefinderDistanceInches;
                this.cCameraImageHeightPixels = pCameraImageHeightPixels;
                this.cCameraPitchRadians = pCameraPitchRadians;
                this.cCameraRollRadians = pCameraRollRadians;
                this.cIncinationRadians = this.cCameraPitchRadians;
            }

            /// <summary>
            /// Scales pPixel to inches on a plane at the range distance, takes that offset's angle
            /// from the camera axis, adds the inclination, and projects it onto the horizontal
            /// distance. Example with field of view 0.4632 rad, range 1200 in, height 3000 px and
            /// inclination 0: the view height is 2·tan(0.2316)·1200 ≈ 566 in, pixel 1500 gives an
            /// offset of about 283 in, and the result is tan(0.2316)·1200 ≈ 283 in. With zero
            /// inclination the result grows linearly with the pixel; pixel 0 gives tan(inclination)
            /// times the horizontal distance.
            /// </summary>
            public double PixelToInches(double pPixel)
            {
                double viewHeightInches = 2.0 * (Math.Tan(this.cCameraVerticalVieldOfViewRadians / 2.0) * this.cRangefinderDistanceInches);
                double offsetInches = pPixel * viewHeightInches / this.cCameraImageHeightPixels;
                double horizontalDistance = Math.Cos(this.cIncinationRadians) * this.cRangefinderDistanceInches;
                return Math.Tan(Math.Atan2(offsetInches, this.cRangefinderDistanceInches) + this.cIncinationRadians) * horizontalDistance;
            }
        }

        public event GetPoleLengthByRuleDelegate GetPoleLengthByRuleEvent;
        /// <summary>
        /// Asks the host through the event for a length in inches. If several handlers are
        /// attached, the out value of the last one called wins. With no handler it returns 450
        /// inches (37.5 ft), which the placeholder-target height, scale and distance code all use.
        /// </summary>
        public double PoleLengthByRule
        {
            get
            {
                if (this.GetPoleLengthByRuleEvent != null)
                {
                    double poleLengthInInches;
                    GetPoleLengthByRuleEvent(out poleLengthInInches);
                    return poleLengthInInches;
                }
                else
                {
                    return 450;
                }
            }
        }
        /// <summary>
        /// Raised at the end of SetCurrentImage once the image data has been found, even if loading
        /// the bitmap or metadata failed quietly inside.
        /// </summary>
        public event EventHandler SetCurrentImageEvent;

        /// <summary>
        /// When true, the calibrate button and rotation still restart calibration but only show a
        /// one-time warning, and no calibration points are auto-saved or measurements cleared.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return this.cReadOnly;
            }
            set
            {
                this.cReadOnly = value;
            }
        }
        public bool AllowReferenceMeasurements
        {
            get
            {
                return this.cAllowReferenceMeasurements;
            }
            set
            {
                this.cAllowReferenceMeasurements = value;
            }
        }
        public bool DrawTaskDecorations
        {
            get
            {
                return this.cDrawTaskDecorations;
            }
            set
            {
                this.cDrawTaskDecorations = value;
            }
        }
        public bool EnableTaskNotes
        {
            get
            {
                return this.cEnableTaskNotes;
            }
            set
            {
                this.cEnableTaskNotes = value;
            }
        }
        /// <summary>
        /// When true, recalibrating, rotating or changing the target asks for confirmation and then
        /// empties the image's measurement list.
        /// </summary>
        internal bool ClearMeasurementsOnCalibrate
        {
            get
            {
                return this.cClearMeasurementsOnCalibrate;
            }
            set
            {
                this.cClearMeasurementsOnCalibrate = value;
            }
        }
        /// <summary>
        /// Only changes the wording of those prompts, between "RELATED" and "ALL"; the clearing
        /// itself is the same.
        /// </summary>
        internal bool DmtDataExists
        {
            get
            {
                return this.cDmtDataExists;
            }
            set
            {
                this.cDmtDataExists = value;
            }
        }
        public string CurrentImagePath
        {
            get
            {
                return this.cImagePath;
            }
        }

        /// <summary>
        /// LENS_CALIBRATE and VIEW_ONLY hide the mode buttons and skip the missing-target prompt.
        /// CALIBRATE collects marks, and the remaining modes measure.
        /// </summary>
        public enum MEASURE_MODE : int
        {
            LENS_CALIBRATE = 0,
            VIEW_ONLY = 1,
            CALIBRATE = 2,
            HEIGHT = 3,
            ARBITRARY = 4,
            DIAMETER = 5,
            ANGLE = 6
        }

        public enum TARGET_MODE : int
        {
            CALIBRATED_VISUAL_TARGET = 0,
            POLE_AS_TARGET = 1
        }

        public enum SCENE_TYPE : int
        {
            CLOSE_RANGE_ANGLE_DOWN = 0, CLOSE_RANGE_ANGLE_LEVEL = 1, CLOSE_RANGE_ANGLE_UP = 2,
            MEDIUM_RANGE_ANGLE_DOWN = 3, MEDIUM_RANGE_ANGLE_LEVEL = 4, MEDIUM_RANGE_ANGLE_UP = 5,
            LONG_RANGE_ANGLE_DOWN = 6, LONG_RANGE_ANGLE_LEVEL = 7, LONG_RANGE_ANGLE_UP = 8,
            LONG_RANGE_CAMERA_ON_HILL = 9, LONG_RANGE_CAMERA_IN_VALLEY = 10
        }
        public TARGET_MODE cTargetMode = TARGET_MODE.CALIBRATED_VISUAL_TARGET;
        public Bitmap cImage = null;
        public Bitmap cViewedImage;
        /// <summary>
        /// Real target spacings in inches. The defaults 18, 18 and 20 hold until a target XML entry
        /// or a range-pole name replaces them. An Aux distance of -1 means the target has no such
        /// mark, and every aux step is skipped.
        /// </summary>
        private double cTargetDistMiddleToUpper = 18;
        private double cTargetDistAuxToUpper = -1;
        private double cTargetDistAux2ToUpper = -1;
        private double cTargetDistMiddleToLower = 18;
        private double cTargetHeight = 20;
        /// <summary>
        /// Image X coordinates are divided by this before an arbitrary distance is computed; a CVT
        /// entry may set it.
        /// </summary>
        private double cPixelAspectRatio = 1;

        /// <summary>
        /// Offsets are in image-pixel units: the image origin appears on screen at offset / cZoom.
        /// </summary>
        private float cLeftOffset;
        private float cTopOffset;
        /// <summary>
        /// Image pixels per screen pixel, so values above 1 shrink the photo. cZoomFit keeps the
        /// value ZoomToFit chose and is the baseline for the zoom-level list.
        /// </summary>
        private float cZoom;
        private float cZoomFit;
        /// <summary>
        /// Each zoom-list step divides the fit zoom by 1.75; each wheel notch multiplies or divides
        /// the zoom by 1.2.
        /// </summary>
        private const float cZoomPickAmount = 1.75f;
        public const float cZoomAmount = 6.0f / 5.0f;
        /// <summary>
        /// Set on MouseDown and cleared on MouseUp; MouseMove picks its branch from them: left
        /// draws measuring lines, right or middle pans.
        /// </summary>
        private bool cLeftDown = false;
        private bool cRightDown = false;
        private bool cMiddleDown = false;
        /// <summary>
        /// Last mouse position in view pixels; Zoom keeps the image point under it fixed. cAnchor
        /// is where the current drag started.
        /// </summary>
        public Point cCursor;
        private Point cAnchor;
        /// <summary>
        /// Calibration marks in image pixels, set by clicks or restored from the image data. Their
        /// roles are assigned by vertical order when calibration finishes.
        /// </summary>
        CalibrationPoint cCalibrationUpper;
        CalibrationPoint cCalibrationMiddle;
        CalibrationPoint cCalibrationLower;
        CalibrationPoint cCalibrationAux;
        CalibrationPoint cCalibrationAux2;
        String cImagePath = string.Empty;
        /// <summary>
        /// One of 0, 90, 180 or 270 degrees already applied to cImage, and mirrored into the image
        /// data so the rotation can be redone on reload.
        /// </summary>
        int cRotation = 0;
        bool cCalibrationModeEnabled = false;
        public bool cIsRangePole = false;
        /// <summary>
        /// One mark per pole unit, in click order until the last click sorts them by Y.
        /// </summary>
        List<CalibrationPoint> cCalibrationRangePole;
        public Double cCurrentMeasurement = 20;
        public string cProjectName = "Corvus Measure";
        public Point cAngleStart;
        public Point cAngleCenter;
        public Point cAngleEnd;
        /// <summary>
        /// 0 means idle, 1 means the start point is set, and 2 means the vertex is set; the third
        /// click completes the angle and resets to 0.
        /// </summary>
        public int cAngleStep = 0;
        public bool cAngleComplete = false;
        /// <summary>
        /// The magnifier shows (panel client size / scale) image pixels, so a 165-pixel-wide client
        /// at scale 3 shows 55 image pixels.
        /// </summary>
        private int cMagnifierScale = 3;
        private bool cUseWireSizeMenu = false;
        /// <summary>
        /// Diameter guide: the first 32 screen pixels of drag give 1/16 inch, and every further 4
        /// pixels add another 1/16.
        /// </summary>
        private const double cMinGuideLength = 32;
        private const double cGuideTick = 4;
        private Point cWireSelectGuideStart;
        private Point cWireSelectGuideEnd;
        public Form cParentForm;
        bool cHasIssuedCalibrationWarning = false;
        /// <summary>
        /// Recomputed from the list box width in ActivateCorvusImageControl before any thumbnails
        /// are made.
        /// </summary>
        int thumbnailWidth = 100;
        int thumbnailHeight = 70;
        bool cReadOnly = false;
        bool cAllowReferenceMeasurements = false;
        bool cDrawTaskDecorations = false;
        bool cEnableTaskNotes = false;
        bool cClearMeasurementsOnCalibrate = false;
        /// <summary>
        /// Indicates given _measurements_ are clearable on round-trip of calibration
        /// </summary>
        bool cDmtDataExists = false;
        string cCVTname = string.Empty;
        /// <summary>
        /// Parsed from a target name such as "8 ft Range Pole"; units "M" mean meters, and anything
        /// else is treated as feet.
        /// </summary>
        public string cRangePoleUnits = "ft";
        public double cRangePoleLength = 8;
        /// <summary>
        /// Built lazily by SetScene; any code that changes the marks or the image sets it to null
        /// so the next measurement solves again.
        /// </summary>
        CamScene cCameraScene = null;
        string cCameraMakeModel = string.Empty;
        /// <summary>
        /// Last GetHeight result; MouseUp clears it to NaN outside HEIGHT mode.
        /// </summary>
        public double cOrigHeight = Double.NaN;
        /// <summary>
        /// Image-pixel points clicked in LENS_CALIBRATE mode; DrawImage draws each one as an ACTUAL
        /// marker.
        /// </summary>
        public List<PointF> cLensCalibrationPoints = new List<PointF>();
        /// <summary>
        /// Cleared by a failed licence check, after which painting and the mouse handlers return at
        /// once.
        /// </summary>
        bool cLoaded = true;
        bool cUseDoubleBuffering = true;
        /// <summary>
        /// Passed to the scene as millimetres. SetCurrentImage overwrites the sensor size and
        /// cLensCorrect for each image from the camera list.
        /// </summary>
        public double cFocalLength = 5;
        public double cSensorWidth = 5.75;
        public double cSensorHeight = 4.31;
        public double cLensCorrect = 0.0015;
        public bool warnCamNotFound = true;
        public bool cFillSet = false;
        public bool cAutoSaveCalibration = false;
        /// <summary>
        /// 0 to 5 during calibration; above 4 means complete, and only then are the lower mark and
        /// the measurement labels drawn.
        /// </summary>
        public int cCalibrationStage = 0;
        public bool silentClose = false;
        /// <summary>
        /// Image-pixel positions of the latest press and release, recorded before any mode
        /// handling.
        /// </summary>
        public PointF cImageMouseDownPoint = new PointF(0, 0);
        public PointF cImageMouseUpPoint = new PointF(0, 0);
        public MEASURE_MODE cMode = MEASURE_MODE.CALIBRATE;
        public bool cCreateThumbnails = true;
        public bool cReportImageMissing = true;
        /// <summary>
        /// The 32-symbol alphabet indexed by the 5-bit values ToBase32String produces.
        /// </summary>
        private const string ValidChars = "QAZ2WSX3EDC4RFV5TGB6YHN7UJM8K9LP";

        /// <summary>
        /// Only builds the designer controls; ActivateCorvusImageControl must follow to hook the
        /// wheel and keys, size thumbnails and fill the zoom list.
        /// </summary>
        public CorvusImageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Checks the licence key and finishes setting up the control.
        /// </summary>
        public void ActivateCorvusImageControl(string pKey)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] keyBytes = Encoding.UTF8.GetBytes(pKey);
            if (this.ToBase32String(md5.ComputeHash(keyBytes)).Trim() != "V9NZ6GRF62PMSCY7V5H6ASGGRX")
            {
                this.cLoaded = false;
                CorvusImage_MessageBox.Show("This copy of CorvusImageViewer is not licensed for development of new products.", "Not Licensed");
                Application.Exit();
                return;
            }
            // Thumbnails are 4:3 and fill the list box width less 4 pixels: a 123-pixel client
            // gives 119 × 89, since 119·480/640 = 89.25 is truncated.
            this.thumbnailWidth = this.thumbnailsListBox.ClientRectangle.Width - 4;
            this.thumbnailHeight = this.thumbnailWidth * 480 / 640;
            this.thumbnailsListBox.ItemHeight = this.thumbnailHeight;
            this.MouseWheel += new MouseEventHandler(this.on_MouseWheel);
            this.KeyDown += new KeyEventHandler(this.CorvusImageMeasureForm_KeyDown);
            // Seven zoom levels share the list box height equally; a 118-pixel client gives items
            // 16 pixels high.
            int zoomSteps = 7;
            this.listBoxZoom.ItemHeight = this.listBoxZoom.ClientRectangle.Height / zoomSteps;
            for (int i = 0; i < zoomSteps; ++i)
            {
                this.listBoxZoom.Items.Add(i.ToString());
            }
            this.panelMagnify.Visible = this.toolStripButtonMagnify.Checked;
        }

        /// <summary>
        /// Packs bits five at a time starting from the low end of each byte, carrying leftover high
        /// bits into the next symbol; hi tracks the bit position. Tracing the single byte 0xFF:
        /// with hi 5 the low five bits give index 31 and hi becomes 10, then the top three bits
        /// give index 7 with nothing to carry in, and the loop ends.
        /// </summary>
        private string ToBase32String(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();
            byte index;
            int hi = 5;
            int currentByte = 0;
            while (currentByte < bytes.Length)
            {
                if (hi > 8)
                {
                    index = (byte)(bytes[currentByte++] >> (hi - 5));
                    if (currentByte != bytes.Length)
                    {
                        index = (byte)(((byte)(bytes[currentByte] << (16 - hi)) >> 3) | index);
                    }
                    hi -= 3;
                }
                else if (hi == 8)
                {
                    index = (byte)(bytes[currentByte++] >> 3);
                    hi -= 3;
                }
                else
                {
                    index = (byte)((byte)(bytes[currentByte] << (8 - hi)) >> 3);
                    hi += 5;
                }
                sb.Append(ValidChars[index]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Use double buffering for faster rendering for low end computers.<br/>
        /// Use of this option requires additional memory equal to one screen capture which can be several megabytes.
        /// </summary>
        public bool UseDoubleBuffering
        {
            // Turning buffering off releases the buffer bitmap at once, then forces a collection
            // so its memory is freed before drawing continues.
            get
            {
                return this.cUseDoubleBuffering;
            }
            set
            {
                this.cUseDoubleBuffering = value;
                if (!this.cUseDoubleBuffering)
                {
                    if (this.cDrawingBuffer != null)
                    {
                        this.cDrawingBuffer.Dispose();
                        this.cDrawingBuffer = null;
                        System.GC.Collect();
                        System.GC.WaitForPendingFinalizers();
                    }
                }
            }
        }
        Bitmap cDrawingBuffer;

        /// <summary>
        /// Create Graphics depending on UseDoubleBuffering.
        /// </summary>
        /// <returns></returns>
        public Graphics CreateDBgraphics()
        {
            if (this.UseDoubleBuffering)
            {
                if (this.cDrawingBuffer == null)
                {
                    this.cDrawingBuffer = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
                }
                return Graphics.FromImage(this.cDrawingBuffer);
            }
            else
            {
                return this.CreateGraphics();
            }
        }
        /// <summary>
        /// Blit Graphics buffer to actual Graphics if UseDoubleBuffering is in effect.
        /// </summary>
        public void ShowDBgraphics()
        {
            if (!this.UseDoubleBuffering)
            {
                return;
            }
            if (this.cImage == null)
            {
                return;
            }
            if (this.cDrawingBuffer != null)
            {
                Graphics g = this.CreateGraphics();
                g.DrawImageUnscaled(this.cDrawingBuffer, 0, 0);
                g.Dispose();
            }
        }

        /// <summary>
        /// Scales the buffer so its longer side is at most 800 pixels: a 1600 × 900 buffer gives
        /// scale 0.5 and an 800 × 450 image, while a 700 × 500 buffer is copied at scale 1.
        /// </summary>
        public void CopyDBgraphicsToClipboard()
        {
            if (!this.UseDoubleBuffering)
            {
                throw new Exception("Double buffering is disabled");
            }
            if (this.cImage == null || this.cDrawingBuffer == null)
            {
                throw new Exception("No image loaded");
            }

            double scale = Math.Min(1, 800.0d / (double)Math.Max(this.cDrawingBuffer.Width, this.cDrawingBuffer.Height));
            int W = (int)(this.cDrawingBuffer.Width * scale);
            int H = (int)(this.cDrawingBuffer.Height * scale);
            using (Bitmap bmp = new Bitmap(W, H))
            {
                using (Graphics gfx = Graphics.FromImage(bmp))
                {
                    gfx.DrawImage(this.cDrawingBuffer, 0, 0, W, H);
                    Clipboard.SetImage(bmp);
                }
            }
        }

        /// <summary>
        /// cViewedImage keeps the caller's bitmap as the source for the reset button, while cImage
        /// gets its own copy that the filters and rotation can change.
        /// </summary>
        public void SetViewBitmap(Bitmap pViewOnlyBitmap)
        {
            this.cViewedImage = pViewOnlyBitmap;
            if (this.cImage != null)
            {
                this.cImage.Dispose();
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();

            }
            this.cImage = new Bitmap(this.cViewedImage);
            this.cRotation = 0;
            this.ZoomToFit();
            this.thumbnail.SetImage(this.cImage);
        }
        /// <summary>
        /// Reads the Ike vertical field of view, stored in degrees in the per-user registry, and
        /// returns radians. The first read creates the key with the built-in default, and an
        /// unreadable value falls back to that default.
        /// </summary>
        private double IkeVerticalFOVradians
        {
            get
            {
                double fov = 0.4631751768227005;
                string keyName = @"Software\Prometheus\IkeV1";
                string value = "DegreesFOV";

                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(keyName);  //lets fish.
                if (regKey == null)
                {//value not there so create key
                    regKey = Registry.CurrentUser.CreateSubKey(keyName);
                    regKey.SetValue(value, fov * 180.0 / Math.PI);
                }
                try
                {
                    fov = Convert.ToDouble(regKey.GetValue(value, fov)) * Math.PI / 180.0;
                }
                catch
                {
                    fov = 0.4631751768227005;
                }
                return fov;
            }
        }

        bool cIsIkeStore = false;
        /// <summary>
        /// Ike images calibrate with a single ground-line click, so the calibrate button is
        /// relabelled to match.
        /// </summary>
        public bool cIsIke
        {
            get
            {
                return cIsIkeStore;
            }
            set
            {
                cIsIkeStore = value;
                if (value)
                {
                    this.buttonCalibrate.Text = "Select GL";
                }
                else
                {
                    this.buttonCalibrate.Text = "Calibrate";
                }
            }
        }
        /// <summary>
        /// True when the selected target carries no calibration distances (unit placeholders only).
        /// </summary>
        public bool NoCVT
        {
            get
            {
                if (this.cCameraScene != null)
                {
                    return this.cCameraScene.NoCVT;
                }
                return this.cTargetHeight == 1 && this.cTargetDistMiddleToLower == 1 && this.cTargetDistMiddleToUpper == 1;
            }
        }
        double cIkeRangeInches = 1200;
        double cIkePitchRadians = 0.0;
        double cIkeRollRadians = 0.0;
        string cIkeNote = string.Empty;
        /// <summary>
        /// Splits the EXIF note on commas and reads fields 2 and 3 as pitch and roll in degrees,
        /// kept as absolute values in radians. If parsing fails only the pitch is reset to 0.
        /// Non-Ike images get a 1200-inch range and zero pitch.
        /// </summary>
        void PopulateIkeData()
        {
            if (this.cIsIke)
            {
                try
                {
                    string[] ss = cIkeNote.Split(',');
                    double x = Math.Abs(Convert.ToDouble(ss[2]));
                    this.cIkePitchRadians = x * Math.PI / 180.0;
                    x = Math.Abs(Convert.ToDouble(ss[3]));
                    this.cIkeRollRadians = x * Math.PI / 180.0;
                }
                catch
                {
                    this.cIkePitchRadians = 0;
                }
            }
            else
            {
                this.cIkeRangeInches = 1200;
                this.cIkePitchRadians = 0;
            }
        }
        /// <summary>
        /// Returns only list entries that are CorvusImageData, in list order.
        /// </summary>
        public List<CorvusImageData> GetImagesList()
        {
            List<CorvusImageData> cidl = new List<CorvusImageData>();
            foreach (object o in this.thumbnailsListBox.Items)
            {
                if (o is CorvusImageData)
                {
                    cidl.Add(o as CorvusImageData);
                }
            }
            return cidl;
        }
        /// <summary>
        /// Loads the image at pImageIndex and rebuilds everything tied to it: bitmap, EXIF text,
        /// Ike data, target distances, camera constants, rotation and calibration, then raises
        /// SetCurrentImageEvent. Errors in most steps are swallowed, so a failed step leaves that
        /// piece at its default.
        /// </summary>
        public void SetCurrentImage(int pImageIndex)
        {
            this.cCameraScene = null;
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();

            this.cRotation = 0;
            string make = "unset";
            string model = "unset";
            this.cLensCorrect = 1;
            CorvusImageData imageData = null;
            try
            {
                #region metadata stuff
                // The return inside the try leaves the method entirely, so no event is raised for
                // an empty list.
                if (this.thumbnailsListBox.Items.Count < 1)
                {
                    return;
                }
                // Changing the selection raises SelectedIndexChanged, whose handler calls this
                // method with the same index; that nested call finds the selection already
                // matching and does a full load before this call continues.
                if (this.thumbnailsListBox.SelectedIndex != pImageIndex)
                {
                    this.thumbnailsListBox.SelectedIndex = pImageIndex;
                }
                imageData = (CorvusImageData)this.thumbnailsListBox.Items[pImageIndex];
                this.cImagePath = imageData.cImagePath;
                // The previous bitmap is disposed before the new file is opened so two full-size
                // images are not held at once.
                if (this.cImage != null)
                {
                    this.cImage.Dispose();
                    this.cImage = null;
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                }
                ExifReader exif = new ExifReader(this.cImagePath);
                this.cImage = CorvusBitmap.FromFile(this.cImagePath);
                this.cRotation = 0;
                make = exif.GetMake().Trim().ToUpper();
                model = exif.GetModel().Trim().ToUpper();

                this.cLensCorrect = 0;
                string orientation = exif.GetOrientation();
                this.cIsIke = false;
                // When the EXIF make contains the marker string checked here, the photo is treated
                // as an Ike image: the range and note come from EXIF, and PopulateIkeData parses
                // pitch and roll from the note.
                if (make.ToUpper().Contains("SURVEYLAB"))
                {
                    this.cIsIke = true;
                    this.cIkeRangeInches = exif.GetIkeDist();
                    this.cIkeNote = exif.GetIkeNote();
                    this.PopulateIkeData();
                }
                try
                {
                    // Builds the text shown by the EXIF menu item; if any part fails, a fixed
                    // message is shown instead.
                    StringBuilder sb = new StringBuilder();
                    sb.Append("Make : "); sb.AppendLine(make);
                    sb.Append("Model : "); sb.AppendLine(model);
                    sb.Append("Time : "); sb.AppendLine(exif.GetDateTimeOriginal());
                    sb.Append("Orientation : "); sb.AppendLine(orientation);
                    sb.Append("Width : "); sb.Append(this.cImage.Width.ToString());
                    sb.Append("  x  Height : "); sb.AppendLine(this.cImage.Height.ToString());
                    if (this.cIsIke)
                    {
                        sb.Append("Range : "); sb.AppendLine(this.cIkeRangeInches.ToString());
                        sb.Append("Pitch : "); sb.AppendLine((this.cIkePitchRadians * 180 / Math.PI).ToString("0.#"));
                        sb.Append("Roll : "); sb.AppendLine((this.cIkeRollRadians * 180 / Math.PI).ToString("0.#"));
                        sb.Append("IkeNote : "); sb.AppendLine(this.cIkeNote.ToString());
                    }
                    this.cExifData = sb.ToString();
                }
                catch
                {
                    this.cExifData = "No EXIF data available";
                }
            }
            catch
            {
            }


            #endregion
            // The only failure this method reports: without image data nothing below can run.
            if (imageData == null)
            {
                throw new Exception("Unable to retrieve image data");
            }
            List<CameraConstants> cLCs = new List<CameraConstants>();
            //Note that the lens constants are read from the default, or chosen CVT photography options file, not from ImageMeasure.ini

            string cvtFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // Target and camera descriptions are XML files under the SupportedCVTs and
            // SupportedCameras subfolders of this root. If a folder is missing the file list stays
            // null, and the loop over it fails inside its own catch, so nothing is found.
            cvtFolder = Path.Combine(cvtFolder, "Galrovik");
            if (cAlternateCameraCVTpath != String.Empty)
            {
                cvtFolder = cAlternateCameraCVTpath;
            }
            string cameraFolder = Path.Combine(cvtFolder, "SupportedCameras");
            cvtFolder = Path.Combine(cvtFolder, "SupportedCVTs");
            string[] filesCVT = null;
            try
            {
                filesCVT = Directory.GetFiles(cvtFolder, "*.xml");
            }
            catch
            {
            }
            string[] filesCam = null;
            try
            {
                filesCam = Directory.GetFiles(cameraFolder, "*.xml");
            }
            catch
            {
            }

            // The default target name comes from the per-user registry; on first use the key is
            // created with a built-in name.
            string keyName = @"Software\Prometheus\Target";
            string value = "SelectedCVT";
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(keyName);  //lets fish.
            if (regKey == null)
            {//value not there so create key
                regKey = Registry.CurrentUser.CreateSubKey(keyName);
                try
                {
                    regKey.SetValue(value, @"White 13 Foot");
                }
                catch
                {
                }
            }
            string curCVTname = regKey.GetValue(value, string.Empty).ToString();

            bool foundCVT = false;

            this.cCVTname = string.Empty;

            // A target stored with the image wins over the default.
            if (imageData.cCVT_Used.Trim() != string.Empty)
            {
                curCVTname = imageData.cCVT_Used.Trim();
            }

            // Range-pole names are "<length> <units> ... Range Pole": "8 ft Range Pole" gives
            // length 8 and units "ft".
            if (curCVTname.EndsWith("Range Pole"))
            {
                this.cIsRangePole = true;
                foundCVT = true;
                this.cCVTname = curCVTname;
                string[] range_parse = curCVTname.Split(' ');
                this.cRangePoleUnits = range_parse[1];
                this.cRangePoleLength = Convert.ToDouble(range_parse[0]);
                this.cCalibrationRangePole = new List<CalibrationPoint>();
                if (imageData.cRangePoleCalibrationPoints != null)
                {
                    foreach (CalibrationPoint pt in imageData.cRangePoleCalibrationPoints)
                    {
                        this.cCalibrationRangePole.Add(pt.Copy());
                    }

                    double inchesPerUnit = 12;
                    if (this.cRangePoleUnits == "M")
                    {
                        inchesPerUnit = 39.3701;
                    }

                    //the range pole is taller that what one person can conveniently put there foot at, so ignore the space betweent the ground and the lowest calibration point.
                    double totalHeight = this.cRangePoleLength * inchesPerUnit - inchesPerUnit;

                    // With 8 stored marks, highest is 7 and middle is 3, so the index-0 mark
                    // becomes the lower point, mark 3 the middle and mark 7 the upper.
                    int lowest = 0;
                    int highest = imageData.cRangePoleCalibrationPoints.Count - 1;
                    int middle = highest / 2;

                    this.cCalibrationLower = this.cCalibrationRangePole[lowest];
                    this.cCalibrationMiddle = this.cCalibrationRangePole[middle];
                    this.cCalibrationUpper = this.cCalibrationRangePole[highest];

                    // Continuing the 8 ft example: 84·3/7 = 36 inches middle-to-upper, 84 − 36 =
                    // 48 middle-to-lower, and the target height is one unit, 12 inches.
                    this.cTargetDistMiddleToUpper = totalHeight * middle / highest;
                    this.cTargetDistMiddleToLower = totalHeight - this.cTargetDistMiddleToUpper;
                    this.cTargetDistAuxToUpper = -1;
                    this.cTargetDistAux2ToUpper = -1;
                    this.cTargetHeight = inchesPerUnit;
                }
            }
            else
            {
                this.cIsRangePole = false;
                #region try to get Calibration points from selected CVT box
                try
                {
                    foreach (string fileName in filesCVT)
                    {
                        if (foundCVT)
                        {
                            break;
                        }
                        try
                        {
                            cTargetDistAuxToUpper = -1;
                            cTargetDistAux2ToUpper = -1;
                            XmlDocument doc = new XmlDocument();
                            // With no resolver, the document is parsed without fetching any
                            // external DTD or entity.
                            doc.XmlResolver = null;
                            doc.Load(fileName);
                            foreach (XmlNode node in doc.ChildNodes)
                            {
                                if (foundCVT)
                                {
                                    break;
                                }
                                if (node.Name.ToUpper().Trim() == "CVT")
                                {
                                    foreach (XmlNode childNode in node.ChildNodes)
                                    {
                                        if (foundCVT)
                                        {
                                            break;
                                        }
                                        if (childNode.Name.Trim().ToUpper() == "TARGETS")
                                        {
                                            foreach (XmlAttribute attrib in childNode.Attributes)
                                            {
                                                if (attrib.Name.ToUpper().Trim() == "NAME" && attrib.Value.Trim() == curCVTname.Trim())
                                                {
                                                    foundCVT = true;
                                                    this.cCVTname = attrib.Value.Trim();
                                                    foreach (XmlAttribute a in childNode.Attributes)
                                                    {
                                                        if (a.Name.ToUpper().Trim() == "MiddleTargetToUpperTarget".ToUpper())
                                                        {
                                                            this.cTargetDistMiddleToUpper = Convert.ToDouble(a.Value.ToString().Trim());
                                                        }
                                                        else if (a.Name.ToUpper().Trim() == "MiddleTargetToLowerTarget".ToUpper())
                                                        {
                                                            this.cTargetDistMiddleToLower = Convert.ToDouble(a.Value.ToString().Trim());
                                                        }
                                                        else if (a.Name.ToUpper().Trim() == "AuxTargetToUpperTarget".ToUpper())
                                                        {
                                                            this.cTargetDistAuxToUpper = Convert.ToDouble(a.Value.ToString().Trim());
                                                        }
                                                        else if (a.Name.ToUpper().Trim() == "AuxTarget2ToUpperTarget".ToUpper())
                                                        {
                                                            this.cTargetDistAux2ToUpper = Convert.ToDouble(a.Value.ToString().Trim());
                                                        }
                                                        else if (a.Name.ToUpper().Trim() == "LowerTargetToGround".ToUpper())
                                                        {
                                                            this.cTargetHeight = Convert.ToDouble(a.Value.ToString().Trim());
                                                        }
                                                        else if (a.Name.ToUpper().Trim() == "PixelAspectRatio".ToUpper())
                                                        {
                                                            this.cPixelAspectRatio = Convert.ToDouble(a.Value.ToString().Trim());
                                                        }
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }
                catch { }
                #endregion
            }
            // Fallbacks used when no camera entry matches: a small lens term and a 5 × 4 mm
            // sensor.
            this.cLensCorrect = 0.000025;
            this.cSensorWidth = 5;
            this.cSensorHeight = 4;

            //fetch the camera info (lens constant and sensor size)
            #region fetch the camera info
            cLCs.Clear();

            #region try to get Camera constants
            // Each MODEL child of a root CAMERA element becomes one CameraConstants entry from its
            // MFG, NAME, SUBNAME, DISTORTION, SENSORWIDTH and SENSORHEIGHT attributes. Entries
            // keep file order, and unreadable files are skipped.
            try
            {
                foreach (string fileName in filesCam)
                {
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        doc.Load(fileName);
                        foreach (XmlNode node in doc.ChildNodes)
                        {
                            if (node.Name.ToUpper().Trim() == "CAMERA")
                            {
                                foreach (XmlNode childNode in node.ChildNodes)
                                {
                                    if (childNode.Name.ToUpper().Trim() == "MODEL")
                                    {
                                        CameraConstants c = new CameraConstants();
                                        foreach (XmlAttribute a in childNode.Attributes)
                                        {
                                            if (a.Name.ToUpper().Trim() == "MFG")
                                            {
                                                c.cMake = a.Value.ToString().Trim();
                                            }
                                            else if (a.Name.ToUpper().Trim() == "NAME")
                                            {
                                                c.cModel1 = a.Value.ToString().Trim();
                                            }
                                            else if (a.Name.ToUpper().Trim() == "SUBNAME")
                                            {
                                                c.cModel2 = a.Value.ToString().Trim();
                                            }
                                            else if (a.Name.ToUpper().Trim() == "DISTORTION")
                                            {
                                                c.cPinchshion = Convert.ToDouble(a.Value.ToString().Trim());
                                            }
                                            else if (a.Name.ToUpper().Trim() == "SENSORWIDTH")
                                            {
                                                c.cSensorWidth = Convert.ToDouble(a.Value.ToString().Trim());
                                            }
                                            else if (a.Name.ToUpper().Trim() == "SENSORHEIGHT")
                                            {
                                                c.cSensorHeight = Convert.ToDouble(a.Value.ToString().Trim());
                                            }
                                        }
                                        cLCs.Add(c);
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            catch { }
            #endregion
            try
            {
                if (this.cIsIke)
                {
                    this.cCVTname = "ikeGPS";
                }
                // I realize that the user can annotate a new image from the command line.
                // but for measuring purposes, this program still should never run from command line, 
                // so let's keep this check.
                if (!foundCVT && !this.cIsIke
                    && this.cMode != MEASURE_MODE.LENS_CALIBRATE
                    && this.cMode != MEASURE_MODE.VIEW_ONLY)
                {
                    // Asks the user to pick a target and opens the default-target dialog, unless
                    // message boxes are suppressed.
                    CorvusImage_MessageBox.Show("No Calibrated Visual Target (CVT) is selected.  Select the CVT type being used.", "No CVT");
                    if (!CorvusImage_MessageBox.cSuppressMessageBoxes)
                    {
                        setTargetTypeToolStripMenuItem_Click(this, new EventArgs());
                    }
                }
                // The first entry wins where the EXIF make starts with MFG and the model contains
                // NAME, plus SUBNAME when one is given, all compared in upper case. For example,
                // make "ACME CORP" and model "X100 MARK II" match an entry with MFG "Acme", NAME
                // "X100" and an empty SUBNAME.
                bool foundLensConstant = false;
                foreach (CameraConstants c in cLCs)
                {
                    if (make.Trim().ToUpper().StartsWith(c.cMake.Trim().ToUpper()))
                    {
                        if (model.Trim().ToUpper().Contains(c.cModel1.Trim().ToUpper()))
                        {
                            if (c.cModel2 == string.Empty || model.Trim().ToUpper().Contains(c.cModel2.Trim().ToUpper()))
                            {
                                this.cSensorWidth = c.cSensorWidth;
                                this.cSensorHeight = c.cSensorHeight;
                                this.cLensCorrect = c.cPinchshion;
                                foundLensConstant = true;
                                this.cCameraMakeModel = c.cMake + " " + c.cModel1 + " " + c.cModel2;
                                break;
                            }
                        }
                    }
                }
                // warnCamNotFound limits the warning to once per control, and the static set
                // limits it to once per camera across controls.
                if (!foundLensConstant && warnCamNotFound && !CorvusImage_MessageBox.cSuppressMessageBoxes && !this.cIsIke)
                {
                    warnCamNotFound = false;
                    string MakeModel = make.Replace('\0', ' ').Trim() + " - " + model.Replace('\0', ' ').Trim();
                    string warningText = "Camera type " + MakeModel +
                       " is not among the cameras for which sensor size data and lens information are available.\n\nA default pin-hole lens model will be used.  This will reduce accuracy.\n\n" + cameraFolder;
                    if (!gAlreadyIssuedWarnings.Contains(MakeModel))
                    {
                        CorvusImage_MessageBox.Show(warningText, "Camera Type",
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Warning);
                        gAlreadyIssuedWarnings.Add(MakeModel);
                    }
                }
            }
            catch
            {
            }
            #endregion
            //initialize the calibration points if image data exists for this image 

            //calibrate the image
            #region calibrate the image
            try
            {
                // A stored calibration is restored as it was saved: pole marks are copied so edits
                // don't touch the image data, the five points are loaded, the stored rotation is
                // reapplied, and the stage goes straight to 5.
                if (imageData.cHasBeenCalibrated)
                {
                    if (imageData.IsRangePole && imageData.cRangePoleCalibrationPoints != null)
                    {
                        this.cCalibrationRangePole = new List<CalibrationPoint>();
                        foreach (CalibrationPoint pt in imageData.cRangePoleCalibrationPoints)
                        {
                            this.cCalibrationRangePole.Add(pt.Copy());
                        }
                    }
                    this.cCalibrationUpper = imageData.GetUpperCalibrationPoint();
                    this.cCalibrationLower = imageData.GetLowerCalibrationPoint();
                    this.cCalibrationMiddle = imageData.GetMiddleCalibrationPoint();
                    this.cCalibrationAux = imageData.GetAuxCalibrationPoint();
                    this.cCalibrationAux2 = imageData.GetAux2CalibrationPoint();
                    // cRotation was reset to 0 when the file was loaded, so any stored rotation is
                    // applied to the fresh bitmap. Any stored value other than 90, 180 or 270 is
                    // reset to 0 and written back.
                    if (imageData.GetRotation() != this.cRotation)
                    {
                        this.cRotation = imageData.GetRotation();
                        switch (this.cRotation)
                        {
                            case 90: this.cImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                break;
                            case 180: this.cImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
                                break;
                            case 270: this.cImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
                                break;
                            default:
                                this.cRotation = 0;
                                imageData.SetRotation(this.cRotation);
                                break;
                        }
                    }

                    this.ZoomToFit();
                    this.cCalibrationStage = 5;
                    if (this.cZoom > 0)
                    {
                        try
                        {
                            Graphics g = this.CreateDBgraphics();
                            this.DrawImage(g);
                            g.Dispose();
                            this.ShowDBgraphics();
                        }
                        catch
                        {
                        }
                    }
                    // An image already calibrated skips calibration and opens in Height mode.
                    if (this.cMode == MEASURE_MODE.CALIBRATE)
                    {
                        this.SetMode(MEASURE_MODE.HEIGHT, true);
                        this.ZoomToFit();
                    }
                }
                else
                {
                    if (imageData.GetRotation() != this.cRotation)
                    {
                        this.cRotation = imageData.GetRotation();
                        switch (this.cRotation)
                        {
                            case 90: this.cImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                break;
                            case 180: this.cImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
                                break;
                            case 270: this.cImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
                                break;
                            default:
                                this.cRotation = 0;
                                imageData.SetRotation(this.cRotation);
                                break;
                        }
                    }
                    this.ZoomToFit();
                    // Uncalibrated images in measuring modes start calibration at stage 0; viewer
                    // modes only draw the picture.
                    if (this.cMode != MEASURE_MODE.VIEW_ONLY && this.cMode != MEASURE_MODE.LENS_CALIBRATE)
                    {
                        this.SetMode(MEASURE_MODE.CALIBRATE, true);
                    }
                    else
                    {
                        Graphics g = this.CreateDBgraphics();
                        this.DrawImage(this.CreateDBgraphics());
                        g.Dispose();
                        this.ShowDBgraphics();
                    }
                }
                // The overview thumbnail is refreshed with the possibly rotated bitmap.
                this.thumbnail.SetImage(this.cImage);
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            #endregion
            catch
            {
            }

            OnSetCurrentImage(new EventArgs());
        }

        protected virtual void OnSetCurrentImage(EventArgs e)
        {
            EventHandler handler = this.SetCurrentImageEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Returns null when nothing is selected or the selected entry is of another type.
        /// </summary>
        public CorvusImageData GetCurrentImageData()
        {
            try
            {
                if (this.thumbnailsListBox.SelectedIndex > -1)
                {
                    return (CorvusImageData)this.thumbnailsListBox.Items[this.thumbnailsListBox.SelectedIndex];
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Get image data for specified image
        /// </summary>
        /// <param name="pImageName">name without path</param>
        /// <returns></returns>
        public CorvusImageData GetImageData(string pImageName)
        {
            CorvusImageData idata = null;
            try
            {
                for (int i = 0; i < this.thumbnailsListBox.Items.Count; ++i)
                {
                    CorvusImageData id = this.thumbnailsListBox.Items[i] as CorvusImageData;
                    if (id != null && !string.IsNullOrEmpty(id.cImagePath))
                    {
                        string n = System.IO.Path.GetFileName(id.cImagePath);
                        if (n == pImageName)
                        {
                            idata = id;
                            break;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
            return idata;
        }

        /// <summary>
        /// Removes only the first measurement whose label matches exactly, and redraws only when
        /// one was found.
        /// </summary>
        public void RemoveMeasurement(string pImageName, string pLabel)
        {
            try
            {
                CorvusImageData idata = GetImageData(pImageName);
                if (idata != null)
                {
                    CorvusImageData.Measurement mmeasure = null;
                    foreach (CorvusImageData.Measurement m in idata.cMeasurements)
                    {
                        if (m.cLabel == pLabel)
                        {
                            mmeasure = m;
                            break;
                        }
                    }
                    if (mmeasure != null)
                    {
                        idata.cMeasurements.Remove(mmeasure);
                        Repaint();
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Clear all image data decorations
        /// </summary>
        public void ClearDecorations()
        {
            try
            {
                for (int i = 0; i < this.thumbnailsListBox.Items.Count; ++i)
                {
                    object o = this.thumbnailsListBox.Items[i];
                    if (o is CorvusImageData)
                    {
                        CorvusImageData id = o as CorvusImageData;
                        id.cDecorations = null;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Clear calibration data for specified image
        /// </summary>
        /// <param name="pImageIndex"></param>
        public void ClearCalibration(int pImageIndex)
        {
            this.cCameraScene = null;
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();

            CorvusImageData imageData = null;
            try
            {
                if (this.thumbnailsListBox.Items.Count < 1)
                {
                    return;
                }
                imageData = (CorvusImageData)this.thumbnailsListBox.Items[pImageIndex];
                imageData.cHasBeenCalibrated = false;
                imageData.cCVT_Used = string.Empty;
                string calD = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(imageData.cImagePath), System.IO.Path.GetFileNameWithoutExtension(imageData.cImagePath) + ".imcl");
                if (System.IO.File.Exists(calD))
                {
                    System.IO.File.Delete(calD);
                }
            }
            catch
            {
            }
            this.Invalidate();
        }
        string cExifData = string.Empty;

        /// <summary>
        /// Reads four bytes as a little-endian unsigned value: {1,0,0,0} gives 1 and {0,0,0,1}
        /// gives 16777216; any other length gives 0.
        /// </summary>
        private uint convertToInt32U(byte[] myArray)
        {
            if (myArray.Length != 4)
            {
                return 0;
            }
            return Convert.ToUInt32(myArray[3] << 24 | myArray[2] << 16
                | myArray[1] << 8 | myArray[0]);
        }
        /// <summary>
        /// Tab cycles Height → Arbitrary → Diameter → Height; Tab does nothing in other modes.
        /// </summary>
        private void CorvusImageMeasureForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab)
            {
                switch (this.cMode)
                {

                    case MEASURE_MODE.HEIGHT: this.SetMode(MEASURE_MODE.ARBITRARY, true);
                        break;
                    case MEASURE_MODE.ARBITRARY: this.SetMode(MEASURE_MODE.DIAMETER, true);
                        break;
                    case MEASURE_MODE.DIAMETER: this.SetMode(MEASURE_MODE.HEIGHT, true); // skip MEASURE_MODE.ANGLE
                        break;
                }
            }
        }
        /// <summary>
        /// Picks the zoom at which the whole image fits, then centres it. For a 4000 × 2000 image
        /// in an 800 × 600 client, zoom is max(5, 3.33) = 5, the left offset is 400·5 − 2000 = 0,
        /// and the top offset is 300·5 − 1000 = 500 image pixels, a 100-pixel band above and below.
        /// Needs a loaded image.
        /// </summary>
        public void ZoomToFit()
        {
            this.cZoom = Math.Max(1.0f / (this.ClientRectangle.Width / (float)this.cImage.Width), 1.0f / (this.ClientRectangle.Height / (float)this.cImage.Height));
            float ww = (this.ClientRectangle.Width / 2.0f) * this.cZoom;
            float hh = (this.ClientRectangle.Height / 2.0f) * this.cZoom;
            float w = this.cImage.Width / 2.0f;
            float h = this.cImage.Height / 2.0f;
            this.cLeftOffset = ww - w;
            this.cTopOffset = hh - h;
            cZoomFit = this.cZoom;
        }
        /// <summary>
        /// Paint draws straight into the paint Graphics, then copies the buffer, if any, over it.
        /// </summary>
        public void CorvusImageMeasureForm_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                if (!this.cLoaded)
                {
                    return;
                }

                this.DrawImage(e.Graphics);
                this.ShowDBgraphics();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Degenerate or inverted rectangles are skipped, so margins of zero width draw nothing.
        /// </summary>
        public void EraseRect(float l, float t, float r, float b, Graphics g)
        {
            if ((r > l) && (b > t))
            {
                g.FillRectangle(Brushes.Black, l, t, r - l, b - t);
            }
        }
        /// <summary>
        /// Red marks ACTUAL points and light blue marks ESTIMATED ones; the cross is 20 pixels wide
        /// and the label starts 10 pixels to the right.
        /// </summary>
        public void DrawCalibrationMarkerAndLabel(Graphics g, CalibrationPoint p, string pLabel)
        {
            try
            {
                Color c = Color.Red;
                if (p.AorE == CalibrationPoint.ActualOrEstimated.ESTIMATED)
                {
                    c = Color.LightBlue;
                }
                using (Pen pen = new Pen(c, 2.0f))
                {
                    g.DrawLine(pen, (float)(p.X - 10), (float)(p.Y), (float)(p.X + 10), (float)(p.Y));
                    g.DrawLine(pen, (float)(p.X), (float)(p.Y - 10), (float)(p.X), (float)(p.Y + 10));
                }
                if (pLabel.Length > 0)
                {
                    g.DrawString(pLabel, this.Font, Brushes.Red, (float)(p.X + 10), (float)(p.Y - 7));
                }
            }
            catch
            {
            }
        }

        public void DrawCalibrationMarker(Graphics g, CalibrationPoint p)
        {
            try
            {
                Color c = Color.Red;
                if (p.AorE == CalibrationPoint.ActualOrEstimated.ESTIMATED)
                {
                    c = Color.LightBlue;
                }
                using (Pen pen = new Pen(c, 2.0f))
                {
                    g.DrawLine(pen, (float)(p.X - 10), (float)(p.Y), (float)(p.X + 10), (float)(p.Y));
                    g.DrawLine(pen, (float)(p.X), (float)(p.Y - 10), (float)(p.X), (float)(p.Y + 10));
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Points far outside the view, such as corners at extreme zoom, are not drawn.
        /// </summary>
        public void DrawCornerMarker(Graphics g, Point p)
        {
            try
            {
                if (p.X > -1000
                         && p.Y > -1000
                        && p.X < 20000
                        && p.Y < 20000)
                {
                    Color c = Color.White;

                    using (Pen pen = new Pen(c, 2.0f))
                    {
                        g.DrawLine(pen, p.X - 8, p.Y, p.X + 8, p.Y);
                        g.DrawLine(pen, p.X, p.Y - 8, p.X, p.Y + 8);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Paints the whole frame in order: the image, black margins, calibration marks,
        /// measurement and decoration labels, image-corner crosses, lens points, the target caption
        /// and the magnifier. pIncludeDecorations false stops after the margins.
        /// </summary>
        public void DrawImage(Graphics pGraphics, bool pIncludeDecorations = true)
        {
            if (this.cImage == null)
            {
                return;
            }
            // With smoothing off, pixels are drawn as blocks when zoomed in; with it on, the
            // Graphics keeps its default interpolation.
            if (!this.toolStripButtonSmoothing.Checked)
            {
                pGraphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            }

            // The image's screen rectangle: with zoom 5 and offsets (0, 500), a 4000 × 2000 image
            // lands at (0, 100) with size 800 × 400.
            RectangleF r = new RectangleF(this.cLeftOffset / this.cZoom, this.cTopOffset / this.cZoom, this.cImage.Width / this.cZoom, this.cImage.Height / this.cZoom);
            // Skips drawing when the zoom is 0 or unset and the rectangle has no real size.
            if (!(double.IsNaN(r.X) || double.IsInfinity(r.Width)))
            {
                try
                {
                    pGraphics.DrawImage(this.cImage, r);
                }
                catch (Exception)
                {
                }
            }
            // Blacks out the four bands between the image and the control edges so the previous
            // frame doesn't show through.
            EraseRect(ClientRectangle.Left, ClientRectangle.Top, r.Left, ClientRectangle.Bottom, pGraphics);
            EraseRect(r.Right, ClientRectangle.Top, ClientRectangle.Right, ClientRectangle.Bottom, pGraphics);
            EraseRect(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Right, r.Top, pGraphics);
            EraseRect(ClientRectangle.Left, r.Bottom, ClientRectangle.Right, ClientRectangle.Bottom, pGraphics);
            if (!pIncludeDecorations)
            {
                return;
            }
            // Range poles show every clicked mark; target calibrations show each mark once its
            // stage has been reached.
            if (this.cIsRangePole)
            {
                if (this.cCalibrationRangePole != null)
                {
                    foreach (CalibrationPoint p in this.cCalibrationRangePole)
                    {
                        this.DrawCalibrationMarker(pGraphics, this.ImageToView(p));
                    }
                }
            }
            else
            {
                if (cCalibrationStage > 0)
                {
                    // An Ike groundline offset is stored in inches in Aux2.Y with X at 0, and is
                    // shown at the ground-line mark: 24 inches reads "Offset 2 feet", or about
                    // 0.61 Meters when metric units are on.
                    if (this.cIsIke && this.cCalibrationAux2.X == 0 && this.cCalibrationAux2.Y != 0)
                    {
                        string str = string.Empty;
                        double d = this.cCalibrationAux2.Y / 12.0;
                        if (CorvusImageControl.gOffsetUnitsMetric)
                        {
                            d = d * 0.3048;
                            str = "Offset " + d.ToString("0.###") + " Meters";
                        }
                        else
                        {
                            str = "Offset " + d.ToString("0.##") + " feet";
                        }
                        this.DrawCalibrationMarkerAndLabel(pGraphics, this.ImageToView(this.cCalibrationUpper), str);
                    }
                    else
                    {
                        this.DrawCalibrationMarker(pGraphics, this.ImageToView(this.cCalibrationUpper));
                    }
                }
                // The middle and aux marks are drawn only for real targets; Ike and placeholder
                // calibrations don't have them.
                if (cCalibrationStage > 1 && !this.cIsIke && !this.NoCVT)
                {
                    this.DrawCalibrationMarker(pGraphics, this.ImageToView(cCalibrationMiddle));
                }

                if (cCalibrationStage > 2 && cTargetDistAuxToUpper > 0 && !this.cIsIke && !this.NoCVT)
                {
                    this.DrawCalibrationMarker(pGraphics, this.ImageToView(cCalibrationAux));
                }
                if (cCalibrationStage > 3 && cTargetDistAux2ToUpper > 0 && !this.cIsIke && !this.NoCVT)
                {
                    this.DrawCalibrationMarker(pGraphics, this.ImageToView(cCalibrationAux2));
                }
            }
            // From stage 5 on, the lower mark and the selected image's measurements and
            // decorations are drawn.
            if (cCalibrationStage > 4 && thumbnailsListBox.SelectedIndex > -1)
            {
                if (!this.cIsRangePole)
                {
                    this.DrawCalibrationMarker(pGraphics, this.ImageToView(cCalibrationLower));
                }

                CorvusImageData i = (CorvusImageData)thumbnailsListBox.Items[thumbnailsListBox.SelectedIndex];
                // Every placed label box goes into this list, so DeCollide keeps later labels
                // clear of earlier ones.
                List<RectangleF> labelBoxes = new List<RectangleF>();

                if (cShowLabels)
                {
                    // first draw the measurements
                    foreach (CorvusImageData.Measurement m in i.cMeasurements)
                    {
                        try
                        {
                            using (Pen pen = new Pen(m.cColor, 2.0f))
                            {
                                using (Brush cSB = new SolidBrush(m.cColor))
                                {
                                    Point p = this.ImageToView(m.cPixelPoint);
                                    pGraphics.DrawLine(pen, p.X - 5, p.Y, p.X + 5, p.Y);
                                    pGraphics.DrawLine(pen, p.X, p.Y - 5, p.X, p.Y + 5);
                                    using (Font f = new Font("Arial", 10))
                                    {
                                        SizeF s = pGraphics.MeasureString(m.cLabel, f);
                                        // The label starts cLabelOffset pixels right of the point,
                                        // centred vertically, and is padded 6 pixels on each side
                                        // before overlaps are checked.
                                        RectangleF l = new RectangleF(p.X + cLabelOffset, p.Y - (s.Height / 2), s.Width, s.Height);
                                        l.Inflate(6, 6);
                                        RectangleF ll = DeCollide(p, l, labelBoxes);
                                        labelBoxes.Add(ll);
                                        DrawLabel(pGraphics, m.cLabel, f, cSB, ll);
                                        ConnectLabel(pGraphics, pen, p, ll);
                                        f.Dispose();
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                if (cShowLabels)
                {
                    // label the user-drawn decorations as part of this set
                    if (i.cDecorations != null)
                    {
                        foreach (CorvusImageData.Decoration d in i.cDecorations)
                        {
                            // A decoration is a polyline through its points, each with a small
                            // cross; only the last point gets the text label.
                            if (d.cPoints != null && d.cPoints.Length >= 1)
                            {
                                try
                                {
                                    using (Pen pen = new Pen(d.cColor, 2.0f))
                                    {
                                        using (Brush cSB = new SolidBrush(d.cColor))
                                        {
                                            for (int di = 0; di < d.cPoints.Length; ++di)
                                            {
                                                Point p = this.ImageToView(d.cPoints[di]);
                                                pGraphics.DrawLine(pen, p.X - 5, p.Y, p.X + 5, p.Y);
                                                pGraphics.DrawLine(pen, p.X, p.Y - 5, p.X, p.Y + 5);
                                                if (di > 0)
                                                {
                                                    pGraphics.DrawLine(pen, p, this.ImageToView(d.cPoints[di - 1]));
                                                }
                                                if (di == d.cPoints.Length - 1)
                                                {
                                                    using (Font f = new Font("Arial", (float)d.cFontSize))
                                                    {
                                                        SizeF s = pGraphics.MeasureString(d.cText, f);
                                                        RectangleF l = new RectangleF(p.X + cLabelOffset, p.Y - (s.Height / 2), s.Width, s.Height);
                                                        RectangleF ll = DeCollide(p, l, labelBoxes);
                                                        ll.Inflate(6, 6);
                                                        labelBoxes.Add(ll);
                                                        DrawLabel(pGraphics, d.cText, f, cSB, ll);
                                                        ConnectLabel(pGraphics, pen, p, ll);
                                                        f.Dispose();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }

            // White crosses mark the four image corners, starting at (0, 0) and going clockwise
            // through (W, 0) and (W, H) to (0, H).
            PointF imageCorner = new PointF(0, 0);
            DrawCornerMarker(pGraphics, this.ImageToView(imageCorner));
            imageCorner.X = this.cImage.Width;
            DrawCornerMarker(pGraphics, this.ImageToView(imageCorner));
            imageCorner.Y = this.cImage.Height;
            DrawCornerMarker(pGraphics, this.ImageToView(imageCorner));
            imageCorner.X = 0;
            DrawCornerMarker(pGraphics, this.ImageToView(imageCorner));

            DrawLensCalibrationPoints(pGraphics);

            // In measuring modes an opaque caption below the toolbar names the target in use, or
            // the Ike source.
            if (this.cMode != MEASURE_MODE.LENS_CALIBRATE && this.cMode != MEASURE_MODE.VIEW_ONLY)
            {
                using (Font f = new Font("Tahoma", 8f))
                {
                    string ss = "CVT:" + this.cCVTname;
                    if (this.cIsIke)
                    {
                        ss = "ikeGPS";
                    }
                    SizeF bounds = pGraphics.MeasureString(ss, f);
                    RectangleF rectLabel = new RectangleF(5, 27, bounds.Width, bounds.Height);
                    rectLabel.Inflate(6, 6);
                    DrawLabel(pGraphics, ss, f, Brushes.DarkGreen, rectLabel,255);
                }
            }
            // The magnifier is refreshed on every frame and returns at once when it is switched
            // off.
            DrawMagnify();
        }
        /// <summary>
        /// Renders the whole image at 1/pZoom size by setting the offsets to 0 and the zoom to
        /// pZoom for one DrawImage call, then restores the view, including when drawing throws.
        /// pZoom 2 turns a 4000 × 3000 photo into 2000 × 1500. The caller owns the returned bitmap.
        /// </summary>
        public Bitmap GetDisplayedImage(float pZoom, bool pDecorated = true)
        {
            Bitmap b = new Bitmap(this.cImage, new Size((int)(this.cImage.Width / pZoom), (int)(this.cImage.Height / pZoom)));
            using (Graphics gfx = Graphics.FromImage(b))
            {
                float ol = this.cLeftOffset;
                float ot = this.cTopOffset;
                float oz = this.cZoom;
                this.cLeftOffset = 0;
                this.cTopOffset = 0;
                this.cZoom = pZoom;
                try
                {
                    this.DrawImage(gfx, pDecorated);
                }
                catch (Exception X)
                {
                    this.cLeftOffset = ol;
                    this.cTopOffset = ot;
                    this.cZoom = oz;
                    throw X;
                }
                this.cLeftOffset = ol;
                this.cTopOffset = ot;
                this.cZoom = oz;
            }
            return b;
        }
        public event DecorationEditEventHandler DecorationEdit;
        /// <summary>
        /// Removes the decoration from the selected image's list only; the caller must redraw.
        /// </summary>
        public void RemoveDecoration(CorvusImageData.Decoration pDecoration)
        {
            if (thumbnailsListBox.SelectedIndex > -1)
            {
                CorvusImageData i = (CorvusImageData)thumbnailsListBox.Items[thumbnailsListBox.SelectedIndex];
                if (i.cDecorations != null)
                {
                    i.cDecorations.Remove(pDecoration);
                }
            }
        }
        /// <summary>
        /// Lays out decoration labels the same way DrawImage does and, when pPoint falls in one,
        /// raises DecorationEdit with that decoration and whether any decoration on the image is a
        /// control point.
        /// </summary>
        private void TestHitDecoration(Point pPoint)
        {
            if (this.DecorationEdit == null)
            {
                return;
            }
            if (thumbnailsListBox.SelectedIndex > -1)
            {
                Graphics g = this.CreateGraphics();

                CorvusImageData i = (CorvusImageData)thumbnailsListBox.Items[thumbnailsListBox.SelectedIndex];
                List<RectangleF> labelBoxes = new List<RectangleF>();
                if (i.cDecorations != null)
                {
                    foreach (CorvusImageData.Decoration d in i.cDecorations)
                    {
                        if (d.cPoints != null && d.cPoints.Length >= 1)
                        {
                            try
                            {
                                for (int di = 0; di < d.cPoints.Length; ++di)
                                {
                                    Point p = this.ImageToView(d.cPoints[di]);
                                    if (di == d.cPoints.Length - 1)
                                    {
                                        using (Font f = new Font("Arial", (float)d.cFontSize))
                                        {
                                            SizeF s = g.MeasureString(d.cText, f);
                                            RectangleF l = new RectangleF(p.X + cLabelOffset, p.Y - (s.Height / 2), s.Width, s.Height);
                                            RectangleF ll = DeCollide(p, l, labelBoxes);
                                            ll.Inflate(6, 6);
                                            labelBoxes.Add(ll);
                                            if (ll.Contains(pPoint))
                                            {
                                                bool controlPoint = false;
                                                foreach (CorvusImageData.Decoration d2 in i.cDecorations)
                                                {
                                                    if (d2.cIsControlPoint)
                                                    {
                                                        controlPoint = true;
                                                    }
                                                }

                                                this.DecorationEdit(d, controlPoint);
                                                return;
                                            }
                                            f.Dispose();
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                g.Dispose();
            }
        }

        /// <summary>
        /// Draws the leader from the point to the middle of whichever side of the label faces it.
        /// </summary>
        private void ConnectLabel(Graphics pGraphics, Pen pPen, Point pPoint, RectangleF pRect)
        {
            if (pRect.X > pPoint.X)
            {
                pGraphics.DrawLine(pPen, pPoint.X, pPoint.Y, pRect.Left, pRect.Top + (pRect.Height / 2));
            }
            else
            {
                pGraphics.DrawLine(pPen, pPoint.X, pPoint.Y, pRect.Right, pRect.Top + (pRect.Height / 2));
            }
        }

        /// <summary>
        /// Treats boxes closer than 8 pixels as overlapping. For example, a box whose left edge is
        /// at 100 and another whose right edge is at 95 still intersect, because 100 is not beyond
        /// 95 + 8.
        /// </summary>
        private bool IntersectsWith(RectangleF pRectangle1, RectangleF pRectangle2)
        {
            if (pRectangle1.Left > pRectangle2.Right + 8)
                return false;
            if (pRectangle1.Right < pRectangle2.Left - 8)
                return false;
            if (pRectangle1.Top > pRectangle2.Bottom + 8)
                return false;
            if (pRectangle1.Bottom < pRectangle2.Top - 8)
                return false;
            return true;
        }

        /// <summary>
        /// While the label touches any placed box: if it sits right of the point it moves left, to
        /// point − (width + 20); otherwise it goes back to the right and drops 2 pixels. It
        /// alternates sides and drifts down 2 pixels each round until it overlaps nothing.
        /// </summary>
        private RectangleF DeCollide(Point pCenter, RectangleF pRectangle, List<RectangleF> pOtherRectangles)
        {
            bool reDo = true;
            while (reDo)
            {
                reDo = false;
                foreach (RectangleF r in pOtherRectangles)
                {
                    if (this.IntersectsWith(r, pRectangle))
                    {
                        reDo = true;
                        break;
                    }
                }
                if (reDo)
                {
                    if (pRectangle.Left > pCenter.X)
                    {
                        pRectangle.X = pCenter.X - (pRectangle.Width + cLabelOffset);
                    }
                    else
                    {
                        pRectangle.X = pCenter.X + cLabelOffset;
                        pRectangle.Y += 2;
                    }
                }
            }
            return pRectangle;
        }
        const int cLabelOffset = 20;
        public bool cFillLabels = true;
        public bool cShowLabels = true;
        /// <summary>
        /// Draws only while labels are shown. The fill setting is read from the registry on the
        /// first call, unless the menu already set it; when filling, a white box with pAlpha
        /// opacity and a Navy rounded outline of radius 7 goes under centred text.
        /// </summary>
        public void DrawLabel(Graphics pGraphics, string pText, Font pFont, Brush pBrush, RectangleF pRect, int pAlpha = 130)
        {
            if (!this.cShowLabels)
            {
                return;
            }
            if (!this.cFillSet)
            {
                cFillSet = true;
                //fill labels setting, but use settings form to initialize
                string keyName = @"Software\Prometheus";
                string value = "FillLabels";
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(keyName);  //lets fish.

                if (regKey == null)
                {//value not there so create key
                    regKey = Registry.CurrentUser.CreateSubKey(keyName);
                    regKey.SetValue(value, this.cFillLabels);
                }
                else
                {
                    this.cFillLabels = Convert.ToBoolean(regKey.GetValue(value, this.cFillLabels));
                }
            }
            if (this.cFillLabels)
            {
                using (Brush b = new SolidBrush(Color.FromArgb(pAlpha, Color.White)))
                {//white
                    pGraphics.FillRectangle(b, pRect);
                    float cornerX = pRect.X;
                    float cornerY = pRect.Y;
                    float width = pRect.Width;
                    float height = pRect.Height;
                    float r = 7;
                    using (GraphicsPath graphicsPath = new GraphicsPath())
                    {
                        graphicsPath.AddLine(cornerX + r, cornerY, cornerX + width - (r * 2), cornerY);
                        graphicsPath.AddArc(cornerX + width - (r * 2), cornerY, r * 2, r * 2, 270, 90);
                        graphicsPath.AddLine(cornerX + width, cornerY + r, cornerX + width, cornerY + height - (r * 2));
                        graphicsPath.AddArc(cornerX + width - (r * 2), cornerY + height - (r * 2), r * 2, r * 2, 0, 90);
                        graphicsPath.AddLine(cornerX + width - (r * 2), cornerY + height, cornerX + r, cornerY + height);
                        graphicsPath.AddArc(cornerX, cornerY + height - (r * 2), r * 2, r * 2, 90, 90);
                        graphicsPath.AddLine(cornerX, cornerY + height - (r * 2), cornerX, cornerY + r);
                        graphicsPath.AddArc(cornerX, cornerY, r * 2, r * 2, 180, 90);
                        graphicsPath.CloseFigure();
                        pGraphics.FillPath(b, graphicsPath);
                        pGraphics.DrawPath(Pens.Navy, graphicsPath);
                    }
                }
            }

            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                pGraphics.DrawString(pText, pFont, pBrush, pRect, sf);
            }
        }
        /// <summary>
        /// Lens points are stored as plain PointF, so each is wrapped as ACTUAL, which draws it
        /// red.
        /// </summary>
        public void DrawLensCalibrationPoints(Graphics g)
        {
            foreach (PointF p in this.cLensCalibrationPoints)
            {
                this.DrawCalibrationMarker(g, this.ImageToView(new CalibrationPoint(p.X, p.Y, CalibrationPoint.ActualOrEstimated.ACTUAL)));
            }
        }
        /// <summary>
        /// Counts pan steps since the last press; MouseUp treats a right press with fewer than 2
        /// steps as a click rather than a drag.
        /// </summary>
        uint cNumScrolls = 0;
        /// <summary>
        /// dx and dy are screen pixels; multiplying by the zoom turns them into image-pixel
        /// offsets, so the picture follows the mouse exactly.
        /// </summary>
        public void ScrollViewport(float dx, float dy)
        {
            cNumScrolls++;
            cLeftOffset += dx * cZoom;
            cTopOffset += dy * cZoom;
            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
                g.Dispose();
            }
            ShowDBgraphics();
        }
        public void Zoom(bool pInOut, int pX, int pY)
        {
            this.cCursor.X = pX;
            this.cCursor.Y = pY;
            this.Zoom(pInOut);
        }
        /// <summary>
        /// Keeps the image point under cCursor fixed: the offset changes by cursor·(new zoom − old
        /// zoom). pInOut true divides the zoom by 1.2, magnifying; zoom 5 becomes about 4.17. With
        /// the cursor at x 100 and zoom 5 → 4.1667, the left offset drops by about 83 image pixels.
        /// </summary>
        public void Zoom(bool pInOut)
        {
            float x0 = this.cCursor.X * this.cZoom + this.cLeftOffset;
            float y0 = this.cCursor.Y * this.cZoom + this.cTopOffset;

            float cBeforeZoom = (x0 - this.cLeftOffset) / this.cZoom;
            float cTopBeforeZoom = (y0 - this.cTopOffset) / this.cZoom;
            if (pInOut)
            {
                this.cZoom /= cZoomAmount;
            }
            else
            {
                this.cZoom *= cZoomAmount;
            }
            float cBeforeZoomPost = (x0 - this.cLeftOffset) / this.cZoom;
            float cTopBeforeZoomPost = (y0 - this.cTopOffset) / this.cZoom;
            float dx = (cBeforeZoomPost - cBeforeZoom);
            float dy = (cTopBeforeZoomPost - cTopBeforeZoom);

            this.cLeftOffset -= (dx * this.cZoom);
            this.cTopOffset -= (dy * this.cZoom);

            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
                g.Dispose();
            }

            ShowDBgraphics();
        }
        public void Repaint()
        {
            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
                g.Dispose();
            }
            this.ShowDBgraphics();
        }
        /// <summary>
        /// Only Shift on its own marks a point ESTIMATED; Shift with Ctrl or Alt counts as ACTUAL.
        /// </summary>
        public CalibrationPoint SelectCalibrationTarget(PointF pSeedLocation)
        {
            CalibrationPoint target = new CalibrationPoint();
            target.X = pSeedLocation.X;
            target.Y = pSeedLocation.Y;
            if (Control.ModifierKeys == Keys.Shift)
            {
                target.AorE = CalibrationPoint.ActualOrEstimated.ESTIMATED;
            }
            else
            {
                target.AorE = CalibrationPoint.ActualOrEstimated.ACTUAL;
            }
            return target;
        }
        /// <summary>
        /// Image = view · zoom − offset: with zoom 5 and left offset 500, view x 100 maps to image
        /// x 0.
        /// </summary>
        public PointF ViewToImage(PointF pPoint)
        {
            PointF p = new PointF();
            p.X = pPoint.X;
            p.X *= this.cZoom;
            p.X += -this.cLeftOffset;
            p.Y = pPoint.Y;
            p.Y *= this.cZoom;
            p.Y += -this.cTopOffset;
            return p;
        }

        public PointF ViewToImage(Point pPoint)
        {
            PointF p = new PointF();
            p.X = (float)pPoint.X;
            p.X *= this.cZoom;
            p.X += -this.cLeftOffset;
            p.Y = (float)pPoint.Y;
            p.Y *= this.cZoom;
            p.Y += -this.cTopOffset;
            return p;
        }

        /// <summary>
        /// The inverse, (image + offset) / zoom, truncated to whole pixels; image x 0 maps back to
        /// view x 100 in the same example.
        /// </summary>
        public Point ImageToView(PointF pPoint)
        {
            Point p = new Point();
            pPoint.X -= -cLeftOffset;
            pPoint.X /= cZoom;
            p.X = (int)pPoint.X;
            pPoint.Y -= -cTopOffset;
            pPoint.Y /= cZoom;
            p.Y = (int)pPoint.Y;
            return p;
        }
        /// <summary>
        /// Converts a copy so the stored point keeps its image coordinates; AorE carries over for
        /// the marker colour.
        /// </summary>
        public CalibrationPoint ImageToView(CalibrationPoint pPoint)
        {
            CalibrationPoint p = pPoint.Copy();
            p.X -= -cLeftOffset;
            p.X /= cZoom;
            p.Y -= -cTopOffset;
            p.Y /= cZoom;
            return p;
        }

        public double GetHeight(Point pLocationInViweport)
        {
            return GetHeight(new PointF((float)pLocationInViweport.X, (float)pLocationInViweport.Y));
        }
        /// <summary>
        /// Gives each ACTUAL mark its real height above ground, keeps three as the main lower,
        /// middle and upper points with any others as aux points, lens-corrects them all and solves
        /// the scene. It runs only when the cache is empty and needs at least three ACTUAL marks,
        /// or the indexing below throws.
        /// </summary>
        private void SetScene()
        {
            if (this.cCameraScene == null)
            {
                this.cCameraScene = new CamScene();

                #region sort CVT targets and store in camera scene
                List<CalibrationPoint> orderedByHeight = new List<CalibrationPoint>();
                List<CalibrationPoint> additionalCalPts = new List<CalibrationPoint>();

                if (this.cIsRangePole)
                {

                    double inchesPerUnit = 12;
                    if (this.cRangePoleUnits == "M")
                    {
                        inchesPerUnit = 39.3701;
                    }

                    orderedByHeight.Sort(
                                 delegate(CalibrationPoint a, CalibrationPoint b)
                                 {
                                     return a.Y.CompareTo(b.Y); // Ascending
                                 }
                             );

                    // Marks are numbered from the smallest image Y, the top of the photo,
                    // downward: with 8 marks, index 0 gets 96 inches and index 7 gets 12.
                    for (int i = 0; i < this.cCalibrationRangePole.Count; ++i)
                    {
                        this.cCalibrationRangePole[i].AbsHeightAGL = (this.cCalibrationRangePole.Count - i) * inchesPerUnit;
                    }

                    for (int i = 0; i < this.cCalibrationRangePole.Count; ++i)
                    {
                        CalibrationPoint p = this.cCalibrationRangePole[i];
                        if (p.AorE == CalibrationPoint.ActualOrEstimated.ACTUAL)
                        {
                            orderedByHeight.Add(p);
                        }
                    }

                    orderedByHeight.Sort(
                         delegate(CalibrationPoint a, CalibrationPoint b)
                         {
                             return a.AbsHeightAGL.CompareTo(b.AbsHeightAGL); // Ascending
                         }
                     );

                    // Keeps the lowest mark and the two highest. Heights 12, 24, 36, 48 and 60
                    // leave 12, 48 and 60 as the main points and give aux points 24 and 36.
                    while (orderedByHeight.Count > 3)
                    {
                        additionalCalPts.Add(orderedByHeight[1]);
                        orderedByHeight.RemoveAt(1);
                    }
                }
                else
                {
                    // With the defaults of 20, 18 and 18 the lower, middle and upper marks sit at
                    // 20, 38 and 56 inches; an aux mark 6 inches below the upper one sits at 50.
                    cCalibrationLower.AbsHeightAGL = cTargetHeight;
                    cCalibrationMiddle.AbsHeightAGL = cTargetHeight + cTargetDistMiddleToLower;
                    cCalibrationUpper.AbsHeightAGL = cTargetHeight + cTargetDistMiddleToLower + cTargetDistMiddleToUpper;

                    cCalibrationAux.AbsHeightAGL = cCalibrationUpper.AbsHeightAGL - cTargetDistAuxToUpper;
                    cCalibrationAux2.AbsHeightAGL = cCalibrationUpper.AbsHeightAGL - cTargetDistAux2ToUpper;

                    if (cCalibrationLower.AorE == CalibrationPoint.ActualOrEstimated.ACTUAL)
                    {
                        orderedByHeight.Add(cCalibrationLower);
                    }
                    if (cCalibrationMiddle.AorE == CalibrationPoint.ActualOrEstimated.ACTUAL)
                    {
                        orderedByHeight.Add(cCalibrationMiddle);
                    }
                    if (cCalibrationUpper.AorE == CalibrationPoint.ActualOrEstimated.ACTUAL)
                    {
                        orderedByHeight.Add(cCalibrationUpper);
                    }
                    if (cCalibrationAux.AorE == CalibrationPoint.ActualOrEstimated.ACTUAL && cTargetDistAuxToUpper > 0)
                    {
                        orderedByHeight.Add(cCalibrationAux);
                    }
                    if (cCalibrationAux2.AorE == CalibrationPoint.ActualOrEstimated.ACTUAL && cTargetDistAux2ToUpper > 0)
                    {
                        orderedByHeight.Add(cCalibrationAux2);
                    }

                    orderedByHeight.Sort(
                        delegate(CalibrationPoint a, CalibrationPoint b)
                        {
                            return a.AbsHeightAGL.CompareTo(b.AbsHeightAGL); // Ascending
                        }
                    );

                    // Extra marks are taken from the top: heights 20, 38, 50 and 56 become main
                    // points 20, 38 and 50 with 56 as the aux point.
                    while (orderedByHeight.Count > 3)
                    {
                        int index = orderedByHeight.Count - 1;
                        additionalCalPts.Add(orderedByHeight[index]);
                        orderedByHeight.RemoveAt(index);
                    }
                }
                // For 20, 38 and 50 the scene gets 12 inches middle-to-upper, 18 middle-to-lower
                // and a lower height of 20.
                cCameraScene.cTargetDistMiddleToUpper = Math.Abs(orderedByHeight[1].AbsHeightAGL - orderedByHeight[2].AbsHeightAGL);
                cCameraScene.cTargetDistMiddleToLower = Math.Abs(orderedByHeight[0].AbsHeightAGL - orderedByHeight[1].AbsHeightAGL);
                cCameraScene.cTargetHeight = orderedByHeight[0].AbsHeightAGL;
                cCameraScene.cCalibrationUpperBC = this.LensCorrect(orderedByHeight[2]);
                cCameraScene.cCalibrationMiddleBC = this.LensCorrect(orderedByHeight[1]);
                cCameraScene.cCalibrationLowerBC = this.LensCorrect(orderedByHeight[0]);
                // Missing aux points are passed as a corrected origin point with distance -1;
                // present ones carry their distance from the main upper point, here |56 − 50| = 6.
                if (additionalCalPts.Count == 0)
                {//no aux calibrations points
                    cCameraScene.cCalibrationAuxBC = this.LensCorrect(new CalibrationPoint());
                    cCameraScene.cTargetDistAuxToUpper = -1;
                    cCameraScene.cCalibrationAux2BC = this.LensCorrect(new CalibrationPoint());
                    cCameraScene.cTargetDistAux2ToUpper = -1;
                }
                else if (additionalCalPts.Count == 1)
                {//only one aux calibration point
                    cCameraScene.cCalibrationAuxBC = this.LensCorrect(additionalCalPts[0]);
                    cCameraScene.cTargetDistAuxToUpper = Math.Abs(additionalCalPts[0].AbsHeightAGL - orderedByHeight[2].AbsHeightAGL);
                    cCameraScene.cCalibrationAux2BC = this.LensCorrect(new CalibrationPoint());
                    cCameraScene.cTargetDistAux2ToUpper = -1;
                }
                else
                {//two aux calibration points
                    cCameraScene.cCalibrationAuxBC = this.LensCorrect(additionalCalPts[0]);
                    cCameraScene.cTargetDistAuxToUpper = Math.Abs(additionalCalPts[0].AbsHeightAGL - orderedByHeight[2].AbsHeightAGL);
                    cCameraScene.cCalibrationAux2BC = this.LensCorrect(additionalCalPts[1]);
                    cCameraScene.cTargetDistAux2ToUpper = Math.Abs(additionalCalPts[1].AbsHeightAGL - orderedByHeight[2].AbsHeightAGL);
                }
                #endregion

                // The image corners go through the same lens correction so the scene knows the
                // corrected frame extents.
                cCameraScene.cImageOriginBC = this.LensCorrect(new FPOINT(0, 0));
                cCameraScene.cImageExtentsBC = this.LensCorrect(new FPOINT(this.cImage.Width, this.cImage.Height));

                cCameraScene.cImage_Height = this.cImage.Height;
                cCameraScene.cImage_Width = this.cImage.Width;
                cCameraScene.cCCDwidthMM = this.cSensorWidth;
                cCameraScene.cCCDheightMM = this.cSensorHeight;
                cCameraScene.cFocalLengthMM = this.cFocalLength;
                cCameraScene.SolveScene();
            }
        }
        public double GetHeight(CalibrationPoint pLocationInViweport)
        {
            return this.GetHeight(pLocationInViweport.PointF);
        }
        /// <summary>
        /// Returns the height in inches of a view point above the ground line, by the Ike model,
        /// the pole-length rule or the solved scene, then applies any control-point correction. The
        /// result is also kept in cOrigHeight.
        /// </summary>
        public double GetHeight(PointF pLocationInViweport)
        {
            this.cOrigHeight = double.NaN; 
            this.SetScene();
            if (this.cIsIke)
            {
                // Both rows are counted up from the bottom edge, and the ground-line row's value
                // is subtracted. At zero pitch with the 1200-inch, 3000-pixel example, a point at
                // Y 1400 and a ground line at Y 2900 give 1600·0.189 − 100·0.189 ≈ 283 inches.
                PointF p0 = this.ViewToImage(pLocationInViweport);
                PointF p1 = this.cCalibrationUpper.PointF; ;
                double ret = 0;
                Ike ike = new Ike(this.IkeVerticalFOVradians, cIkeRangeInches, this.cIkePitchRadians, this.cIkeRollRadians, this.cImage.Height);
                ret = ike.PixelToInches(this.cImage.Height - p0.Y);
                double y = ike.PixelToInches(this.cImage.Height - p1.Y);
                // A groundline offset lowers the subtracted value by that many inches: an offset
                // of 24 turns the 283-inch example into about 307.
                if (this.cCalibrationAux2.X == 0 && this.cCalibrationAux2.Y != 0)
                {
                    y = y - this.cCalibrationAux2.Y;
                }
                ret = ret - y;
                this.ControlPointAdjust(p0, ref ret);
                this.cOrigHeight = ret;
                return ret;
            }
            else if (this.NoCVT)
            {
                // Placeholder targets: the scene scales heights from the rule-based pole length
                // instead of target spacings.
                PointF p = this.ViewToImage(pLocationInViweport);

                FPOINT pLensCorrected = this.LensCorrect(p);
                double ret = this.cCameraScene.GetHeightByRule(pLensCorrected, this.PoleLengthByRule);
                this.ControlPointAdjust(p, ref ret);
                this.cOrigHeight = ret;
                return ret;
            }
            else
            {
                PointF p = this.ViewToImage(pLocationInViweport);

                FPOINT pLensCorrected = this.LensCorrect(p);
                double ret = this.cCameraScene.GetHeight(pLensCorrected);
                this.ControlPointAdjust(p, ref ret);
                this.cOrigHeight = ret;
                return ret;
            }
        }
        /// <summary>
        /// Adjust calculated height by control point values
        /// </summary>
        /// <param name="pPoint"></param>
        /// <param name="pHeight"></param>
        public void ControlPointAdjust(PointF pPoint, ref double pHeight)
        {
            CorvusImageData idata = this.GetCurrentImageData();
            if (idata != null)
            {
                if (idata.cDecorations != null)
                {
                    CorvusImageData.Decoration control = null;
                    foreach (CorvusImageData.Decoration d in idata.cDecorations)
                    {
                        if (d.cIsControlPoint)
                        {
                            control = d;
                            break;
                        }
                    }
                    if (control != null)
                    {
                        if (pPoint.Y < control.cPoints[0].Y)
                        {
                            double dA = pPoint.Y;
                            double dC = (double)control.cPoints[0].Y;
                            double x = dA / dC;
                            if (x > 1)
                            {
                                x = 1;
                            }
                            else if (x < 0)
                            {
                                x = 0;
                            }
                            pHeight -= control.cControlPointDeltaHeight * x;
                        }
                        else
                        {
                            double dA = (double)(this.cImage.Height - pPoint.Y);
                            double dB = (double)(this.cImage.Height - control.cPoints[0].Y);
                            double x = dA / dB;
                            if (x > 1)
                            {
                                x = 1;
                            }
                            else if (x < 0)
                            {
                                x = 0;
                            }
                            pHeight -= control.cControlPointDeltaHeight * x;

                        }
                    }
                }
            }
        }

        private float PixelsPerInchAtCurrentZoom(Point pLocationInViweport)
        {
            if (this.cIsIke)
            {
                this.SetScene();
                PointF p = this.ViewToImage(pLocationInViweport);
                Ike ike = new Ike(this.IkeVerticalFOVradians, cIkeRangeInches, this.cIkePitchRadians, this.cIkeRollRadians, this.cImage.Height);
                // The inches covered by the one-pixel step just below this row give the local
                // scale, and its reciprocal is image pixels per inch. Because Ike scale depends on
                // the row, the anchor row matters. Dividing by the zoom converts this to screen
                // pixels.
                double d = ike.PixelToInches(this.cImage.Height - p.Y);
                d = d - ike.PixelToInches(this.cImage.Height - p.Y - 1);
                return (float)(1.0 / d / this.cZoom);
            }
            else
            {
                // Scale is the lens-corrected distance between the upper and lower marks over
                // their real spacing, per screen pixel: 720 image pixels over 36 inches is 20 per
                // inch, and at zoom 4 that is 5 screen pixels per inch. Placeholder targets use
                // the rule pole length as the spacing.
                SMGeoFunctions geo = new SMGeoFunctions();
                PointF p = this.ViewToImage(pLocationInViweport);
                FPOINT pLensCorrected = this.LensCorrect(p);

                FPOINT up = this.LensCorrect(this.cCalibrationUpper);
                FPOINT lo = this.LensCorrect(this.cCalibrationLower);

                double distanceBetweenScaleTicks = this.cTargetDistMiddleToUpper + this.cTargetDistMiddleToLower;
                if (NoCVT)
                {
                    distanceBetweenScaleTicks = PoleLengthByRule;
                }

                double distB = geo.PtPtDist(up, lo);
                return (float)(distB / distanceBetweenScaleTicks / this.cZoom);
            }
        }
        /// <summary>
        /// A null input returns (0, 0); otherwise the point is corrected as a PointF and keeps its
        /// ACTUAL or ESTIMATED flag.
        /// </summary>
        public FPOINT LensCorrect(CalibrationPoint pInput)
        {
            if (pInput == null)
            {
                return new FPOINT(0, 0);
            }
            FPOINT f = this.LensCorrect(new PointF((float)pInput.X, (float)pInput.Y));
            f.AorE = pInput.AorE;
            return f;
        }
        public FPOINT LensCorrect(FPOINT pInput)
        {
            if (pInput == null)
            {
                return new FPOINT(0, 0);
            }
            return this.LensCorrect(new PointF((float)pInput.X, (float)pInput.Y));

        }
        /// <summary>
        /// Centres the point, rescales so the longer half-side is 1500, stretches each axis by 1 +
        /// k·(|coord|/150)², then stretches each axis again using the other axis's value, and maps
        /// back. A 4000 × 3000 image with k 0.000025: point (4000, 1500) centres to (2000, 0),
        /// scales by 0.75 to (1500, 0), stretches by 1.0025 to 1503.75, and returns as (4005,
        /// 1500). Without an image the point is returned unchanged.
        /// </summary>
        public FPOINT LensCorrect(PointF pInputf)
        {
            FPOINT pInput = new FPOINT(pInputf);
            if (this.cImage == null)
            {
                return pInput;
            }
            FPOINT pImageCenter = new FPOINT(this.cImage.Width / 2.0, this.cImage.Height / 2.0);
            //center image
            pInput.X -= pImageCenter.X;
            pInput.Y -= pImageCenter.Y;

            //resize to a known size of 1500 pixels from center point
            float fRatio = (float)(1500.0 / System.Math.Max(this.cImage.Width / 2, this.cImage.Height / 2));
            pInput.X *= fRatio;
            pInput.Y *= fRatio;

            //correct lens distortion of image
            pInput.X *= System.Math.Pow(System.Math.Abs(pInput.X) / 150, 2) * this.cLensCorrect + 1;
            pInput.Y *= System.Math.Pow(System.Math.Abs(pInput.Y) / 150, 2) * this.cLensCorrect + 1;

            pInput.Y *= System.Math.Pow(System.Math.Abs(pInput.X) / 150, 2) * this.cLensCorrect + 1;
            pInput.X *= System.Math.Pow(System.Math.Abs(pInput.Y) / 150, 2) * this.cLensCorrect + 1;

            //return to original image resolution
            pInput.X /= fRatio;
            pInput.Y /= fRatio;

            //reverse the image centering
            pInput.X += pImageCenter.X;
            pInput.Y += pImageCenter.Y;

            return pInput;
        }
        private double CameraAngle()
        {
            // A fixed 2.25 degrees, about 0.0393 radians.
            return 2.25 * Math.PI / 180.0;
        }
        #region menu stuff
        /// <summary>
        /// Focuses the control owning the handle; returns false when the handle is not a .NET
        /// control or focus is refused.
        /// </summary>
        public static bool SetFocus(IntPtr hWnd)
        {
            Control c = Control.FromHandle(hWnd);
            return c != null && c.Focus();
        }
        #endregion
        public void CorvusImageMeasureForm_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A new press starts a fresh pan count so MouseUp can tell a right click from a right
            // drag.
            this.cNumScrolls = 0;
            if (!this.cLoaded)
            {
                return;
            }
            this.cImageMouseDownPoint = this.ViewToImage(e.Location);
            this.cCursor = e.Location;
            if (this.cImage == null)
            {
                return;
            }
            switch (e.Button)
            {
                case MouseButtons.Left:
                    switch (this.cMode)
                    {

                        case MEASURE_MODE.CALIBRATE:
                            // Any calibration click drops the solved scene, which is rebuilt from
                            // the new marks later.
                            this.cCameraScene = null;
                            if (this.cIsRangePole)
                            {
                                if (cCalibrationRangePole == null)
                                {
                                    cCalibrationRangePole = new List<CalibrationPoint>();
                                }
                                // Each click adds one mark; once the count equals the pole length
                                // in units (8 clicks for an 8 ft pole) the marks are sorted by Y
                                // and checked.
                                cCalibrationRangePole.Add(this.SelectCalibrationTarget(this.ViewToImage(e.Location)));
                                using (Graphics g = this.CreateDBgraphics())
                                {
                                    this.DrawImage(g);
                                    g.Dispose();
                                }
                                this.ShowDBgraphics();
                                if (this.cCalibrationRangePole.Count == this.cRangePoleLength)
                                {
                                    int nGood = 0;
                                    this.cCalibrationRangePole.Sort(
                                        delegate(CalibrationPoint a, CalibrationPoint b)
                                        {
                                            return a.Y.CompareTo(b.Y); // Ascending
                                        }
                                    );
                                    foreach (CalibrationPoint p in this.cCalibrationRangePole)
                                    {
                                        if (p.AorE == CalibrationPoint.ActualOrEstimated.ACTUAL)
                                        {
                                            ++nGood;
                                        }
                                    }
                                    // As for a target, fewer than three ACTUAL marks restart
                                    // calibration.
                                    if (nGood < 3)
                                    {
                                        CorvusImage_MessageBox.Show("There must be at least three (3) good calibration points.", "Not enough calibration points");
                                        this.buttonCalibrate_Click(this, new EventArgs());
                                        return;
                                    }
                                    cCalibrationStage = 5;
                                    // After sorting, the last mark is stored as the upper point,
                                    // mark (n − 1)/2 as the middle and mark 0 as the lower: with 8
                                    // marks, 7, 3 and 0. Saving happens only with auto-save on and
                                    // outside read-only mode.
                                    CorvusImageData img = (CorvusImageData)this.thumbnailsListBox.Items[this.thumbnailsListBox.SelectedIndex];
                                    img.cHasBeenCalibrated = nGood >= 3;
                                    img.cRangePoleCalibrationPoints = this.cCalibrationRangePole;
                                    img.cCVT_Used = cCVTname;
                                    img.SetRotation(this.cRotation);
                                    img.SetUpperCalibrationPoint(img.cRangePoleCalibrationPoints[img.cRangePoleCalibrationPoints.Count - 1]);
                                    img.SetMiddleCalibrationPoint(img.cRangePoleCalibrationPoints[(img.cRangePoleCalibrationPoints.Count - 1) / 2]);
                                    img.SetLowerCalibrationPoint(img.cRangePoleCalibrationPoints[0]);
                                    img.cHasBeenCalibrated = true;
                                    if (this.cAutoSaveCalibration && !this.ReadOnly) img.SaveCalibrationPoints(false);
                                    this.SetMode(MEASURE_MODE.HEIGHT, true);
                                }
                            }
                            else if (cCalibrationStage == 0)
                            {
                                // Stage 0 takes the first mark as the upper point for every target
                                // type.
                                cCalibrationUpper = this.SelectCalibrationTarget(this.ViewToImage(e.Location));
                                this.cCalibrationStage++;
                                if (this.cIsIke)
                                {
                                    // For Ike images this single ground-line mark completes
                                    // calibration: middle, aux and lower all refer to the same
                                    // object as the upper point.
                                    this.cCalibrationMiddle = this.cCalibrationUpper;
                                    this.cCalibrationAux = this.cCalibrationUpper;
                                    this.cCalibrationLower = this.cCalibrationUpper;
                                    cCalibrationStage = 5;
                                    CorvusImageData img = (CorvusImageData)this.thumbnailsListBox.Items[this.thumbnailsListBox.SelectedIndex];
                                    img.cHasBeenCalibrated = true;
                                    img.SetUpperCalibrationPoint(this.cCalibrationUpper);
                                    img.SetMiddleCalibrationPoint(this.cCalibrationMiddle);
                                    img.SetLowerCalibrationPoint(cCalibrationLower);
                                    img.SetAuxCalibrationPoint(cCalibrationAux);
                                    // Aux2 is its own point: it carries a groundline offset, none yet.
                                    this.cCalibrationAux2 = new CalibrationPoint(0, 0, CalibrationPoint.ActualOrEstimated.ESTIMATED);
                                    img.SetAux2CalibrationPoint(this.cCalibrationAux2);
                                    img.HasAuxCalibrationPoint = true;
                                    img.cCVT_Used = cCVTname;
                                    img.SetRotation(this.cRotation);
                                    if (this.cAutoSaveCalibration && !this.ReadOnly) img.SaveCalibrationPoints(false);
                                    using (Graphics g = this.CreateDBgraphics())
                                    {
                                        this.DrawImage(g);
                                        g.Dispose();
                                    }
                                    this.ShowDBgraphics();
                                    cCalibrationStage = 5;
                                    this.SetMode(MEASURE_MODE.HEIGHT, true);
                                    // This click's release comes in Height mode: it measures the ground line.
                                    cCurrentMeasurement = this.GetHeight(cCursor);
                                    break;
                                }
                                else if (this.NoCVT)
                                {
                                    // Placeholder targets skip the middle click by advancing to
                                    // stage 2, so the next click is handled as the lower mark.
                                    this.cCalibrationStage++;
                                }
                                using (Graphics g = this.CreateDBgraphics())
                                {
                                    this.DrawImage(g);
                                    g.Dispose();
                                }
                                this.ShowDBgraphics();
                                break;
                            }
                            else if (cCalibrationStage == 1)
                            {
                                cCalibrationMiddle = this.SelectCalibrationTarget(this.ViewToImage(e.Location));
                                this.cCalibrationStage++;
                                using (Graphics g = this.CreateDBgraphics())
                                {
                                    this.DrawImage(g);
                                    g.Dispose();
                                }
                                this.ShowDBgraphics();
                                break;
                            }
                            else if (cCalibrationStage == 2 && this.cTargetDistAuxToUpper > 0 && !this.NoCVT)
                            {
                                cCalibrationAux = this.SelectCalibrationTarget(this.ViewToImage(e.Location));
                                this.cCalibrationStage++;
                                using (Graphics g = this.CreateDBgraphics())
                                {
                                    this.DrawImage(g);
                                    g.Dispose();
                                }
                                this.ShowDBgraphics();
                                break;
                            }
                            else if (cCalibrationStage == 3 && this.cTargetDistAux2ToUpper > 0 && !this.NoCVT)
                            {
                                cCalibrationAux2 = this.SelectCalibrationTarget(this.ViewToImage(e.Location));
                                this.cCalibrationStage++;
                                using (Graphics g = this.CreateDBgraphics())
                                {
                                    this.DrawImage(g);
                                    g.Dispose();
                                }
                                this.ShowDBgraphics();
                                break;
                            }
                            else
                            {
                                // The final click is the lower mark. Roles are then reassigned by
                                // image Y, smallest first, so marks may be clicked in any order.
                                this.cCalibrationLower = this.SelectCalibrationTarget(this.ViewToImage(e.Location));
                                if (this.NoCVT)
                                {
                                    cCalibrationMiddle = new CalibrationPoint();
                                    cCalibrationMiddle.X = (cCalibrationUpper.X + cCalibrationLower.X) / 2;
                                    // Placeholder targets get a synthetic middle at the mean X and
                                    // 1.1 × the mean Y: upper (100, 200) and lower (110, 1000)
                                    // give (105, 660).
                                    cCalibrationMiddle.Y = ((cCalibrationUpper.Y + cCalibrationLower.Y) / 2) * 1.1;
                                    cCalibrationMiddle.AorE = CalibrationPoint.ActualOrEstimated.ACTUAL;
                                }
                                int nGood = 0;
                                // With both aux marks, sorted order gives upper, aux, aux2,
                                // middle, lower; with one aux mark, upper, aux, middle, lower;
                                // otherwise upper, middle, lower.
                                if (this.cTargetDistAux2ToUpper > 0 && !this.NoCVT)
                                {
                                    CalibrationPoint[] pts = new CalibrationPoint[5];
                                    pts[0] = this.cCalibrationUpper;
                                    pts[1] = this.cCalibrationMiddle;
                                    pts[2] = this.cCalibrationLower;
                                    pts[3] = this.cCalibrationAux;
                                    pts[4] = this.cCalibrationAux2;
                                    Array.Sort(
                                        pts,
                                        delegate(CalibrationPoint a, CalibrationPoint b)
                                        {
                                            return a.Y.CompareTo(b.Y); // Ascending
                                        }
                                    );
                                    foreach (CalibrationPoint p in pts)
                                    {
                                        if (p.AorE == CalibrationPoint.ActualOrEstimated.ACTUAL)
                                        {
                                            ++nGood;
                                        }
                                    }

                                    this.cCalibrationUpper = pts[0];
                                    this.cCalibrationAux = pts[1];
                                    this.cCalibrationAux2 = pts[2];
                                    this.cCalibrationMiddle = pts[3];
                                    this.cCalibrationLower = pts[4];
                                }
                                else if (this.cTargetDistAuxToUpper > 0 && !this.NoCVT)
                                {
                                    CalibrationPoint[] pts = new CalibrationPoint[4];
                                    pts[0] = this.cCalibrationUpper;
                                    pts[1] = this.cCalibrationMiddle;
                                    pts[2] = this.cCalibrationLower;
                                    pts[3] = this.cCalibrationAux;
                                    Array.Sort(
                                        pts,
                                        delegate(CalibrationPoint a, CalibrationPoint b)
                                        {
                                            return a.Y.CompareTo(b.Y); // Ascending
                                        }
                                    );
                                    foreach (CalibrationPoint p in pts)
                                    {
                                        if (p.AorE == CalibrationPoint.ActualOrEstimated.ACTUAL)
                                        {
                                            ++nGood;
                                        }
                                    }

                                    this.cCalibrationUpper = pts[0];
                                    this.cCalibrationAux = pts[1];
                                    this.cCalibrationMiddle = pts[2];
                                    this.cCalibrationLower = pts[3];
                                }
                                else
                                {
                                    CalibrationPoint[] pts = new CalibrationPoint[3];
                                    pts[0] = this.cCalibrationUpper;
                                    pts[1] = this.cCalibrationMiddle;
                                    pts[2] = this.cCalibrationLower;
                                    Array.Sort(
                                        pts,
                                        delegate(CalibrationPoint a, CalibrationPoint b)
                                        {
                                            return a.Y.CompareTo(b.Y); // Ascending
                                        }
                                    );
                                    foreach (CalibrationPoint p in pts)
                                    {
                                        if (p.AorE == CalibrationPoint.ActualOrEstimated.ACTUAL)
                                        {
                                            ++nGood;
                                        }
                                    }

                                    this.cCalibrationUpper = pts[0];
                                    this.cCalibrationMiddle = pts[1];
                                    this.cCalibrationLower = pts[2];

                                }
                                // Fewer than three ACTUAL marks restart calibration from stage 0.
                                if (nGood < 3)
                                {
                                    CorvusImage_MessageBox.Show("There must be at least three (3) good calibration points.", "Not enough calibration points");
                                    this.buttonCalibrate_Click(this, new EventArgs());
                                    return;
                                }

                                // The rule-based placeholder model treats all three marks as
                                // measured, so Shift-clicks are ignored here.
                                if (this.NoCVT)
                                {
                                    this.cCalibrationUpper.AorE = CalibrationPoint.ActualOrEstimated.ACTUAL;
                                    this.cCalibrationMiddle.AorE = CalibrationPoint.ActualOrEstimated.ACTUAL;
                                    this.cCalibrationLower.AorE = CalibrationPoint.ActualOrEstimated.ACTUAL;
                                }
                                // A target without aux marks (or a placeholder) leaves Aux unset.
                                if (this.cCalibrationAux == null)
                                {
                                    this.cCalibrationAux = new CalibrationPoint(0, 0, CalibrationPoint.ActualOrEstimated.ESTIMATED);
                                }
                                cCalibrationStage = 5;
                                CorvusImageData img = (CorvusImageData)this.thumbnailsListBox.Items[this.thumbnailsListBox.SelectedIndex];
                                img.cHasBeenCalibrated = nGood >= 3;
                                img.SetUpperCalibrationPoint(this.cCalibrationUpper);
                                img.SetMiddleCalibrationPoint(this.cCalibrationMiddle);
                                img.SetLowerCalibrationPoint(this.cCalibrationLower);
                                img.SetAuxCalibrationPoint(this.cCalibrationAux);
                                // The image data records whether each aux point is real; missing
                                // aux points are stored as ESTIMATED placeholders so later loads
                                // and SetScene find objects rather than null.
                                img.HasAuxCalibrationPoint = this.cTargetDistAuxToUpper > 0 && !this.NoCVT;
                                if (this.cCalibrationAux2 == null)
                                {
                                    this.cCalibrationAux2 = this.cCalibrationAux.Copy();
                                }
                                img.SetAux2CalibrationPoint(this.cCalibrationAux2);
                                img.HasAux2CalibrationPoint = this.cTargetDistAux2ToUpper > 0 && !this.NoCVT;
                                img.cCVT_Used = cCVTname;
                                img.SetRotation(this.cRotation);
                                if (this.cAutoSaveCalibration && !this.ReadOnly) img.SaveCalibrationPoints(false);
                                using (Graphics g = this.CreateDBgraphics())
                                {
                                    this.DrawImage(g);
                                    g.Dispose();
                                }
                                this.ShowDBgraphics();
                                this.SetMode(MEASURE_MODE.HEIGHT, true);
                            }
                            break;
                        case MEASURE_MODE.HEIGHT:
                            if (this.cCalibrationModeEnabled)
                            {
                                this.CorvusImageMeasureForm_MouseMove(sender, e);
                            }
                            // A height is taken on the press itself; with calibration mode enabled
                            // the live readout is refreshed first.
                            cCurrentMeasurement = this.GetHeight(cCursor);
                            this.cLeftDown = false;
                            break;
                        case MEASURE_MODE.ARBITRARY:
                            // Arbitrary and diameter measurements start a captured drag from here;
                            // the result is computed on MouseMove or MouseUp.
                            this.cLeftDown = true;
                            SetCapture(this.Handle);
                            this.cAnchor = this.cCursor;
                            break;
                        case MEASURE_MODE.DIAMETER:
                            this.cLeftDown = true;
                            SetCapture(this.Handle);
                            this.cAnchor = this.cCursor;
                            break;
                        case MEASURE_MODE.ANGLE:
                            // Three presses set start, vertex and end; capture is held from the
                            // first press until the third so the rubber band follows the mouse.
                            switch (cAngleStep)
                            {
                                case 0: cAngleStep = 1;
                                    cAngleComplete = false;
                                    SetCapture(this.Handle);
                                    this.cAngleStart = this.cCursor;
                                    break;
                                case 1: cAngleStep = 2;
                                    cAngleComplete = false;
                                    this.cAngleCenter = this.cCursor;
                                    break;
                                case 2: ReleaseCapture();
                                    cAngleStep = 0;
                                    this.cAngleEnd = this.cCursor;
                                    cAngleComplete = true;
                                    break;
                            }
                            break;
                        case MEASURE_MODE.LENS_CALIBRATE:
                            // Each press adds an image-pixel point and redraws it as a marker.
                            this.cLensCalibrationPoints.Add(ViewToImage(e.Location));
                            using (Graphics g = this.CreateDBgraphics())
                            {
                                this.DrawImage(g);
                                g.Dispose();
                            }
                            this.ShowDBgraphics();
                            break;
                        default:
                            this.cLeftDown = false;
                            break;
                    }
                    break;
                case MouseButtons.Right:
                    // Right and middle buttons start a captured pan from the press point.
                    this.cRightDown = true;
                    SetCapture(this.Handle);
                    this.cAnchor = this.cCursor;
                    break;
                case MouseButtons.Middle:
                    this.cMiddleDown = true;
                    SetCapture(this.Handle);
                    this.cAnchor = this.cCursor;
                    break;
                case MouseButtons.None:
                    break;
                case MouseButtons.XButton1:
                    break;
                case MouseButtons.XButton2:
                    break;
            }
        }
        public void ReDraw()
        {
            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
                g.Dispose();
            }
            this.ShowDBgraphics();
        }

        public void CorvusImageMeasureForm_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!this.cLoaded)
            {
                return;
            }


            // The release point is kept in image coordinates whether or not any measurement uses
            // it.
            this.cImageMouseUpPoint = this.ViewToImage(e.Location);
            if (this.cMode != CorvusImageControl.MEASURE_MODE.HEIGHT)
            {
                this.cOrigHeight = Double.NaN;
            }

            if (this.cIsIke && this.cMode == CorvusImageControl.MEASURE_MODE.CALIBRATE && cCalibrationStage == 4)
            {
                ReleaseCapture();
                return;
            }

            // Capture stays on between angle clicks and is released in every other case.
            if (this.cMode != MEASURE_MODE.ANGLE || cAngleStep == 0)
            {
                ReleaseCapture();
            }
            if (this.cLeftDown)
            {
                using (Graphics g = this.CreateDBgraphics())
                {
                    this.DrawImage(g);
                    g.Dispose();
                }
                this.ShowDBgraphics();
                if (this.cMode == MEASURE_MODE.ARBITRARY)
                {
                    // For Ike images the distance is the dragged screen length over the screen
                    // pixels per inch at the start point: 200 pixels at 4 per inch is 50 inches.
                    if (this.cIsIke)
                    {
                        SMGeoFunctions geo = new SMGeoFunctions();
                        this.SetScene();
                        double dist = geo.PtPtDist(new FPOINT(this.cAnchor.X, this.cAnchor.Y), new FPOINT(this.cCursor.X, this.cCursor.Y));
                        double ppi = this.PixelsPerInchAtCurrentZoom(this.cAnchor);
                        cCurrentMeasurement = (float)(dist / ppi);
                    }
                    else
                    {
                        // Otherwise both ends are lens-corrected image points, with X divided by
                        // the aspect ratio, passed to the scene's distance routine along with the
                        // rule pole length.
                        this.SetScene();
                        PointF fp = this.ViewToImage(this.cAnchor);
                        FPOINT s = this.LensCorrect(fp);
                        s.X /= this.cPixelAspectRatio;
                        PointF f0 = this.ViewToImage(this.cCursor);
                        FPOINT f = this.LensCorrect(f0);
                        f.X /= this.cPixelAspectRatio;
                        double d = this.cCameraScene.GetDistanceStandardCamera(s, f, this.PoleLengthByRule);
                        cCurrentMeasurement = (float)d;

                        
                    }
                }
            }
            else if (this.cRightDown && cNumScrolls < 2)
            {
                this.cLeftDown = false;
                this.cRightDown = false;
                this.cMiddleDown = false;
                if (this.DecorationEdit != null)
                {
                    this.TestHitDecoration(e.Location);
                }
            }
            this.cLeftDown = false;
            this.cRightDown = false;
            this.cMiddleDown = false;
        }
        /// <summary>
        /// Attempts to avoid divide by zero errors
        /// </summary>
        /// <param name="pValue"></param>
        /// <returns></returns>
        public double legaldiv(double pValue)
        {
            if (pValue == 0)
            {
                return 1.0e-26;
            }
            else
            {
                return pValue;
            }
        }
        /// <summary>
        /// Returns a clockwise angle in radians from straight up around center, using screen Y,
        /// which grows downward: right is π/2, down is π, left is 3π/2, and a point 10 right and 10
        /// up gives π/2 − π/4 = π/4. A point on center gives 0.
        /// </summary>
        public double GenAngle(Point point, Point center)
        {
            double centerX = center.X;
            double centerY = center.Y;
            double angle;

            if (point.X > centerX)
            {
                if (point.Y == centerY)
                {
                    angle = HalfPI;
                }
                else if (point.Y < centerY)
                {
                    angle = HalfPI - (Math.Atan((centerY - point.Y) / legaldiv(point.X - centerX)));
                }
                else
                {
                    angle = HalfPI + (Math.Atan((point.Y - centerY) / legaldiv(point.X - centerX)));
                }
            }
            else if (point.X < centerX)
            {
                if (point.Y == centerY)
                {
                    angle = PIandaHalf;
                }
                else if (point.Y < centerY)
                {
                    angle = PIandaHalf + (Math.Atan((centerY - point.Y) / legaldiv(centerX - point.X)));
                }
                else
                {
                    angle = PIandaHalf - (Math.Atan((point.Y - centerY) / legaldiv(centerX - point.X)));
                }
            }
            else
            {
                if (point.Y > centerY)
                {
                    angle = PI;
                }
                else if (point.Y < centerY)
                {
                    angle = 0;
                }
                else
                {
                    angle = 0;
                }
            }
            return angle;
        }
        public void CorvusImageMeasureForm_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!this.cLoaded)
            {
                return;
            }
            // Once calibrated in calibration mode, a box below the toolbar shows the height under
            // the mouse in feet: 126 inches reads "Height:10.5", 54 reads "04.5".
            if (this.cCalibrationModeEnabled && this.cCalibrationStage > 4)
            {
                Rectangle r = this.ClientRectangle;
                r.Y = this.toolStrip1.Bounds.Bottom + 2;
                r.X += 2;
                r.Width = 160;
                r.Height = 22;
                using (Graphics g = this.CreateDBgraphics())
                {
                    g.FillRectangle(Brushes.Blue, r);
                    using (Font f = new Font("Courier", 10.0f))
                    {
                        double h = this.GetHeight(e.Location) / 12;
                        g.DrawString("Height:" + h.ToString("00.0"), f, Brushes.Yellow, r);
                        g.Dispose();
                    }
                }
            }
            // During the angle steps the frame is redrawn with orange lines: start to cursor, then
            // start to vertex and vertex to cursor.
            if (this.cAngleStep > 0)
            {
                this.cCursor = e.Location;
                using (Graphics g = this.CreateDBgraphics())
                {
                    this.DrawImage(g);
                    using (Pen dashedPen = new Pen(Color.Orange, 3.0f))
                    {
                        if (this.cAngleStep == 1)
                        {
                            g.DrawLine(dashedPen, this.cAngleStart, this.cCursor);
                        }
                        else
                        {
                            g.DrawLine(dashedPen, this.cAngleStart, this.cAngleCenter);
                            g.DrawLine(dashedPen, this.cAngleCenter, this.cCursor);
                        }
                        this.ShowDBgraphics();
                    }
                    g.Dispose();
                }
            }
            else if (this.cMiddleDown || this.cRightDown)
            {
                // Pans by the mouse movement since the last event, then makes this position the
                // reference for the next one.
                this.ScrollViewport((float)(e.Location.X - this.cCursor.X), (float)(e.Location.Y - this.cCursor.Y));
                this.cCursor = e.Location;
            }
            else if (this.cLeftDown)
            {
                this.cCursor = e.Location;
                using (Graphics g = this.CreateDBgraphics())
                {
                    this.DrawImage(g);
                    if (this.cMode == MEASURE_MODE.DIAMETER)
                    {
                        if (this.cUseWireSizeMenu)
                        {
                            using (Pen dashedPen = new Pen(Color.Yellow, 3.0f))
                            {
                                this.cWireSelectGuideStart = this.cAnchor;
                                this.cWireSelectGuideEnd = this.cCursor;
                                g.DrawLine(dashedPen, this.cAnchor, this.cCursor);
                            }
                        }
                        else
                        {
                            // The guide's diameter comes from the drag length: 48 pixels give (1 +
                            // 16/4)/16 = 0.3125 inch, and at 10 pixels per inch the yellow guide
                            // is drawn 3.1 pixels wide. The value is also stored as the current
                            // measurement.
                            this.cWireSelectGuideStart = this.cAnchor;
                            this.cWireSelectGuideEnd = this.cCursor;
                            double ppi = this.PixelsPerInchAtCurrentZoom(this.cWireSelectGuideStart);
                            double lineLengthInPixels = Math.Sqrt(Math.Pow(this.cWireSelectGuideEnd.X - this.cWireSelectGuideStart.X, 2.0) + Math.Pow(this.cWireSelectGuideEnd.Y - this.cWireSelectGuideStart.Y, 2.0));
                            double begin = cMinGuideLength;
                            double increment = cGuideTick;
                            double guideDiameterInches = (1 + Math.Max(0.0f, ((lineLengthInPixels - begin) / increment))) / 16.0f;
                            cCurrentMeasurement = (float)guideDiameterInches;
                            double guideWidthPixels = guideDiameterInches * ppi;
                            DrawAlphaBlendedWireSelectionGuide(guideWidthPixels);
                        }
                    }
                    else if (this.cMode == MEASURE_MODE.ARBITRARY)
                    {
                        using (Pen dashedPen = new Pen(Color.Red, 5.0f))
                        {
                            this.cWireSelectGuideStart = this.cAnchor;
                            this.cWireSelectGuideEnd = this.cCursor;
                            g.DrawLine(dashedPen, this.cAnchor, this.cCursor);
                        }
                    }
                    else
                    {
                        using (Pen dashedPen = new Pen(Color.LightBlue, 4.0f))
                        {
                            this.cWireSelectGuideStart = this.cAnchor;
                            this.cWireSelectGuideEnd = this.cCursor;
                            g.DrawLine(dashedPen, this.cAnchor, this.cCursor);
                        }
                    }
                    this.ShowDBgraphics();
                    g.Dispose();
                }
            } // end of else if (this.cLeftDown) {...
            // The cursor is updated even without a drag so the magnifier and the next zoom centre
            // on it.
            cCursor = e.Location;
            DrawMagnify();
        }

        public void DrawMagnify()
        {
            if (!this.toolStripButtonMagnify.Checked)
            {
                return;
            }
            // Copies a source rectangle centred on the cursor's image point, one
            // cMagnifierScale-th of the panel's size, into the whole panel, and draws a crosshair.
            // Drawing errors near the image edges are swallowed.
            int w = this.panelMagnify.ClientRectangle.Width;
            int h = this.panelMagnify.ClientRectangle.Height;
            Rectangle rSrc = new Rectangle((int)(this.ViewToImage(this.cCursor).X - ((w / this.cMagnifierScale) / 2)),
                             (int)(this.ViewToImage(this.cCursor).Y - ((h / this.cMagnifierScale) / 2)),
                             w / cMagnifierScale, h / cMagnifierScale);
            Rectangle rDst = new Rectangle(0, 0, w, h);
            using (Graphics g = this.panelMagnify.CreateGraphics())
            {
                try
                {
                    g.DrawImage(this.cImage, rDst, rSrc, GraphicsUnit.Pixel);
                    g.DrawLine(Pens.Bisque, rDst.Left, rDst.Top + (rDst.Height / 2), rDst.Right, rDst.Top + (rDst.Height / 2));
                    g.DrawLine(Pens.Bisque, rDst.Left + (rDst.Width / 2), rDst.Top, rDst.Left + (rDst.Width / 2), rDst.Bottom);
                }
                catch
                {
                }
                g.Dispose();
            }

        }

        public void on_MouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel messages arriving while the pointer is outside the control are ignored.
            if (!this.ClientRectangle.Contains(this.PointToClient(System.Windows.Forms.Cursor.Position)))
            {
                return;
            }

            // Turning the wheel ends any middle-button pan first.
            if (this.cMiddleDown)
            {
                this.cMiddleDown = false;
                ReleaseCapture();
            }
            // Wheel towards the user (negative delta) zooms in unless inverted; the zoom list is
            // repainted to show the new level.
            if (e.Delta < 0)
            {
                if (CorvusImageControl.gInvertMouseWheel)
                {
                    Zoom(false);
                }
                else
                {
                    Zoom(true);
                }
            }
            else if (CorvusImageControl.gInvertMouseWheel)
            {
                Zoom(true);
            }
            else
            {
                Zoom(false);
            }
            this.listBoxZoom.Invalidate();
        }
        /// <summary>
        /// Empties the list and the scene, frees the bitmap, clears the overview thumbnail and
        /// paints the background; the next AddImage selects its image again.
        /// </summary>
        public void Reset()
        {
            thumbnailsListBox.Items.Clear();
            this.cCameraScene = null;
            if (this.cImage != null)
            {
                this.cImage.Dispose();
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            this.cImage = null;
            this.thumbnail.SetImage(this.cImage);
            using (Graphics g = this.CreateGraphics())
            {
                using (Brush b = new SolidBrush(this.BackColor))
                {
                    g.FillRectangle(b, this.ClientRectangle);
                    b.Dispose();
                }
                g.Dispose();
            }
        }
        /// <summary>
        /// Switches mode and refreshes the cursor and the mode buttons; all errors are swallowed.
        /// Entering CALIBRATE drops the scene and pole marks, restarts at stage 0, and marks the
        /// selected image uncalibrated with its measurements cleared.
        /// </summary>
        public void SetMode(MEASURE_MODE pMode, bool pAutoSkipIfNoTasks)
        {
            try
            {
                Color buttonSelected = Color.Yellow;
                Color buttonIdle = Color.LightGray;

                //set the mode property
                if (cMode == MEASURE_MODE.ANGLE && this.cAngleStep != 0)
                {
                    cAngleStep = 0;
                    this.Invalidate();
                }
                this.cMode = pMode;
                // Reuses the enter handler so the cursor shape matches the new mode immediately.
                CorvusImageMeasureForm_MouseEnter(this, new EventArgs());
                this.buttonCalibrate.Enabled = true;
                this.buttonConductorDiam.Enabled = true;
                this.buttonMeasureArbitrary.Enabled = true;
                this.buttonMeasureHeight.Enabled = true;
                this.buttonMeasureAngle.Enabled = true;

                //initialize the toolbar and clear anything drawn on the panel for the last mode switch
                this.buttonCalibrate.BackColor = buttonIdle;
                this.buttonConductorDiam.BackColor = buttonIdle;
                this.buttonMeasureArbitrary.BackColor = buttonIdle;
                this.buttonMeasureHeight.BackColor = buttonIdle;
                this.buttonMeasureAngle.BackColor = buttonIdle;

                switch (cMode)
                {

                    case MEASURE_MODE.LENS_CALIBRATE:
                    case MEASURE_MODE.VIEW_ONLY:
                        this.buttonCalibrate.Enabled = false;
                        this.buttonConductorDiam.Enabled = false;
                        this.buttonMeasureArbitrary.Enabled = false;
                        this.buttonMeasureHeight.Enabled = false;
                        this.panelModeButtons.Visible = false;
                        this.panelModeButtons.Enabled = false;
                        break;
                    case MEASURE_MODE.CALIBRATE:
                        this.cCameraScene = null;
                        this.cCalibrationRangePole = null;
                        this.cCalibrationStage = 0;
                        this.buttonConductorDiam.Enabled = false;
                        this.buttonMeasureArbitrary.Enabled = false;
                        this.buttonMeasureHeight.Enabled = false;
                        using (Graphics g = this.CreateDBgraphics())
                        {
                            this.DrawImage(g);
                            g.Dispose();
                        }
                        this.ShowDBgraphics();
                        this.buttonCalibrate.BackColor = buttonSelected;
                        if (thumbnailsListBox.Items.Count > 0 && thumbnailsListBox.SelectedIndex >= 0 && thumbnailsListBox.SelectedIndex < thumbnailsListBox.Items.Count)
                        {
                            ((CorvusImageData)thumbnailsListBox.Items[thumbnailsListBox.SelectedIndex]).cHasBeenCalibrated = false;
                            this.RemoveMeasurementsCurrentImage();
                        }
                        break;
                    case MEASURE_MODE.HEIGHT:
                        this.buttonMeasureHeight.BackColor = buttonSelected;
                        break;
                    case MEASURE_MODE.ARBITRARY:
                        this.buttonMeasureArbitrary.BackColor = buttonSelected;
                        break;
                    case MEASURE_MODE.DIAMETER:
                        this.buttonConductorDiam.BackColor = buttonSelected;
                        break;
                    case MEASURE_MODE.ANGLE:
                        // Angle mode still works on an uncalibrated image, but the calibrated
                        // measurement buttons are disabled there.
                        if (!((CorvusImageData)thumbnailsListBox.Items[thumbnailsListBox.SelectedIndex]).cHasBeenCalibrated)
                        {
                            this.buttonConductorDiam.Enabled = false;
                            this.buttonMeasureArbitrary.Enabled = false;
                            this.buttonMeasureHeight.Enabled = false;
                        }
                        this.buttonMeasureAngle.BackColor = buttonSelected;
                        break;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// In read-only mode the confirmation is skipped: a one-time warning shows and calibration
        /// still restarts. Otherwise a No answer cancels. Then the saved calibration file and
        /// in-memory points are cleared and CALIBRATE mode starts.
        /// </summary>
        public void buttonCalibrate_Click(object sender, EventArgs e)
        {
            CorvusImageData imageData = (CorvusImageData)thumbnailsListBox.Items[thumbnailsListBox.SelectedIndex];
            if (this.cReadOnly == true) {
                WarnReadOnlyCalibration();
            }
            else if (!this.PromptToClearMeasurements(imageData))
            {
                return;
            }

            ClearCalibration(thumbnailsListBox.SelectedIndex);
            imageData.Reset();
            this.SetMode(MEASURE_MODE.CALIBRATE, false);
            if (this.cClearMeasurementsOnCalibrate && !this.cReadOnly) {
                ClearMeasurements(imageData, false);
            }
        }

        /// <summary>
        /// Asks only when the image was calibrated and measurements would be cleared; returns false
        /// only for an explicit No.
        /// </summary>
        private bool PromptToClearMeasurements(CorvusImageData pImageData) {
            bool result = true;
            if (pImageData.cHasBeenCalibrated == true && this.cClearMeasurementsOnCalibrate) {
                if (CorvusImage_MessageBox.Show(string.Format("Recalibrating the image will remove {0} measurements (except ANGLE). Continue?",
                    this.cDmtDataExists?"RELATED":"ALL"),
                      "Confirm Recalibrate Operation",
                      MessageBoxButtons.YesNo,
                      MessageBoxIcon.Question) != DialogResult.Yes) {
                    result = false;
                }
            }
            return result;
        }

        public void buttonMeasureHeight_Click(object sender, EventArgs e)
        {
            this.SetMode(MEASURE_MODE.HEIGHT, false);
        }
        public void buttonMeasureArbitrary_Click(object sender, EventArgs e)
        {
            this.SetMode(MEASURE_MODE.ARBITRARY, false);
        }
        public void buttonConductorDiam_Click(object sender, EventArgs e)
        {
            this.SetMode(MEASURE_MODE.DIAMETER, false);
        }
        public void buttonMeasureAngle_Click(object sender, EventArgs e)
        {
            this.SetMode(MEASURE_MODE.ANGLE, false);
        }
        public void SetProjectName(string pName)
        {
            this.cProjectName = pName;
        }
        /// <summary>
        /// Saves a JPEG at half the image's pixel size, with or without the measurement overlay.
        /// </summary>
        public void SaveImageToFile(string pFileName, bool pDecorated)
        {
            using (Bitmap bm = this.GetDisplayedImage(2, pDecorated))
            {
                bm.Save(pFileName, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
        }
        private void saveImageAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty file name means the dialog was cancelled. FilterIndex is 1-based in the
                // order of the filter string; the image is saved at half size with decorations.
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "JPeg Image|*.jpg|Bitmap Image|*.bmp|Gif Image|*.gif|Png Image|*.png";

                sfd.Title = "Save Image to File";
                sfd.ShowDialog();

                if (sfd.FileName != "")
                {
                    using (Bitmap bm = this.GetDisplayedImage(2))
                    {
                        switch (sfd.FilterIndex)
                        {
                            case 1:
                                bm.Save(sfd.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                                break;
                            case 2:
                                bm.Save(sfd.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
                                break;
                            case 3:
                                bm.Save(sfd.FileName, System.Drawing.Imaging.ImageFormat.Gif);
                                break;
                            case 4:
                                bm.Save(sfd.FileName, System.Drawing.Imaging.ImageFormat.Png);
                                break;
                        }
                    }
                }
            }
            catch (Exception X)
            {
                CorvusImage_MessageBox.Show("Error saving to file\n\n" + X.Message, "Image Save Error");
            }
        }
        /// <summary>
        /// Perceived brightness 0–255 from weighted channels: pure yellow (255, 255, 0) gives 225,
        /// pure red gives 76.
        /// </summary>
        public int W3Cbrightness(Color pColor)
        {
            return ((pColor.R * 299) + (pColor.G * 587) + (pColor.B * 114)) / 1000;
        }
        public int W3CbrightnessDelta(Color pColor1, Color pColor2)
        {
            int brightness1 = W3Cbrightness(pColor1);
            int brightness2 = W3Cbrightness(pColor2);
            return Math.Max(brightness1, brightness2) - Math.Min(brightness1, brightness2);
        }
        /// <summary>
        /// Sum of per-channel differences, 0–765; white against black gives 765.
        /// </summary>
        public int W3CcolorDelta(Color pColor1, Color pColor2)
        {
            return (Math.Max(pColor1.R, pColor2.R) - Math.Min(pColor1.R, pColor2.R)) +
                (Math.Max(pColor1.G, pColor2.G) - Math.Min(pColor1.G, pColor2.G)) +
                (Math.Max(pColor1.B, pColor2.B) - Math.Min(pColor1.B, pColor2.B));
        }
        /// <summary>
        /// Depreciated
        /// </summary>
        /// <param name="pBackground"></param>
        /// <param name="pColor1"></param>
        /// <param name="pColor2"></param>
        /// <returns></returns>
        public Color BetterColor(Color pBackground, Color pColor1, Color pColor2)
        {
            int colorDelta1 = W3CcolorDelta(pBackground, pColor1);
            int colorDelta2 = W3CcolorDelta(pBackground, pColor2);
            int brightnessDelta1 = W3CbrightnessDelta(pBackground, pColor1);
            int brightnessDelta2 = W3CbrightnessDelta(pBackground, pColor2);

            if (colorDelta1 > colorDelta2 && brightnessDelta1 > brightnessDelta2)
            {
                return pColor1;
            }
            if (colorDelta1 < colorDelta2 && brightnessDelta1 < brightnessDelta2)
            {
                return pColor2;
            }
            if (colorDelta1 > 500 && colorDelta2 > 500)
            {
                if (brightnessDelta1 > brightnessDelta2)
                {
                    return pColor1;
                }
                return pColor2;
            }
            else if (brightnessDelta1 + colorDelta1 > brightnessDelta2 + colorDelta2)
            {
                return pColor1;
            }

            return pColor2;
        }
        /// <summary>
        /// depreciated
        /// </summary>
        public Color GetContrastingColor(PointF pPointInImage)
        {
            return Color.Yellow;
        }
        public void SetCalibrationMode(bool pEnabled)
        {
            cCalibrationModeEnabled = pEnabled;
        }
        /// <summary>
        /// Bars shrink from full width at index 0 to 1/7 at the last item. A level is orange when
        /// it is no more magnified than the current view: with fit zoom 5 and current zoom 2,
        /// levels 5, 2.86 and 1.63 give orange, orange and dark red.
        /// </summary>
        public void listBoxZoom_DrawItem(object sender, DrawItemEventArgs e)
        {
            Rectangle itemRect = listBoxZoom.GetItemRectangle(e.Index);
            float fillRatio = (float)(listBoxZoom.Items.Count - e.Index);
            fillRatio /= (float)(listBoxZoom.Items.Count);
            float r = (float)itemRect.Width;
            r *= fillRatio;
            Rectangle inner = new Rectangle(itemRect.X, itemRect.Y + 1, (int)r, itemRect.Height - 2);
            e.Graphics.FillRectangle(Brushes.LightGray, itemRect);
            float zoomNext = cZoomFit;
            for (int j = listBoxZoom.Items.Count - e.Index - 1; j > 0; --j)
            {
                zoomNext /= cZoomPickAmount;
            }
            if (zoomNext >= this.cZoom)
            {
                e.Graphics.FillRectangle(Brushes.DarkOrange, inner);
            }
            else
            {
                e.Graphics.FillRectangle(Brushes.DarkRed, inner);
            }
        }
        /// <summary>
        /// The last item fits the image; any other item sets the zoom to the fit zoom divided by
        /// 1.75 once per step above it, for example 5/1.75² ≈ 1.63, and keeps the centre point
        /// centred.
        /// </summary>
        public void listBoxZoom_MouseClick(object sender, MouseEventArgs e)
        {
            if (listBoxZoom.SelectedIndex == listBoxZoom.Items.Count - 1)
            {
                this.ZoomToFit();
                this.Focus();
                SetFocus(thumbnail.Handle);
                using (Graphics g = this.CreateDBgraphics())
                {
                    this.DrawImage(g);
                    g.Dispose();
                }
                this.ShowDBgraphics();
            }
            else
            {
                PointF p = this.ViewToImage(new Point(this.ClientRectangle.Width / 2, this.ClientRectangle.Height / 2));
                this.cZoom = cZoomFit;
                for (int i = listBoxZoom.Items.Count - listBoxZoom.SelectedIndex - 1; i > 0; --i)
                {
                    this.cZoom /= cZoomPickAmount;
                }
                this.PanToPoint(p);
            }
            listBoxZoom.Invalidate();
            SetFocus(thumbnail.Handle);
        }
        public void pictureBoxThumbnail_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Maps the click into image pixels after removing the thumbnail's left and top
                // alleys: an alley of 10, a thumbnail image 100 wide and a 4000-pixel photo turn x
                // 60 into 50·4000/100 = 2000.
                PointF to = new PointF(((float)(e.X - this.thumbnail.GetLeftAlley()) * this.cImage.Width) / (float)this.thumbnail.GetImageWidth(), ((float)(e.Y - this.thumbnail.GetTopAlley()) * this.cImage.Height) / (float)this.thumbnail.GetImageHeight());
                this.PanToPoint(to);
                SetFocus(this.thumbnail.Handle);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Sets the offsets so the image point lands at the view centre: ImageToView gives (p.X +
        /// offset) / zoom = width / 2.
        /// </summary>
        public void PanToPoint(PointF pPoint)
        {
            float w = this.ClientRectangle.Width * this.cZoom;
            float h = this.ClientRectangle.Height * this.cZoom;
            this.cLeftOffset = (w / 2) - pPoint.X;
            this.cTopOffset = (h / 2) - pPoint.Y;
            SetFocus(thumbnail.Handle);
            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
                g.Dispose();
            }
            this.ShowDBgraphics();
        }
        public void toolStripButtonSmoothing_Click(object sender, EventArgs e)
        {
            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
            }
            this.ShowDBgraphics();
        }
        /// <summary>
        /// Rebuilds the bitmap from the view-only source or the file, which discards brightness,
        /// contrast, invert and grayscale changes, then reapplies the current rotation.
        /// </summary>
        public void toolStripButtonReload_Click(object sender, EventArgs e)
        {
            if (this.cImage != null)
            {
                this.cImage.Dispose();
                this.cImage = null;
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            if (this.cViewedImage != null)
            {
                try
                {
                    this.cImage = new Bitmap(this.cViewedImage);
                }
                catch
                {
                    return;
                }
            }
            else
            {
                try
                {
                    this.cImage = CorvusBitmap.FromFile(this.cImagePath);
                }
                catch
                {
                    return;
                }
            }
            if (this.cRotation == 90)
            {
                cImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
            }
            else if (this.cRotation == 180)
            {
                cImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
            }
            else if (this.cRotation == 270)
            {
                cImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
            }
            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
                g.Dispose();
            }
            this.ShowDBgraphics();
            this.thumbnail.SetImage(this.cImage);
        }
        public void toolStripButtonBright_Click(object sender, EventArgs e)
        {
            // Filters change cImage in place and build on each other until reset; brighten adds 25
            // and dim takes 10 in the filter's units.
            FenlaTix.BitmapFilter.Brightness(this.cImage, 25);
            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
                g.Dispose();
            }
            this.ShowDBgraphics();
        }
        public void toolStripButtonDim_Click(object sender, EventArgs e)
        {
            FenlaTix.BitmapFilter.Brightness(this.cImage, -10);
            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
                g.Dispose();
            }
            this.ShowDBgraphics();
        }
        private void invertButtom_Click(object sender, EventArgs e) {
            FenlaTix.BitmapFilter.Invert(this.cImage);
            using (Graphics g = this.CreateDBgraphics()) {
                this.DrawImage(g);
                g.Dispose();
            }
            this.ShowDBgraphics();
        }
        private void buttonGrayscale_Click(object sender, EventArgs e) {
            FenlaTix.BitmapFilter.Grayscale(this.cImage);
            using (Graphics g = this.CreateDBgraphics()) {
                this.DrawImage(g);
                g.Dispose();
            }
            this.ShowDBgraphics();
        }
        public void toolStripButtonContrast_Click(object sender, EventArgs e)
        {
            FenlaTix.BitmapFilter.Contrast(this.cImage, 1.25f);
            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
                g.Dispose();
            }
            this.ShowDBgraphics();
        }
        public void toolStripButtonContrastMinus_Click(object sender, EventArgs e)
        {
            // Contrast is scaled by 0.75 here and by 1.25 in the plus button, compounding with
            // each press.
            if (this.cImage == null)
            {
                return;
            }
            FenlaTix.BitmapFilter.Contrast(this.cImage, 0.75f); ;
            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
                g.Dispose();
            }
            this.ShowDBgraphics();
        }
        public void CorvusImageMeasureForm_MouseEnter(object sender, EventArgs e)
        {
            if (!this.Visible)
            {
                return;
            }
            try
            {
                if (this.cImage == null)
                {
                    this.Cursor = Cursors.Default;
                    return;
                }
                SetFocus(thumbnail.Handle);
                // Calibration uses a cursor loaded from an embedded resource and falls back to a
                // cross if that load fails; diameter and viewer modes use the arrow.
                if (cMode == MEASURE_MODE.DIAMETER || cMode == MEASURE_MODE.VIEW_ONLY || cMode == MEASURE_MODE.LENS_CALIBRATE)
                {
                    this.Cursor = Cursors.Default;
                }
                else if (cMode == MEASURE_MODE.CALIBRATE)
                {
                    Cursor c;
                    try
                    {
                        c = new Cursor(typeof(CorvusImageControl), @"TargetSelect.cur");
                        this.Cursor = c;
                    }
                    catch
                    {
                        this.Cursor = Cursors.Cross; 
                    }
                }
                else if (cMode == MEASURE_MODE.HEIGHT || cMode == MEASURE_MODE.ARBITRARY || cMode == MEASURE_MODE.DIAMETER || cMode == MEASURE_MODE.ANGLE)
                {
                    this.Cursor = Cursors.Cross;
                }
                else
                {
                    this.Cursor = Cursors.Cross;
                }
            }
            catch
            { 
            }
        }
        public void CorvusImageMeasureForm_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }
        public void toolStripButtonMagnify_Click(object sender, EventArgs e)
        {
            // The magnifier panel's visibility follows the check state, and the view is redrawn.
            this.panelMagnify.Visible = this.toolStripButtonMagnify.Checked;
            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
                g.Dispose();
            }
            this.ShowDBgraphics();
        }

        public void mult1x_Click(object sender, EventArgs e)
        {
            // Each multiplier button also switches the magnifier on; higher scales show fewer
            // image pixels in the same panel.
            this.cMagnifierScale = 1;
            this.toolStripButtonMagnify.Checked = true;
            this.panelMagnify.Visible = this.toolStripButtonMagnify.Checked;
            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
                g.Dispose();
            }
            this.ShowDBgraphics();
        }

        public void mult2x_Click(object sender, EventArgs e)
        {
            this.cMagnifierScale = 2;
            this.toolStripButtonMagnify.Checked = true;
            this.panelMagnify.Visible = this.toolStripButtonMagnify.Checked;
            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
                g.Dispose();
            }
            this.ShowDBgraphics();
        }

        public void mult3x_Click(object sender, EventArgs e)
        {
            this.cMagnifierScale = 3;
            this.toolStripButtonMagnify.Checked = true;
            this.panelMagnify.Visible = this.toolStripButtonMagnify.Checked;
            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
                g.Dispose();
            }
            this.ShowDBgraphics();
        }

        public void mult4x_Click(object sender, EventArgs e)
        {
            this.cMagnifierScale = 4;
            this.toolStripButtonMagnify.Checked = true;
            this.panelMagnify.Visible = this.toolStripButtonMagnify.Checked;
            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
                g.Dispose();
            }
            this.ShowDBgraphics();
        }

        public void mult5x_Click(object sender, EventArgs e)
        {
            this.cMagnifierScale = 5;
            this.toolStripButtonMagnify.Checked = true;
            this.panelMagnify.Visible = this.toolStripButtonMagnify.Checked;
            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
                g.Dispose();
            }
            this.ShowDBgraphics();
        }
        public void AddImage(CorvusImageData pImage)
        {
            // Calls from other threads are posted to the UI thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<CorvusImageData>(this.AddImage), new object[] { pImage });
                return;
            }

            bool wasEmpty = thumbnailsListBox.Items.Count == 0;

            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            FileInfo fileInfoImage = null;
            try
            {
                fileInfoImage = new FileInfo(pImage.cImagePath);
            }
            catch
            {
            }
            if (fileInfoImage != null && fileInfoImage.Exists)
            {
                // Cached thumbnails sit beside the image with "_thumb.jpg" replacing the
                // extension: "C:\a\IMG_1.JPG" uses "C:\a\IMG_1_thumb.jpg".
                string thumbPath = pImage.cImagePath;
                int i = thumbPath.LastIndexOf('.');
                thumbPath = thumbPath.Substring(0, i) + "_thumb.jpg";
                CorvusImageData cid = new CorvusImageData(pImage);
                FileInfo fileInfoThumbnail = null;
                try
                {
                    fileInfoThumbnail = new FileInfo(thumbPath);
                }
                catch
                {
                }
                if (fileInfoThumbnail != null && fileInfoThumbnail.Exists)
                {
                    try
                    {
                        cid.cThumbnailImage = CorvusBitmap.FromFile(thumbPath);
                    }
                    catch
                    {
                        cid.cThumbnailImage = null;
                    }
                }
                // With no cached thumbnail, a non-PNG image gets its date from the EXIF original
                // time, whose date part "YYYY:MM:DD" is split on colons, and a new thumbnail that
                // is saved when cCreateThumbnails is on. Images with a cached thumbnail skip the
                // date step.
                if (cid.cThumbnailImage == null && !(pImage.cImagePath.ToUpper().Contains(".PNG")))
                {
                    try
                    {
                        ExifReader exif = new ExifReader(pImage.cImagePath);
                        string[] ss = exif.GetDateTimeOriginal().Split(' ')[0].Split(':');
                        cid.cDateTime = new DateTime(Convert.ToInt16(ss[0]), Convert.ToInt16(ss[1]), Convert.ToInt16(ss[2]));
                    }
                    catch
                    {
                    }
                    try
                    { 
                        using (Bitmap bb = CorvusBitmap.FromFile(cid.cImagePath))
                        {
                            cid.cThumbnailImage = bb.GetThumbnailImage(thumbnailWidth, thumbnailHeight, null, IntPtr.Zero);
                            bb.Dispose();
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        if (this.cCreateThumbnails)
                        {
                            cid.cThumbnailImage.Save(thumbPath, ImageFormat.Jpeg);
                        }
                    }
                    catch
                    {
                    }
                }
                try
                {
                    // The thumbnail is turned to match the stored rotation, so cached files stay
                    // unrotated.
                    switch (cid.GetRotation())
                    {
                        case 0:
                            break;
                        case 90: cid.cThumbnailImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
                            break;
                        case 180: cid.cThumbnailImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
                            break;
                        case 270: cid.cThumbnailImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
                            break;
                    }
                }
                catch
                {
                }
                // Only images whose file exists are listed; a missing one is reported once per
                // session and then dropped silently.
                thumbnailsListBox.Items.Add(cid);
            }
            else if (this.cReportImageMissing)
            {
                this.cReportImageMissing = false;
                CorvusImage_MessageBox.Show("Unable to locate or read image \"" + pImage.cImagePath + "\".  Please contact support and report this problem.  You will not see this warning again during this session.", "Missing Image");
            }
            // The first image added to an empty list is loaded at once.
            if (wasEmpty)
            {
                SetCurrentImage(0);
            }
        }
        public void thumbnailsListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }
            if (e.Index >= this.thumbnailsListBox.Items.Count)
            {
                return;
            }
            try
            {
                // Selected items get a blue background; the thumbnail fills the item less a
                // 4-pixel margin, with the date in the bottom 15 pixels.
                Rectangle x = this.thumbnailsListBox.GetItemRectangle(e.Index);
                if (this.thumbnailsListBox.HorizontalScrollbar)
                {
                    x.Width -= 15;
                }
                if (this.thumbnailsListBox.SelectedIndex == e.Index)
                {
                    e.Graphics.FillRectangle(Brushes.Blue, x);
                }
                else
                {
                    e.Graphics.FillRectangle(Brushes.LightGray, x);
                }

                RectangleF r = new RectangleF((float)(x.Left + 4), (float)(x.Top + 2), (float)(x.Width - 8), (float)(x.Height - 4));
                CorvusImageData id = (CorvusImageData)thumbnailsListBox.Items[e.Index];
                ThumbnailRenderer tr = new ThumbnailRenderer();
                tr.DrawThumbnail(e.Graphics, id.cThumbnailImage, r, id.cEmbeddedImage);
                r.Y = r.Bottom - 15;
                r.Height = 15;
                using (Font f = new Font("Courier", 8.0f))
                {
                    e.Graphics.DrawString(id.cDateTime.ToShortDateString(), f, Brushes.Yellow, r);
                    f.Dispose();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// GetImage casts without checks, so an index out of range throws.
        /// </summary>
        public int GetImageCount()
        {
            return this.thumbnailsListBox.Items.Count;
        }
        public CorvusImageData GetImage(int pIndex)
        {
            return (CorvusImageData)this.thumbnailsListBox.Items[pIndex];
        }
        /// <summary>
        /// Any selection change reloads the image and repaints the list so the highlight moves.
        /// </summary>
        public void thumbnailsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.thumbnailsListBox.Items.Count > 0)
                {
                    this.SetCurrentImage(this.thumbnailsListBox.SelectedIndex);
                    this.thumbnailsListBox.Invalidate();
                    this.thumbnailsListBox.Update();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// A view-only bitmap is copied in when none is loaded yet. The thumbnail list is hidden
        /// for fewer than two images, and the control opens in VIEW_ONLY mode.
        /// </summary>
        public void ParentForm_Shown(object sender, EventArgs e)
        {
            this.Text = this.cProjectName;
            if (cImage == null && cViewedImage != null)
            {
                if (this.cImage != null)
                {
                    this.cImage.Dispose();
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                }
                this.cImage = new Bitmap(this.cViewedImage);
                this.cRotation = 0;
            }
            if (this.thumbnailsListBox.Items.Count < 2)
            {
                this.thumbnailsListBox.Visible = false;
            }
            this.panelMagnify.Visible = this.toolStripButtonMagnify.Checked;

            this.SetMode(MEASURE_MODE.VIEW_ONLY, false);
            if (this.cReadOnly == true)
            {
                this.WarnReadOnlyCalibration();
            }
        }
        public void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Requires cParentForm to be set; closes it with OK and flags the close as silent.
            this.cParentForm.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.silentClose = true;
            this.cParentForm.Close();
        }
        public void RemoveMeasurementsCurrentImage()
        {
            if (thumbnailsListBox.Items.Count > 0 && thumbnailsListBox.SelectedIndex > -1 && thumbnailsListBox.SelectedIndex < thumbnailsListBox.Items.Count)
            {
                ((CorvusImageData)thumbnailsListBox.Items[thumbnailsListBox.SelectedIndex]).cMeasurements.Clear();
            }
        }
        /// <summary>
        /// Empties every measurement on the image, and does nothing while the control is hidden.
        /// </summary>
        private void ClearMeasurements(CorvusImageData pImageData, Boolean pClearAngle)
        {
            if (!this.Visible)
            {
                return;
            }

            pImageData.cMeasurements.Clear();
        }
        /// <summary>
        /// Rotates the bitmap a quarter turn and restarts calibration after confirmation when marks
        /// exist. Counter-clockwise adds 270 so cRotation stays within 0–359: 0 counter-clockwise
        /// gives 270, and 270 clockwise gives 360, which wraps to 0.
        /// </summary>
        public void RotateImage(RotateFlipType pType)
        {
            if (this.cImage == null)
            {
                return;
            }
            CorvusImageData i = (CorvusImageData)this.thumbnailsListBox.Items[this.thumbnailsListBox.SelectedIndex];
            if (this.cCalibrationStage > 0 || i.cHasBeenCalibrated)
            {
                string ss = string.Empty;
                if (this.cClearMeasurementsOnCalibrate)
                    ss = string.Format(
                    "Rotating the image will remove {0} measurements (including ANGLE). Do you really want to rotate the image?",this.cDmtDataExists?"RELATED":"ALL"
                );
                else
                    ss = @"Rotating the image will erase all calibration and measured points.  Do you really want to rotate the image?";
                if (CorvusImage_MessageBox.Show(ss,
                    "Rotate?",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2)
                     != DialogResult.Yes)
                {
                    return;
                }
            }

            // calibration is cleared whenever measurements are cleared.
            if (this.cMode != MEASURE_MODE.VIEW_ONLY && this.cMode != MEASURE_MODE.LENS_CALIBRATE)
            {
                if (this.cReadOnly == true) { 
                    WarnReadOnlyCalibration(); 
                }
                this.SetMode(MEASURE_MODE.CALIBRATE, false);
                if (this.cClearMeasurementsOnCalibrate && !this.cReadOnly) {
                    ClearMeasurements(i, true); 
                }
            }

            this.cImage.RotateFlip(pType);
            if (pType == RotateFlipType.Rotate90FlipNone)
            {
                cRotation += 90;
            }
            else
            {
                cRotation += 270;
            }
            while (cRotation >= 360)
            {
                cRotation -= 360;
            }
            while (cRotation < 0)
            {
                cRotation += 360;
            }

            this.ZoomToFit();
            SetFocus(this.thumbnail.Handle);
            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
                g.Dispose();
            }
            this.ShowDBgraphics();
            this.thumbnail.SetImage(this.cImage);
            // The new rotation is written to the image data so it is reapplied on the next load,
            // and the list is repainted.
            if (this.thumbnailsListBox.Items.Count > 0 && this.thumbnailsListBox.SelectedIndex > -1 && this.thumbnailsListBox.SelectedIndex < this.thumbnailsListBox.Items.Count)
            {
                ((CorvusImageData)thumbnailsListBox.Items[thumbnailsListBox.SelectedIndex]).SetRotation(cRotation);
                this.thumbnailsListBox.Invalidate();
                this.thumbnailsListBox.Update();
            }
        }
        public void clockwise90ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.RotateImage(RotateFlipType.Rotate90FlipNone);
        }
        public void counterClockwise90ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.RotateImage(RotateFlipType.Rotate270FlipNone);
        }
        public void toolStripButtonZoomToFit_Click(object sender, EventArgs e)
        {
            try
            {
                this.ZoomToFit();
                using (Graphics g = this.CreateDBgraphics())
                {
                    this.DrawImage(g);
                    g.Dispose();
                }
                this.ShowDBgraphics();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Redraws the frame, then draws the guide as a half-transparent yellow line whose width is
        /// the wire diameter in screen pixels.
        /// </summary>
        public void DrawAlphaBlendedWireSelectionGuide(double pLineWidthInPixels)
        {
            using (Graphics g = this.CreateDBgraphics())
            {
                this.DrawImage(g);
                using (Pen dashedPen = new Pen(Color.FromArgb(128, 255, 255, 40), (float)pLineWidthInPixels))
                {
                    g.DrawLine(dashedPen, this.cWireSelectGuideStart, this.cWireSelectGuideEnd);
                    dashedPen.Dispose();
                }
                g.Dispose();
            }
            this.ShowDBgraphics();
        }

        /// <summary>
        /// The buffer matches the old size, so it is dropped; the next CreateDBgraphics makes one
        /// at the new client size.
        /// </summary>
        public void CorvusImageControl_SizeChanged(object sender, EventArgs e) {
            if (this.cDrawingBuffer != null) {
                this.cDrawingBuffer.Dispose();
                this.cDrawingBuffer = null;
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
        }

        private void panelModeButtons_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                e.Graphics.FillRectangle(Brushes.Ivory, e.ClipRectangle);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the decorated image at half size, reporting failures in a message box.
        /// </summary>
        private void copyImageToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                using (Bitmap bm = this.GetDisplayedImage(2))
                {
                    Clipboard.SetImage(bm);
                }
            }
            catch (Exception X)
            {
                CorvusImage_MessageBox.Show("Error copying to clipboard\n\n" + X.Message, "Clipboard Error");
            }
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            this.toolStripButtonContrastMinus_Click(sender, e);
        }

        /// <summary>
        /// Changes only the default target used for images without their own; the dialog result is
        /// not checked.
        /// </summary>
        private void setTargetTypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectTarget s = new SelectTarget(SelectTarget.SelectionMode.SelectDefaultCvt);
            s.ShowDialog();
        }
        /// <summary>
        /// One entry per listed image, in list order.
        /// </summary>
        public List<CalibrationData> GetCalibrationData()
        {
            List<CalibrationData> cl = new List<CalibrationData>();
            for (int i = 0, iCount = this.GetImageCount(); i < iCount; ++i)
            {
                cl.Add(this.GetImage(i).GetCalibrationData());
            }
            return cl;
        }

        /// <summary>
        /// Shown once per control instance.
        /// </summary>
        private void WarnReadOnlyCalibration()
        {
            if (!this.cHasIssuedCalibrationWarning)
            {
                CorvusImage_MessageBox.Show("Calibration points will not be saved in Read-Only mode.", "Calibration Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.cHasIssuedCalibrationWarning = true;
            }
        }

        private void displayEXIFInformationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CorvusImage_MessageBox.Show(this.cExifData, "EXIF Data");
        }

        private void toolStripDropDownFile_DropDownOpened(object sender, EventArgs e)
        {
            // The EXIF item appears only with an image loaded, and the groundline item only when
            // AllowGroundlineOffset allows it.
            this.displayEXIFInformationToolStripMenuItem.Visible = this.displayEXIFInformationToolStripMenuItem.Enabled = this.cImage != null;
            groundlineOffsetToolStripMenuItem.Visible = groundlineOffsetToolStripMenuItem.Enabled = AllowGroundlineOffset();
        }

        private void copyViewportToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.CopyDBgraphicsToClipboard();
            }
            catch (Exception X)
            {
                CorvusImage_MessageBox.Show(X.Message, "Error Copying to Clipboard");
            }
        }
        /// <summary>
        /// Same rendering as GetDisplayedImage with decorations always on; the view is restored
        /// even when drawing throws.
        /// </summary>
        public Bitmap GetDecoratedImage(float pZoom)
        {
            Bitmap b = new Bitmap(this.cImage, new Size((int)(this.cImage.Width / pZoom), (int)(this.cImage.Height / pZoom)));
            using (Graphics gfx = Graphics.FromImage(b))
            {
                float ol = this.cLeftOffset;
                float ot = this.cTopOffset;
                float oz = this.cZoom;
                this.cLeftOffset = 0;
                this.cTopOffset = 0;
                this.cZoom = pZoom;
                try
                {
                    this.DrawImage(gfx, true);
                }
                catch (Exception X)
                {
                    this.cLeftOffset = ol;
                    this.cTopOffset = ot;
                    this.cZoom = oz;
                    throw X;
                }
                this.cLeftOffset = ol;
                this.cTopOffset = ot;
                this.cZoom = oz;
            }
            return b;
        }

        private void changeCurrentImagesTargetTypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // After confirmation and an OK from the dialog, clears the calibration, stores the
            // chosen target on the image, and reloads it so SetCurrentImage reads that target's
            // distances.
            CorvusImageData cid = this.GetCurrentImageData();
            if (cid.cHasBeenCalibrated == true && this.cClearMeasurementsOnCalibrate)
            {
                if (CorvusImage_MessageBox.Show(string.Format(
                                               "Setting the target type will remove {0} measurements (except ANGLE). Continue?",
                                               this.cDmtDataExists?"RELATED":"ALL"),
                               "Confirm Operation",
                               MessageBoxButtons.YesNo,
                               MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
            }
            SelectTarget s = new SelectTarget(SelectTarget.SelectionMode.SelectCurrentImageCvt);
            if (s.ShowDialog() == DialogResult.OK)
            {
                this.ClearCalibration(this.thumbnailsListBox.SelectedIndex);
                cid.Reset();
                cid.cCVT_Used = s.SelectedCVT;
                this.SetCurrentImage(this.thumbnailsListBox.SelectedIndex);
                if (this.cClearMeasurementsOnCalibrate && !this.cReadOnly) { 
                    ClearMeasurements(cid, false); 
                }
            }
        }

        /// <summary>
        /// Offsets apply only to a loaded Ike image in Height or Arbitrary mode.
        /// </summary>
        bool AllowGroundlineOffset()
        {
            if (cImage != null && cIsIke &&
                (cMode == CorvusImageControl.MEASURE_MODE.HEIGHT ||
                cMode == CorvusImageControl.MEASURE_MODE.ARBITRARY))
            {
                return true;
            }
            return false;
        }

        private void groundlineOffsetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (AllowGroundlineOffset())
            {
                using (Groundline_Offset go = new Groundline_Offset())
                {
                    if (CorvusImageControl.gOffsetUnitsMetric)
                    {
                        go.label2.Text = "Meters";
                    }
                    if (go.ShowDialog() == DialogResult.OK)
                    {
                        this.SetScene();
                        // The entry is in feet, or meters converted with 3.28084, and is stored as
                        // inches in Aux2.Y with X at 0: 1.5 m becomes 4.92 ft and then about 59
                        // inches. All points are written back and saved when auto-save is on.
                        double d = (double)go.numericUpDown1.Value;
                        if (CorvusImageControl.gOffsetUnitsMetric)
                        {
                            d = d * 3.28084;
                        }
                        this.cCalibrationAux2.X = 0;
                        this.cCalibrationAux2.Y = (float)(d * 12);


                        CorvusImageData img = (CorvusImageData)this.thumbnailsListBox.Items[this.thumbnailsListBox.SelectedIndex];
                        img.cHasBeenCalibrated = true;
                        img.SetUpperCalibrationPoint(this.cCalibrationUpper);
                        img.SetMiddleCalibrationPoint(this.cCalibrationMiddle);
                        img.SetLowerCalibrationPoint(this.cCalibrationLower);
                        img.SetAuxCalibrationPoint(this.cCalibrationAux);
                        img.SetAux2CalibrationPoint(this.cCalibrationAux2);
                        img.HasAuxCalibrationPoint = true;
                        img.HasAux2CalibrationPoint = true;
                        img.cCVT_Used = this.cCVTname;
                        img.SetRotation(this.cRotation);
                        if (this.cAutoSaveCalibration && !this.ReadOnly) img.SaveCalibrationPoints(true);
                        this.ReDraw();
                    }
                }
            }
        }

        private void showLabelBackgroundToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Setting cFillSet stops DrawLabel from reading the registry setting over the menu
            // choice.
            this.showLabelBackgroundToolStripMenuItem.Checked = !this.showLabelBackgroundToolStripMenuItem.Checked;
            cFillSet = true;
            this.cFillLabels = this.showLabelBackgroundToolStripMenuItem.Checked;
            this.ReDraw();
        }

        private void showHideLabelsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Hiding labels stops DrawImage's measurement and decoration labels and every
            // DrawLabel call.
            this.showHideLabelsToolStripMenuItem.Checked = !this.showHideLabelsToolStripMenuItem.Checked;
            this.cShowLabels = this.showHideLabelsToolStripMenuItem.Checked;
            this.ReDraw();
        }
        /// <summary>
        /// The bitmaps are freed after the base dispose; the caller's view-only bitmap is disposed
        /// as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (this.cImage != null)
            {
                this.cImage.Dispose();
            }
            if (this.cViewedImage != null)
            {
                this.cViewedImage.Dispose();
            }
        }
    }
}
