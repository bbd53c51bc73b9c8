namespace OCalcLE_ServerControl
{
    /// <summary>
    /// Presents an analysis with a collector name supplied by the caller, since the analysis itself
    /// is only read here for its own fields.
    /// </summary>
    public class AnalysisWrapper
    {
        // the analysis
        public ServiceReference1.Analysis cAnalysis;

        // the name of the collector who done the collection
        private string cCollectorName = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pAnalysis">The analysis from the online Database</param>
        /// <param name="pCollectorName">The name of the collector who performed the collection</param>
        public AnalysisWrapper(ServiceReference1.Analysis pAnalysis, string pCollectorName)
        {
            // store the collector name
            cCollectorName = pCollectorName;
            // store the analysis
            cAnalysis = pAnalysis;
        }

        /// <summary>
        /// Gets the Structure ID of the analysis
        /// </summary>
        public string Structure_ID
        {
            get
            {
                return cAnalysis.StructureId;
            }
        }

        /// <summary>
        /// Gets the name of the collector who performed the collection
        /// </summary>
        public string Collected_By
        {
            get
            {
                // Returns whatever name was passed in at construction; it is not refreshed if the
                // collector changes.
                return cCollectorName;
            }
        }

        /// <summary>
        /// Gets the latitude of the analysis
        /// </summary>
        public string Latitude
        {
            get
            {
                return cAnalysis.Latitude;
            }
        }

        /// <summary>
        /// Gets the longitude of the analysis
        /// </summary>
        public string Longitude
        {
            get
            {
                return cAnalysis.Longitude;
            }
        }

        /// <summary>
        /// Gets the date the analysis was collected
        /// </summary>
        public string Collected_Date
        {
            // An unset date gives an empty string, so the grid cell stays blank rather than
            // showing a placeholder; a set date uses the current culture's default format.
            get
            {
                // use ternary function
                return cAnalysis.CreatedDate != null ? cAnalysis.CreatedDate.ToString() : string.Empty;
            }
        }

        /// <summary>
        /// Gets the date the analysis was downloaded
        /// </summary>
        public string Downloaded_Date
        {
            get
            {
                // Same rule as the collected date: empty when unset, otherwise the
                // culture-formatted value.
                return cAnalysis.DownloadedDate != null ? cAnalysis.DownloadedDate.ToString() : string.Empty;
            }
        }
    }
}
