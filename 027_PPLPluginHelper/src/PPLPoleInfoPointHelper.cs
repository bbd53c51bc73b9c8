/*
 * Wraps a PPL_Lib.PPLPoleInfoPoint so its Description, Owner and two coordinate values can be
 * edited as properties. Every accessor reads or writes the element directly under a key equal to
 * the property name, and the coordinates are handled as doubles.
 */
using System.ComponentModel;

namespace PPL_Plugin_Helper
{
  public class PPLPoleInfoPointHelper
  {
    private PPL_Lib.PPLPoleInfoPoint cElement;
    public PPLPoleInfoPointHelper(PPL_Lib.PPLPoleInfoPoint pElement)
    {
      this.cElement = pElement;
    }
    public PPL_Lib.PPLPoleInfoPoint Element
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
    /// <summary>
    /// Both coordinates are read with GetValueDouble and set as doubles; no unit conversion or
    /// range check happens here.
    /// </summary>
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
    [Category("Standard")]
    [Description("CoordinateA")]
    public double CoordinateA
    {
      get
      {
        return cElement.GetValueDouble("CoordinateA");
      }
      set
      {
        cElement.SetValue("CoordinateA",value);
      }
    }
  }
}
