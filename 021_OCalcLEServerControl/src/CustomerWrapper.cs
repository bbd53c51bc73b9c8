namespace OCalcLE_ServerControl
{
    /// <summary>
    /// Presents a service customer for grid binding; needs the form to resolve collector ids to
    /// names.
    /// </summary>
    public class CustomerWrapper
    {
        // the customer
        public ServiceReference1.Customer cCustomer;
        // the server manager
        public ServerManagerUserControl cForm;

        // constructor
        public CustomerWrapper(ServiceReference1.Customer pCustomer, ServerManagerUserControl pForm)
        {
            // store the form
            cForm = pForm;
            // store the customer
            cCustomer = pCustomer;
        }

        /// <summary>
        /// Gets the customer name from the wrapper
        /// </summary>
        public string Customer_Name
        {
            get
            {
                return cCustomer.CompanyName;
            }
        }

        /// <summary>
        /// Gets the contact number from the wrapper
        /// </summary>
        public string Phone_Number
        {
            get
            {
                return cCustomer.CorporatePhone;
            }
        }

        /// <summary>
        /// Gets the primary contact name from the wrapper
        /// </summary>
        public string Primary_Contact
        {
            // Looks up the collector list held by the form at read time, so names reflect whatever
            // collectors are loaded when the grid paints.
            get
            {
                // check the collectors are not null
                if (cForm.cCollectors != null)
                {
                    // for each collector - compare it to the one added to the customer
                    foreach (CollectorWrapper lCollectorWrapper in cForm.cCollectors)
                    {
                        // check the ids match
                        if (lCollectorWrapper.cCollector.Id == cCustomer.PrimaryCollectorId)
                        {
                            // return the username
                            return lCollectorWrapper.Collector_Name;
                        }
                    }
                }
                // default to unset
                return "Unset";
            }
        }

        /// <summary>
        /// Gets the secondary contact name from the wrapper
        /// </summary>
        public string Secondary_Contact
        {
            // Same lookup as the primary contact but on the secondary id; returns "Unset" when the
            // list is null or no id matches.
            get
            {
                // check the collectors are not null
                if (cForm.cCollectors != null)
                {
                    // for each collector - compare it to the one added to the customer
                    foreach (CollectorWrapper lCollectorWrapper in cForm.cCollectors)
                    {
                        // check the ids match
                        if (lCollectorWrapper.cCollector.Id == cCustomer.SecondaryCollectorId)
                        {
                            // return the username
                            return lCollectorWrapper.Collector_Name;
                        }
                    }
                }
                // default to unset
                return "Unset";
            }
        }

        /// <summary>
        /// Gets or sets the customers balance from the wrapper
        /// </summary>
        public int Credits
        {
            get
            {
                return cCustomer.Credits;
            }
            // Writes straight into the service customer object; nothing is sent to the server
            // here, so a caller must save the customer for the change to persist.
            set
            {
                cCustomer.Credits = value;
            }
        }
    }
}
