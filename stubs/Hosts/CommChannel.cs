// Stand-in for the communication DTM's channel (coclass EtherNetIPCommChannel): serves the screen's
// requests from the frame's devices and the DTM's parameters, counts and optionally logs them.
// No network traffic.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Xml.Linq;
using ETHERNETIPCOMMDTMLib;

namespace Stubs.Hosts
{
    public class CommChannel : EtherNetIPCommChannel
    {
        readonly CommDtm dtm;
        readonly HashSet<string> talkedTo = new HashSet<string>();
        int sent, received, exceptions, timeouts, logMode;
        bool debug;
        StreamWriter log;

        public CommChannel(CommDtm dtm)
        {
            this.dtm = dtm;
        }

        /// <summary>The last state given to SendParameterDataChanged, null before the first.</summary>
        public int? LastParameterDataState { get; private set; }

        /// <summary>The hosts that GetSupportedHosts reports; null (default) = this machine's IPv4 addresses.</summary>
        public string[] SupportedHosts { get; set; }

        /// <summary>This machine's IPv4 addresses, those of loopback adapters last.</summary>
        public static string[] Hosts() => NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.Supports(NetworkInterfaceComponent.IPv4))
            .SelectMany(n => n.GetIPProperties().UnicastAddresses)
            .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
            .OrderBy(a => IPAddress.IsLoopback(a.Address))
            .Select(a => a.Address.ToString()).Distinct().ToArray();

        /// <summary>Serves one request: counts it, and logs it (mode 2 every request, mode 1 the failed ones).</summary>
        T Serve<T>(string request, Func<T> work)
        {
            lock (talkedTo)
            {
                received++;
                try
                {
                    T answer = work();
                    sent++;
                    Log(2, request + (debug ? " -> " + answer : ""));
                    return answer;
                }
                catch (Exception e)
                {
                    exceptions++;
                    Log(1, request + " failed: " + e.Message);
                    throw;
                }
            }
        }

        void Serve(string request, Action work) => Serve<object>(request, () => { work(); return null; });

        void Log(int level, string line)
        {
            if (log != null && logMode >= level)
                log.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + line.Replace("\r", "").Replace("\n", " "));
        }

        /// <summary>A device the frame holds under this channel; counted as a connection.</summary>
        DeviceDtm Device(string systemTag)
        {
            DeviceDtm device = dtm.Frame.Find(systemTag) ?? throw new ArgumentException("Unknown device " + systemTag);
            talkedTo.Add(systemTag);
            return device;
        }

        public bool IsAddressTableInitialized() => Serve("IsAddressTableInitialized", () => dtm["P_AddressTable_ID"].Length > 0);

        public void InitAddressTable(string addressTable) => Serve("InitAddressTable", () => dtm["P_AddressTable_ID"] = addressTable);

        public void SetChildDeviceAddress(string systemTag, string address)
        {
            Serve("SetChildDeviceAddress " + systemTag + " " + address, () =>
            {
                Device(systemTag).Address = address;
                dtm.EditAddressTable(t => FdtFrame.Rows(t, systemTag).ToList().ForEach(d => d.SetElementValue("Address", address)));
            });
            dtm.SendMessage(1066, systemTag);
        }

        public void GetSupportedHosts(out int attributeCount, out string supportedHosts)
        {
            string[] hosts = null;
            supportedHosts = Serve("GetSupportedHosts", () => string.Concat((hosts = SupportedHosts ?? Hosts()).Select(h => new XElement("Host", new XAttribute("ip", h)))));
            attributeCount = hosts.Length;
        }

        public int IsLoggingActive() => Serve("IsLoggingActive", () => log != null ? 1 : 0);

        /// <summary>Mode 0 stops logging; any other appends to the file: 1 when it could be opened, else 0.</summary>
        public int SetLogging(string fileName, int logMode) => Serve("SetLogging " + fileName + " " + logMode, () =>
        {
            log?.Dispose();
            log = null;
            this.logMode = logMode;
            if (logMode == 0)
                return 1;
            try
            {
                log = new StreamWriter(fileName, true) { AutoFlush = true };
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        });

        public string GetConnectionCounters()
        {
            lock (talkedTo)
                return "M:" + sent + ":" + received + ":" + exceptions + ":" + timeouts + ":" + talkedTo.Count;
        }

        public void ResetCounters()
        {
            lock (talkedTo)
            {
                sent = received = exceptions = timeouts = 0;
                talkedTo.Clear();
            }
        }

        public bool GetFlagDebugMode() => Serve("GetFlagDebugMode", () => debug);

        public void SetFlagDebugMode(bool flag) => Serve("SetFlagDebugMode " + flag, () => debug = flag);

        public void SendParameterDataChanged(int state) => Serve("SendParameterDataChanged " + state, () => LastParameterDataState = state);

        public string GetParameter(string systemTag) => Serve("GetParameter " + systemTag, () => Device(systemTag).GetParameters("FDT"));

        public int GetChannels(string systemTag) => Serve("GetChannels " + systemTag, () => Device(systemTag).Channels.Count);

        public string GetChannelData(string systemTag, int index) => Serve("GetChannelData " + systemTag + " " + index, () => Device(systemTag).Channels[index - 1]);
    }
}
