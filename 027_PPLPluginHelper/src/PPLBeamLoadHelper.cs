/*
 * Wraps a PPLBeamLoad so its stored values can be read and written as typed properties, each
 * forwarding to the element under a fixed key. Type is kept in the element as the text "Uniform"
 * or "Point" and mapped to Type_val by two private switch methods, which throw on anything else.
 * The load components and Offset are doubles passed through unchanged.
 */
using System;
using PPL_Lib;
using System.ComponentModel;

namespace PPL_Plugin_Helper
{
  public class PPLBeamLoadHelper
  {
    
    #region "Element"
    
    private PPLBeamLoad cElement;
    public PPLBeamLoadHelper(PPLBeamLoad pElement)
    {
      cElement = pElement;
    }
    
    // class to wrap base PPL element
    public PPLBeamLoad Element {
      get {
        return cElement;
      }
    }
    
        #endregion
        
        #region "Properties"
        
        #region "Standard"

    [Category("Standard"),Description("Description")]       public  string  Description
    {
      get
      {
        return cElement.GetValueString("Description");
      }
      set
      {
        cElement.SetValue("Description", value);
      }
    }
    [Category("Standard"),Description("Name")]       public  string  Name
    {
      get
      {
        return cElement.GetValueString("Name");
      }
      set
      {
        cElement.SetValue("Name", value);
      }
    }
    /// <summary>
    /// Throws when the element holds text other than the two exact, case-sensitive spellings,
    /// rather than falling back to Uniform even though Uniform is 0.
    /// </summary>
    [Category("Standard"),Description("Type")]     public Type_val  Type
    {
      get
      {
        return String_to_Type_val(cElement.GetValueString("Type"));
      }
      set
      {
        cElement.SetValue("Type", Type_val_to_String(value));
      }
    }
    
    public enum Type_val
    {
      [Description("Uniform")] Uniform = 0,
      [Description("Point")] Point = 1
    }
    
    /// <summary>
    /// Null or empty input reaches the default case and throws, like any other unmatched text.
    /// </summary>
    private Type_val String_to_Type_val(string pKey)
    {
      switch (pKey) {
        case "Uniform": return Type_val.Uniform;
        case "Point": return Type_val.Point;
        default: throw( new System.Exception("string does not match enum value"));
      }
    }
    
    /// <summary>
    /// The default case is reached only by a value cast from an out-of-range integer; it throws
    /// before SetValue, so the element keeps its old Type.
    /// </summary>
    private string Type_val_to_String(Type_val pKey)
    {
      switch (pKey) {
        case Type_val.Uniform: return "Uniform";
        case Type_val.Point: return "Point";
        default: throw( new System.Exception("enum value unexpected"));
      }
    }
    
    /// <summary>
    /// There are no range or sign checks on the load values or Offset; any double given is stored.
    /// </summary>
    [Category("Standard"),Description("LoadX")]       public  double  LoadX
    {
      get
      {
        return cElement.GetValueDouble("LoadX");
      }
      set
      {
        cElement.SetValue("LoadX", value);
      }
    }
    [Category("Standard"),Description("LoadY")]       public  double  LoadY
    {
      get
      {
        return cElement.GetValueDouble("LoadY");
      }
      set
      {
        cElement.SetValue("LoadY", value);
      }
    }
    [Category("Standard"),Description("LoadZ")]       public  double  LoadZ
    {
      get
      {
        return cElement.GetValueDouble("LoadZ");
      }
      set
      {
        cElement.SetValue("LoadZ", value);
      }
    }
    [Category("Standard"),Description("Offset")]       public  double  Offset
    {
      get
      {
        return cElement.GetValueDouble("Offset");
      }
      set
      {
        cElement.SetValue("Offset", value);
      }
    }
    
        #endregion        
        
        #endregion        
        
        #region "Methods"
        
        #region "PrepToApply"       
        #endregion
        #endregion
        
  }

}
