namespace OCalcLE_ServerControl
{
    /// <summary>
    /// Presents a service collector for list and grid binding; the customer wrapper matches on its
    /// collector id.
    /// </summary>
    public class CollectorWrapper
    {
        // the collector
        public ServiceReference1.Collector cCollector;

        // construtor
        public CollectorWrapper(ServiceReference1.Collector pCollector)
        {
            // store the collector
            cCollector = pCollector;
        }

        /// <summary>
        /// Gets the collectors name from the wrapper
        /// </summary>
        public string Collector_Name
        {
            get
            {
                // The user name doubles as the display name used for a customer's primary and
                // secondary contacts.
                return cCollector.UserName;
            }
        }

        /// <summary>
        /// Gets the collectors telephone number from the wrapper
        /// </summary>
        public string Telephone_Number
        {
            get
            {
                return cCollector.Telephone;
            }
        }
    }
}
