/*
 * Wraps a PPLNodeLoad and exposes its name, description, three force components and three moment
 * components as typed properties. Every getter and setter forwards directly to the element under a
 * key equal to the property name. There is no conversion, validation or caching, and unlike the
 * other helpers, no property here goes through an enum mapping that could throw.
 */
using PPL_Lib;
using System.ComponentModel;

namespace PPL_Plugin_Helper
{
  public class PPLNodeLoadHelper
  {
    
    #region "Element"
    
    /// <summary>
    /// Assigned once from the constructor argument without checks; all reads and writes go through
    /// it.
    /// </summary>
    private PPLNodeLoad cElement;
    public PPLNodeLoadHelper(PPLNodeLoad pElement)
    {
      cElement = pElement;
    }
    
    // class to wrap base PPL element
    public PPLNodeLoad Element {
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
    /// Each force component has its own key, so setting a full force vector takes three separate
    /// writes.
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
    /// <summary>
    /// The moments follow the same pattern as the loads, with no sign convention or units applied
    /// here.
    /// </summary>
    [Category("Standard"),Description("MomentX")]       public  double  MomentX
    {
      get
      {
        return cElement.GetValueDouble("MomentX");
      }
      set
      {
        cElement.SetValue("MomentX", value);
      }
    }
    [Category("Standard"),Description("MomentY")]       public  double  MomentY
    {
      get
      {
        return cElement.GetValueDouble("MomentY");
      }
      set
      {
        cElement.SetValue("MomentY", value);
      }
    }
    [Category("Standard"),Description("MomentZ")]       public  double  MomentZ
    {
      get
      {
        return cElement.GetValueDouble("MomentZ");
      }
      set
      {
        cElement.SetValue("MomentZ", value);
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
