using System.Collections.Generic;
using System.IO;

namespace Oikonomos
{
    /// <summary>
    /// A pole file of the landbase index: where it stands, its name and the spans drawn from it. The index file is these
    /// records back to back, each as Write puts it and the BinaryReader constructor takes it back.
    /// </summary>
    public class PPLX : QuadTree.GeoCoordinate
    {
        public class DisplayedSpan
        {
            public float cSpanLength;       // inches
            public float cRealWorldAngle;   // radians, counter-clockwise from east
        }

        public string cName;
        public List<DisplayedSpan> cDisplayedSpans = new List<DisplayedSpan>();
        private string cStatus;
        private float cAngle;

        public PPLX(int pLat, int pLon, string pName, string pStatus, float pAngle) : base(pLat, pLon)
        {
            cName = pName;
            cStatus = pStatus;
            cAngle = pAngle;
        }

        public PPLX(BinaryReader pReader) : base(pReader.ReadInt32(), pReader.ReadInt32())
        {
            cName = pReader.ReadString();
            cStatus = pReader.ReadString();
            cAngle = pReader.ReadSingle();
            int lCount = pReader.ReadInt32();
            for (int i = 0; i < lCount; i++)
            {
                DisplayedSpan lSpan = new DisplayedSpan();
                lSpan.cSpanLength = pReader.ReadSingle();
                lSpan.cRealWorldAngle = pReader.ReadSingle();
                cDisplayedSpans.Add(lSpan);
            }
        }

        public void Write(BinaryWriter pWriter)
        {
            pWriter.Write(cLatitude);
            pWriter.Write(cLongitude);
            pWriter.Write(cName);
            pWriter.Write(cStatus);
            pWriter.Write(cAngle);
            pWriter.Write(cDisplayedSpans.Count);
            foreach (DisplayedSpan lSpan in cDisplayedSpans)
            {
                pWriter.Write(lSpan.cSpanLength);
                pWriter.Write(lSpan.cRealWorldAngle);
            }
        }
    }
}
