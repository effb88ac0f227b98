using System.ComponentModel;
using System.Windows.Forms;
using JaldeMex.DtmGuiLibrary;

namespace EtherNetIPCommGUI
{
  /// <summary>
  /// Data filter that gives a combo box its items at run time, from EnumValues and
  /// EnumMultilanguageValues, as a WSTRING enumeration.
  /// </summary>
  public class DataFilterDynamicEnum : CustomDataFilter
  {
    /// <summary>
    /// Held separately from the base class copy so the enum description can be built from it.
    /// </summary>
    private IParameterData dataConnector;
    /// <summary>
    /// The cached enum datatype description.
    /// </summary>
    private ComplexDatatypeDynamicEnum _dynamicEnumDescription = null;

    /// <summary>
    /// Gets the enum datatype description.
    /// </summary>
    private ComplexDatatypeDynamicEnum DynamicEnumDescription
    {
      get
      {
        // The description is built only once a data connector is set. Before SetDataConnector this
        // returns null, and GetComplexDatatype then throws.
        if ( (_dynamicEnumDescription == null) && (dataConnector != null) )
        {
          _dynamicEnumDescription = new ComplexDatatypeDynamicEnum(dataConnector, enumValues, enumMultilanguageValues);
        }

        return _dynamicEnumDescription;
      }
    }


    private string[] enumValues = new string[]{};
    private string[] enumMultilanguageValues = new string[]{};

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public DataFilterDynamicEnum()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    public DataFilterDynamicEnum(System.ComponentModel.IContainer container)
    {
      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      container.Add(this);
      InitializeComponent();
    }


    public override void SetDataConnector(IParameterData aDataConnector)
    {
      base.SetDataConnector(aDataConnector);
      dataConnector = aDataConnector;
    }


    public override IComplexDatatype GetDatatypeInterface()
    {
      return DynamicEnumDescription;
    }


    public string[] EnumValues
    {
      get { return enumValues; }
      set
      {
        enumValues = value;
        // Clearing the cache makes the next access build a new description from the new arrays.
        // Otherwise the old values would keep being served.
        _dynamicEnumDescription = null;
      }
    }

    public string[] EnumMultilanguageValues
    {
      get { return enumMultilanguageValues; }
      set
      {
        enumMultilanguageValues = value;
        _dynamicEnumDescription = null;
      }
    }


    public override DatatypeDescriptor GetComplexDatatype()
    {
      // Only the side effect is wanted here, which is that myType gets filled. The handle 1 and
      // the out value are not used.
      if (DynamicEnumDescription.myType == null)
      {
        DatatypeDescriptor dsc;
        DynamicEnumDescription.GetParameterComplexDatatype(1, out dsc);
      }

      return DynamicEnumDescription.myType;
    }


    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Designer code


    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }
    #endregion
  }
}
