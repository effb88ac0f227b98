/*
 * Turns an FDT parameter XML document for an EtherNet/IP device into a small Device XML fragment,
 * and fills an AddressResults with the same values. GetDeviceAddressXml parses the input and
 * registers the schema prefixes its XPath queries use. It then asks GetAddressFromParaDoc for the
 * station address and reads the tag, name and vendor itself. GetAddressFromParaDoc tries one exact
 * CIP path first; failing that, it hands the children of UserDefinedBus to
 * GetAddressFromChildNodes, which searches them depth first.
 */
#region Using directives

using System;
using System.Web;
using System.Windows.Forms;
using System.Xml;

#endregion Using directives

namespace AddressTableLib
{
    public class DtmDeviceAddressEtherNetIp : IDtmDeviceAddress
    {
        /// <summary>
        /// Returns the Device fragment with State set to Offline. LoadXml throws on malformed
        /// input, and the tag, name and vendor queries read Value directly, so a missing attribute
        /// makes the call throw before results is written.
        /// </summary>
        public string GetDeviceAddressXml(string parameters, string systemtag, ref AddressResults results)
        {
            XmlDocument paraDoc = new XmlDocument();

            paraDoc.LoadXml(parameters);

            XmlNamespaceManager man = new XmlNamespaceManager(paraDoc.NameTable);

            man.AddNamespace("fdt", "x-schema:FDTDataTypesSchema.xml");
            man.AddNamespace("par", "x-schema:DTMParameterSchema.xml");
            man.AddNamespace("cip", "x-schema:DTMCIPDataTypeSchema.xml");
            man.AddNamespace("cippar", "x-schema:FDTCIPDTMParameterSchema.xml");

            string StationAddress = GetAddressFromParaDoc(paraDoc, man);

            string DeviceTag = paraDoc.SelectSingleNode("par:FDT/par:DtmDevice/@fdt:tag", man).Value;

            string DeviceName = paraDoc.SelectSingleNode("par:FDT/fdt:DtmDeviceType/fdt:VersionInformation/@name", man).Value;

            string DeviceVendor = paraDoc.SelectSingleNode("par:FDT/fdt:DtmDeviceType/fdt:VersionInformation/@vendor", man).Value;

            string retXml = "<Device><Address>%ADDRESS%</Address><Name>%NAME%</Name><DeviceTag>%TAG%</DeviceTag><Vendor>%VENDOR%</Vendor><Systemtag>%SYSTAG%</Systemtag><State>%STATE%</State></Device>";

            // Each value is HTML-encoded so that characters such as < or & in a tag or name cannot
            // break the element structure of the returned XML.
            retXml = retXml.Replace("%ADDRESS%", HttpUtility.HtmlEncode(StationAddress));
            retXml = retXml.Replace("%TAG%", HttpUtility.HtmlEncode(DeviceTag));
            retXml = retXml.Replace("%NAME%", HttpUtility.HtmlEncode(DeviceName));
            retXml = retXml.Replace("%VENDOR%", HttpUtility.HtmlEncode(DeviceVendor));
            retXml = retXml.Replace("%SYSTAG%", HttpUtility.HtmlEncode(systemtag));
            retXml = retXml.Replace("%STATE%", HttpUtility.HtmlEncode("Offline"));

            results.address = StationAddress;
            results.tag = DeviceTag;
            results.name = DeviceName;
            results.vendor = DeviceVendor;
            results.systemtag = systemtag;
            results.parameters = parameters;

            return retXml;
        }

        /// <summary>
        /// Virtual so a subclass can supply another lookup; returns "Unknown" when neither search
        /// finds an extendedIdentifier attribute.
        /// </summary>
        public virtual string GetAddressFromParaDoc(XmlDocument para, XmlNamespaceManager man)
        {
            string StationAddress = "Unknown";

            // The bus category GUID is listed in both lower and upper case because XPath string
            // comparison is case-sensitive.
            XmlNode foundNode = para.SelectSingleNode(
            "par:FDT/par:DtmDevice" +
            "/par:BusInformation[@fdt:busCategory='6cd80f51-019d-4e60-aeac-b10144943b4b' or @fdt:busCategory='6CD80F51-019D-4E60-AEAC-B10144943B4B']" +
            "/par:UserDefinedBus" +
            "/cippar:CIPNode" +
            "/cip:CIPNodeID" +
            "/cip:ExtendedIdentifier" + "/@extendedIdentifier", man);

            if (null != foundNode)
            {
                StationAddress = foundNode.Value;
            }
            else
            {
                // This fallback ignores the bus category and takes every element child of any
                // UserDefinedBus, so the first match in document order wins.
                XmlNodeList foundNodes = para.SelectNodes("par:FDT/par:DtmDevice" + "/par:BusInformation" + "/par:UserDefinedBus" + "/*", man);

                GetAddressFromChildNodes(foundNodes, ref StationAddress);
            }

            return StationAddress;
        }

        /// <summary>
        /// Matches on local name only, so any namespace prefix is accepted. On the first
        /// ExtendedIdentifier that has the attribute, it sets addressValue and returns true;
        /// otherwise it leaves addressValue unchanged and returns false.
        /// </summary>
        public bool GetAddressFromChildNodes(XmlNodeList xmlNodeList, ref string addressValue)
        {
            foreach (XmlNode xnode in xmlNodeList)
            {
                if (xnode.LocalName.Equals("ExtendedIdentifier"))
                {
                    XmlAttribute xattr = xnode.Attributes["extendedIdentifier"];

                    if (xattr != null)
                    {
                        addressValue = xattr.Value;

                        return true;
                    }
                    else
                    {
                        continue;
                    }
                }
                else if (xnode.HasChildNodes)
                {
                    if (GetAddressFromChildNodes(xnode.ChildNodes, ref addressValue))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    #region Class AddressResults

    public class AddressResults
    {
        public AddressResults()
        {
        }

        public AddressResults(string addressTable)
        {
            this.addressTable = addressTable;
        }

        public AddressResults(string para, string tag, string info)
        {
            this.parameters = para;
            this.systemtag = tag;
            this.infoText = info;
        }

        public string addressTable;
        public String infoText;
        public string parameters;
        public string systemtag;
        public string address;
        public string tag;
        public string name;
        public string vendor;
    }

    #endregion Class AddressResults
}
