/*
 * Maps PPL_Lib model objects to wrapper objects in this namespace through a set of static
 * GetHelper overloads, each of which builds a fresh wrapper around the element it is given. The
 * overload that takes a PPLPole and returns object checks the runtime type and forwards to the
 * matching typed overload, so callers holding only a base pole reference still get the specific
 * wrapper. The typed overloads are chosen at compile time from the argument's static type, which
 * is why the dispatcher casts before it forwards. No state is kept between calls.
 */
using PPL_Lib;

namespace PPL_Plugin_Helper
{
    public static class Helper
    {
        /// <summary>
        /// Returns object rather than a shared base type, so callers must cast the result to the
        /// specific helper type. A null argument fails every is test and falls through to the null
        /// return, as does any pole whose runtime type matches none of the seven branches.
        /// </summary>
        public static object GetHelper(PPLPole pElement)
        {
            // The tests run top to bottom and the first match wins, so an element that passed more
            // than one test would get the wrapper of the earliest branch, and reordering the
            // branches can change the result.
            if (pElement is PPLWoodPole)
            {
                // The as cast gives the argument the static type PPLWoodPole, so the compiler
                // binds to the typed overload instead of this one. Without the cast the call would
                // resolve back to this method and recurse without end.
                return Helper.GetHelper(pElement as PPLWoodPole);
            }
            else if (pElement is PPLConcretePole)
            {
                return Helper.GetHelper(pElement as PPLConcretePole);
            }
            else if (pElement is PPLCompositePole)
            {
                return Helper.GetHelper(pElement as PPLCompositePole);
            }
            else if (pElement is PPLSegmentedPole)
            {
                return Helper.GetHelper(pElement as PPLSegmentedPole);
            }
            else if (pElement is PPLSteelPole)
            {
                return Helper.GetHelper(pElement as PPLSteelPole);
            }
            else if (pElement is PPLMultiPoleStructure)
            {
                return Helper.GetHelper(pElement as PPLMultiPoleStructure);
            }
            else if (pElement is PPLLatticeStructure)
            {
                return Helper.GetHelper(pElement as PPLLatticeStructure);
            }

            // Reached for a null argument and for pole types with no branch, so callers must
            // handle a null result.
            return null;
        }

        //PPLCatalogFolder

        public static PPLCatalogFolderHelper GetHelper(PPLCatalogFolder pElement)
        {
            // Each typed overload builds a new wrapper on every call and caches nothing, so two
            // calls on the same element return distinct helper objects that wrap the same element.
            return new PPLCatalogFolderHelper(pElement);
        }

        //PPLGroundLine

        public static PPLGroundLineHelper GetHelper(PPLGroundLine pElement)
        {
            return new PPLGroundLineHelper(pElement);
        }

        //PPLEnvironment

        public static PPLEnvironmentHelper GetHelper(PPLEnvironment pElement)
        {
            return new PPLEnvironmentHelper(pElement);
        }

        //PPLNotes

        public static PPLNotesHelper GetHelper(PPLNotes pElement)
        {
            return new PPLNotesHelper(pElement);
        }

        //PPLLinkedURI

        public static PPLLinkedURIHelper GetHelper(PPLLinkedURI pElement)
        {
            return new PPLLinkedURIHelper(pElement);
        }

        //PPLPoleInfoPoint

        public static PPLPoleInfoPointHelper GetHelper(PPLPoleInfoPoint pElement)
        {
            return new PPLPoleInfoPointHelper(pElement);
        }

        //PPLSegment

        public static PPLSegmentHelper GetHelper(PPLSegment pElement)
        {
            return new PPLSegmentHelper(pElement);
        }

        //PPLWoodPole

        public static PPLWoodPoleHelper GetHelper(PPLWoodPole pElement)
        {
            // Called both directly and from the PPLPole dispatcher above, which returns this same
            // PPLWoodPoleHelper typed only as object.
            return new PPLWoodPoleHelper(pElement);
        }

        //PPLSteelPole

        public static PPLSteelPoleHelper GetHelper(PPLSteelPole pElement)
        {
            return new PPLSteelPoleHelper(pElement);
        }

        //PPLConcretePole

        public static PPLConcretePoleHelper GetHelper(PPLConcretePole pElement)
        {
            return new PPLConcretePoleHelper(pElement);
        }

        //PPLCompositePole

        public static PPLCompositePoleHelper GetHelper(PPLCompositePole pElement)
        {
            return new PPLCompositePoleHelper(pElement);
        }

        //PPLSegmentedPole

        public static PPLSegmentedPoleHelper GetHelper(PPLSegmentedPole pElement)
        {
            return new PPLSegmentedPoleHelper(pElement);
        }

        //PPLAnchor
        public static PPLAnchorHelper GetHelper(PPLAnchor pElement)
        {
            return new PPLAnchorHelper(pElement);
        }

        //PPLCrossArm
        public static PPLCrossArmHelper GetHelper(PPLCrossArm pElement)
        {
            return new PPLCrossArmHelper(pElement);
        }

        //PPLInsulator
        public static PPLInsulatorHelper GetHelper(PPLInsulator pElement)
        {
            return new PPLInsulatorHelper(pElement);
        }
        //PPLSpan
        public static PPLSpanHelper GetHelper(PPLSpan pElement)
        {
            return new PPLSpanHelper(pElement);
        }
        //PPLSpanBundle
        public static PPLSpanBundleHelper GetHelper(PPLSpanBundle pElement)
        {
            return new PPLSpanBundleHelper(pElement);
        }
        //PPLTap
        public static PPLTapHelper GetHelper(PPLTap pElement)
        {
            return new PPLTapHelper(pElement);
        }
        //PPLTransformer
        public static PPLTransformerHelper GetHelper(PPLTransformer pElement)
        {
            return new PPLTransformerHelper(pElement);
        }
        //PPLStreetlight
        public static PPLStreetlightHelper GetHelper(PPLStreetlight pElement)
        {
            return new PPLStreetlightHelper(pElement);
        }
        //PPLGuyBrace
        public static PPLGuyBraceHelper GetHelper(PPLGuyBrace pElement)
        {
            return new PPLGuyBraceHelper(pElement);
        }
        //PPLRiser
        public static PPLRiserHelper GetHelper(PPLRiser pElement)
        {
            return new PPLRiserHelper(pElement);
        }
        //PPLGenericEquipment
        public static PPLGenericEquipmentHelper GetHelper(PPLGenericEquipment pElement)
        {
            return new PPLGenericEquipmentHelper(pElement);
        }
        //PPLRestoration
        public static PPLRestorationHelper GetHelper(PPLRestoration pElement)
        {
            return new PPLRestorationHelper(pElement);
        }
        //PPLClearance
        public static PPLClearanceHelper GetHelper(PPLClearance pElement)
        {
            return new PPLClearanceHelper(pElement);
        }
        //PPLSpanAddition
        public static PPLSpanAdditionHelper GetHelper(PPLSpanAddition pElement)
        {
            return new PPLSpanAdditionHelper(pElement);
        }
        //PPLWoodPoleDamageOrDecay
        public static PPLWoodPoleDamageOrDecayHelper GetHelper(PPLWoodPoleDamageOrDecay pElement)
        {
            return new PPLWoodPoleDamageOrDecayHelper(pElement);
        }
        //PPLCapacityAdjustment
        public static PPLCapacityAdjustmentHelper GetHelper(PPLCapacityAdjustment pElement)
        {
            return new PPLCapacityAdjustmentHelper(pElement);
        }
        //PPLMultiPoleStructure
        public static PPLMultiPoleStructureHelper GetHelper(PPLMultiPoleStructure pElement)
        {
            // Also reachable from the dispatcher's second-to-last branch, as the lattice overload
            // below is from its last branch.
            return new PPLMultiPoleStructureHelper(pElement);
        }
        //PPLLatticeStructure
        public static PPLLatticeStructureHelper GetHelper(PPLLatticeStructure pElement)
        {
            return new PPLLatticeStructureHelper(pElement);
        }
        //PPLLatticeSection
        public static PPLLatticeSectionHelper GetHelper(PPLLatticeSection pElement)
        {
            return new PPLLatticeSectionHelper(pElement);
        }
        //PPLLatticeGroup
        public static PPLLatticeGroupHelper GetHelper(PPLLatticeGroup pElement)
        {
            return new PPLLatticeGroupHelper(pElement);
        }
        //PPLMaterial
        public static PPLMaterialHelper GetHelper(PPLMaterial pElement)
        {
            return new PPLMaterialHelper(pElement);
        }
        //PPLNode
        public static PPLNodeHelper GetHelper(PPLNode pElement)
        {
            return new PPLNodeHelper(pElement);
        }
        //PPLJunctionNode
        public static PPLJunctionNodeHelper GetHelper(PPLJunctionNode pElement)
        {
            // Overloads are chosen by the argument's declared type, not its runtime type, so a
            // value held in a variable of another declared type binds to that type's overload and
            // gets that type's wrapper.
            return new PPLJunctionNodeHelper(pElement);
        }
        //PPLNodeConstraint
        public static PPLNodeConstraintHelper GetHelper(PPLNodeConstraint pElement)
        {
            return new PPLNodeConstraintHelper(pElement);
        }
        //PPLNodeLoad
        public static PPLNodeLoadHelper GetHelper(PPLNodeLoad pElement)
        {
            return new PPLNodeLoadHelper(pElement);
        }
        //PPLBeam
        public static PPLBeamHelper GetHelper(PPLBeam pElement)
        {
            return new PPLBeamHelper(pElement);
        }
        //PPLBeamLoad
        public static PPLBeamLoadHelper GetHelper(PPLBeamLoad pElement)
        {
            // A wrapper for a further model type needs its own overload here, and a pole kind also
            // needs a branch in the PPLPole dispatcher, or the dispatcher returns null for it.
            return new PPLBeamLoadHelper(pElement);
        }
    }
}
