// Stand-in for the host's element classes (PPL_Lib) that the property-grid helpers (027) wrap and the stand-in
// lacked: catalog folder, pole kinds, equipment, and the lattice/frame model elements. Each holds only the attribute
// store of PPLElement; the seven pole kinds stay siblings under PPLPole.
namespace PPL_Lib
{
    public partial class PPLCatalogFolder : PPLElement { public PPLCatalogFolder(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLLinkedURI : PPLElement { public PPLLinkedURI(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLPoleInfoPoint : PPLElement { public PPLPoleInfoPoint(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLSegment : PPLElement { public PPLSegment(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLSteelPole : PPLPole { public PPLSteelPole(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLConcretePole : PPLPole { public PPLConcretePole(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLCompositePole : PPLPole { public PPLCompositePole(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLSegmentedPole : PPLPole { public PPLSegmentedPole(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLMultiPoleStructure : PPLPole { public PPLMultiPoleStructure(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLGuyBrace : PPLElement { public PPLGuyBrace(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLRiser : PPLElement { public PPLRiser(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLRestoration : PPLElement { public PPLRestoration(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLSpanAddition : PPLElement { public PPLSpanAddition(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLWoodPoleDamageOrDecay : PPLElement { public PPLWoodPoleDamageOrDecay(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLCapacityAdjustment : PPLElement { public PPLCapacityAdjustment(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLLatticeSection : PPLElement { public PPLLatticeSection(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLLatticeGroup : PPLElement { public PPLLatticeGroup(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLMaterial : PPLElement { public PPLMaterial(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLNode : PPLElement { public PPLNode(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLJunctionNode : PPLElement { public PPLJunctionNode(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLNodeConstraint : PPLElement { public PPLNodeConstraint(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLNodeLoad : PPLElement { public PPLNodeLoad(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLBeam : PPLElement { public PPLBeam(PPLSchema pSchema) : base(pSchema) { } }
    public partial class PPLBeamLoad : PPLElement { public PPLBeamLoad(PPLSchema pSchema) : base(pSchema) { } }
}
