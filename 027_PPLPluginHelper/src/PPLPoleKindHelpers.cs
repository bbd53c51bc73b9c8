/*
 * Gives each of four pole kinds (steel, concrete, composite and segmented) a helper class that
 * keeps the pole object it is built with and returns it unchanged through Element. The constructor
 * is the only writer of the stored field, and there is no setter, so the reference never changes
 * after construction.
 */
namespace PPL_Plugin_Helper
{
    public class PPLSteelPoleHelper
    {
        /// <summary>
        /// Assigned once in the constructor; Element reads it back as is.
        /// </summary>
        private PPL_Lib.PPLSteelPole cElement;

        public PPLSteelPoleHelper(PPL_Lib.PPLSteelPole pElement)
        {
            this.cElement = pElement;
        }

        public PPL_Lib.PPLSteelPole Element
        {
            get
            {
                return this.cElement;
            }
        }
    }

    public class PPLConcretePoleHelper
    {
        private PPL_Lib.PPLConcretePole cElement;

        public PPLConcretePoleHelper(PPL_Lib.PPLConcretePole pElement)
        {
            this.cElement = pElement;
        }

        public PPL_Lib.PPLConcretePole Element
        {
            get
            {
                return this.cElement;
            }
        }
    }

    public class PPLCompositePoleHelper
    {
        private PPL_Lib.PPLCompositePole cElement;

        public PPLCompositePoleHelper(PPL_Lib.PPLCompositePole pElement)
        {
            this.cElement = pElement;
        }

        public PPL_Lib.PPLCompositePole Element
        {
            get
            {
                return this.cElement;
            }
        }
    }

    public class PPLSegmentedPoleHelper
    {
        private PPL_Lib.PPLSegmentedPole cElement;

        public PPLSegmentedPoleHelper(PPL_Lib.PPLSegmentedPole pElement)
        {
            this.cElement = pElement;
        }

        public PPL_Lib.PPLSegmentedPole Element
        {
            get
            {
                return this.cElement;
            }
        }
    }
}
