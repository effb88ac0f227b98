#region Using directives


#endregion Using directives

namespace AddressTableLib
{
    /// <summary>
    /// Interface for protocol specific devices address providers
    /// </summary>
    public interface IDtmDeviceAddress
    {
        /// <summary>
        /// Returns one Device XML element and fills results with the same values.
        /// </summary>
        string GetDeviceAddressXml(string parameters, string systemtag, ref AddressResults results);
    }
}
