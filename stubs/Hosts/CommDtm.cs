// Stand-in for the host of the screen: the EtherNet/IP communication DTM that an FDT frame loads.
// It holds the parameters the screen binds, owns its channel and frame, and passes the frame's
// messages on to the open screen.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using ETHERNETIPCOMMDTMLib;
using ISFDTTEMPLATE4Lib;
using JaldeMex.DtmGuiLibrary;

namespace Stubs.Hosts
{
    public class CommDtm : IEtherNetIPCommunicationDTM, IisFdtBaseDTM, IisFdtParameterHandler4, IUserInfo, IRuntime
    {
        class Param
        {
            public string Id, Label, Value;
            public string[] Values, Labels;
        }

        readonly List<Param> parameters = new List<Param>();

        public CommDtm(string systemTag = "CommDTM1")
        {
            SystemTag = systemTag;
            Channel = new CommChannel(this);
            Frame = new FdtFrame(this);
            string[] hosts = CommChannel.Hosts();
            Add("P_HostAddress_ID", "Host address", hosts.Length > 0 ? hosts[0] : "");
            Add("P_MessageTimeout_ID", "Message timeout [ms]", "1000");
            Add("P_LogFile_ID", "Log file", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "EtherNetIPComm.log"));
            Add("P_LogMode_ID", "Log mode", "0", "0 Off", "1 Errors", "2 All");
            Add("P_AddressTable_ID", "Address table", "");
            Add("P_AddressRangeMin_ID", "Start address", "192.0.2.1");
            Add("P_AddressRangeMax_ID", "End address", "192.0.2.254");
            Add("P_FlagScanMode_ID", "Scan mode", "0", "0 Single address", "1 Address range", "2 No address needed");
        }

        /// <summary>An enum entry is given as "value label".</summary>
        void Add(string id, string label, string value, params string[] entries)
        {
            parameters.Add(new Param
            {
                Id = id, Label = label, Value = value,
                Values = entries.Length > 0 ? Array.ConvertAll(entries, e => e.Substring(0, e.IndexOf(' '))) : null,
                Labels = entries.Length > 0 ? Array.ConvertAll(entries, e => e.Substring(e.IndexOf(' ') + 1)) : null
            });
        }

        public string SystemTag { get; set; }
        public string DeviceTypeName { get; set; } = "EtherNet/IP Comm";
        public string DeviceTypeVersion { get; set; } = "1.0";
        public int PrivateDialogEnabled { get; set; } = 1;
        public int UserLevel { get; set; } = 3;
        public bool GuiFunctionEnabled { get; private set; } = true;
        public CommChannel Channel { get; }
        public FdtFrame Frame { get; }
        /// <summary>The ids of the parameters that the DTM marks read-only.</summary>
        public HashSet<string> ReadOnly { get; } = new HashSet<string>();
        /// <summary>The open screen, which gets the host messages.</summary>
        public StdDtmFormControl Screen { get; set; }

        /// <summary>A parameter's value by id.</summary>
        public string this[string id]
        {
            get { return parameters.Find(p => p.Id == id).Value; }
            set { parameters.Find(p => p.Id == id).Value = value; }
        }

        public void SendMessage(int id, object data) => Screen?.IisFdtActiveX4_ActiveXMessage(id, data);

        /// <summary>Edits the stored address table (a DeviceList element); nothing while none is stored.</summary>
        internal void EditAddressTable(Action<XElement> edit)
        {
            string table = this["P_AddressTable_ID"];
            if (table.Length == 0)
                return;
            XDocument doc = XDocument.Parse(table);
            edit(doc.Root);
            this["P_AddressTable_ID"] = doc.Declaration + doc.ToString(SaveOptions.DisableFormatting);
        }

        public object GetDtmInterface() => this;
        public string GetSystemTag() => SystemTag;
        public int IsPrivateDialogEnabled() => PrivateDialogEnabled;
        public void EnableGUIFunction(bool enable) => GuiFunctionEnabled = enable;
        public string GetDeviceTypeName() => DeviceTypeName;
        public string GetDeviceTypeVersion() => DeviceTypeVersion;
        public object GetFDTContainer() => Frame;
        public object GetCommChannel() => Channel;
        public void GetUserLevel(out int level) => level = UserLevel;

        public int GetParameterHandle(string parameterId) => parameters.FindIndex(p => p.Id == parameterId);
        public object GetParameterValue(int handle) => parameters[handle].Value;
        public void SetParameterValue(int handle, object value) => parameters[handle].Value = Convert.ToString(value);
        public string GetParameterLabel(int handle) => parameters[handle].Label;
        public bool IsParameterReadOnly(int handle) => ReadOnly.Contains(parameters[handle].Id);

        public bool GetParameterEnumEntries(int handle, out string[] values, out string[] labels)
        {
            values = parameters[handle].Values;
            labels = parameters[handle].Labels;
            return values != null;
        }
    }
}
