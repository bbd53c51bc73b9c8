/*
 * Presents a PPL_Lib.PPLSegment as typed properties grouped into Standard, Dimensions, Section,
 * Capacity and Materials categories for a property browser. Plain values go straight to the
 * element by string key, are read as string, double or int, and are written back at once with
 * SetValue, so nothing is cached. Type, LapMode, Shape and Blend by are stored as text and
 * converted to nested enums through paired switch methods. Each pair must list the same strings,
 * because stored text outside a pair makes its getter throw.
 */
using System;
using System.ComponentModel;

namespace PPL_Plugin_Helper
{
  public class PPLSegmentHelper
  {
    /// <summary>
    /// Shared by every property; Element hands back this same object, so changes through either
    /// path land on one segment.
    /// </summary>
    private PPL_Lib.PPLSegment cElement;
    public PPLSegmentHelper(PPL_Lib.PPLSegment pElement)
    {
      this.cElement = pElement;
    }
    public PPL_Lib.PPLSegment Element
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
    [Description("Name")]
    public string Name
    {
      get
      {
        return cElement.GetValueString("Name");
      }
      set
      {
        cElement.SetValue("Name",value);
      }
    }
    [Category("Standard")]
    [Description("CoordinateZ")]
    public double CoordinateZ
    {
      get
      {
        return cElement.GetValueDouble("CoordinateZ");
      }
      set
      {
        cElement.SetValue("CoordinateZ",value);
      }
    }
    /// <summary>
    /// Setting Type to Advanced stores "Advanced", and reading "Advanced" back returns Advanced;
    /// the stored text and the enum stay in step only through the two methods below.
    /// </summary>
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
    /// Each member's Description text matches the string stored on the element.
    /// </summary>
    public enum Type_val
    {
      [Description("Simple")]
      Simple,
      [Description("Advanced")]
      Advanced,
    }
    /// <summary>
    /// Exact, case-sensitive match; null or unlisted text throws System.Exception, so the Type
    /// getter has no fallback value.
    /// </summary>
    private Type_val String_to_Type_val(string pKey)
    {
      switch(pKey)
      {
        case "Simple":
          return Type_val.Simple;
        case "Advanced":
          return Type_val.Advanced;
        default:
          throw new System.Exception("string does not match enum value");
      }
    }
    /// <summary>
    /// Default is reachable only through a cast integer outside the members, e.g. (Type_val)2, and
    /// it throws before SetValue runs, leaving the element unchanged.
    /// </summary>
    private string Type_val_to_String(Type_val pKey)
    {
      switch(pKey)
      {
        case Type_val.Simple:
          return "Simple";
        case Type_val.Advanced:
          return "Advanced";
        default:
          throw new System.Exception("enum value unexpected");
      }
    }
    [Category("Standard")]
    [Description("Color")]
    public string Color
    {
      get
      {
        return cElement.GetValueString("Color");
      }
      set
      {
        cElement.SetValue("Color",value);
      }
    }
    /// <summary>
    /// Dimension values are doubles written as given; the helper enforces no relation between
    /// length, lap length or the two radii.
    /// </summary>
    [Category("Dimensions")]
    [Description("LengthInInches")]
    public double LengthInInches
    {
      get
      {
        return cElement.GetValueDouble("LengthInInches");
      }
      set
      {
        cElement.SetValue("LengthInInches",value);
      }
    }
    [Category("Dimensions")]
    [Description("LapLengthInInches")]
    public double LapLengthInInches
    {
      get
      {
        return cElement.GetValueDouble("LapLengthInInches");
      }
      set
      {
        cElement.SetValue("LapLengthInInches",value);
      }
    }
    /// <summary>
    /// LapMode_val.None writes the text "None", which is an ordinary stored value just like "Top"
    /// or "Bottom".
    /// </summary>
    [Category("Dimensions")]
    [Description("LapMode")]
    public LapMode_val LapMode
    {
      get
      {
        return String_to_LapMode_val(cElement.GetValueString("LapMode"));
      }
      set
      {
        cElement.SetValue("LapMode",LapMode_val_to_String(value));
      }
    }
    /// <summary>
    /// None here is a real member with its own stored text, not a marker for a missing value.
    /// </summary>
    public enum LapMode_val
    {
      [Description("Top")]
      Top,
      [Description("Bottom")]
      Bottom,
      [Description("None")]
      None,
    }
    /// <summary>
    /// Stored "Top", "Bottom" or "None" map one-to-one; any other text, including a different case,
    /// throws.
    /// </summary>
    private LapMode_val String_to_LapMode_val(string pKey)
    {
      switch(pKey)
      {
        case "Top":
          return LapMode_val.Top;
        case "Bottom":
          return LapMode_val.Bottom;
        case "None":
          return LapMode_val.None;
        default:
          throw new System.Exception("string does not match enum value");
      }
    }
    /// <summary>
    /// An integer cast outside the three members throws here, so the LapMode setter never writes
    /// partial data.
    /// </summary>
    private string LapMode_val_to_String(LapMode_val pKey)
    {
      switch(pKey)
      {
        case LapMode_val.Top:
          return "Top";
        case LapMode_val.Bottom:
          return "Bottom";
        case LapMode_val.None:
          return "None";
        default:
          throw new System.Exception("enum value unexpected");
      }
    }
    [Category("Dimensions")]
    [Description("RadiusAtTipInInches")]
    public double RadiusAtTipInInches
    {
      get
      {
        return cElement.GetValueDouble("RadiusAtTipInInches");
      }
      set
      {
        cElement.SetValue("RadiusAtTipInInches",value);
      }
    }
    [Category("Dimensions")]
    [Description("RadiusAtBaseInInches")]
    public double RadiusAtBaseInInches
    {
      get
      {
        return cElement.GetValueDouble("RadiusAtBaseInInches");
      }
      set
      {
        cElement.SetValue("RadiusAtBaseInInches",value);
      }
    }
    [Category("Dimensions")]
    [Description("Weight")]
    public double Weight
    {
      get
      {
        return cElement.GetValueDouble("Weight");
      }
      set
      {
        cElement.SetValue("Weight",value);
      }
    }
    /// <summary>
    /// Round writes "Round" and Polygonal writes "Polygonal"; reading other text throws through
    /// String_to_Shape_val.
    /// </summary>
    [Category("Section")]
    [Description("Shape")]
    public Shape_val Shape
    {
      get
      {
        return String_to_Shape_val(cElement.GetValueString("Shape"));
      }
      set
      {
        cElement.SetValue("Shape",Shape_val_to_String(value));
      }
    }
    public enum Shape_val
    {
      [Description("Round")]
      Round,
      [Description("Polygonal")]
      Polygonal,
    }
    /// <summary>
    /// Case-sensitive match on the two shape names; anything else throws.
    /// </summary>
    private Shape_val String_to_Shape_val(string pKey)
    {
      switch(pKey)
      {
        case "Round":
          return Shape_val.Round;
        case "Polygonal":
          return Shape_val.Polygonal;
        default:
          throw new System.Exception("string does not match enum value");
      }
    }
    /// <summary>
    /// Default is hit only by a cast value such as (Shape_val)2, which throws before SetValue.
    /// </summary>
    private string Shape_val_to_String(Shape_val pKey)
    {
      switch(pKey)
      {
        case Shape_val.Round:
          return "Round";
        case Shape_val.Polygonal:
          return "Polygonal";
        default:
          throw new System.Exception("enum value unexpected");
      }
    }
    /// <summary>
    /// Faces is the only value read with GetValueInt; the setter writes the int without checking it
    /// against Shape.
    /// </summary>
    [Category("Section")]
    [Description("Faces")]
    public int Faces
    {
      get
      {
        return cElement.GetValueInt("Faces");
      }
      set
      {
        cElement.SetValue("Faces",value);
      }
    }
    /// <summary>
    /// Table values stay as raw strings; nothing here parses or validates their contents.
    /// </summary>
    [Category("Capacity")]
    [Description("ThicknessTable")]
    public string ThicknessTable
    {
      get
      {
        return cElement.GetValueString("ThicknessTable");
      }
      set
      {
        cElement.SetValue("ThicknessTable",value);
      }
    }
    /// <summary>
    /// The key "Modulus of Elasticity" contains spaces while the property name uses underscores;
    /// the property name can change, but the key text must stay as is to reach the same stored
    /// value.
    /// </summary>
    [Category("Capacity")]
    [Description("Modulus of Elasticity")]
    public double Modulus_of_Elasticity
    {
      get
      {
        return cElement.GetValueDouble("Modulus of Elasticity");
      }
      set
      {
        cElement.SetValue("Modulus of Elasticity",value);
      }
    }
    [Category("Capacity")]
    [Description("PoissonsRatio")]
    public double PoissonsRatio
    {
      get
      {
        return cElement.GetValueDouble("PoissonsRatio");
      }
      set
      {
        cElement.SetValue("PoissonsRatio",value);
      }
    }
    [Category("Capacity")]
    [Description("WindDragCoef")]
    public double WindDragCoef
    {
      get
      {
        return cElement.GetValueDouble("WindDragCoef");
      }
      set
      {
        cElement.SetValue("WindDragCoef",value);
      }
    }
    [Category("Capacity")]
    [Description("ThermalCoefficient")]
    public double ThermalCoefficient
    {
      get
      {
        return cElement.GetValueDouble("ThermalCoefficient");
      }
      set
      {
        cElement.SetValue("ThermalCoefficient",value);
      }
    }
    [Category("Capacity")]
    [Description("MomentCapacityTable")]
    public string MomentCapacityTable
    {
      get
      {
        return cElement.GetValueString("MomentCapacityTable");
      }
      set
      {
        cElement.SetValue("MomentCapacityTable",value);
      }
    }
    [Category("Capacity")]
    [Description("BucklingCapacityTable")]
    public string BucklingCapacityTable
    {
      get
      {
        return cElement.GetValueString("BucklingCapacityTable");
      }
      set
      {
        cElement.SetValue("BucklingCapacityTable",value);
      }
    }
    [Category("Materials")]
    [Description("MaterialTip")]
    public string MaterialTip
    {
      get
      {
        return cElement.GetValueString("MaterialTip");
      }
      set
      {
        cElement.SetValue("MaterialTip",value);
      }
    }
    [Category("Materials")]
    [Description("MaterialBase")]
    public string MaterialBase
    {
      get
      {
        return cElement.GetValueString("MaterialBase");
      }
      set
      {
        cElement.SetValue("MaterialBase",value);
      }
    }
    /// <summary>
    /// The key "Blend by" keeps its space, while the property and enum names use an underscore.
    /// </summary>
    [Category("Materials")]
    [Description("Blend by")]
    public Blend_by_val Blend_by
    {
      get
      {
        return String_to_Blend_by_val(cElement.GetValueString("Blend by"));
      }
      set
      {
        cElement.SetValue("Blend by",Blend_by_val_to_String(value));
      }
    }
    /// <summary>
    /// Area_Squared stands for the stored text "Area Squared"; the other three members match their
    /// text exactly.
    /// </summary>
    public enum Blend_by_val
    {
      [Description("Height")]
      Height,
      [Description("Radius")]
      Radius,
      [Description("Area")]
      Area,
      [Description("Area Squared")]
      Area_Squared,
    }
    /// <summary>
    /// Stored "Area Squared" returns Area_Squared, while "AreaSquared" without the space, null or
    /// any other text throws.
    /// </summary>
    private Blend_by_val String_to_Blend_by_val(string pKey)
    {
      switch(pKey)
      {
        case "Height":
          return Blend_by_val.Height;
        case "Radius":
          return Blend_by_val.Radius;
        case "Area":
          return Blend_by_val.Area;
        case "Area Squared":
          return Blend_by_val.Area_Squared;
        default:
          throw new System.Exception("string does not match enum value");
      }
    }
    /// <summary>
    /// A cast value outside the four members, e.g. (Blend_by_val)4, throws before the Blend_by
    /// setter writes anything.
    /// </summary>
    private string Blend_by_val_to_String(Blend_by_val pKey)
    {
      switch(pKey)
      {
        case Blend_by_val.Height:
          return "Height";
        case Blend_by_val.Radius:
          return "Radius";
        case Blend_by_val.Area:
          return "Area";
        case Blend_by_val.Area_Squared:
          return "Area Squared";
        default:
          throw new System.Exception("enum value unexpected");
      }
    }
  }
}
