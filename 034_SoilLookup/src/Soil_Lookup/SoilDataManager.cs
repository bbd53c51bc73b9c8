/*
 * Finds the soil map unit under a longitude/latitude point, together with its tabular soil
 * attributes. GetSoilData first searches cCache for a set with an outline that contains the point.
 * On a miss it sends a WFS GetFeature request with a zero-distance DWithin filter and parses the
 * GML2 reply into a SoilPolygonSet of outline rings and map-unit fields. It then runs one SOAP
 * tabular query keyed by that set's MuKey and stores the merged rows in cDataTable. The finished
 * set is appended to cCache and returned; entries are only ever added to the cache, never replaced
 * or removed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BasicHttpsBinding = System.ServiceModel.BasicHttpsBinding;
using EndpointAddress = System.ServiceModel.EndpointAddress;
using SDMTabularServiceSoapClient = Soil_Lookup.ServiceReference1.SDMTabularServiceSoapClient;

namespace Soil_Lookup
{
    public class SoilDataManager
    {
        /// <summary>
        /// Searched in insertion order, and the first set with any containing ring wins, so an
        /// earlier set shadows later ones for the points they share.
        /// </summary>
        List<SoilPolygonSet> cCache = new List<SoilPolygonSet>();
        // The soil data service; the SOIL_DATA_ACCESS environment variable points it elsewhere (e.g. http://127.0.0.1:8642).
        static string cServer => Environment.GetEnvironmentVariable("SOIL_DATA_ACCESS") ?? "https://SDMDataAccess.sc.egov.usda.gov";

        public SoilPolygonSet GetSoilData(double pLatitude, double pLongitude)
        {

            // The cache test passes longitude first, matching PointInPolygon's parameter order,
            // which is the reverse of this method's.
            foreach (SoilPolygonSet lSoilPolygonSet in cCache)
            {
                foreach (SoilPolygonSet.SoilPolygon lSoilPolygon in lSoilPolygonSet.cPolygons)
                {
                    if (lSoilPolygon.PointInPolygon(pLongitude, pLatitude) == true)
                    {
                        return lSoilPolygonSet;
                    }
                }
            }

            StringBuilder lRequest = new StringBuilder();
            lRequest.Append(cServer + "/Spatial/SDMWGS84Geographic.wfs?");
            lRequest.Append("SERVICE=WFS&");
            lRequest.Append("VERSION=1.1.0&");
            lRequest.Append("REQUEST=GetFeature&");
            lRequest.Append("TYPENAME=MapunitPoly&");
            lRequest.Append("Filter=<Filter><DWithin><PropertyName>Geometry</PropertyName><gml:Point><gml:coordinates>");
            // Invariant culture keeps the decimal separator a period on any locale: longitude
            // -93.25 and latitude 44.5 become -93.25,44.5, longitude first, the same axis order
            // the GML reply is parsed with.
            lRequest.Append(pLongitude.ToString(CultureInfo.InvariantCulture));
            lRequest.Append(",");
            lRequest.Append(pLatitude.ToString(CultureInfo.InvariantCulture));
            // A distance of 0 meters asks for map-unit polygons that contain or touch the point
            // itself.
            lRequest.Append("</gml:coordinates></gml:Point><Distance units='m'>0</Distance></DWithin></Filter>&");
            lRequest.Append("SRSNAME=EPSG:4326&");
            lRequest.Append("OUTPUTFORMAT=GML2");

            WebRequest lWebRequest = WebRequest.Create(lRequest.ToString());
            lWebRequest.Method = "GET";
            // The response and the reader are both disposed when the block ends, and CloseInput
            // makes the reader close the response stream as well.
            using (WebResponse lWebResponse = lWebRequest.GetResponse())
            using (XmlReader lXMLReader = XmlReader.Create(lWebResponse.GetResponseStream(), new XmlReaderSettings { CloseInput = true }))
            {
                SoilPolygonSet lSoilPolygonSet = SoilPolygonSet.Create(lXMLReader);

                EndpointAddress lEndpointAddress = new EndpointAddress(cServer + "/Tabular/SDMTabularService.asmx");
                // BasicHttpsBinding accepts only https addresses, so the plain BasicHttpBinding is
                // chosen whenever cServer resolves to another scheme, such as an http override.
                System.ServiceModel.Channels.Binding lBasicHttpBinding = lEndpointAddress.Uri.Scheme == "https" ? (System.ServiceModel.Channels.Binding)new BasicHttpsBinding() : new System.ServiceModel.BasicHttpBinding();

                using (SDMTabularServiceSoapClient lClient = new SDMTabularServiceSoapClient(lBasicHttpBinding, lEndpointAddress))
                {
                    // Doubling each single quote keeps the key inside the quoted SQL literal it is
                    // placed in below.
                    string lMuKey = lSoilPolygonSet.MuKey == null ? null : lSoilPolygonSet.MuKey.Replace("'", "''");
                    string lQuery =
@"SELECT 
texdesc, texture, stratextsflag, chtgrp.rvindicator, -- attributes from table 'chtexturegrp'
texcl, lieutex, -- attributes from table 'chtexture'
texmod, -- attributes from table 'chtexturemod'
saversion, saverest, 
sandtotal_r, silttotal_r, claytotal_r, --total sand, silt and clay fractions from table 'chorizon'
sandvc_r, sandco_r, sandmed_r, sandfine_r, sandvf_r,--sand sub-fractions from table 'chorizon'
l.areasymbol, l.areaname, l.lkey, -- attributes from table 'legend'
musym, muname, museq, mu.mukey, -- attributes from table 'mapunit'
comppct_r, compname, localphase, slope_r, c.cokey, -- attributes from table 'component'
hzdept_r, hzdepb_r, ch.chkey -- attributes from table 'chorizon'
FROM sacatalog sac
 INNER JOIN legend l ON l.areasymbol = sac.areasymbol AND l.areatypename = 'Non-MLRA Soil Survey Area'
 INNER JOIN mapunit mu ON mu.lkey = l.lkey
 AND mu.mukey = '" + lMuKey + @"'
 LEFT OUTER JOIN component c ON c.mukey = mu.mukey
 LEFT OUTER JOIN chorizon ch ON ch.cokey = c.cokey
 LEFT OUTER JOIN chtexturegrp chtgrp ON chtgrp.chkey = ch.chkey
 LEFT OUTER JOIN chtexture cht ON cht.chtgkey = chtgrp.chtgkey
 LEFT OUTER JOIN chtexturemod chtmod ON chtmod.chtkey = cht.chtkey
ORDER BY l.areaname, museq, comppct_r DESC, compname, hzdept_r --standard soil report ordering";
                    // Yields one row per combination of component, horizon, texture group, texture
                    // and modifier of the map unit; the left joins keep components and horizons
                    // that lack the deeper rows.
                    DataSet lResult = lClient.RunQuery(lQuery);
                    // With no tables in the reply, cDataTable stays null. Otherwise the first
                    // table is copied and each further table merged into the copy, so all rows end
                    // up in one table and the reply's own tables are left unchanged.
                    if (lResult.Tables.Count > 0)
                    {
                        DataTable lDataTable = lResult.Tables[0].Copy();
                        for (int lIndex = 1; lIndex < lResult.Tables.Count; lIndex++)
                        {
                            lDataTable.Merge(lResult.Tables[lIndex]);
                        }
                        lSoilPolygonSet.cDataTable = lDataTable;
                    }
                }

                // The set is cached even with no outlines or no tabular rows; with no outlines the
                // cache search can never find it again.
                cCache.Add(lSoilPolygonSet);

                return lSoilPolygonSet;
            }

        }

        /// <summary>
        /// Holds one WFS reply: its outline rings, the map-unit fields read from it, and the
        /// tabular rows fetched for its mukey. A field property stays null when the reply lacks
        /// that element, and when an element repeats, the last one read wins.
        /// </summary>
        public class SoilPolygonSet
        {
            public List<SoilPolygon> cPolygons;
            /// <summary>
            /// Filled by GetSoilData after Create; null until then, or when the tabular reply had
            /// no tables.
            /// </summary>
            public DataTable cDataTable;
            public string AreaSymbol { get; private set; }
            public string SpatialVersion { get; private set; }
            public string MuSym { get; private set; }
            public string NationalMuSym { get; private set; }
            public string MuKey { get; private set; }
            public string MuAreaAcres { get; private set; }
            public string MuPolygonKey { get; private set; }

            /// <summary>
            /// Collects distinct texdesc values in first-seen row order, then joins them trimmed
            /// with commas, skipping any value whose trimmed text is shorter than two characters,
            /// which also drops DBNull since it reads as an empty string. Rows Loam, Loam, " Silt
            /// loam " and DBNull give "Loam, Silt loam".
            /// </summary>
            public string SoilTextureSummary
            {
                get
                {
                    List<string> lSoilTexture = new List<string>();

                    foreach (DataRow lRow in cDataTable.Rows)
                    {
                        string lValue = lRow["texdesc"].ToString();
                        if (lSoilTexture.Contains(lValue) == false)
                        {
                            lSoilTexture.Add(lValue);
                        }
                    }

                    StringBuilder lSummary = new StringBuilder();
                    bool lFirst = true;
                    
                    foreach (string lItem in lSoilTexture)
                    {
                        if (lItem.Trim().Length < 2) continue;
                        if (lFirst == false)
                        {
                            lSummary.Append(", ");
                        }
                        lSummary.Append(lItem.Trim());
                        lFirst = false;
                    }

                    return lSummary.ToString();
                }
            }

            public static SoilPolygonSet Create(XmlReader pXML)
            {
                SoilPolygonSet lSoilPolygonSet = new SoilPolygonSet();
                lSoilPolygonSet.cPolygons = new List<SoilPolygon>();
                // The element names are matched as literal prefixed names. Every gml:coordinates
                // ring found becomes a separate outline in the same set. ReadInnerXml leaves the reader on the node
                // after the element, so the loop reads on only where nothing was read.
                pXML.Read();
                while (!pXML.EOF)
                {
                    if (pXML.NodeType == XmlNodeType.Element)
                    {
                        switch (pXML.Name)
                        {
                            case "gml:coordinates":
                                // A ring with fewer than three space-separated tokens comes back
                                // null and is not added.
                                SoilPolygon lSoilPolygon = SoilPolygon.Create(pXML.ReadInnerXml());
                                if (lSoilPolygon != null)
                                {
                                    lSoilPolygonSet.cPolygons.Add(lSoilPolygon);
                                }
                                break;
                            case "ms:areasymbol":
                                lSoilPolygonSet.AreaSymbol = pXML.ReadInnerXml();
                                break;
                            case "ms:spatialversion":
                                lSoilPolygonSet.SpatialVersion = pXML.ReadInnerXml();
                                break;
                            case "ms:musym":
                                lSoilPolygonSet.MuSym = pXML.ReadInnerXml();
                                break;
                            case "ms:nationalmusym":
                                lSoilPolygonSet.NationalMuSym = pXML.ReadInnerXml();
                                break;
                            case "ms:mukey":
                                lSoilPolygonSet.MuKey = pXML.ReadInnerXml();
                                break;
                            case "ms:muareaacres":
                                lSoilPolygonSet.MuAreaAcres = pXML.ReadInnerXml();
                                break;
                            case "ms:mupolygonkey":
                                lSoilPolygonSet.MuPolygonKey = pXML.ReadInnerXml();
                                break;
                            default:
                                pXML.Read();
                                break;
                        }
                    }
                    else pXML.Read();
                }
                return lSoilPolygonSet;

            }

            /// <summary>
            /// One outline ring, kept as a vertex list plus its bounding box, which PointInPolygon
            /// checks before the full test.
            /// </summary>
            public class SoilPolygon
            {
                public List<PointD> cPoints;
                /// <summary>
                /// The box starts inverted, at MaxValue and MinValue, so the first parsed point
                /// sets both corners; a ring with no parsed points keeps it inverted, and any
                /// finite point then fails the box test.
                /// </summary>
                public PointD cMBR_Min = new PointD(double.MaxValue, double.MaxValue);
                public PointD cMBR_Max = new PointD(double.MinValue, double.MinValue);

                /// <summary>
                /// PointD is a struct held in fields, so Create can assign cMBR_Min.cLongitude and
                /// the like in place, which a property or list element holding the struct would not
                /// allow.
                /// </summary>
                public struct PointD
                {
                    public PointD(double pLongitude, double pLatitude)
                    {
                        cLongitude = pLongitude;
                        cLatitude = pLatitude;
                    }
                    public double cLongitude;
                    public double cLatitude;
                }


                public static SoilPolygon Create(String pPoints)
                {
                    // Splits on single spaces. Tokens that are not exactly two numbers joined by a
                    // comma, such as empties from repeated spaces, are skipped, so a ring can end
                    // up with fewer points than tokens. The points "1,2 3,4 5,0" give a box from
                    // (1,0) to (5,4).
                    string[] lCoordinates = pPoints.Split(' ');
                    if (lCoordinates.Length < 3) return null;

                    SoilPolygon lSoilPolygon = new SoilPolygon();
                    lSoilPolygon.cPoints = new List<PointD>();

                    foreach (string lCoordinate in lCoordinates)
                    {
                        // Each pair is longitude,latitude, the order the request uses.
                        string[] lLatLon = lCoordinate.Split(',');
                        double lLatitude;
                        double lLongitude;
                        if ((lLatLon.Length == 2) &&
                            (double.TryParse(lLatLon[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lLongitude) == true) &&
                            (double.TryParse(lLatLon[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lLatitude) == true))
                        {
                            lSoilPolygon.cPoints.Add(new PointD(lLongitude, lLatitude));
                            if (lLongitude < lSoilPolygon.cMBR_Min.cLongitude) lSoilPolygon.cMBR_Min.cLongitude = lLongitude;
                            if (lLatitude < lSoilPolygon.cMBR_Min.cLatitude) lSoilPolygon.cMBR_Min.cLatitude = lLatitude;
                            if (lLongitude > lSoilPolygon.cMBR_Max.cLongitude) lSoilPolygon.cMBR_Max.cLongitude = lLongitude;
                            if (lLatitude > lSoilPolygon.cMBR_Max.cLatitude) lSoilPolygon.cMBR_Max.cLatitude = lLatitude;
                        }
                    }

                    return lSoilPolygon;
                }
                /// <summary>
                /// Even-odd ray test in longitude/latitude space after a bounding-box rejection:
                /// each edge from vertex j to vertex i that spans pLongitude is intersected with
                /// that meridian, each crossing below pLatitude flips the result, and an odd count
                /// means inside.
                /// </summary>
                public bool PointInPolygon(double pLongitude, double pLatitude)
                {
                    if ((pLongitude < cMBR_Min.cLongitude) || (pLatitude < cMBR_Min.cLatitude) ||
                        (pLongitude > cMBR_Max.cLongitude) || (pLatitude > cMBR_Max.cLatitude))
                    {
                        return false;
                    }
                    // j starts at the last vertex, so the first edge closes the ring from the last
                    // point back to the first.
                    int j = cPoints.Count - 1;
                    bool lInPolygon = false;
                    for (int i = 0; i < cPoints.Count; i++)
                    {
                        // The strict-less and greater-or-equal pair counts a vertex lying exactly
                        // on the meridian for only one of its two edges, and it ensures the
                        // endpoint longitudes differ, so the division below never divides by zero.
                        if ((cPoints[i].cLongitude < pLongitude && cPoints[j].cLongitude >= pLongitude ||
                            cPoints[j].cLongitude < pLongitude && cPoints[i].cLongitude >= pLongitude))
                        {
                            // For the square (0,0),(2,0),(2,2),(0,2) and the point (1,1), only the
                            // edges (0,0)-(2,0) and (2,2)-(0,2) span longitude 1; they cross it at
                            // latitudes 0 and 2, only 0 is below 1, so a single flip leaves the
                            // result true.
                            if (cPoints[i].cLatitude +
                                (pLongitude - cPoints[i].cLongitude) /
                                (cPoints[j].cLongitude - cPoints[i].cLongitude) *
                                (cPoints[j].cLatitude - cPoints[i].cLatitude) < pLatitude)
                            {
                                lInPolygon = !lInPolygon;
                            }
                        }
                        j = i;
                    }
                    return lInPolygon;
                }
            }
        }

    }
}
