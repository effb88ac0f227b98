using System.Xml;

namespace AddressTableLib
{
    /// <summary>
    /// Device address read from one attribute of an element of the bus's own schema anywhere under
    /// UserDefinedBus; "Unknown" when absent. The Device XML is built as for EtherNet/IP.
    /// </summary>
    public abstract class DtmDeviceAddressByAttribute : DtmDeviceAddressEtherNetIp
    {
        private readonly string busNamespace, element, attribute;

        protected DtmDeviceAddressByAttribute(string busNamespace, string element, string attribute)
        {
            this.busNamespace = busNamespace;
            this.element = element;
            this.attribute = attribute;
        }

        public override string GetAddressFromParaDoc(XmlDocument para, XmlNamespaceManager man)
        {
            man.AddNamespace("bus", busNamespace);
            XmlNode found = para.SelectSingleNode("par:FDT/par:DtmDevice/par:BusInformation/par:UserDefinedBus//bus:" +
                element + "/@*[local-name()='" + attribute + "']", man);
            return found != null ? found.Value : "Unknown";
        }
    }

    /// <summary>CANopen: attribute canNodeID.</summary>
    public class DtmDeviceAddressCANopen : DtmDeviceAddressByAttribute
    {
        public DtmDeviceAddressCANopen() : base("x-schema:FDTCANopenParameterSchema.xml", "*", "canNodeID") { }
    }

    /// <summary>Modbus serial line: element ModbusSerial, attribute slaveAddress.</summary>
    public class DtmDeviceAddressMBSL : DtmDeviceAddressByAttribute
    {
        public DtmDeviceAddressMBSL() : base("x-schema:FDTModbusAddressSchema.xml", "ModbusSerial", "slaveAddress") { }
    }

    /// <summary>Modbus TCP: element ModbusTCP, attribute tcpAddress.</summary>
    public class DtmDeviceAddressMBTCP : DtmDeviceAddressByAttribute
    {
        public DtmDeviceAddressMBTCP() : base("x-schema:FDTModbusAddressSchema.xml", "ModbusTCP", "tcpAddress") { }
    }
}
