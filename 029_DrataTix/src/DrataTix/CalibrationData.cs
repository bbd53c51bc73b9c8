/*
 * Holds the calibration recorded for one image: its path, a string naming the target used, five
 * calibration points (upper, middle, lower and two auxiliary) and a calibrated flag. Every value
 * is set by the constructor and read back through get-only properties, and no member here changes
 * them afterwards.
 */
using System;

namespace DrataTix
{
    public class CalibrationData
    {
        public String ImagePath
        {
            get { return imagePath; }
        }

        public String CvtUsed
        {
            get { return cvtUsed; }
        }

        public CorvusImageControl.CalibrationPoint CalibrationPointUpper
        {
            get { return ptUpper; }
        }
        public CorvusImageControl.CalibrationPoint CalibrationPointMiddle
        {
            get { return ptMiddle; }
        }
        public CorvusImageControl.CalibrationPoint CalibrationPointLower
        {
            get { return ptLower; }
        }
        public CorvusImageControl.CalibrationPoint CalibrationPointAux
        {
            get { return ptAux; }
        }
        public CorvusImageControl.CalibrationPoint CalibrationPointAux2
        {
            get { return ptAux2; }
        }
        public Boolean Calibrated
        {
            get { return cCalibrated; }
        }
        String imagePath = "";
        String cvtUsed = "";
        CorvusImageControl.CalibrationPoint ptUpper = new CorvusImageControl.CalibrationPoint();
        CorvusImageControl.CalibrationPoint ptMiddle = new CorvusImageControl.CalibrationPoint();
        CorvusImageControl.CalibrationPoint ptLower = new CorvusImageControl.CalibrationPoint();
        CorvusImageControl.CalibrationPoint ptAux = new CorvusImageControl.CalibrationPoint();
        CorvusImageControl.CalibrationPoint ptAux2 = new CorvusImageControl.CalibrationPoint();
        Boolean cCalibrated = true;
        /// <summary>
        /// Parameter order is path, target string, the five points in upper, middle, lower, aux,
        /// aux2 order, then the flag; the assignments below run in a different order, but each
        /// field gets exactly its own argument.
        /// </summary>
        public CalibrationData(String imagePath, String cvtUsed, CorvusImageControl.CalibrationPoint upperPt, CorvusImageControl.CalibrationPoint middlePt, CorvusImageControl.CalibrationPoint lowerPt, CorvusImageControl.CalibrationPoint auxPt, CorvusImageControl.CalibrationPoint aux2Pt, Boolean pCalibrated)
        {
            this.imagePath = imagePath;
            this.ptUpper = upperPt;
            this.ptMiddle = middlePt;
            this.ptLower = lowerPt;
            this.ptAux = auxPt;
            this.ptAux2 = aux2Pt;
            this.cvtUsed = cvtUsed;
            this.cCalibrated = pCalibrated;
        }
    }
}
