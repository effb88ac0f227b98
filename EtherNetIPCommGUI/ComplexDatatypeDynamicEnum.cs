using System;
using JaldeMex.DtmGuiLibrary;

namespace EtherNetIPCommGUI
{
  /// <summary>
  /// The WSTRING enumeration datatype that DataFilterDynamicEnum describes its values with.
  /// </summary>
  public class ComplexDatatypeDynamicEnum : IComplexDatatype
  {
    private IParameterData iParameterData;
    private string[] enumValues;
    private string[] enumMultilanguageValues;

    /// <summary>
    /// Null until GetParameterComplexDatatype first runs. After that the same descriptor is
    /// returned for every parameter handle.
    /// </summary>
    public DatatypeDescriptorEnum myType;
    /// <summary>
    /// Constructor for the enum complex datatype.
    /// </summary>
    /// <param name="iParameterData">The data connector.</param>
    /// <param name="enumValues">The values of the enum</param>
    /// <param name="enumMultilanguageValues">The multi language values of the enum</param>
    public ComplexDatatypeDynamicEnum(IParameterData iParameterData, string[] enumValues, string[] enumMultilanguageValues)
    {
      // The arrays are stored by reference, not copied.
      this.iParameterData = iParameterData;
      this.enumValues = enumValues;
      this.enumMultilanguageValues = enumMultilanguageValues;
    }


    #region IComplexDatatype Members

    /// <summary>
    /// Returns the complex datatype for the specified parameter.
    /// </summary>
    /// <param name="parameterHandle">Parameter Handle of the parameter for which the complex datatype shall be returned. The parameter can be determined by calling <see cref="IParameterData.GetParameterHandle"/>.</param>
    /// <param name="datatypeDescriptor">Out: <see cref="DatatypeDescriptorEnum"/> instance holding the understanding of the complex datatype.</param>
    /// <returns><c>null</c> in case successful, <see cref="ErrorItem"/> instance holding the error information in case of an error.</returns>
    public ErrorItem GetParameterComplexDatatype(int parameterHandle, out DatatypeDescriptor datatypeDescriptor)
    {
      // The descriptor is built on the first call only, and parameterHandle is ignored. Later
      // changes to the arrays do not reach a descriptor that has already been built.
      if (myType == null)
      {
        String simpleTypeName = "WSTRING";
        // WSTRING is passed as both the simple type name and the base type name. The multi
        // language array is passed in two positions.
        myType = new DatatypeDescriptorEnum(simpleTypeName, enumValues, enumMultilanguageValues, enumMultilanguageValues, simpleTypeName, "0");
      }
      datatypeDescriptor = myType;
      return null;
    }


    /// <summary>
    /// Returns the complex datatypes for the nested complex datatype with the specified ID.
    /// </summary>
    /// <param name="parameterHandle">Parameter Handle of the parameter for which the complex datatype shall be returned. The parameter can be determined by calling <see cref="IParameterData.GetParameterHandle"/>.</param>
    /// <param name="datatypeID">The <see cref="DatatypeDescriptor.datatypeID"/> for which the complex datatypes shall be returned.</param>
    /// <param name="datatypeDescriptor">Out: <see cref="DatatypeDescriptorEnum"/> instance holding the understanding of the complex datatype.</param>
    /// <returns><c>null</c> in case successful, <see cref="ErrorItem"/> instance holding the error information in case of an error.</returns>
    public ErrorItem GetNestedComplexDatatype(int parameterHandle, String datatypeID, out DatatypeDescriptor datatypeDescriptor)
    {
      // Returns myType as it stands, which is null until GetParameterComplexDatatype has run.
      // datatypeID is not checked.
      datatypeDescriptor = myType;
      return null;
    }


    /// <summary>
    /// Retrieves the simple datatype description in string form for the specified parameter.
    /// </summary>
    /// <param name="parameterHandle">Parameter Handle of the parameter for which the simplified datatype shall be returned. The parameter can be determined by calling <see cref="IParameterData.GetParameterHandle"/></param>
    /// <param name="datatype">The out parameter will be set to the simple datatype description in string form in case of successfull completion. The format of the string returned corresponds to the one provided in the dd. Forms shall do no evaluation on the content but simply present it to the user.</param>
    /// <param name="isSimple">This out parameter will be set to <c>false</c> if the datatype is a complex datatype. Otherwise it will be set to <c>true</c>.</param>
    /// <returns><c>null</c> in case successful, <see cref="ErrorItem"/> instance holding the error information in case of an error.</returns>
    public ErrorItem GetDatatypeSimplified(int parameterHandle, out String datatype, out bool isSimple)
    {
      //there are no simple datatypes here, just complex datatypes
      isSimple = false;

      // Needs myType to be built first. For example, with SimpleTypeName "WSTRING" the result is
      // "WSTRING[WSTRING] " followed by the descriptor's datatypeID.
      datatype = myType.SimpleTypeName + "[" + myType.SimpleTypeName + "] " + myType.datatypeID;
      return null;
    }


    /// <summary>
    /// Returns the labels of the members of structure complex datatypes respectively the symbols of the enum values of enumeration complex datatypes.
    /// The call may be skipped for complex datatypes used by array parameters (unindexed). In such cases empty labels are to be assumed.
    /// The information already provided by this function must not be queried again.
    /// </summary>
    /// <param name="dts">Descriptors of the datatype for which to get the datatype contents. In case of complex datatypes the descriptor of the most detailed one, that is the one actually used by the parameter (<see cref="DatatypeDescriptorStruct"/> or <see cref="DatatypeDescriptorEnum"/>).</param>
    /// <param name="elementName">The elementName of the complex datatypes for which to return the label (see also <see cref="DatatypeDescriptor.elementName"/>).</param>
    /// <param name="label">In case of structures: An array with the labels respectively the enum values for all member variables of the structure.</param>
    /// <returns><c>null</c> in case successful, <see cref="ErrorItem"/> instance holding the error information in case of an error.</returns>
    public ErrorItem GetLabel(DatatypeDescriptorStruct dts, string elementName, out string label)
    {
      // Always reports success with a null label, so callers get no symbols from here.
      label = null;
      return null;
    }

    #endregion
  }
}
