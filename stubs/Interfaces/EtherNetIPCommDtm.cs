// Stand-in for the communication DTM's interfaces (interop library ETHERNETIPCOMMDTMLib): the
// members that the screen calls. The stand-in DTM and its channel in Hosts/ implement them.
namespace ETHERNETIPCOMMDTMLib
{
    public interface IEtherNetIPCommunicationDTM
    {
        int IsPrivateDialogEnabled();

        void EnableGUIFunction(bool enable);

        string GetDeviceTypeName();

        string GetDeviceTypeVersion();

        object GetFDTContainer();

        object GetCommChannel();
    }

    public interface IEtherNetIPCommChannel
    {
        bool IsAddressTableInitialized();

        void InitAddressTable(string addressTable);

        void SetChildDeviceAddress(string systemTag, string address);

        void GetSupportedHosts(out int attributeCount, out string supportedHosts);

        int IsLoggingActive();

        int SetLogging(string fileName, int logMode);

        string GetConnectionCounters();

        void ResetCounters();

        bool GetFlagDebugMode();

        void SetFlagDebugMode(bool flag);

        void SendParameterDataChanged(int state);

        string GetParameter(string systemTag);

        int GetChannels(string systemTag);

        string GetChannelData(string systemTag, int index);
    }

    /// <summary>The coclass interface, as the interop assembly has it.</summary>
    public interface EtherNetIPCommChannel : IEtherNetIPCommChannel
    {
    }
}
