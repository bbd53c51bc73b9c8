/*
 * Exposes a PPL_Lib.PPLNotes element's values as typed properties for a property browser. String
 * and double values pass straight through GetValueString, GetValueDouble and SetValue under a key
 * equal to the property name. Type is kept on the element as display text and converted to
 * Type_val by two switch mappings that must list the same six strings. Nothing is cached, so each
 * get reflects the element's current value.
 */
using System;
using System.ComponentModel;

namespace PPL_Plugin_Helper
{
  public class PPLNotesHelper
  {
    /// <summary>
    /// Element returns this same reference, so edits made through the properties and through
    /// Element touch one object.
    /// </summary>
    private PPL_Lib.PPLNotes cElement;
    public PPLNotesHelper(PPL_Lib.PPLNotes pElement)
    {
      this.cElement = pElement;
    }
    public PPL_Lib.PPLNotes Element
    {
      get
      {
        return this.cElement;
      }
    }
    /// <summary>
    /// The System.ComponentModel Category attribute groups these properties under "Standard" in a
    /// PropertyGrid-style browser, and Description supplies the help text shown for each.
    /// </summary>
    [Category("Standard")]
    [Description("Description")]
    public string Description
    {
      get
      {
        return cElement.GetValueString("Description");
      }
      set
      {
        cElement.SetValue("Description",value);
      }
    }
    [Category("Standard")]
    [Description("Type")]
    public Type_val Type
    {
      get
      {
        return String_to_Type_val(cElement.GetValueString("Type"));
      }
      set
      {
        cElement.SetValue("Type",Type_val_to_String(value));
      }
    }
    /// <summary>
    /// Each member's Description text equals the string stored on the element, with an underscore
    /// where the stored text has a space; for example, High_Priority is stored as "High Priority".
    /// </summary>
    public enum Type_val
    {
      [Description("Info")]
      Info,
      [Description("Normal")]
      Normal,
      [Description("High Priority")]
      High_Priority,
      [Description("TBD Initial")]
      TBD_Initial,
      [Description("TBD Complete")]
      TBD_Complete,
      [Description("TBD Accepted")]
      TBD_Accepted,
    }
    /// <summary>
    /// Case-sensitive: stored "high priority", null, or any text outside the six listed throws, so
    /// the Type getter fails rather than guessing.
    /// </summary>
    private Type_val String_to_Type_val(string pKey)
    {
      switch(pKey)
      {
        case "Info":
          return Type_val.Info;
        case "Normal":
          return Type_val.Normal;
        case "High Priority":
          return Type_val.High_Priority;
        case "TBD Initial":
          return Type_val.TBD_Initial;
        case "TBD Complete":
          return Type_val.TBD_Complete;
        case "TBD Accepted":
          return Type_val.TBD_Accepted;
        default:
          throw new System.Exception("string does not match enum value");
      }
    }
    /// <summary>
    /// The default branch is reached only by a cast integer outside the six members, e.g.
    /// (Type_val)6; it throws before SetValue runs, so the element keeps its old value.
    /// </summary>
    private string Type_val_to_String(Type_val pKey)
    {
      switch(pKey)
      {
        case Type_val.Info:
          return "Info";
        case Type_val.Normal:
          return "Normal";
        case Type_val.High_Priority:
          return "High Priority";
        case Type_val.TBD_Initial:
          return "TBD Initial";
        case Type_val.TBD_Complete:
          return "TBD Complete";
        case Type_val.TBD_Accepted:
          return "TBD Accepted";
        default:
          throw new System.Exception("enum value unexpected");
      }
    }
    [Category("Standard")]
    [Description("Owner")]
    public string Owner
    {
      get
      {
        return cElement.GetValueString("Owner");
      }
      set
      {
        cElement.SetValue("Owner",value);
      }
    }
    [Category("Standard")]
    [Description("Author")]
    public string Author
    {
      get
      {
        return cElement.GetValueString("Author");
      }
      set
      {
        cElement.SetValue("Author",value);
      }
    }
    [Category("Standard")]
    [Description("Date")]
    public string Date
    {
      get
      {
        return cElement.GetValueString("Date");
      }
      set
      {
        cElement.SetValue("Date",value);
      }
    }
    [Category("Standard")]
    [Description("Contents")]
    public string Contents
    {
      get
      {
        return cElement.GetValueString("Contents");
      }
      set
      {
        cElement.SetValue("Contents",value);
      }
    }
    [Category("Standard")]
    [Description("Grid")]
    public string Grid
    {
      get
      {
        return cElement.GetValueString("Grid");
      }
      set
      {
        cElement.SetValue("Grid",value);
      }
    }
    /// <summary>
    /// Read as a double; the helper does no range check, so any number set is written unchanged.
    /// </summary>
    [Category("Standard")]
    [Description("SplitPercent")]
    public double SplitPercent
    {
      get
      {
        return cElement.GetValueDouble("SplitPercent");
      }
      set
      {
        cElement.SetValue("SplitPercent",value);
      }
    }
  }
}
