/*
 * Plain record of one camera model: make, up to two model strings, a cPinchshion value and sensor
 * width and height. The five-argument constructor sets cModel2 to empty, and the parameterless one
 * leaves the numbers at 0 and the strings empty.
 */
using System;

namespace DrataTix
{
    class CameraConstants
    {
        public String cMake = String.Empty;
        public String cModel1 = String.Empty;
        public String cModel2 = String.Empty;
        public Double cPinchshion;
        public Double cSensorWidth;
        public Double cSensorHeight;

        public CameraConstants()
        {
        }
        public CameraConstants(String pMake, String pModel1, Double pPinchshion, Double pSensorWidth, Double pSensorHeight)
        {
            cMake = pMake;
            cModel1 = pModel1;
            cModel2 = String.Empty;
            cPinchshion = pPinchshion;
            cSensorWidth = pSensorWidth;
            cSensorHeight = pSensorHeight;
        }
        public CameraConstants(String pMake, String pModel1, String pModel2, Double pPinchshion, Double pSensorWidth, Double pSensorHeight)
        {
            cMake = pMake;
            cModel1 = pModel1;
            cModel2 = pModel2;
            cPinchshion = pPinchshion;
            cSensorWidth = pSensorWidth;
            cSensorHeight = pSensorHeight;
        }
    }
}
