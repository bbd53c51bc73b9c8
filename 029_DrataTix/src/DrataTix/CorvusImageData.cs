/*
 * Holds one image's calibration state and annotations, and saves the calibration to a text file in
 * the image's folder with the image's own name and the extension ".imcl". The upper and lower
 * calibration points carry the image rotation in the signs of their coordinates. The
 * Set...CalibrationPoint methods take plain points and EncodeRotation applies cRotation as a sign;
 * the SetEncoded... methods take signed points and DecodeRotation reads cRotation back from them.
 * There are two file layouts: a single comma line of 6, 8 or 10 numbers followed by the CVT name,
 * or a "**RANGEPOLE**" header followed by the CVT, the rotation, the point count and one line per
 * pole point. Saving picks the layout by IsRangePole and loading picks it by the first line, while
 * measurements and decorations are kept in lists beside the calibration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Globalization;

namespace DrataTix
{
    public class CorvusImageData
    {
        public string cImagePath = string.Empty;
        public string cImageName = string.Empty;

        /// <summary>
        /// Stays null until a caller assigns a list; HasControlPoint and the copy constructor both
        /// allow for null.
        /// </summary>
        public List<Decoration> cDecorations;

        /// <summary>
        /// Upper and lower are stored encoded, with rotation in their coordinate signs. Read them
        /// through GetUpper/GetLowerCalibrationPoint for plain magnitudes or through the
        /// GetEncoded... methods for the signed form. The middle point never carries a sign.
        /// </summary>
        private CorvusImageControl.CalibrationPoint cUpperCalibrationPoint = new CorvusImageControl.CalibrationPoint();
        private CorvusImageControl.CalibrationPoint cMiddleCalibrationPoint = new CorvusImageControl.CalibrationPoint();
        private CorvusImageControl.CalibrationPoint cLowerCalibrationPoint = new CorvusImageControl.CalibrationPoint();
        /// <summary>
        /// The aux points count only while HasAuxCalibrationPoint or HasAux2CalibrationPoint is
        /// true. Otherwise they keep their default instances and are neither copied by the copy
        /// constructor nor saved.
        /// </summary>
        private CorvusImageControl.CalibrationPoint cAuxCalibrationPoint = new CorvusImageControl.CalibrationPoint();
        private CorvusImageControl.CalibrationPoint cAux2CalibrationPoint = new CorvusImageControl.CalibrationPoint();

        public bool cEmbeddedImage;

        /// <summary>
        /// Name of the calibration tool used. The text "Range Pole" anywhere in it switches saving
        /// and rotation handling to the range-pole layout.
        /// </summary>
        public string cCVT_Used = string.Empty;
        public DateTime cDateTime;

        public List<Measurement> cMeasurements = new List<Measurement>();

        public bool cHasBeenCalibrated;

        /// <summary>
        /// SetRotation turns this in place so it follows the rotation. The copy constructor does
        /// not carry it over.
        /// </summary>
        public Image cThumbnailImage;

        /// <summary>
        /// Rotation in degrees. EncodeRotation normalizes it into 0..359, and only 90, 180 and 270
        /// leave a mark in the point signs.
        /// </summary>
        private int cRotation;

        /// <summary>
        /// Ordered from lower to upper: LoadRangePole takes index 0 as the lower point and the last
        /// entry as the upper point. It is null for legacy calibrations and after Reset.
        /// </summary>
        public List<CorvusImageControl.CalibrationPoint> cRangePoleCalibrationPoints;

        public bool HasAuxCalibrationPoint;
        public bool HasAux2CalibrationPoint;

        /// <summary>
        /// Starts uncalibrated at rotation 0, with every point at its default value and no
        /// thumbnail; cDecorations and cRangePoleCalibrationPoints stay null.
        /// </summary>
        public CorvusImageData()
        {
            this.cDateTime = System.DateTime.Now;
            this.cImagePath = string.Empty;
            this.cImageName = string.Empty;
            this.cUpperCalibrationPoint = new CorvusImageControl.CalibrationPoint();
            this.cMiddleCalibrationPoint = new CorvusImageControl.CalibrationPoint();
            this.cLowerCalibrationPoint = new CorvusImageControl.CalibrationPoint();
            this.cHasBeenCalibrated = false;
            this.cRotation = 0;

            this.cThumbnailImage = null;
        }


        /// <summary>
        /// Every calibration point and decoration is copied fresh, but the Measurement objects are
        /// shared, so editing one through either instance changes both. The thumbnail is not
        /// copied, and an empty range-pole list in pOrig leaves this list null.
        /// </summary>
        public CorvusImageData(CorvusImageData pOrig)
        {
            this.cEmbeddedImage = pOrig.cEmbeddedImage;
            this.cCVT_Used = pOrig.cCVT_Used;
            this.cDateTime = pOrig.cDateTime;
            this.cImagePath = pOrig.cImagePath;
            this.cImageName = pOrig.cImageName;
            this.cUpperCalibrationPoint = pOrig.cUpperCalibrationPoint.Copy();
            this.cMiddleCalibrationPoint = pOrig.cMiddleCalibrationPoint.Copy();
            this.cLowerCalibrationPoint = pOrig.cLowerCalibrationPoint.Copy();
            if (pOrig.cRangePoleCalibrationPoints != null && pOrig.cRangePoleCalibrationPoints.Count > 0)
            {
                this.cRangePoleCalibrationPoints = new List<CorvusImageControl.CalibrationPoint>();
                foreach (CorvusImageControl.CalibrationPoint p in pOrig.cRangePoleCalibrationPoints)
                {
                    this.cRangePoleCalibrationPoints.Add(p.Copy());
                }
            }
            // When the flag is false the aux point keeps the default instance from the field
            // initializer and the flag stays false.
            if (pOrig.HasAuxCalibrationPoint)
            {
                this.cAuxCalibrationPoint = pOrig.cAuxCalibrationPoint.Copy();
                this.HasAuxCalibrationPoint = pOrig.HasAuxCalibrationPoint;
            }
            if (pOrig.HasAux2CalibrationPoint)
            {
                this.cAux2CalibrationPoint = pOrig.cAux2CalibrationPoint.Copy();
                this.HasAux2CalibrationPoint = pOrig.HasAux2CalibrationPoint;
            }
            this.cHasBeenCalibrated = pOrig.cHasBeenCalibrated;
            this.cRotation = pOrig.cRotation;
            this.cThumbnailImage = null;
            // The list is already empty from its field initializer here, and the loop adds pOrig's
            // Measurement references rather than new objects.
            this.cMeasurements.Clear();
            foreach (Measurement m in pOrig.cMeasurements)
            {
                this.cMeasurements.Add(m);
            }
            if (pOrig.cDecorations != null)
            {
                this.cDecorations = new List<Decoration>();
                foreach (Decoration d in pOrig.cDecorations)
                {
                    Decoration d2 = new Decoration(d);
                    this.cDecorations.Add(d2);
                }
            }
        }

        /// <summary>
        /// Reads the .imcl file beside cImagePath into this object, if the file exists. Every
        /// failure is swallowed by the empty catches, such as a path without a folder, an
        /// unreadable file or a malformed number. After a failure the object keeps whatever had
        /// been set before the error.
        /// </summary>
        public void LoadCalibrationPoints()
        {
            try
            {
                string mFileName = Path.Combine(Path.GetDirectoryName(this.cImagePath), Path.GetFileNameWithoutExtension(this.cImagePath) + ".imcl");
                FileInfo mFileInfo = new FileInfo(mFileName);

                if (mFileInfo.Exists)
                {
                    StreamReader mSr = new StreamReader(mFileName);
                    try
                    {
                        string mS = mSr.ReadLine();
                        // The marker line selects the range-pole layout. An empty file gives null
                        // here instead, whose Split throws into the inner catch and leaves the
                        // object unchanged.
                        if (mS == "**RANGEPOLE**")
                        {
                            this.LoadRangePole(this, mSr);
                        }
                        else
                        {
                            // Legacy order is upper X,Y, middle X,Y, lower X,Y, then optionally
                            // aux X,Y and aux2 X,Y. Any X may end in "e0" to flag an estimated
                            // point; as an exponent of zero it leaves the parsed number unchanged,
                            // so "-512.5e0" reads as -512.5. A line with another token count is
                            // skipped and only the CVT line is read.
                            string[] mTokens = mS.Split(new char[1] { ',' });

                            if (mTokens.Length == 6 || mTokens.Length == 8 || mTokens.Length == 10)
                            {
                                CorvusImageControl.CalibrationPoint mUpperCalibrationPoint = new CorvusImageControl.CalibrationPoint();
                                CorvusImageControl.CalibrationPoint mMiddleCalibrationPoint = new CorvusImageControl.CalibrationPoint();
                                CorvusImageControl.CalibrationPoint mLowerCalibrationPoint = new CorvusImageControl.CalibrationPoint();

                                mUpperCalibrationPoint.X = (float)Convert.ToDouble(mTokens[0], CultureInfo.InvariantCulture);
                                mUpperCalibrationPoint.Y = (float)Convert.ToDouble(mTokens[1], CultureInfo.InvariantCulture);
                                mMiddleCalibrationPoint.X = (float)Convert.ToDouble(mTokens[2], CultureInfo.InvariantCulture);
                                mMiddleCalibrationPoint.Y = (float)Convert.ToDouble(mTokens[3], CultureInfo.InvariantCulture);
                                mLowerCalibrationPoint.X = (float)Convert.ToDouble(mTokens[4], CultureInfo.InvariantCulture);
                                mLowerCalibrationPoint.Y = (float)Convert.ToDouble(mTokens[5], CultureInfo.InvariantCulture);
                                mUpperCalibrationPoint.AorE = DecodeAorE(mTokens[0]);
                                mMiddleCalibrationPoint.AorE = DecodeAorE(mTokens[2]);
                                mLowerCalibrationPoint.AorE = DecodeAorE(mTokens[4]);

                                // The three main points are applied only when all six coordinates
                                // have magnitude above 10. An upper point of (-512.5, 300) passes,
                                // but a lower point of (4, 300) rejects all three and leaves
                                // cHasBeenCalibrated unchanged. The aux points below are applied
                                // either way.
                                if (Math.Abs(mUpperCalibrationPoint.X) > 10 && Math.Abs(mUpperCalibrationPoint.Y) > 10 && Math.Abs(mMiddleCalibrationPoint.X) > 10 && Math.Abs(mMiddleCalibrationPoint.Y) > 10 && Math.Abs(mLowerCalibrationPoint.X) > 10 && Math.Abs(mLowerCalibrationPoint.Y) > 10)
                                {
                                    // The encoded setters are used because the file holds signed
                                    // coordinates. Each call re-derives cRotation, so after the
                                    // lower point is set it reflects the signs of both upper and
                                    // lower.
                                    this.SetEncodedUpperCalibrationPoint(mUpperCalibrationPoint);
                                    this.SetMiddleCalibrationPoint(mMiddleCalibrationPoint);
                                    this.SetEncodedLowerCalibrationPoint(mLowerCalibrationPoint);
                                    this.cHasBeenCalibrated = true;
                                }

                                // Cleared before the token count is checked, so aux state from an
                                // earlier load does not survive a shorter line.
                                this.HasAuxCalibrationPoint = false;

                                if (mTokens.Length == 8 || mTokens.Length == 10)
                                {
                                    CorvusImageControl.CalibrationPoint mAuxCalibrationPoint = new CorvusImageControl.CalibrationPoint();
                                    mAuxCalibrationPoint.X = (float)Convert.ToDouble(mTokens[6], CultureInfo.InvariantCulture);
                                    mAuxCalibrationPoint.Y = (float)Convert.ToDouble(mTokens[7], CultureInfo.InvariantCulture);
                                    mAuxCalibrationPoint.AorE = DecodeAorE(mTokens[6]);

                                    this.HasAuxCalibrationPoint = true;

                                    this.SetAuxCalibrationPoint(mAuxCalibrationPoint);
                                }
                                this.HasAux2CalibrationPoint = false;
                                if (mTokens.Length == 10)
                                {
                                    CorvusImageControl.CalibrationPoint mAux2CalibrationPoint = new CorvusImageControl.CalibrationPoint();
                                    mAux2CalibrationPoint.X = (float)Convert.ToDouble(mTokens[8], CultureInfo.InvariantCulture);
                                    mAux2CalibrationPoint.Y = (float)Convert.ToDouble(mTokens[9], CultureInfo.InvariantCulture);
                                    mAux2CalibrationPoint.AorE = DecodeAorE(mTokens[8]);

                                    this.HasAux2CalibrationPoint = true;

                                    this.SetAux2CalibrationPoint(mAux2CalibrationPoint);
                                }
                            }
                            // The second line is the optional CVT name. If it is absent the CVT is
                            // empty, which makes IsRangePole false.
                            mS = mSr.ReadLine();
                            if (mS == null)
                            {
                                this.cCVT_Used = string.Empty;
                            }
                            else
                            {
                                this.cCVT_Used = mS.Trim();
                            }
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        mSr.Close();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Passes the stored point objects themselves, with rotation still encoded in the upper and
        /// lower signs. The aux points are passed whether or not their flags are set.
        /// </summary>
        public CalibrationData GetCalibrationData()
        {
            return new CalibrationData(this.cImagePath, this.cCVT_Used, this.cUpperCalibrationPoint, this.cMiddleCalibrationPoint, this.cLowerCalibrationPoint, cAuxCalibrationPoint, cAux2CalibrationPoint, this.cHasBeenCalibrated);
        }

        /// <summary>
        /// Suffix appended to a saved X value: "e0" for an estimated point, nothing for an actual
        /// one. DecodeAorE reads it back on load.
        /// </summary>
        private string EncodeAorE(CorvusImageControl.CalibrationPoint pAorE)
        {
            if (pAorE.AorE == CorvusImageControl.CalibrationPoint.ActualOrEstimated.ESTIMATED)
            {
                return "e0";
            }
            return string.Empty;
        }

        /// <summary>
        /// Case-insensitive and ignores surrounding spaces, so "12.5e0" and "12.5E0 " are estimated
        /// and "12.5" is actual.
        /// </summary>
        private CorvusImageControl.CalibrationPoint.ActualOrEstimated DecodeAorE(string pToken)
        {
            if (pToken.ToUpper().Trim().EndsWith("E0"))
            {
                return CorvusImageControl.CalibrationPoint.ActualOrEstimated.ESTIMATED;
            }
            return CorvusImageControl.CalibrationPoint.ActualOrEstimated.ACTUAL;
        }

        /// <summary>
        /// Saves in the layout that matches IsRangePole; pForceSave rewrites the file even when its
        /// contents already match. A full garbage collection runs and pending finalizers are waited
        /// for before any file is opened.
        /// </summary>
        public void SaveCalibrationPoints(bool pForceSave = false)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();

            if (this.IsRangePole)
            {
                SaveCalibrationPointsRangePole(pForceSave);
            }
            else
            {
                this.SaveCalibrationPointsLegacy(pForceSave);
            }
        }

        /// <summary>
        /// String.Contains is an ordinal, case-sensitive match, so "range pole" in lower case does
        /// not count.
        /// </summary>
        public Boolean IsRangePole
        {
            get
            {
                return this.cCVT_Used.Contains("Range Pole");
            }
        }
        /// <summary>
        /// This rewrites the range-pole file only when the CVT, the rotation, the point count, or any point (over
        /// 0.01 in X or Y, or a changed AorE) differs from what is on disk, or when pForceSave is
        /// set. An uncalibrated image has its file deleted.
        /// </summary>
        private void SaveCalibrationPointsRangePole(bool pForceSave)
        {
            try
            {
                // Same path rule as the legacy layout, so both layouts share one .imcl file per
                // image.
                string mFileName = Path.Combine(Path.GetDirectoryName(this.cImagePath), Path.GetFileNameWithoutExtension(this.cImagePath) + ".imcl");

                if (this.cHasBeenCalibrated)
                {
                    bool mNewCalibration = true;

                    try
                    {
                        if (File.Exists(mFileName))
                        {
                            using (StreamReader mSr = new StreamReader(mFileName))
                            {
                                string mS = mSr.ReadLine();
                                if (mS == "**RANGEPOLE**")
                                {
                                    // Loads the file into a throwaway instance, so the comparison
                                    // cannot disturb this object's points or rotation.
                                    CorvusImageData mDataCheck = new CorvusImageData();
                                    this.LoadRangePole(mDataCheck, mSr);
                                    // A mismatch in CVT, rotation or count leaves mNewCalibration
                                    // true. Only when all three match is each point compared, and
                                    // any single differing point sets it back to true.
                                    if (mDataCheck.cCVT_Used == this.cCVT_Used && mDataCheck.cRotation == this.cRotation && mDataCheck.cRangePoleCalibrationPoints.Count == this.cRangePoleCalibrationPoints.Count)
                                    {
                                        mNewCalibration = false;
                                        for (int i = 0; i < this.cRangePoleCalibrationPoints.Count; i++)
                                        {
                                            if (Math.Abs(mDataCheck.cRangePoleCalibrationPoints[i].X - this.cRangePoleCalibrationPoints[i].X) > 0.01) mNewCalibration = true;
                                            if (Math.Abs(mDataCheck.cRangePoleCalibrationPoints[i].Y - this.cRangePoleCalibrationPoints[i].Y) > 0.01) mNewCalibration = true;
                                            if (mDataCheck.cRangePoleCalibrationPoints[i].AorE != this.cRangePoleCalibrationPoints[i].AorE) mNewCalibration = true;
                                        }
                                    }

                                }
                            }
                        }
                    }
                    catch
                    {
                        // An unreadable or malformed existing file counts as changed and is
                        // rewritten.
                        mNewCalibration = true;

                    }
                    if (mNewCalibration | pForceSave)
                    {
                        try
                        {
                            if (File.Exists(mFileName))
                            {
                                // The attribute is cleared first so a read-only file can be
                                // deleted. A failed delete is ignored, and the StreamWriter below
                                // then either overwrites the file or throws into the outer catch.
                                File.SetAttributes(mFileName, FileAttributes.Normal);
                                File.Delete(mFileName);
                            }
                        }
                        catch
                        {
                        }

                        using (StreamWriter mSw = new StreamWriter(mFileName))
                        {
                            // Written in the order LoadRangePole reads it: marker, CVT, rotation,
                            // count, then "X,Y,AorE" per point with the enum name, e.g.
                            // "120.5,880,ESTIMATED".
                            mSw.WriteLine("**RANGEPOLE**");
                            mSw.WriteLine(this.cCVT_Used);
                            mSw.WriteLine(this.cRotation.ToString());
                            mSw.WriteLine(this.cRangePoleCalibrationPoints.Count.ToString());
                            foreach (CorvusImageControl.CalibrationPoint p in this.cRangePoleCalibrationPoints)
                            {
                                mSw.Write(p.X.ToString(CultureInfo.InvariantCulture));
                                mSw.Write(",");
                                mSw.Write(p.Y.ToString(CultureInfo.InvariantCulture));
                                mSw.Write(",");
                                mSw.WriteLine(p.AorE.ToString());
                            }
                        }
                    }
                }
                else
                {
                    try
                    {
                        File.Delete(mFileName);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Reads the lines after the marker into pData, then sets the main points from the list.
        /// Upper is the last point, middle the one at (count - 1) / 2 and lower the first, so 5
        /// points give indices 4, 2 and 0 and 4 points give 3, 1 and 0. Rotation is read before the
        /// points are set because SetUpper/SetLowerCalibrationPoint encode it into their signs. A
        /// count of zero throws at index -1, leaving pData partly filled.
        /// </summary>
        private void LoadRangePole(CorvusImageData pData, StreamReader pSr)
        {
            pData.cCVT_Used = pSr.ReadLine();
            pData.cRotation = Convert.ToInt32(pSr.ReadLine());
            int mPointCount = Convert.ToInt32(pSr.ReadLine());
            pData.cRangePoleCalibrationPoints = new List<CorvusImageControl.CalibrationPoint>();
            for (int n = 0; n < mPointCount; n++)
            {
                string[] mLine = pSr.ReadLine().Split(new char[] { ',' });
                CorvusImageControl.CalibrationPoint p = new CorvusImageControl.CalibrationPoint();
                p.X = Convert.ToDouble(mLine[0], CultureInfo.InvariantCulture);
                p.Y = Convert.ToDouble(mLine[1], CultureInfo.InvariantCulture);
                p.AorE = CorvusImageControl.CalibrationPoint.ActualOrEstimated.ACTUAL;
                // A third field starting with "EST" (case-sensitive) marks an estimated point;
                // anything else is actual. A line with fewer than three fields throws.
                if (mLine[2].StartsWith("EST")) p.AorE = CorvusImageControl.CalibrationPoint.ActualOrEstimated.ESTIMATED;
                pData.cRangePoleCalibrationPoints.Add(p);
            }
            pData.SetUpperCalibrationPoint(pData.cRangePoleCalibrationPoints[pData.cRangePoleCalibrationPoints.Count - 1]);
            pData.SetMiddleCalibrationPoint(pData.cRangePoleCalibrationPoints[(pData.cRangePoleCalibrationPoints.Count - 1) / 2]);
            pData.SetLowerCalibrationPoint(pData.cRangePoleCalibrationPoints[0]);
            pData.cHasBeenCalibrated = true;
        }

        /// <summary>
        /// Only the three main points are compared, not the aux points, the AorE flags or the CVT.
        /// A change to only those is written just when pForceSave is set.
        /// </summary>
        private void SaveCalibrationPointsLegacy(bool pForceSave)
        {
            try
            {
                string mFileName = Path.Combine(Path.GetDirectoryName(this.cImagePath), Path.GetFileNameWithoutExtension(this.cImagePath) + ".imcl");

                if (this.cHasBeenCalibrated)
                {
                    bool mNewCalibration = true;

                    try
                    {
                        if (File.Exists(mFileName))
                        {
                            using (StreamReader mSr = new StreamReader(mFileName))
                            {
                                string mS = mSr.ReadLine();
                                string[] mTokens = mS.Split(new char[1] { ',' });
                                // A range-pole file's marker line splits into one token and fails
                                // this check, so switching an image to this layout always rewrites
                                // the file.
                                if (mTokens.Length == 6 || mTokens.Length == 8 || mTokens.Length == 10)
                                {
                                    CorvusImageControl.CalibrationPoint mUpperCalibrationPoint = new CorvusImageControl.CalibrationPoint();
                                    CorvusImageControl.CalibrationPoint mMiddleCalibrationPoint = new CorvusImageControl.CalibrationPoint();
                                    CorvusImageControl.CalibrationPoint mLowerCalibrationPoint = new CorvusImageControl.CalibrationPoint();

                                    mUpperCalibrationPoint.X = (float)Convert.ToDouble(mTokens[0], CultureInfo.InvariantCulture);
                                    mUpperCalibrationPoint.Y = (float)Convert.ToDouble(mTokens[1], CultureInfo.InvariantCulture);
                                    mMiddleCalibrationPoint.X = (float)Convert.ToDouble(mTokens[2], CultureInfo.InvariantCulture);
                                    mMiddleCalibrationPoint.Y = (float)Convert.ToDouble(mTokens[3], CultureInfo.InvariantCulture);
                                    mLowerCalibrationPoint.X = (float)Convert.ToDouble(mTokens[4], CultureInfo.InvariantCulture);
                                    mLowerCalibrationPoint.Y = (float)Convert.ToDouble(mTokens[5], CultureInfo.InvariantCulture);

                                    CorvusImageControl.CalibrationPoint mUcp = this.GetEncodedUpperCalibrationPoint();
                                    CorvusImageControl.CalibrationPoint mMcp = this.GetMiddleCalibrationPoint();
                                    CorvusImageControl.CalibrationPoint mLcp = this.GetEncodedLowerCalibrationPoint();

                                    // The points are compared in encoded form, so a change of
                                    // rotation alone flips a sign and counts as a new calibration.
                                    if (Math.Abs(mUcp.X - mUpperCalibrationPoint.X) < 0.01 &&
                                        Math.Abs(mUcp.Y - mUpperCalibrationPoint.Y) < 0.01 &&
                                        Math.Abs(mMcp.X - mMiddleCalibrationPoint.X) < 0.01 &&
                                        Math.Abs(mMcp.Y - mMiddleCalibrationPoint.Y) < 0.01 &&
                                        Math.Abs(mLcp.X - mLowerCalibrationPoint.X) < 0.01 &&
                                        Math.Abs(mLcp.Y - mLowerCalibrationPoint.Y) < 0.01)
                                    {
                                        mNewCalibration = false;
                                    }
                                }
                                mSr.Close();
                            }
                        }
                    }
                    catch
                    {
                    }

                    if (mNewCalibration | pForceSave)
                    {
                        try
                        {
                            if (File.Exists(mFileName))
                            {
                                File.SetAttributes(mFileName, FileAttributes.Normal);
                                File.Delete(mFileName);
                            }
                        }
                        catch
                        {
                        }

                        using (StreamWriter mSw = new StreamWriter(mFileName))
                        {
                            CorvusImageControl.CalibrationPoint mUcp = this.GetEncodedUpperCalibrationPoint();
                            CorvusImageControl.CalibrationPoint mMcp = this.GetMiddleCalibrationPoint();
                            CorvusImageControl.CalibrationPoint mLcp = this.GetEncodedLowerCalibrationPoint();
                            // Aux and then aux2 are appended after lower Y, filling token
                            // positions 6 to 9 that LoadCalibrationPoints reads them from.
                            string mAuxAndAux2 = "";
                            if (HasAuxCalibrationPoint == true)
                            {
                                CorvusImageControl.CalibrationPoint mAux = this.GetAuxCalibrationPoint();
                                mAuxAndAux2 = mAuxAndAux2 + "," + mAux.X.ToString(CultureInfo.InvariantCulture) +
                                    this.EncodeAorE(mAux) + "," +
                                    mAux.Y.ToString(CultureInfo.InvariantCulture);
                            }
                            if (HasAux2CalibrationPoint == true)
                            {
                                CorvusImageControl.CalibrationPoint mAux2 = this.GetAux2CalibrationPoint();
                                mAuxAndAux2 = mAuxAndAux2 + "," + mAux2.X.ToString(CultureInfo.InvariantCulture) +
                                    this.EncodeAorE(mAux2) + "," +
                                    mAux2.Y.ToString(CultureInfo.InvariantCulture);
                            }

                            // Each X gets its AorE suffix before its comma, e.g. an estimated
                            // upper at (-512.5, 300) with plain middle and lower gives
                            // "-512.5e0,300,600,400,700,500".
                            string mLine1 = mUcp.X.ToString(CultureInfo.InvariantCulture) + this.EncodeAorE(mUcp) + "," +
                                mUcp.Y.ToString(CultureInfo.InvariantCulture) + "," +
                                mMcp.X.ToString(CultureInfo.InvariantCulture) + this.EncodeAorE(mMcp) + "," +
                                mMcp.Y.ToString(CultureInfo.InvariantCulture) + "," +
                                mLcp.X.ToString(CultureInfo.InvariantCulture) + this.EncodeAorE(mLcp) + "," +
                                mLcp.Y.ToString(CultureInfo.InvariantCulture) + mAuxAndAux2;

                            mSw.WriteLine(mLine1);

                            // The CVT line is written only when it is non-blank.
                            // LoadCalibrationPoints treats a missing second line as an empty CVT.
                            if (this.cCVT_Used.Trim() != string.Empty)
                            {
                                mSw.WriteLine(this.cCVT_Used);
                            }
                            mSw.Close();
                        }
                    }

                }
                else
                {
                    try
                    {
                        File.Delete(mFileName);
                    }
                    catch
                    {
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears the calibrated flag and the range-pole list but leaves the point values and
        /// rotation. The next save then deletes the file.
        /// </summary>
        public void Reset()
        {
            this.cHasBeenCalibrated = false;

            this.cRangePoleCalibrationPoints = null;
        }

        /// <summary>
        /// Returns a new point with the rotation signs stripped. GetEncodedUpperCalibrationPoint
        /// keeps them.
        /// </summary>
        public CorvusImageControl.CalibrationPoint GetUpperCalibrationPoint()
        {
            return new CorvusImageControl.CalibrationPoint(Math.Abs(this.cUpperCalibrationPoint.X), Math.Abs(this.cUpperCalibrationPoint.Y), this.cUpperCalibrationPoint.AorE);
        }

        public CorvusImageControl.CalibrationPoint GetLowerCalibrationPoint()
        {
            return new CorvusImageControl.CalibrationPoint(Math.Abs(this.cLowerCalibrationPoint.X), Math.Abs(this.cLowerCalibrationPoint.Y), this.cLowerCalibrationPoint.AorE);
        }

        public CorvusImageControl.CalibrationPoint GetMiddleCalibrationPoint()
        {
            return this.cMiddleCalibrationPoint.Copy();
        }

        /// <summary>
        /// Stores a Copy of pPoint. Unlike upper and lower, setting the middle point leaves the
        /// rotation untouched.
        /// </summary>
        public void SetMiddleCalibrationPoint(CorvusImageControl.CalibrationPoint pPoint)
        {
            this.cMiddleCalibrationPoint = pPoint.Copy();
        }
        /// <summary>
        /// True when upper matches middle, aux and lower by CalibrationPoint.SameAs, and lower has
        /// non-zero X and Y. The points are compared as stored, so the rotation signs take part.
        /// </summary>
        public bool IsIkeCalibration
        {
            get
            {
                bool mMiddleMatch = this.cUpperCalibrationPoint.SameAs(this.cMiddleCalibrationPoint);
                bool mAuxMatch = this.cUpperCalibrationPoint.SameAs(this.cAuxCalibrationPoint);
                bool mLowerMatch = this.cUpperCalibrationPoint.SameAs(this.cLowerCalibrationPoint);
                bool mLowerNotZero = (this.cLowerCalibrationPoint.X != 0 && this.cLowerCalibrationPoint.Y != 0);
                return mMiddleMatch & mAuxMatch & mLowerMatch & mLowerNotZero;
            }
        }

        /// <summary>
        /// False when the list is null or empty; otherwise true as soon as one decoration is
        /// flagged as a control point.
        /// </summary>
        public bool HasControlPoint
        {
            get
            {
                if (this.cDecorations != null)
                {
                    foreach (Decoration mDecoration in this.cDecorations)
                    {
                        if (mDecoration.cIsControlPoint)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public void SetAuxCalibrationPoint(CorvusImageControl.CalibrationPoint pPoint)
        {
            this.cAuxCalibrationPoint = pPoint.Copy();
        }

        public CorvusImageControl.CalibrationPoint GetAuxCalibrationPoint()
        {
            return this.cAuxCalibrationPoint.Copy();
        }
        public void SetAux2CalibrationPoint(CorvusImageControl.CalibrationPoint pPoint)
        {
            this.cAux2CalibrationPoint = pPoint.Copy();
        }

        public CorvusImageControl.CalibrationPoint GetAux2CalibrationPoint()
        {
            return this.cAux2CalibrationPoint.Copy();
        }

        /// <summary>
        /// Signed form, as it is written to the legacy file.
        /// </summary>
        public CorvusImageControl.CalibrationPoint GetEncodedUpperCalibrationPoint()
        {
            return new CorvusImageControl.CalibrationPoint(this.cUpperCalibrationPoint.X, this.cUpperCalibrationPoint.Y, this.cUpperCalibrationPoint.AorE);
        }

        public CorvusImageControl.CalibrationPoint GetEncodedLowerCalibrationPoint()
        {
            return new CorvusImageControl.CalibrationPoint(this.cLowerCalibrationPoint.X, this.cLowerCalibrationPoint.Y, this.cLowerCalibrationPoint.AorE);
        }

        /// <summary>
        /// For points from a file or other encoded source: stores a copy and re-derives cRotation
        /// from the signs.
        /// </summary>
        public void SetEncodedUpperCalibrationPoint(CorvusImageControl.CalibrationPoint pPoint)
        {
            this.cUpperCalibrationPoint = pPoint.Copy();
            this.DecodeRotation();
        }

        public void SetEncodedLowerCalibrationPoint(CorvusImageControl.CalibrationPoint pPoint)
        {
            this.cLowerCalibrationPoint = pPoint.Copy();
            this.DecodeRotation();
        }

        /// <summary>
        /// For plain points: stores a copy, then applies the current cRotation as a sign,
        /// overwriting any sign pPoint had.
        /// </summary>
        public void SetUpperCalibrationPoint(CorvusImageControl.CalibrationPoint pPoint)
        {
            this.cUpperCalibrationPoint = pPoint.Copy();
            this.EncodeRotation();
        }

        public void SetLowerCalibrationPoint(CorvusImageControl.CalibrationPoint pPoint)
        {
            this.cLowerCalibrationPoint = pPoint.Copy();
            this.EncodeRotation();
        }

        /// <summary>
        /// Undoes the old rotation on the thumbnail with the inverse turn, then applies the new
        /// one, e.g. from 90 to 180 the thumbnail turns 270 then 180. EncodeRotation then
        /// normalizes the rotation and writes it into the point signs.
        /// </summary>
        public void SetRotation(int pRotation)
        {
            if (this.cThumbnailImage != null)
            {
                switch (this.cRotation)
                {
                    case 90: this.cThumbnailImage.RotateFlip(RotateFlipType.Rotate270FlipNone); break;
                    case 180: this.cThumbnailImage.RotateFlip(RotateFlipType.Rotate180FlipNone); break;
                    case 270: this.cThumbnailImage.RotateFlip(RotateFlipType.Rotate90FlipNone); break;
                    default: break;
                }
            }
            this.cRotation = pRotation;
            if (this.cThumbnailImage != null)
            {
                switch (this.cRotation)
                {
                    case 90: this.cThumbnailImage.RotateFlip(RotateFlipType.Rotate90FlipNone); break;
                    case 180: this.cThumbnailImage.RotateFlip(RotateFlipType.Rotate180FlipNone); break;
                    case 270: this.cThumbnailImage.RotateFlip(RotateFlipType.Rotate270FlipNone); break;
                    default: break;
                }
            }
            this.EncodeRotation();
        }

        /// <summary>
        /// For legacy data the rotation is re-read from the point signs on every call. Range-pole
        /// data keeps the stored value read from its file.
        /// </summary>
        public int GetRotation()
        {
            if (!this.IsRangePole) this.DecodeRotation();
            return this.cRotation;
        }

        /// <summary>
        /// Both points at the origin are moved to 4000 because a negated zero still tests as not
        /// below zero and could not carry a rotation. Normalization maps 450 to 90 and -90 to 270.
        /// Exactly one coordinate is negated per rotation: upper X for 90, upper Y for 180, lower X
        /// for 270. Any other value, such as 45, leaves all coordinates positive and later decodes
        /// to 0.
        /// </summary>
        private void EncodeRotation()
        {
            if (this.cUpperCalibrationPoint.X == 0 && this.cUpperCalibrationPoint.Y == 0 && this.cLowerCalibrationPoint.X == 0 && this.cLowerCalibrationPoint.Y == 0)
            {
                this.cUpperCalibrationPoint.X = 4000;
                this.cUpperCalibrationPoint.Y = 4000;
                this.cLowerCalibrationPoint.X = 4000;
                this.cLowerCalibrationPoint.Y = 4000;
            }

            this.cUpperCalibrationPoint.X = Math.Abs(this.cUpperCalibrationPoint.X);
            this.cUpperCalibrationPoint.Y = Math.Abs(this.cUpperCalibrationPoint.Y);
            this.cLowerCalibrationPoint.X = Math.Abs(this.cLowerCalibrationPoint.X);
            this.cLowerCalibrationPoint.Y = Math.Abs(this.cLowerCalibrationPoint.Y);

            while (this.cRotation >= 360)
            {
                this.cRotation -= 360;
            }

            while (this.cRotation < 0)
            {
                this.cRotation += 360;
            }

            if (this.cRotation == 90)
            {
                this.cUpperCalibrationPoint.X = -this.cUpperCalibrationPoint.X;
            }
            else
            {
                if (this.cRotation == 180)
                {
                    this.cUpperCalibrationPoint.Y = -this.cUpperCalibrationPoint.Y;
                }
                else
                {
                    if (this.cRotation == 270)
                    {
                        this.cLowerCalibrationPoint.X = -this.cLowerCalibrationPoint.X;
                    }
                }
            }
        }

        /// <summary>
        /// Checks in the same priority EncodeRotation uses: upper X negative gives 90, else upper Y
        /// negative gives 180, else lower X negative gives 270, else 0. A file point with several
        /// negative coordinates resolves to the first match.
        /// </summary>
        private void DecodeRotation()
        {
            this.cRotation = 0;

            if (this.cUpperCalibrationPoint.X < 0)
            {
                this.cRotation = 90;
            }
            else
            {
                if (this.cUpperCalibrationPoint.Y < 0)
                {
                    this.cRotation = 180;
                }
                else
                {
                    if (this.cLowerCalibrationPoint.X < 0)
                    {
                        this.cRotation = 270;
                    }
                }
            }
        }

        /// <summary>
        /// Labels act as keys: the first measurement with an equal label (ordinal, case-sensitive
        /// ==) gets the new point and colour. Otherwise a new measurement is appended.
        /// </summary>
        public void AddMeasurement(PointF pPoint, string pLabel, Color pColor)
        {
            foreach (Measurement mMeasurement in this.cMeasurements)
            {
                if (mMeasurement.cLabel == pLabel)
                {
                    mMeasurement.cPixelPoint = pPoint;
                    mMeasurement.cColor = pColor;
                    return;
                }
            }
            Measurement mNew = new Measurement();
            mNew.cPixelPoint = pPoint;
            mNew.cLabel = pLabel;
            mNew.cColor = pColor;
            this.cMeasurements.Add(mNew);
        }

        /// <summary>
        /// Removes only the first measurement with the label. The break is required because
        /// continuing a foreach after Remove would throw InvalidOperationException.
        /// </summary>
        public void RemoveMeasurement(string pLabel)
        {
            foreach (Measurement mMeasurement in this.cMeasurements)
            {
                if (mMeasurement.cLabel == pLabel)
                {
                    this.cMeasurements.Remove(mMeasurement);
                    break;
                }
            }
        }

        /// <summary>
        /// A set of points with text, colour and font size. cIsControlPoint is the flag
        /// HasControlPoint looks for.
        /// </summary>
        public class Decoration
        {
            public PointF[] cPoints = new PointF[0];
            public string cText = string.Empty;
            public String cExternalId = string.Empty;
            public Color cColor = Color.Black;
            public double cFontSize = 10;
            public bool cIsControlPoint = false;
            public double cControlPointDeltaHeight = 0;

            /// <summary>
            /// A null pOrig yields a default decoration. Otherwise the points array is rebuilt
            /// element by element, so the copy does not share the array with pOrig.
            /// </summary>
            public Decoration(Decoration pOrig)
            {
                if (pOrig != null)
                {
                    this.cIsControlPoint = pOrig.cIsControlPoint;
                    this.cControlPointDeltaHeight = pOrig.cControlPointDeltaHeight;
                    this.cFontSize = pOrig.cFontSize;
                    this.cColor = pOrig.cColor;
                    this.cText = pOrig.cText;
                    this.cColor = pOrig.cColor;
                    this.cExternalId = pOrig.cExternalId;
                    this.cPoints = new PointF[pOrig.cPoints.Length];
                    for (int i = 0; i < pOrig.cPoints.Length; i++)
                    {
                        this.cPoints[i] = new PointF(pOrig.cPoints[i].X, pOrig.cPoints[i].Y);
                    }
                }
            }
        }

        /// <summary>
        /// A labelled pixel position and colour; AddMeasurement keeps at most one per label.
        /// </summary>
        public class Measurement
        {
            public PointF cPixelPoint;
            public string cLabel;
            public Color cColor;

            public Measurement()
            {
            }
        }
    }
}
