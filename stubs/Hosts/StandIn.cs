// Stand-in for the frame's project: builds the communication DTM with its channel and frame, and
// the device DTMs from the documents in stubs/data/ (Device1 to Device3 under the channel, Device4
// kept aside for AddChild; CANopen1-2, ModbusSerial1-2 and ModbusTCP1 for the other protocols).
using System.Collections.Generic;
using System.IO;

namespace Stubs.Hosts
{
    public static class StandIn
    {
        /// <summary>The DTM, its channel and frame, with Device1, Device2 and Device3 under the channel.</summary>
        public static CommDtm Create()
        {
            CommDtm dtm = new CommDtm();
            for (int i = 1; i <= 3; i++)
                dtm.Frame.AddChild(LoadDevice("Device" + i));
            return dtm;
        }

        /// <summary>The device DTM of data/&lt;name&gt;.xml and its channel documents data/&lt;name&gt;.Channel&lt;i&gt;.xml; system tag = name.</summary>
        public static DeviceDtm LoadDevice(string name)
        {
            List<string> channels = new List<string>();
            for (string c; (c = Data(name + ".Channel" + (channels.Count + 1))) != null;)
                channels.Add(c);
            return new DeviceDtm(name, Data(name), channels);
        }

        static string Data(string name)
        {
            using (Stream s = typeof(StandIn).Assembly.GetManifestResourceStream("Stubs.data." + name + ".xml"))
                return s == null ? null : new StreamReader(s).ReadToEnd();
        }
    }
}
