/*
 * Wraps five library element types (lattice section, lattice group, material, node and junction
 * node) in one helper class each. Every helper stores the element its constructor receives and
 * returns that same reference through its read-only Element property. No helper checks, copies or
 * changes the element, so a null passed in comes back as null.
 */
namespace PPL_Plugin_Helper
{
    public class PPLLatticeSectionHelper
    {
        /// <summary>
        /// Set only by the constructor and never reassigned, so Element always returns the
        /// reference the helper was built with.
        /// </summary>
        private PPL_Lib.PPLLatticeSection cElement;

        public PPLLatticeSectionHelper(PPL_Lib.PPLLatticeSection pElement)
        {
            this.cElement = pElement;
        }

        public PPL_Lib.PPLLatticeSection Element
        {
            get
            {
                return this.cElement;
            }
        }
    }

    public class PPLLatticeGroupHelper
    {
        /// <summary>
        /// As in the section helper, this field is written once, by the constructor.
        /// </summary>
        private PPL_Lib.PPLLatticeGroup cElement;

        public PPLLatticeGroupHelper(PPL_Lib.PPLLatticeGroup pElement)
        {
            this.cElement = pElement;
        }

        public PPL_Lib.PPLLatticeGroup Element
        {
            get
            {
                return this.cElement;
            }
        }
    }

    public class PPLMaterialHelper
    {
        private PPL_Lib.PPLMaterial cElement;

        public PPLMaterialHelper(PPL_Lib.PPLMaterial pElement)
        {
            this.cElement = pElement;
        }

        public PPL_Lib.PPLMaterial Element
        {
            get
            {
                return this.cElement;
            }
        }
    }

    public class PPLNodeHelper
    {
        /// <summary>
        /// Holds the node as given; the junction node below gets its own helper with an element of
        /// its own type.
        /// </summary>
        private PPL_Lib.PPLNode cElement;

        public PPLNodeHelper(PPL_Lib.PPLNode pElement)
        {
            this.cElement = pElement;
        }

        public PPL_Lib.PPLNode Element
        {
            get
            {
                return this.cElement;
            }
        }
    }

    public class PPLJunctionNodeHelper
    {
        private PPL_Lib.PPLJunctionNode cElement;

        public PPLJunctionNodeHelper(PPL_Lib.PPLJunctionNode pElement)
        {
            this.cElement = pElement;
        }

        public PPL_Lib.PPLJunctionNode Element
        {
            get
            {
                return this.cElement;
            }
        }
    }
}
