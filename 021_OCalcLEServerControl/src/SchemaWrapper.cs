namespace OCalcLE_ServerControl
{
    /// <summary>
    /// Presents an uploaded schema for grid binding; every member reads through to the service
    /// object.
    /// </summary>
    public class SchemaWrapper
    {
        // the schema
        public ServiceReference1.Schema cSchema;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pSchema">The schema from the online Data foundation</param>
        public SchemaWrapper(ServiceReference1.Schema pSchema)
        {
            // store the schema
            cSchema = pSchema;
        }

        /// <summary>
        /// Gets the name of the schema
        /// </summary>
        public string Schema_Name
        {
            get
            {
                return cSchema.Name;
            }
        }

        /// <summary>
        /// Gets the schema notes
        /// </summary>
        public string Note
        {
            get
            {
                return cSchema.Note;
            }
        }

        /// <summary>
        /// Gets the upload date
        /// </summary>
        public System.DateTime Upload_Date
        {
            // Returned as a DateTime rather than text, so the grid can sort by date and apply its
            // own formatting.
            get
            {
                return cSchema.Date;
            }
        }

        /// <summary>
        /// Gets the schema status
        /// </summary>
        public string Schema_Status
        {
            get
            {
                return cSchema.Status;
            }
        }

        /// <summary>
        /// Gets the schema id
        /// </summary>
        public string Schema_ID
        {
            // The id is exposed as text, matching how the service object stores it.
            get
            {
                return cSchema.Id;
            }
        }
    }
}
