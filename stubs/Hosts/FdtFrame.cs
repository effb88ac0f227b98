// Stand-in for the FDT frame application that hosts the communication DTM (IFdtContainer,
// IFdtTopology, IDtmEvents), and for the device DTMs that sit under its channel.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Jigfdt.Fdt100;

namespace Stubs.Hosts
{
    public class FdtFrame : IFdtContainer, IFdtTopology, IDtmEvents
    {
        readonly CommDtm dtm;
        readonly List<DeviceDtm> children = new List<DeviceDtm>();

        public FdtFrame(CommDtm dtm)
        {
            this.dtm = dtm;
        }

        /// <summary>The messages that DTMs reported through IDtmEvents.</summary>
        public List<string> ErrorMessages { get; } = new List<string>();

        public string ChannelPath => dtm.SystemTag + "/EtherNetIPCommChannel";

        internal static IEnumerable<XElement> Rows(XElement table, string systemTag) =>
            table.Elements("Device").Where(d => (string)d.Element("Systemtag") == systemTag);

        internal DeviceDtm Find(string systemTag)
        {
            lock (children)
                return children.Find(c => c.SystemTag == systemTag);
        }

        /// <summary>Adds a device under the channel, enters it in the stored address table and tells the screen (1067).</summary>
        public void AddChild(DeviceDtm device)
        {
            lock (children)
                children.Add(device);
            dtm.EditAddressTable(t => t.Add(new XElement("Device", new XElement("Address", device.Address), new XElement("Name", device.Name),
                new XElement("DeviceTag", device.Tag), new XElement("Vendor", device.Vendor), new XElement("Systemtag", device.SystemTag), new XElement("State", "Offline"))));
            dtm.SendMessage(1067, device.SystemTag);
        }

        /// <summary>Removes a device, drops it from the stored address table and tells the screen (1068).</summary>
        public void RemoveChild(string systemTag)
        {
            lock (children)
                children.RemoveAll(c => c.SystemTag == systemTag);
            dtm.EditAddressTable(t => Rows(t, systemTag).Remove());
            dtm.SendMessage(1068, systemTag);
        }

        public string GetChildNodes(string systemTag, string channelPath)
        {
            lock (children)
                return new XElement("DtmSystemTags", channelPath == ChannelPath
                    ? children.Select(c => new XElement("DtmSystemTag", new XAttribute("systemTag", c.SystemTag))) : null).ToString();
        }

        public IDtm GetDtmForSystemTag(string systemTag) => Find(systemTag);

        /// <summary>
        /// Releases nothing and only reports whether a device with the tag sits under the channel,
        /// whereas an FDT frame application lets go of the DTM it handed out.
        /// </summary>
        public bool ReleaseDtmForSystemTag(string systemTag) => Find(systemTag) != null;

        public void OnErrorMessage(string systemTag, string message)
        {
            ErrorMessages.Add(message);
            Console.WriteLine(systemTag + ": " + message);
        }
    }

    /// <summary>A device DTM under the channel: its parameter document and its process channel documents.</summary>
    public class DeviceDtm : IDtm, IDtmParameter
    {
        const string AddressPath = "par:FDT/par:DtmDevice/par:BusInformation[@fdt:busCategory='6cd80f51-019d-4e60-aeac-b10144943b4b']" +
            "/par:UserDefinedBus/cippar:CIPNode/cip:CIPNodeID/cip:ExtendedIdentifier/@extendedIdentifier";
        readonly XmlNamespaceManager ns;

        public DeviceDtm(string systemTag, string parameters, List<string> channels)
        {
            SystemTag = systemTag;
            Channels = channels;
            Document.LoadXml(parameters);
            ns = new XmlNamespaceManager(Document.NameTable);
            ns.AddNamespace("fdt", "x-schema:FDTDataTypesSchema.xml");
            ns.AddNamespace("par", "x-schema:DTMParameterSchema.xml");
            ns.AddNamespace("cip", "x-schema:DTMCIPDataTypeSchema.xml");
            ns.AddNamespace("cippar", "x-schema:FDTCIPDTMParameterSchema.xml");
        }

        public string SystemTag { get; }
        public XmlDocument Document { get; } = new XmlDocument();
        public List<string> Channels { get; }

        XmlNode Node(string path) => Document.SelectSingleNode(path, ns);

        /// <summary>The device's address: its ExtendedIdentifier.</summary>
        public string Address
        {
            get { return Node(AddressPath).Value; }
            set { Node(AddressPath).Value = value; }
        }

        public string Tag => Node("par:FDT/par:DtmDevice/@fdt:tag").Value;
        public string Name => Node("par:FDT/fdt:DtmDeviceType/fdt:VersionInformation/@name").Value;
        public string Vendor => Node("par:FDT/fdt:DtmDeviceType/fdt:VersionInformation/@vendor").Value;

        /// <summary>
        /// Ignores the parameter path and always returns the whole parameter document, whereas an
        /// FDT device DTM returns the part of its parameters that the path selects.
        /// </summary>
        public string GetParameters(string parameterPath) => Document.OuterXml;
    }
}
