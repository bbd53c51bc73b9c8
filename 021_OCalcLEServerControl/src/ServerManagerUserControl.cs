using System.Collections.Generic;
using System.Windows.Forms;

namespace OCalcLE_ServerControl
{
    /// <summary>
    /// The server manager: holds the collectors loaded from the online service, by which the customer rows name their
    /// contacts.
    /// </summary>
    public class ServerManagerUserControl : UserControl
    {
        // the collectors loaded from the service, or null before any are
        public List<CollectorWrapper> cCollectors;
    }
}
