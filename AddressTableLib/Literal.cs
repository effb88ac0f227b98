/*
 * Collects the assembly's string literals as constants so that each name is spelled once.
 */
#region Using directives

using System.Windows.Forms;

#endregion Using directives

namespace AddressTableLib
{
    /// <summary>
    /// Literal resources of the AddressTableLib Assembly.
    /// </summary>
    internal static class Literal
    {
        public const string DTM = "DTM";
        public const string State = "State";
        public const string PrivateDialog = "PrivateDialog";
        public const string CommChannel = "CommChannel";
        public const string ChannelPath = "ChannelPath";
        public const string DataManager = "DataManager";
        public const string FdtContainer = "FdtContainer";
        public const string P_AddressTable_ID = "P_AddressTable_ID";
        /// <summary>
        /// Address, Name, Vendor, DeviceTag, Systemtag, Device and State equal element names in the
        /// fragment that GetDeviceAddressXml builds. That method writes its template as a literal
        /// string, though, so renaming a constant here does not change the XML it emits.
        /// </summary>
        public const string Address = "Address";
        public const string Name = "Name";
        public const string Vendor = "Vendor";
        public const string Online = "Online";
        public const string DeviceTag = "DeviceTag";
        public const string NewDataSet = "NewDataSet";
        public const string DeviceList = "DeviceList";
        public const string Table1 = "Table1";
        public const string Device = "Device";
        public const string Systemtag = "Systemtag";
        public const string SkipAddressRangeCheck = "SkipAddressRangeCheck";
    }
}
