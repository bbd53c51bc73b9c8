/*
 * Wraps a PPLRiser element so its stored values can be read and set as typed properties. Each
 * getter and setter forwards to the element by a fixed key string and keeps no local copy.
 * Doubles, booleans and strings each use the matching GetValue* call, and SetValue receives the
 * value as given. Category attributes split the properties into "Standard" and "Load Analysis"
 * groups for a property-grid editor.
 */
using PPL_Lib;

namespace PPL_Plugin_Helper
{
    public class PPLRiserHelper
    {
        /// <summary>
        /// The wrapped element. The constructor assigns it once, and every property goes through
        /// it.
        /// </summary>
        private PPLRiser cElement = null;

        //Constructor
        public PPLRiserHelper(PPLRiser pElement)
        {
            // Stores the caller's reference unchanged, so this helper and its caller work on the
            // same element.
            this.cElement = pElement;
        }

        //Properties

        //Mandatory
        public PPLRiser Element
        {
            get
            {
                // Returns the exact instance passed to the constructor.
                return this.cElement;
            }
        }

        //category: Standard
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("Description")]
        public string Description
        {
            get
            {
                // Text is passed through unchanged in both directions.
                return cElement.GetValueString("Description");
            }
            set
            {
                cElement.SetValue("Description", value);
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("Owner")]
        public string Owner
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

        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("CoordinateA")]
        public double CoordinateA
        {
            get
            {
                // This double is read and written under the key "CoordinateA" without conversion.
                return cElement.GetValueDouble("CoordinateA");
            }
            set
            {
                cElement.SetValue("CoordinateA", value);
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("DiameterInInches")]
        public double DiameterInInches
        {
            get
            {
                // The unit is named in the key, and no conversion or range check happens here.
                return cElement.GetValueDouble("DiameterInInches");
            }
            set
            {
                cElement.SetValue("DiameterInInches", value);
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("OffsetInInches")]
        public double OffsetInInches
        {
            get
            {
                // This offset is stored under its own key in the same inch convention as
                // DiameterInInches.
                return cElement.GetValueDouble("OffsetInInches");
            }
            set
            {
                cElement.SetValue("OffsetInInches", value);
            }
        }
        [System.ComponentModel.Category("Standard")]
        [System.ComponentModel.Description("LengthAboveGLInInches")]
        public double LengthAboveGLInInches
        {
            get
            {
                // Every "InInches" key here is a plain double that passes through unconverted.
                return cElement.GetValueDouble("LengthAboveGLInInches");
            }
            set
            {
                cElement.SetValue("LengthAboveGLInInches", value);
            }
        }

        //category: Load Analysis
        [System.ComponentModel.Category("Load Analysis")]
        [System.ComponentModel.Description("PoundsPerInch")]
        public double PoundsPerInch
        {
            get
            {
                // This value is stored in the "Load Analysis" category as an independent double.
                return cElement.GetValueDouble("PoundsPerInch");
            }
            set
            {
                cElement.SetValue("PoundsPerInch", value);
            }
        }
        [System.ComponentModel.Category("Load Analysis")]
        [System.ComponentModel.Description("Apply Wind")]
        public bool Apply_Wind
        {
            get
            {
                // The key "Apply Wind" contains a space, so the property uses an underscore
                // instead; the Description attribute shows the key text.
                return cElement.GetValueBoolean("Apply Wind");
            }
            set
            {
                cElement.SetValue("Apply Wind", value);
            }
        }

        [System.ComponentModel.Category("Load Analysis")]
        [System.ComponentModel.Description("WindDragCoef")]
        public double WindDragCoef
        {
            get
            {
                // WindDragCoef is stored as a double regardless of the Apply_Wind flag, because
                // this helper does not link the two.
                return cElement.GetValueDouble("WindDragCoef");
            }
            set
            {
                cElement.SetValue("WindDragCoef", value);
            }
        }

        [System.ComponentModel.Category("Load Analysis")]
        [System.ComponentModel.Description("Wind Shadowing")]
        public bool Wind_Shadowing
        {
            get
            {
                // This boolean is stored under the spaced key "Wind Shadowing" and read with
                // GetValueBoolean.
                return cElement.GetValueBoolean("Wind Shadowing");
            }
            set
            {
                cElement.SetValue("Wind Shadowing", value);
            }
        }

        [System.ComponentModel.Category("Load Analysis")]
        [System.ComponentModel.Description("Self Supporting")]
        public bool Self_Supporting
        {
            get
            {
                // This boolean is stored under the spaced key "Self Supporting" and passed
                // straight to SetValue when set.
                return cElement.GetValueBoolean("Self Supporting");
            }
            set
            {
                cElement.SetValue("Self Supporting", value);
            }
        }
    }
}
