// Stand-in for the host's element model (PPL_Lib): an element holds an ordered attribute store and an ordered
// list of children, and is read and written by PPLSerializer. Written from how the parts call it.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PPL_Lib
{
    /// <summary>The host's schema of element kinds; the stand-in keeps no definitions in it.</summary>
    public partial class PPLSchema
    {
    }

    public partial class PPLElement
    {
        private readonly List<string> cKeys = new List<string>();
        private readonly Dictionary<string, object> cValues = new Dictionary<string, object>();

        public PPLElement(PPLSchema pSchema)
        {
            Guid = Guid.NewGuid();
        }

        public Guid Guid { get; set; }
        public PPLElement Parent { get; set; }
        public List<PPLElement> Children { get; } = new List<PPLElement>();
        public IEnumerable<string> Keys { get { return cKeys; } }

        /// <summary>Attaches the child here, taking it away from its former parent.</summary>
        public void AddChild(PPLElement pChild)
        {
            if (pChild.Parent != null) pChild.Parent.RemoveChild(pChild);
            Children.Add(pChild);
            pChild.Parent = this;
        }

        public void RemoveChild(PPLElement pChild)
        {
            if (Children.Remove(pChild)) pChild.Parent = null;
        }

        public object GetValue(string pKey)
        {
            object lValue;
            return cValues.TryGetValue(pKey, out lValue) ? lValue : null;
        }

        public void SetValue(string pKey, object pValue)
        {
            if (!cValues.ContainsKey(pKey)) { cKeys.Add(pKey); PPLGridModel.Hold(this, pKey, pValue); }
            cValues[pKey] = pValue;
        }

        public string GetValueString(string pKey)
        {
            return Convert.ToString(GetValue(pKey), CultureInfo.InvariantCulture) ?? "";
        }

        public double GetValueDouble(string pKey)
        {
            object lValue = GetValue(pKey);
            double lResult;
            if (lValue is string) return double.TryParse((string)lValue, NumberStyles.Float, CultureInfo.InvariantCulture, out lResult) ? lResult : 0;
            return lValue == null ? 0 : Convert.ToDouble(lValue, CultureInfo.InvariantCulture);
        }

        public int GetValueInt(string pKey)
        {
            return (int)Math.Round(GetValueDouble(pKey));
        }

        public bool GetValueBoolean(string pKey)
        {
            object lValue = GetValue(pKey);
            bool lResult;
            if (lValue is bool) return (bool)lValue;
            return lValue != null && bool.TryParse(lValue.ToString(), out lResult) && lResult;
        }

        /// <summary>Reads this element from the serializer after a load, else writes it into the serializer.</summary>
        public void Serialize(PPLSerializer pSerializer)
        {
            if (pSerializer.IsLoaded) pSerializer.ReadInto(this);
            else pSerializer.Write(this);
        }

        public override string ToString()
        {
            string lName = GetValueString("Description");
            if (lName == "") lName = GetValueString("Pole Number");
            return lName == "" ? GetType().Name : GetType().Name + " " + lName;
        }
    }

    public partial class PPLGroundLine : PPLElement
    {
        public PPLGroundLine(PPLSchema pSchema) : base(pSchema) { }
    }

    public partial class PPLPole : PPLElement
    {
        public PPLPole(PPLSchema pSchema) : base(pSchema) { }

        /// <summary>One pole of a ground line is the active version: making this one active clears the others.</summary>
        public bool ActiveVersion
        {
            get { return GetValueBoolean("ActiveVersion"); }
            set
            {
                if (value && Parent != null)
                    foreach (PPLElement lSibling in Parent.Children)
                        if (lSibling is PPLPole && lSibling != this) lSibling.SetValue("ActiveVersion", false);
                SetValue("ActiveVersion", value);
            }
        }
    }

    public class PPLClearance : PPLElement
    {
        public PPLClearance(PPLSchema pSchema) : base(pSchema) { }

        /// <summary>What a plug-in hands the host to compute clearance sags; every part hands none.</summary>
        public abstract class ClearanceSagProvider
        {
        }
    }
}

namespace PPL_Lib
{
    public partial class PPLWoodPole : PPLPole
    {
        public PPLWoodPole(PPLSchema pSchema) : base(pSchema) { }
    }

    public partial class PPLCrossArm : PPLElement
    {
        public PPLCrossArm(PPLSchema pSchema) : base(pSchema) { }
    }

    public partial class PPLInsulator : PPLElement
    {
        public PPLInsulator(PPLSchema pSchema) : base(pSchema) { }
    }

    public partial class PPLSpan : PPLElement
    {
        public PPLSpan(PPLSchema pSchema) : base(pSchema) { }
    }
}

namespace PPL_Lib
{
    public class PPLLatticeStructure : PPLPole
    {
        public PPLLatticeStructure(PPLSchema pSchema) : base(pSchema) { }
    }
}
