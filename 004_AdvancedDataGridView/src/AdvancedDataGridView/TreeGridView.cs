using System.Windows.Forms;

namespace AdvancedDataGridView
{
    /// <summary>
    /// Handlers for node expand and collapse; the "-ing" args carry Cancel, which stops the change.
    /// </summary>
    public delegate void CollapsedEventHandler(object sender, CollapsedEventArgs e);
    public delegate void CollapsingEventHandler(object sender, CollapsingEventArgs e);
    public delegate void ExpandedEventHandler(object sender, ExpandedEventArgs e);
    public delegate void ExpandingEventHandler(object sender, ExpandingEventArgs e);


}
