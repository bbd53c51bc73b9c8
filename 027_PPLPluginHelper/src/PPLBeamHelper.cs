/*
 * Exposes a PPLBeam's stored values as typed properties, each forwarding its getter and setter to
 * the wrapped element under a fixed key. Text and number values pass straight through. Mode and
 * BeamType are kept in the element as display text and converted to and from enums by paired
 * private switch methods. Nothing is cached, so every read asks the element again and sees any
 * change made elsewhere to the same PPLBeam.
 */
using System;
using PPL_Lib;
using System.ComponentModel;

namespace PPL_Plugin_Helper
{
  public class PPLBeamHelper
  {
    
    #region "Element"
    
    /// <summary>
    /// Set once by the constructor and never replaced; it is the helper's only state, so two
    /// helpers over the same PPLBeam see each other's writes.
    /// </summary>
    private PPLBeam cElement;
    /// <summary>
    /// Takes the element as given with no null check; every property below reads and writes through
    /// it.
    /// </summary>
    public PPLBeamHelper(PPLBeam pElement)
    {
      cElement = pElement;
    }
    
    // class to wrap base PPL element
    public PPLBeam Element {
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
    [Category("Standard"),Description("Node1")]       public  string  Node1
    {
      get
      {
        return cElement.GetValueString("Node1");
      }
      set
      {
        cElement.SetValue("Node1", value);
      }
    }
    [Category("Standard"),Description("Node2")]       public  string  Node2
    {
      get
      {
        return cElement.GetValueString("Node2");
      }
      set
      {
        cElement.SetValue("Node2", value);
      }
    }
    [Category("Standard"),Description("Material")]       public  string  Material
    {
      get
      {
        return cElement.GetValueString("Material");
      }
      set
      {
        cElement.SetValue("Material", value);
      }
    }
    /// <summary>
    /// A read throws instead of falling back to a default when the stored text is not one of the
    /// three spellings the switch below knows.
    /// </summary>
    [Category("Standard"),Description("Mode")]     public Mode_val  Mode
    {
      get
      {
        return String_to_Mode_val(cElement.GetValueString("Mode"));
      }
      set
      {
        cElement.SetValue("Mode", Mode_val_to_String(value));
      }
    }
    
    /// <summary>
    /// The element stores the text, not the number: setting Compression_Only writes "Compression
    /// Only" with a space. The Description attributes repeat that text, but the conversions never
    /// read them, so a new member needs matching cases in both switches.
    /// </summary>
    public enum Mode_val
    {
      [Description("Standard")] Standard = 0,
      [Description("Compression Only")] Compression_Only = 1,
      [Description("Tension Only")] Tension_Only = 2
    }
    
    /// <summary>
    /// Matching is exact and case-sensitive, so "standard", "Compression_Only", an empty string or
    /// null all reach the default case and throw.
    /// </summary>
    private Mode_val String_to_Mode_val(string pKey)
    {
      switch (pKey) {
        case "Standard": return Mode_val.Standard;
        case "Compression Only": return Mode_val.Compression_Only;
        case "Tension Only": return Mode_val.Tension_Only;
        default: throw( new System.Exception("string does not match enum value"));
      }
    }
    
    /// <summary>
    /// Only an undefined value cast into the enum, such as (Mode_val)5, reaches the default case;
    /// it throws before SetValue runs, so the element keeps its old Mode.
    /// </summary>
    private string Mode_val_to_String(Mode_val pKey)
    {
      switch (pKey) {
        case Mode_val.Standard: return "Standard";
        case Mode_val.Compression_Only: return "Compression Only";
        case Mode_val.Tension_Only: return "Tension Only";
        default: throw( new System.Exception("enum value unexpected"));
      }
    }
    
    /// <summary>
    /// Stored as "Frame" or "Truss"; any other stored text makes this getter throw, just as with
    /// Mode.
    /// </summary>
    [Category("Standard"),Description("BeamType")]     public BeamType_val  BeamType
    {
      get
      {
        return String_to_BeamType_val(cElement.GetValueString("BeamType"));
      }
      set
      {
        cElement.SetValue("BeamType", BeamType_val_to_String(value));
      }
    }
    
    public enum BeamType_val
    {
      [Description("Frame")] Frame = 0,
      [Description("Truss")] Truss = 1
    }
    
    private BeamType_val String_to_BeamType_val(string pKey)
    {
      switch (pKey) {
        case "Frame": return BeamType_val.Frame;
        case "Truss": return BeamType_val.Truss;
        default: throw( new System.Exception("string does not match enum value"));
      }
    }
    

    private string BeamType_val_to_String(BeamType_val pKey)
    {
      switch (pKey) {
        case BeamType_val.Frame: return "Frame";
        case BeamType_val.Truss: return "Truss";
        default: throw( new System.Exception("enum value unexpected"));
      }
    }
    
        #endregion        
        
        #region "Rendering"
    
    /// <summary>
    /// A plain boolean pass-through; this code does not link it to BeamRenderDiam, which is read
    /// and written on its own key.
    /// </summary>
    [Category("Rendering"),Description("OverrideRendering")]       public  bool  OverrideRendering
    {
      get
      {
        return cElement.GetValueBoolean("OverrideRendering");
      }
      set
      {
        cElement.SetValue("OverrideRendering", value);
      }
    }
    [Category("Rendering"),Description("BeamRenderDiam")]       public  double  BeamRenderDiam
    {
      get
      {
        return cElement.GetValueDouble("BeamRenderDiam");
      }
      set
      {
        cElement.SetValue("BeamRenderDiam", value);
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
