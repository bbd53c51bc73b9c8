/*
 * Wraps PPL_Lib elements in small objects that expose selected values as typed properties, reading
 * and writing each one through the element's string-keyed GetValueInt and SetValue calls. Nothing
 * is cached, so each get reflects the element's current value. The Category and Description
 * attributes group and label the properties when they are shown in a property grid.
 */
using System.ComponentModel;

namespace PPL_Plugin_Helper
{
    /// <summary>
    /// Exposes only the wrapped folder and adds no properties of its own.
    /// </summary>
    public class PPLCatalogFolderHelper
    {
        private PPL_Lib.PPLCatalogFolder cElement;

        public PPLCatalogFolderHelper(PPL_Lib.PPLCatalogFolder pElement)
        {
            this.cElement = pElement;
        }

        public PPL_Lib.PPLCatalogFolder Element
        {
            get
            {
                return this.cElement;
            }
        }
    }

    public class PPLGroundLineHelper
    {
        private PPL_Lib.PPLGroundLine cElement;

        public PPLGroundLineHelper(PPL_Lib.PPLGroundLine pElement)
        {
            this.cElement = pElement;
        }

        public PPL_Lib.PPLGroundLine Element
        {
            get
            {
                return this.cElement;
            }
        }

        [Category("Standard")]
        [Description("SelectedLoadCase")]
        public int SelectedLoadCase
        {
            get
            {
                // The key string must match the element's stored name exactly. A null element
                // throws here, because the constructor does not check its argument.
                return this.cElement.GetValueInt("SelectedLoadCase");
            }
            set
            {
                this.cElement.SetValue("SelectedLoadCase", value);
            }
        }

        [Category("Standard")]
        [Description("PPLVersion")]
        public int PPLVersion
        {
            get
            {
                return this.cElement.GetValueInt("PPLVersion");
            }
            set
            {
                // Writes straight to the element, so the change is visible through any other
                // helper that wraps the same element.
                this.cElement.SetValue("PPLVersion", value);
            }
        }
    }
}
