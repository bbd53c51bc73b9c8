/*
 * Holds an insulator, a span bundle or a tap in one helper class each, returning the object given
 * to the constructor through a read-only Element property. Nothing is copied or checked.
 */
namespace PPL_Plugin_Helper
{
    public class PPLInsulatorHelper
    {
        private PPL_Lib.PPLInsulator cElement;

        public PPLInsulatorHelper(PPL_Lib.PPLInsulator pElement)
        {
            this.cElement = pElement;
        }

        public PPL_Lib.PPLInsulator Element
        {
            get
            {
                return this.cElement;
            }
        }
    }

    public class PPLSpanBundleHelper
    {
        /// <summary>
        /// Written only by the constructor.
        /// </summary>
        private PPL_Lib.PPLSpanBundle cElement;

        public PPLSpanBundleHelper(PPL_Lib.PPLSpanBundle pElement)
        {
            this.cElement = pElement;
        }

        public PPL_Lib.PPLSpanBundle Element
        {
            get
            {
                return this.cElement;
            }
        }
    }

    public class PPLTapHelper
    {
        private PPL_Lib.PPLTap cElement;

        public PPLTapHelper(PPL_Lib.PPLTap pElement)
        {
            this.cElement = pElement;
        }

        public PPL_Lib.PPLTap Element
        {
            get
            {
                return this.cElement;
            }
        }
    }
}
