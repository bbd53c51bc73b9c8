// Stand-in for the host's element kinds and element members the report parts read (PPL_Lib): anchors, span bundles,
// taps, equipment, an element's real-world place on its pole, and the working data store
// a report keeps its results in. Plain: everything is read from the element's attributes and those of its parents.
using System;
using System.Collections.Generic;

namespace PPL_Lib
{
    public partial class PPLElement
    {
        private readonly Dictionary<string, string> cWorkingDataStore = new Dictionary<string, string>();

        /// <summary>Keeps a value with the element (written to the file with it, as WORKINGDATA).</summary>
        public void WriteWorkingDataStore(string pKey, string pValue)
        {
            cWorkingDataStore[pKey] = pValue;
        }

        /// <summary>The value kept under the key, or null when there is none.</summary>
        public string ReadWorkingDataStore(string pKey)
        {
            string lValue;
            return cWorkingDataStore.TryGetValue(pKey, out lValue) ? lValue : null;
        }

        /// <summary>The element's "Type" attribute, else its kind (class name without "PPL").</summary>
        public string TypeString
        {
            get
            {
                string lType = GetValueString("Type");
                return lType != "" ? lType : GetType().Name.Replace("PPL", "");
            }
            set { SetValue("Type", value); }
        }

        /// <summary>The pole the element stands on (itself for a pole), or null.</summary>
        public PPLPole OwningPole()
        {
            PPLElement lElement = this;
            while (lElement != null && !(lElement is PPLPole)) lElement = lElement.Parent;
            return lElement as PPLPole;
        }

        /// <summary>Inches above the butt of the pole: the element's CoordinateZ plus those of the elements it hangs on.</summary>
        public double GetRealWorldHeightFromButt()
        {
            double lHeight = 0;
            for (PPLElement lElement = this; lElement != null && !(lElement is PPLPole); lElement = lElement.Parent)
                lHeight += lElement.GetValueDouble("CoordinateZ");
            return lHeight;
        }

        /// <summary>Inches above the ground line: the height from the butt less the pole's bury depth.</summary>
        public double GetRealWorldHeightFromGL()
        {
            PPLPole lPole = OwningPole();
            return GetRealWorldHeightFromButt() - (lPole == null ? 0 : lPole.GetValueDouble("BuryDepthInInches"));
        }

        /// <summary>Direction around the pole in radians: the element's CoordinateA plus those of the elements it hangs on.</summary>
        public double GetRealWorldCoordinateA()
        {
            double lAngle = 0;
            for (PPLElement lElement = this; lElement != null && !(lElement is PPLPole); lElement = lElement.Parent)
                lAngle += lElement.GetValueDouble("CoordinateA");
            return lAngle;
        }
    }

    public partial class PPLCrossArm
    {
    }

    public partial class PPLSpan
    {
        /// <summary>The tap a span of a bundle stops at: the first PPLTap among the bundle's elements.</summary>
        public PPLTap GetTap()
        {
            if (Parent == null) return null;
            foreach (PPLElement lSibling in Parent.Children)
                if (lSibling is PPLTap) return (PPLTap)lSibling;
            return null;
        }
    }

    public partial class PPLAnchor : PPLElement
    {
        public PPLAnchor(PPLSchema pSchema) : base(pSchema) { }

        /// <summary>True when this anchor was merged into the given one (its "MergedWith" attribute holds that anchor's Guid).</summary>
        public bool MergedWithAnchor(PPLAnchor pAnchor)
        {
            return pAnchor != null && pAnchor != this && GetValueString("MergedWith") == pAnchor.Guid.ToString();
        }
    }

    public class PPLSpanBundle : PPLElement
    {
        public PPLSpanBundle(PPLSchema pSchema) : base(pSchema) { }
    }

    public class PPLTap : PPLElement
    {
        public PPLTap(PPLSchema pSchema) : base(pSchema) { }
    }

    public class PPLTransformer : PPLEquipment
    {
        public PPLTransformer(PPLSchema pSchema) : base(pSchema) { }
    }

    public class PPLStreetlight : PPLEquipment
    {
        public PPLStreetlight(PPLSchema pSchema) : base(pSchema) { }
    }

    public class PPLGenericEquipment : PPLEquipment
    {
        public PPLGenericEquipment(PPLSchema pSchema) : base(pSchema) { }
    }

    public partial class PPLGroundLine
    {
        /// <summary>Where the pole stands: from the ground line's "Latitude", "Longitude" and "Elevation" (metres).</summary>
        public PoleLocation cPoleLocation
        {
            get { return new PoleLocation { cGroundLine = this }; }
        }

        /// <summary>Reads and writes the ground line's attributes.</summary>
        public class PoleLocation
        {
            internal PPLGroundLine cGroundLine;
            public double Latitude { get { return cGroundLine.GetValueDouble("Latitude"); } set { cGroundLine.SetValue("Latitude", value); } }
            public double Longitude { get { return cGroundLine.GetValueDouble("Longitude"); } set { cGroundLine.SetValue("Longitude", value); } }
            public double Elevation { get { return cGroundLine.GetValueDouble("Elevation"); } set { cGroundLine.SetValue("Elevation", value); } }
        }
    }
}
