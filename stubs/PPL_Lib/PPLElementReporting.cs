// Stand-in for what the host's element model (PPL_Lib) gives reports: display names and values, the schema
// attributes of an element (those of its kind), pole versions, every element of a pole, and notes.
// Written from how the parts call it.
using System;
using System.Collections.Generic;
using System.IO;
using MigraDocCore.DocumentObjectModel;

namespace PPL_Lib
{
    /// <summary>How the host changes the display of one attribute of one element; null is no change.</summary>
    public class AttributeDisplayModification
    {
    }

    public class PPLElementCollection : List<PPLElement>
    {
    }

    public partial class PPLElement
    {
        public enum DISPLAY_NAME_MODE
        {
            STANDARD,
            CONCISE,
            FULL_NAME,
            ClassName, NODETEXT,
            SHOW_ALL, DNM_SHORT, VERBOSE, UOM
        }

        public string DescriptionString
        {
            get { return GetValueString("Description"); }
        }

        /// <summary>STANDARD is the element's own name; ClassName its kind alone (a note's kind carries what the note is:
        /// "Notes: " and its Description, e.g. "Clearance Analysis"); VERBOSE the name the user gave it, else its own; the other modes put its kind before its name.</summary>
        public virtual string DisplayedName(DISPLAY_NAME_MODE pMode)
        {
            string lKind = GetType().Name.StartsWith("PPL") ? GetType().Name.Substring(3) : GetType().Name;
            if (pMode == DISPLAY_NAME_MODE.ClassName) return this is PPLNotes && DescriptionString != "" ? lKind + ": " + DescriptionString : lKind;
            if (pMode == DISPLAY_NAME_MODE.VERBOSE) return cDescriptionOverride != "" ? cDescriptionOverride : SynthDisplayedName(DISPLAY_NAME_MODE.STANDARD);
            string lName = DescriptionString;
            if (lName == "") lName = GetValueString("Pole Number");
            if (lName == "") lName = GetValueString("Name");
            if (lName == "") return lKind;
            return pMode == DISPLAY_NAME_MODE.STANDARD ? lName : lKind + " " + lName;
        }

        public string GetValueAndConvertToString(string pAttrName)
        {
            return GetValueString(pAttrName);
        }

        public virtual string GetSchemaKey()
        {
            return GetType().Name;
        }

        /// <summary>The attributes of this element's kind (what its elements hold); the version flag is the host's own and hidden.</summary>
        public PPLGridModel.Object Object
        {
            get { return PPLGridModel.Kind(GetSchemaKey()); }
        }

        public virtual AttributeDisplayModification ModifyAttributeDisplay(PPLGridModel.Attribute pAttribute)
        {
            return null;
        }

        public string DisplayedValue(PPLGridModel.Attribute pAttribute)
        {
            return GetValueAndConvertToString(pAttribute.cAttrName);
        }
    }

    public partial class PPLPole
    {
        /// <summary>The number of versions of this pole: the poles of its ground line.</summary>
        public int VersionsCount
        {
            get
            {
                if (Parent == null) return 1;
                int lCount = 0;
                foreach (PPLElement lSibling in Parent.Children)
                    if (lSibling is PPLPole) lCount++;
                return lCount;
            }
        }
    }

    /// <summary>A note on a pole: Description, Owner, Author, Date and its text in Contents.</summary>
    public partial class PPLNotes : PPLElement
    {
        public PPLNotes(PPLSchema pSchema) : base(pSchema) { }

        /// <summary>Writes the note's text into the paragraph, a line break for each line.</summary>
        public void ToMigradoc(Paragraph pParagraph)
        {
            string[] lLines = GetValueString("Contents").Replace("\r\n", "\n").Split('\n');
            for (int lIndex = 0; lIndex < lLines.Length; lIndex++)
            {
                if (lIndex > 0) pParagraph.AddLineBreak();
                pParagraph.AddText(lLines[lIndex]);
            }
        }
    }

    public partial class PPLMain
    {
        public PPLPole GetPole()
        {
            return GetMainStructure();
        }
    }
}
