/*
 * Exposes the values of a PPLLatticeStructure as typed properties, grouped into a Standard and a
 * Gravity category for property-grid editing. Strings, doubles and booleans go straight through
 * GetValueString, GetValueDouble or GetValueBoolean on read and through SetValue on write, each
 * under a fixed key. Nothing is cached, so the wrapped element remains the only copy of the data.
 */
using System;
using System.ComponentModel;
using PPL_Lib;

namespace PPL_Plugin_Helper
{
    public class PPLLatticeStructureHelper
    {
        /// <summary>
        /// Reference to the structure being edited, shared with whoever created the helper. It is
        /// not checked for null, so a null element makes the first property access throw a
        /// NullReferenceException.
        /// </summary>
        private PPLLatticeStructure cElement;

        public PPLLatticeStructureHelper(PPLLatticeStructure pElement)
        {
            this.cElement = pElement;
        }

        public PPLLatticeStructure Element
        {
            get { return this.cElement; }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("Pole Number")]
        public String Pole_Number
        {
            get
            {
                return cElement.GetValueString("Pole Number");
            }
            set
            {
                cElement.SetValue("Pole Number", value);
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

        [CategoryAttribute("Standard"),
         DescriptionAttribute("LineOfLead")]
        public double LineOfLead
        {
            get
            {
                return cElement.GetValueDouble("LineOfLead");
            }
            set
            {
                cElement.SetValue("LineOfLead", value);
            }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("NodeRenderDiam")]
        public double NodeRenderDiam
        {
            get
            {
                return cElement.GetValueDouble("NodeRenderDiam");
            }
            set
            {
                cElement.SetValue("NodeRenderDiam", value);
            }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("BeamRenderDiam")]
        public double BeamRenderDiam
        {
            get
            {
                return cElement.GetValueDouble("BeamRenderDiam");
            }
            set
            {
                cElement.SetValue("BeamRenderDiam", value);
            }
        }

        [CategoryAttribute("Standard"),
         DescriptionAttribute("RenderLoads")]
        public Boolean RenderLoads
        {
            get
            {
                return cElement.GetValueBoolean("RenderLoads");
            }
            set
            {
                cElement.SetValue("RenderLoads", value);
            }
        }

        [CategoryAttribute("Gravity"),
         DescriptionAttribute("GravitationalAccellerationX")]
        public double GravitationalAccellerationX
        {
            get
            {
                return cElement.GetValueDouble("GravitationalAccellerationX");
            }
            set
            {
                cElement.SetValue("GravitationalAccellerationX", value);
            }
        }

        [CategoryAttribute("Gravity"),
         DescriptionAttribute("GravitationalAccellerationY")]
        public double GravitationalAccellerationY
        {
            get
            {
                return cElement.GetValueDouble("GravitationalAccellerationY");
            }
            set
            {
                cElement.SetValue("GravitationalAccellerationY", value);
            }
        }

        [CategoryAttribute("Gravity"),
         DescriptionAttribute("GravitationalAccellerationZ")]
        public double GravitationalAccellerationZ
        {
            get
            {
                return cElement.GetValueDouble("GravitationalAccellerationZ");
            }
            set
            {
                cElement.SetValue("GravitationalAccellerationZ", value);
            }
        }
    }
}
