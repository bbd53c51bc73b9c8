namespace OCalcLE_ServerControl
{
    /// <summary>
    /// Wraps a customer wrapper so only the customer name is exposed, for list views that should
    /// show a single column.
    /// </summary>
    public class CustomerNameWrapper
    {
        // the wrapper for the customer
        public CustomerWrapper cCustomerWrapper;
        // constructor
        public CustomerNameWrapper(CustomerWrapper pCustomerWrapper)
        {
            cCustomerWrapper = pCustomerWrapper;
        }

        /// <summary>
        /// Gets the customer name from the wrapper object
        /// </summary>
        public string Customer_Name
        {
            get
            {
                // Reads through on every call, so a rename on the underlying customer shows up
                // without rebuilding this wrapper.
                return cCustomerWrapper.Customer_Name;
            }
        }
    }
}
