/*
 * Wraps a PPLCapacityAdjustment so its named values can be read and edited as typed .NET
 * properties, for example in a PropertyGrid that groups them by CategoryAttribute and shows the
 * DescriptionAttribute text. No property holds a value of its own. A read calls GetValueString or
 * GetValueDouble on the wrapped element with a fixed key, and a write passes the new value to
 * SetValue under the same key. The element therefore stays the single store, and a change made
 * elsewhere shows up on the next read.
 */
using System;
using System.ComponentModel;
using PPL_Lib;

namespace PPL_Plugin_Helper
{
    public class PPLCapacityAdjustmentHelper
    {
        /// <summary>
        /// The element being edited. The constructor sets it once and nothing replaces it, so the
        /// helper and its creator share the same object.
        /// </summary>
        private PPLCapacityAdjustment cElement;

        public PPLCapacityAdjustmentHelper(PPLCapacityAdjustment pElement)
        {
            this.cElement = pElement;
        }

        public PPLCapacityAdjustment Element
        {
            get { return this.cElement; }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("Description")]
        public String Description
        {
            get
            {
                return cElement.GetValueString("Description");
            }
            set
            {
                cElement.SetValue("Description", value);
            }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("Owner")]
        public String Owner
        {
            get
            {
                return cElement.GetValueString("Owner");
            }
            set
            {
                cElement.SetValue("Owner", value);
            }
        }

        /// <summary>
        /// The key passed to the element must match the stored key string exactly. Renaming the
        /// property changes nothing that is stored, but changing the key string points the property
        /// at a different stored value.
        /// </summary>
        [CategoryAttribute("Standard"),
         DescriptionAttribute("HeightInInches")]
        public double HeightInInches
        {
            get
            {
                return cElement.GetValueDouble("HeightInInches");
            }
            set
            {
                cElement.SetValue("HeightInInches", value);
            }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("CoordinateZ")]
        public double CoordinateZ
        {
            get
            {
                return cElement.GetValueDouble("CoordinateZ");
            }
            set
            {
                cElement.SetValue("CoordinateZ", value);
            }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("CoordinateA")]
        public double CoordinateA
        {
            get
            {
                return cElement.GetValueDouble("CoordinateA");
            }
            set
            {
                cElement.SetValue("CoordinateA", value);
            }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("MomentCapacity")]
        public double MomentCapacity
        {
            get
            {
                return cElement.GetValueDouble("MomentCapacity");
            }
            set
            {
                cElement.SetValue("MomentCapacity", value);
            }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("BucklingCapacity")]
        public double BucklingCapacity
        {
            get
            {
                return cElement.GetValueDouble("BucklingCapacity");
            }
            set
            {
                cElement.SetValue("BucklingCapacity", value);
            }
        }
    }
}
