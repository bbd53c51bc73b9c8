/*
 * Opens a window that lists each dictionary entry as a row: the key goes in Name and the value's
 * ToString text in Value, in the dictionary's enumeration order.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ET_Truss_Selector
{
    /// <summary>Shows name and value pairs.</summary>
    public class Info : Form
    {
        public Info(Dictionary<string, object> pValues)
        {
            Text = "Values";
            Width = 500;
            Height = 600;
            ListView lList = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            lList.Columns.Add("Name", 240);
            lList.Columns.Add("Value", 220);
            foreach (KeyValuePair<string, object> lValue in pValues) lList.Items.Add(lValue.Key).SubItems.Add(lValue.Value.ToString());
            Controls.Add(lList);
        }
    }
}
