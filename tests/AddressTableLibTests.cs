/*
 * Exercises the address table library directly, without a DTM. Each protocol's IDtmDeviceAddress
 * reads a device address out of a parameter document and emits a Device row, and those rows are
 * loaded into a dcAddressTable hosted in a shown form. The second test edits the grid's address
 * cell through BeginEdit and EndEdit, then checks how the table records, keeps and forgets changed
 * entries. Each test disposes its form at the end.
 */
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using AddressTableLib;
using Xunit;

public class AddressTableLibTests
{
    /// <summary>
    /// These namespaces are declared on the bus content itself, because ParaDoc declares only par
    /// and fdt on the root.
    /// </summary>
    const string Cip = "xmlns:cip='x-schema:DTMCIPDataTypeSchema.xml' xmlns:cippar='x-schema:FDTCIPDTMParameterSchema.xml'";
    const string Mb = "xmlns:mb='x-schema:FDTModbusAddressSchema.xml'";

    // A device's parameter document with the given UserDefinedBus content.
    static string ParaDoc(string bus, string category = "6cd80f51-019d-4e60-aeac-b10144943b4b") =>
        "<par:FDT xmlns:par='x-schema:DTMParameterSchema.xml' xmlns:fdt='x-schema:FDTDataTypesSchema.xml'>" +
        $"<par:DtmDevice fdt:tag='Tag &amp; 1'><par:BusInformation fdt:busCategory='{category}'><par:UserDefinedBus>{bus}" +
        "</par:UserDefinedBus></par:BusInformation></par:DtmDevice>" +
        "<fdt:DtmDeviceType><fdt:VersionInformation name='Drive &lt;1&gt;' vendor='A &amp; B'/></fdt:DtmDeviceType></par:FDT>";

    // dcAddressTable shown in a form, initialized as PageAddressTable does.
    static dcAddressTable Show(string devices, int mode)
    {
        var form = new Form();
        var table = new dcAddressTable { Dock = DockStyle.Fill };
        form.Controls.Add(table);
        form.Show();
        // DoEvents lets the form handle its pending messages, so whatever Init left to the message
        // loop has run before the grid is read.
        table.Init("<?xml version = \"1.0\" encoding = \"UTF-8\"?>\n<DeviceList>" + devices + "</DeviceList>", mode);
        Application.DoEvents();
        return table;
    }

    static AddressTableView Grid(dcAddressTable table) => table.Controls.OfType<AddressTableView>().Single();

    [Fact]
    public void Job19_DeviceAddressPerProtocol()
    {
        var cases = new (IDtmDeviceAddress lookup, string doc, string address)[]
        {
            (new DtmDeviceAddressEtherNetIp(), ParaDoc($"<cippar:CIPNode {Cip}><cip:CIPNodeID><cip:ExtendedIdentifier extendedIdentifier='192.0.2.5'/></cip:CIPNodeID></cippar:CIPNode>"), "192.0.2.5"),
            (new DtmDeviceAddressEtherNetIp(), ParaDoc($"<cippar:Other {Cip}><cip:A><cip:ExtendedIdentifier/><cip:ExtendedIdentifier extendedIdentifier='192.0.2.6'/></cip:A></cippar:Other>", "other"), "192.0.2.6"),
            (new DtmDeviceAddressEtherNetIp(), ParaDoc(""), "Unknown"),
            (new DtmDeviceAddressCANopen(), ParaDoc("<can:Node xmlns:can='x-schema:FDTCANopenParameterSchema.xml' canNodeID='5'/>"), "5"),
            (new DtmDeviceAddressCANopen(), ParaDoc($"<mb:ModbusSerial {Mb} slaveAddress='17'/>"), "Unknown"),
            (new DtmDeviceAddressMBSL(), ParaDoc($"<mb:Bus {Mb}><mb:ModbusSerial slaveAddress='17'/></mb:Bus>"), "17"),
            (new DtmDeviceAddressMBSL(), ParaDoc($"<mb:ModbusTCP {Mb} tcpAddress='192.0.2.9'/>"), "Unknown"),
            (new DtmDeviceAddressMBTCP(), ParaDoc($"<mb:ModbusTCP {Mb} tcpAddress='192.0.2.9'/>"), "192.0.2.9"),
        };
        string devices = "";
        for (int i = 0; i < cases.Length; i++)
        {
            var results = new AddressResults();
            // The system tags s0, s1 and so on keep the rows apart when they are read back; the
            // Vendor check proves the ampersand is escaped in the emitted XML.
            string xml = cases[i].lookup.GetDeviceAddressXml(cases[i].doc, "s" + i, ref results);
            Assert.Equal(cases[i].address, results.address);
            Assert.Contains("<Vendor>A &amp; B</Vendor>", xml);
            devices += xml;
        }
        // The stored Device XML loads back into the table with the decoded values.
        var grid = Grid(Show(devices, ProtocolMode.EtherNetIP));
        for (int i = 0; i < cases.Length; i++)
        {
            Assert.Equal(cases[i].address, grid.GetAddressBySystemtag("s" + i));
            // Columns 2 to 4 must hold tag, name and vendor as plain text, so the entities written
            // by ParaDoc are decoded exactly once.
            Assert.Equal(new object[] { "Tag & 1", "Drive <1>", "A & B" }, grid.GetRowBySystemtag("s" + i).ItemArray.Skip(2).Take(3));
        }
        grid.FindForm().Dispose();
    }

    [Fact]
    public void Job23_ChangedEntriesAndReset()
    {
        string Device(string address, string tag) =>
            $"<Device><Address>{address}</Address><Name>Name {tag}</Name><DeviceTag>Tag {tag}</DeviceTag><Vendor>V</Vendor><Systemtag>{tag}</Systemtag><State>Offline</State></Device>";
        var table = Show(Device("192.0.2.1", "s1") + Device("192.0.2.2", "s2"), ProtocolMode.EtherNetIP);
        var grid = Grid(table);
        void Edit(int row, string text)
        {
            grid.CurrentCell = grid.Rows[row].Cells[AddressTableView.Index_Address];
            Assert.True(grid.BeginEdit(true));
            grid.EditingControl.Text = text;
            Assert.True(grid.EndEdit());
            Application.DoEvents();
        }

        Assert.Equal("Name s1", table.GetDtmInfo("s1"));
        Edit(0, "192.0.2.10");
        Edit(0, "192.0.2.11");
        Assert.Equal(new ArrayList { "192.0.2.11", "Tag s1", "192.0.2.1" }, (ArrayList)table.GetChangedEntries()["s1"]);
        // ChangeEntry rewrites s2's row without recording a change, so only s1 stays listed.
        table.ChangeEntry("s2", "192.0.2.20", "Tag s2", "Name s2", "Online");
        Assert.Single(table.GetChangedEntries());
        // ResetChangedEntry drops s1's entry and puts its original address back into the grid.
        table.ResetChangedEntry("s1");
        Assert.Empty(table.GetChangedEntries());
        Assert.Equal("192.0.2.1", grid.GetAddressBySystemtag("s1"));

        Edit(0, "192.0.2.12");
        Edit(1, "192.0.2.21");
        Assert.Equal("192.0.2.20", ((ArrayList)table.GetChangedEntries()["s2"])[2]);
        // Editing s1 back to its original address removes its entry.
        Edit(0, "192.0.2.1");
        Assert.Equal(new[] { "s2" }, table.GetChangedEntries().Keys.Cast<string>());
        table.ResetChanges();
        Assert.Empty(table.GetChangedEntries());
        Assert.Equal("192.0.2.21", grid.GetAddressBySystemtag("s2"));
        table.FindForm().Dispose();
    }
}
