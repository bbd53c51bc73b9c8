/*
 * Presents a PPLNodeConstraint's stored values as typed properties that forward every read and
 * write to the wrapped element under a fixed key. Three constraint sets are stored as
 * comma-separated axis lists such as "X,Y": the lateral constraints, the rotational constraints
 * and the rotational hinges. Pairs of private switch methods turn these lists into enums and throw
 * on text they do not list. Settlement and racking values are doubles passed straight through, and
 * nothing is cached between calls.
 */
using System;
using PPL_Lib;
using System.ComponentModel;

namespace PPL_Plugin_Helper
{
  public class PPLNodeConstraintHelper
  {
    
    #region "Element"
    
    /// <summary>
    /// This is the helper's only state; every property reads the element afresh, so a change made
    /// to it elsewhere is seen on the next get.
    /// </summary>
    private PPLNodeConstraint cElement;
    public PPLNodeConstraintHelper(PPLNodeConstraint pElement)
    {
      cElement = pElement;
    }
    
    // class to wrap base PPL element
    public PPLNodeConstraint Element {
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
    /// Getting throws if the stored text is not one of the eight listed spellings. Setting converts
    /// first, so a bad value throws without touching the element.
    /// </summary>
    [Category("Standard"),Description("LateralConstraints")]     public LateralConstraints_val  LateralConstraints
    {
      get
      {
        return String_to_LateralConstraints_val(cElement.GetValueString("LateralConstraints"));
      }
      set
      {
        cElement.SetValue("LateralConstraints", LateralConstraints_val_to_String(value));
      }
    }
    
    /// <summary>
    /// Each member names one fixed combination of axes, not a bit flag: X is 2 and Y is 3, so X | Y
    /// gives 3, which is Y, not X_Y (5). Pick the combined member directly instead of combining
    /// members with bitwise operators.
    /// </summary>
    public enum LateralConstraints_val
    {
      [Description("None")] None = 0,
      [Description("X,Y,Z")] X_Y_Z = 1,
      [Description("X")] X = 2,
      [Description("Y")] Y = 3,
      [Description("Z")] Z = 4,
      [Description("X,Y")] X_Y = 5,
      [Description("X,Z")] X_Z = 6,
      [Description("Y,Z")] Y_Z = 7
    }
    
    /// <summary>
    /// Spellings must match exactly, with axes in X, Y, Z order and separated by commas with no
    /// spaces. "Y,X", "X, Y" and "x" all fall to the default case and throw, as do null and empty
    /// text.
    /// </summary>
    private LateralConstraints_val String_to_LateralConstraints_val(string pKey)
    {
      switch (pKey) {
        case "None": return LateralConstraints_val.None;
        case "X,Y,Z": return LateralConstraints_val.X_Y_Z;
        case "X": return LateralConstraints_val.X;
        case "Y": return LateralConstraints_val.Y;
        case "Z": return LateralConstraints_val.Z;
        case "X,Y": return LateralConstraints_val.X_Y;
        case "X,Z": return LateralConstraints_val.X_Z;
        case "Y,Z": return LateralConstraints_val.Y_Z;
        default: throw( new System.Exception("string does not match enum value"));
      }
    }
    
    /// <summary>
    /// Inverse of the switch above: each of the eight members maps back to the same text, so a
    /// value written here reads back equal. An undefined cast value throws.
    /// </summary>
    private string LateralConstraints_val_to_String(LateralConstraints_val pKey)
    {
      switch (pKey) {
        case LateralConstraints_val.None: return "None";
        case LateralConstraints_val.X_Y_Z: return "X,Y,Z";
        case LateralConstraints_val.X: return "X";
        case LateralConstraints_val.Y: return "Y";
        case LateralConstraints_val.Z: return "Z";
        case LateralConstraints_val.X_Y: return "X,Y";
        case LateralConstraints_val.X_Z: return "X,Z";
        case LateralConstraints_val.Y_Z: return "Y,Z";
        default: throw( new System.Exception("enum value unexpected"));
      }
    }
    
    /// <summary>
    /// Follows the same read and write rules as LateralConstraints, using the doubled axis names.
    /// </summary>
    [Category("Standard"),Description("RotationConstraints")]     public RotationConstraints_val  RotationConstraints
    {
      get
      {
        return String_to_RotationConstraints_val(cElement.GetValueString("RotationConstraints"));
      }
      set
      {
        cElement.SetValue("RotationConstraints", RotationConstraints_val_to_String(value));
      }
    }
    
    /// <summary>
    /// Has the same eight combinations and numbers as RotationHinges_val but is a separate type, so
    /// a value of one must be converted before it can be assigned to the other.
    /// </summary>
    public enum RotationConstraints_val
    {
      [Description("None")] None = 0,
      [Description("XX,YY,ZZ")] XX_YY_ZZ = 1,
      [Description("XX")] XX = 2,
      [Description("YY")] YY = 3,
      [Description("ZZ")] ZZ = 4,
      [Description("XX,YY")] XX_YY = 5,
      [Description("XX,ZZ")] XX_ZZ = 6,
      [Description("YY,ZZ")] YY_ZZ = 7
    }
    
    /// <summary>
    /// An exact-match lookup like the lateral version; doubled names such as "XX,ZZ" must appear in
    /// XX, YY, ZZ order without spaces.
    /// </summary>
    private RotationConstraints_val String_to_RotationConstraints_val(string pKey)
    {
      switch (pKey) {
        case "None": return RotationConstraints_val.None;
        case "XX,YY,ZZ": return RotationConstraints_val.XX_YY_ZZ;
        case "XX": return RotationConstraints_val.XX;
        case "YY": return RotationConstraints_val.YY;
        case "ZZ": return RotationConstraints_val.ZZ;
        case "XX,YY": return RotationConstraints_val.XX_YY;
        case "XX,ZZ": return RotationConstraints_val.XX_ZZ;
        case "YY,ZZ": return RotationConstraints_val.YY_ZZ;
        default: throw( new System.Exception("string does not match enum value"));
      }
    }
    
    private string RotationConstraints_val_to_String(RotationConstraints_val pKey)
    {
      switch (pKey) {
        case RotationConstraints_val.None: return "None";
        case RotationConstraints_val.XX_YY_ZZ: return "XX,YY,ZZ";
        case RotationConstraints_val.XX: return "XX";
        case RotationConstraints_val.YY: return "YY";
        case RotationConstraints_val.ZZ: return "ZZ";
        case RotationConstraints_val.XX_YY: return "XX,YY";
        case RotationConstraints_val.XX_ZZ: return "XX,ZZ";
        case RotationConstraints_val.YY_ZZ: return "YY,ZZ";
        default: throw( new System.Exception("enum value unexpected"));
      }
    }
    
    /// <summary>
    /// Stored under its own key and independent of RotationConstraints; this code does not stop the
    /// same axis from being both constrained and hinged.
    /// </summary>
    [Category("Standard"),Description("RotationHinges")]     public RotationHinges_val  RotationHinges
    {
      get
      {
        return String_to_RotationHinges_val(cElement.GetValueString("RotationHinges"));
      }
      set
      {
        cElement.SetValue("RotationHinges", RotationHinges_val_to_String(value));
      }
    }
    
    public enum RotationHinges_val
    {
      [Description("None")] None = 0,
      [Description("XX,YY,ZZ")] XX_YY_ZZ = 1,
      [Description("XX")] XX = 2,
      [Description("YY")] YY = 3,
      [Description("ZZ")] ZZ = 4,
      [Description("XX,YY")] XX_YY = 5,
      [Description("XX,ZZ")] XX_ZZ = 6,
      [Description("YY,ZZ")] YY_ZZ = 7
    }
    
    /// <summary>
    /// Uses the same spellings as the rotation-constraint conversion; unmatched text, null or empty
    /// input throws.
    /// </summary>
    private RotationHinges_val String_to_RotationHinges_val(string pKey)
    {
      switch (pKey) {
        case "None": return RotationHinges_val.None;
        case "XX,YY,ZZ": return RotationHinges_val.XX_YY_ZZ;
        case "XX": return RotationHinges_val.XX;
        case "YY": return RotationHinges_val.YY;
        case "ZZ": return RotationHinges_val.ZZ;
        case "XX,YY": return RotationHinges_val.XX_YY;
        case "XX,ZZ": return RotationHinges_val.XX_ZZ;
        case "YY,ZZ": return RotationHinges_val.YY_ZZ;
        default: throw( new System.Exception("string does not match enum value"));
      }
    }
    
    /// <summary>
    /// Throws only for an undefined cast value, and does so before the element is written.
    /// </summary>
    private string RotationHinges_val_to_String(RotationHinges_val pKey)
    {
      switch (pKey) {
        case RotationHinges_val.None: return "None";
        case RotationHinges_val.XX_YY_ZZ: return "XX,YY,ZZ";
        case RotationHinges_val.XX: return "XX";
        case RotationHinges_val.YY: return "YY";
        case RotationHinges_val.ZZ: return "ZZ";
        case RotationHinges_val.XX_YY: return "XX,YY";
        case RotationHinges_val.XX_ZZ: return "XX,ZZ";
        case RotationHinges_val.YY_ZZ: return "YY,ZZ";
        default: throw( new System.Exception("enum value unexpected"));
      }
    }
    
    /// <summary>
    /// The settlement, heave and racking values below are doubles with no checks on range or sign,
    /// and each axis is read and written on its own key.
    /// </summary>
    [Category("Standard"),Description("SettleHeaveX")]       public  double  SettleHeaveX
    {
      get
      {
        return cElement.GetValueDouble("SettleHeaveX");
      }
      set
      {
        cElement.SetValue("SettleHeaveX", value);
      }
    }
    [Category("Standard"),Description("SettleHeaveY")]       public  double  SettleHeaveY
    {
      get
      {
        return cElement.GetValueDouble("SettleHeaveY");
      }
      set
      {
        cElement.SetValue("SettleHeaveY", value);
      }
    }
    [Category("Standard"),Description("SettleHeaveZ")]       public  double  SettleHeaveZ
    {
      get
      {
        return cElement.GetValueDouble("SettleHeaveZ");
      }
      set
      {
        cElement.SetValue("SettleHeaveZ", value);
      }
    }
    [Category("Standard"),Description("RackingXX")]       public  double  RackingXX
    {
      get
      {
        return cElement.GetValueDouble("RackingXX");
      }
      set
      {
        cElement.SetValue("RackingXX", value);
      }
    }
    [Category("Standard"),Description("RackingYY")]       public  double  RackingYY
    {
      get
      {
        return cElement.GetValueDouble("RackingYY");
      }
      set
      {
        cElement.SetValue("RackingYY", value);
      }
    }
    [Category("Standard"),Description("RackingZZ")]       public  double  RackingZZ
    {
      get
      {
        return cElement.GetValueDouble("RackingZZ");
      }
      set
      {
        cElement.SetValue("RackingZZ", value);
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
