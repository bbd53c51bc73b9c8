// Stand-in for the soil data web service the soil lookup (034) asks: an HttpListener on 127.0.0.1 answering the
// map-unit request (WFS GetFeature, GML2) and the SOAP RunQuery of the tabular service. The map unit of a point is
// its 0.01 degree square; its soil is one of a small table, chosen by the square; the rows answer the query's
// columns for that map unit. Start: mono bin/SoilDataAccess.exe [port], then SOIL_DATA_ACCESS=http://127.0.0.1:port
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;

namespace SoilDataAccess
{
    public class Server : IDisposable
    {
        /// <summary>Component, percent, slope, then horizons: top and bottom depth (cm), texture, code, sand, silt, clay (%).</summary>
        static readonly object[][] cSoils =
        {
            new object[] { "Cecil", 85, 6, new object[] { 0, 20, "Sandy loam", "SL", 65, 20, 15 }, new object[] { 20, 150, "Clay", "C", 25, 20, 55 } },
            new object[] { "Houston", 90, 2, new object[] { 0, 30, "Clay", "C", 10, 35, 55 }, new object[] { 30, 200, "Silty clay", "SIC", 5, 45, 50 } },
            new object[] { "Lakeland", 80, 3, new object[] { 0, 200, "Sand", "S", 92, 4, 4 } },
        };
        const double cCell = 0.01;
        readonly HttpListener cListener = new HttpListener();
        public readonly string Address;
        public int Requests;

        public Server(int pPort)
        {
            Address = "http://127.0.0.1:" + pPort;
            cListener.Prefixes.Add(Address + "/");
            cListener.Start();
            cListener.BeginGetContext(Answer, null);
        }

        public static void Main(string[] args)
        {
            using (Server lServer = new Server(args.Length > 0 ? int.Parse(args[0]) : 8642))
            {
                Console.WriteLine("Soil data service at " + lServer.Address + " (set SOIL_DATA_ACCESS to it); Enter stops.");
                Console.ReadLine();
            }
        }

        public void Dispose()
        {
            cListener.Close();
        }

        void Answer(IAsyncResult pResult)
        {
            HttpListenerContext lContext;
            try { lContext = cListener.EndGetContext(pResult); cListener.BeginGetContext(Answer, null); }
            catch (Exception) { return; }
            Requests++;
            string lReply;
            try
            {
                string lPath = lContext.Request.Url.AbsolutePath;
                if (lPath.EndsWith(".wfs", StringComparison.OrdinalIgnoreCase)) lReply = MapUnit(HttpUtility.ParseQueryString(lContext.Request.Url.Query)["Filter"]);
                else if (lPath.EndsWith(".asmx", StringComparison.OrdinalIgnoreCase))
                    using (StreamReader lReader = new StreamReader(lContext.Request.InputStream)) lReply = RunQuery(lReader.ReadToEnd());
                else throw new Exception("No service at " + lPath);
                lContext.Response.ContentType = "text/xml; charset=utf-8";
            }
            catch (Exception ex) { lContext.Response.StatusCode = 500; lReply = ex.Message; }
            byte[] lBytes = Encoding.UTF8.GetBytes(lReply);
            lContext.Response.OutputStream.Write(lBytes, 0, lBytes.Length);
            lContext.Response.Close();
        }

        /// <summary>The square around the filter's point "longitude,latitude", its ring given as longitude,latitude pairs.</summary>
        static string MapUnit(string pFilter)
        {
            string[] lPoint = Regex.Match(pFilter, "<gml:coordinates>(.*?)</gml:coordinates>").Groups[1].Value.Split(',');
            long lX = (long)Math.Floor(double.Parse(lPoint[0], CultureInfo.InvariantCulture) / cCell), lY = (long)Math.Floor(double.Parse(lPoint[1], CultureInfo.InvariantCulture) / cCell);
            StringBuilder lRing = new StringBuilder();
            foreach (int[] lCorner in new[] { new[] { 0, 0 }, new[] { 1, 0 }, new[] { 1, 1 }, new[] { 0, 1 }, new[] { 0, 0 } })
                lRing.AppendFormat(CultureInfo.InvariantCulture, "{0:R},{1:R} ", (lX + lCorner[0]) * cCell, (lY + lCorner[1]) * cCell);
            string lMuKey = MuKey(lX, lY);
            return "<wfs:FeatureCollection xmlns:wfs=\"http://www.opengis.net/wfs\" xmlns:gml=\"http://www.opengis.net/gml\" xmlns:ms=\"http://mapserver.gis.umn.edu/mapserver\">"
                + "<gml:featureMember><ms:MapunitPoly><ms:Geometry><gml:Polygon><gml:outerBoundaryIs><gml:LinearRing><gml:coordinates>" + lRing.ToString().Trim()
                + "</gml:coordinates></gml:LinearRing></gml:outerBoundaryIs></gml:Polygon></ms:Geometry><ms:areasymbol>" + AreaSymbol(lMuKey) + "</ms:areasymbol><ms:spatialversion>1</ms:spatialversion>"
                + "<ms:musym>" + Soil(lMuKey)[0].ToString().Substring(0, 2) + "</ms:musym><ms:nationalmusym>n" + lMuKey + "</ms:nationalmusym><ms:mukey>" + lMuKey + "</ms:mukey>"
                + "<ms:muareaacres>" + Math.Round(cCell * 69 * cCell * 69 * 640 * Math.Cos(lY * cCell * Math.PI / 180)) + "</ms:muareaacres><ms:mupolygonkey>" + lMuKey + "1</ms:mupolygonkey>"
                + "</ms:MapunitPoly></gml:featureMember></wfs:FeatureCollection>";
        }

        static string MuKey(long pX, long pY)
        {
            return ((pX + 18000) * 100000 + pY + 9000).ToString();
        }

        static string AreaSymbol(string pMuKey)
        {
            return "SS" + pMuKey.Substring(0, 3);
        }

        static object[] Soil(string pMuKey)
        {
            return cSoils[(int)(long.Parse(pMuKey) % cSoils.Length)];
        }

        /// <summary>A SOAP RunQuery answer: a table of the query's columns, a row per horizon of the map unit's soil.</summary>
        static string RunQuery(string pEnvelope)
        {
            XmlDocument lEnvelope = new XmlDocument();
            lEnvelope.LoadXml(pEnvelope);
            string lQuery = lEnvelope.GetElementsByTagName("Query")[0].InnerText;
            string lMuKey = Regex.Match(lQuery, @"mu\.mukey\s*=\s*'(\d+)'").Groups[1].Value;
            DataTable lTable = new DataTable("Table");
            string lSelect = Regex.Match(Regex.Replace(lQuery, "--[^\n]*", ""), @"SELECT(.*?)FROM", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups[1].Value;
            foreach (string lColumn in lSelect.Split(','))
                if (lColumn.Trim() != "") lTable.Columns.Add(lColumn.Trim().Substring(lColumn.Trim().IndexOf('.') + 1));
            if (lMuKey != "")
            {
                object[] lSoil = Soil(lMuKey);
                for (int i = 3; i < lSoil.Length; i++)
                {
                    object[] lH = (object[])lSoil[i];
                    object[] lValues = { "texdesc", lH[2], "texture", lH[3], "texcl", lH[2], "sandtotal_r", lH[4], "silttotal_r", lH[5], "claytotal_r", lH[6],
                        "hzdept_r", lH[0], "hzdepb_r", lH[1], "compname", lSoil[0], "comppct_r", lSoil[1], "slope_r", lSoil[2], "mukey", lMuKey,
                        "musym", lSoil[0].ToString().Substring(0, 2), "muname", lSoil[0] + " " + lH[2].ToString().ToLower(), "areasymbol", AreaSymbol(lMuKey),
                        "areaname", "Survey area " + AreaSymbol(lMuKey), "cokey", lMuKey + "1", "chkey", lMuKey + "1" + i, "rvindicator", "Yes" };
                    DataRow lRow = lTable.NewRow();
                    for (int j = 0; j < lValues.Length; j += 2)
                        if (lTable.Columns.Contains((string)lValues[j])) lRow[(string)lValues[j]] = Convert.ToString(lValues[j + 1], CultureInfo.InvariantCulture);
                    lTable.Rows.Add(lRow);
                }
            }
            DataSet lSet = new DataSet("NewDataSet");
            lSet.Tables.Add(lTable);
            StringWriter lText = new StringWriter();
            using (XmlWriter lWriter = XmlWriter.Create(lText, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                lWriter.WriteStartElement("soap", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                lWriter.WriteStartElement("soap", "Body", "http://schemas.xmlsoap.org/soap/envelope/");
                lWriter.WriteStartElement("RunQueryResponse", "http://SDMDataAccess.nrcs.usda.gov/Tabular/SDMTabularService.asmx");
                lWriter.WriteStartElement("RunQueryResult");
                lSet.WriteXmlSchema(lWriter);
                lSet.WriteXml(lWriter, XmlWriteMode.DiffGram);
                lWriter.WriteEndElement();
                lWriter.WriteEndElement();
                lWriter.WriteEndElement();
                lWriter.WriteEndElement();
            }
            return lText.ToString();
        }
    }
}
