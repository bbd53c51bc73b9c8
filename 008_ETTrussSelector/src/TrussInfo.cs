/*
 * Shows every catalog truss in a grid, one column for each public Truss property, each column
 * headed by the property's name.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace ET_Truss_Selector
{
    /// <summary>Lists the truss catalog, a row for each truss and a column for each property.</summary>
    public class TrussInfo : Form
    {
        public TrussInfo(List<TrussCalcs.Truss> pTrusses)
        {
            Text = "Available Trusses";
            Width = 800;
            Height = 300;
            ListView lList = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            PropertyInfo[] lProperties = typeof(TrussCalcs.Truss).GetProperties();
            foreach (PropertyInfo lProperty in lProperties) lList.Columns.Add(lProperty.Name, 90);
            foreach (TrussCalcs.Truss lTruss in pTrusses)
            {
                ListViewItem lItem = lList.Items.Add(lTruss.Size);
                // The item text is Size. The sub-items come from the second property onward, in
                // GetProperties order, each shown as its value's ToString text.
                for (int l = 1; l < lProperties.Length; l++) lItem.SubItems.Add(lProperties[l].GetValue(lTruss, null).ToString());
            }
            Controls.Add(lList);
        }
    }
}
