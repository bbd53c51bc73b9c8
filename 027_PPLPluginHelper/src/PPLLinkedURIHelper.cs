/*
 * Wraps a PPL_Lib.PPLLinkedURI so its named values show up as typed properties. Each getter reads
 * the element's value by a string key, and each setter writes it straight back, with no caching,
 * so the wrapper and Element see the same data. Viewer is stored as text and passes through a pair
 * of switch mappings that turn it into Viewer_val and back.
 */
using System;
using System.ComponentModel;

namespace PPL_Plugin_Helper
{
  public class PPLLinkedURIHelper
  {
    /// <summary>
    /// The one wrapped element; every property reads and writes through it, and Element returns
    /// this same reference.
    /// </summary>
    private PPL_Lib.PPLLinkedURI cElement;
    public PPLLinkedURIHelper(PPL_Lib.PPLLinkedURI pElement)
    {
      this.cElement = pElement;
    }
    public PPL_Lib.PPLLinkedURI Element
    {
      get
      {
        return this.cElement;
      }
    }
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
    [Description("URI")]
    public string URI
    {
      get
      {
        return cElement.GetValueString("URI");
      }
      set
      {
        cElement.SetValue("URI",value);
      }
    }
    /// <summary>
    /// Stored text "Built in" reads as Built_in, and Built_in writes "Built in"; any other stored
    /// text makes the getter throw instead of returning a default.
    /// </summary>
    [Category("Standard")]
    [Description("Viewer")]
    public Viewer_val Viewer
    {
      get
      {
        return String_to_Viewer_val(cElement.GetValueString("Viewer"));
      }
      set
      {
        cElement.SetValue("Viewer",Viewer_val_to_String(value));
      }
    }
    public enum Viewer_val
    {
      [Description("Built in")]
      Built_in,
      [Description("External")]
      External,
    }
    /// <summary>
    /// Exact, case-sensitive match on the stored text; null or any unlisted text reaches default
    /// and throws System.Exception.
    /// </summary>
    private Viewer_val String_to_Viewer_val(string pKey)
    {
      switch(pKey)
      {
        case "Built in":
          return Viewer_val.Built_in;
        case "External":
          return Viewer_val.External;
        default:
          throw new System.Exception("string does not match enum value");
      }
    }
    private string Viewer_val_to_String(Viewer_val pKey)
    {
      switch(pKey)
      {
        case Viewer_val.Built_in:
          return "Built in";
        case Viewer_val.External:
          return "External";
        default:
          throw new System.Exception("enum value unexpected");
      }
    }
  }
}
