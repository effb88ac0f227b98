using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AddressTableLib;
using JaldeMex.DtmGuiLibrary;
using Stubs.Hosts;
using ToolLib;
using Xunit;

/// <summary>PageAddressTable in the CANopen and Modbus modes, through a subclass as a caller of the library has.</summary>
public class AddressTableModesTests
{
    /// <summary>A caller's page, as PanelAddressTable: keeps the table it is given to store.</summary>
    class Page : PageAddressTable
    {
        public string Stored;
        public override void StoreAddressResults(string addressTable) => Stored = addressTable;
        public AddressTableView Grid => ScreenHost.All<AddressTableView>(this).Single();
        /// <summary>The rows as the grid shows them: "address name".</summary>
        public string[] Rows => Grid.Rows.Cast<DataGridViewRow>()
            .Select(r => r.Cells[AddressTableView.Index_Address].Value + " " + r.Cells[AddressTableView.Index_Name].Value).ToArray();
    }

    /// <summary>The page in a window, rebuilt in the mode from a frame holding the devices, with the entries EtherNetIP.Init sets.</summary>
    static Page Open(int mode, params string[] devices)
    {
        var dtm = new CommDtm();
        foreach (string d in devices) dtm.Frame.AddChild(StandIn.LoadDevice(d));
        string guid = Guid.NewGuid().ToString();
        GlobalDataManager.SetEntry(guid + "FdtContainer", dtm.Frame);
        GlobalDataManager.SetEntry(guid + "ChannelPath", dtm.Frame.ChannelPath);
        GlobalDataManager.SetEntry(guid + "Systemtag", dtm.SystemTag);
        GlobalDataManager.SetEntry(guid + "DataManager", new DataManagement(dtm));
        var form = new Form();
        var page = new Page { Dock = DockStyle.Fill };
        form.Controls.Add(page);
        form.Show();
        page.Init(guid, false, mode);
        ScreenHost.Until(() => page.Stored != null);
        ScreenHost.Pump();
        return page;
    }

    static void Close(Page page)
    {
        GlobalDataManager.RemoveEntriesStartingWithId(page.guid);
        page.FindForm().Dispose();
    }

    /// <summary>Starts editing the row's address as F2 does (the whole text selected).</summary>
    static TextBox Edit(Page page, int row)
    {
        page.Grid.CurrentCell = page.Grid.Rows[row].Cells[AddressTableView.Index_Address];
        Assert.True(page.Grid.BeginEdit(true));
        return (TextBox)page.Grid.EditingControl;
    }

    /// <summary>A key's character reaching the editing box (WM_CHAR) as a user's key does; the text after it.</summary>
    static string Key(TextBox box, char c)
    {
        typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(box, new object[] { Message.Create(box.Handle, 0x0102, (IntPtr)c, IntPtr.Zero) });
        return box.Text;
    }

    [Fact]
    public void Job20_RebuildInCANopenAndModbusModes()
    {
        var cases = new (int mode, string[] devices, string[] rows)[]
        {
            (ProtocolMode.CANopen, new[] { "CANopen1", "CANopen2" }, new[] { "10 Valve island", "9 Servo drive" }),
            (ProtocolMode.MBSL, new[] { "ModbusSerial1", "ModbusSerial2" }, new[] { "10 Energy meter", "9 Flow meter" }),
            (ProtocolMode.MBTCP, new[] { "ModbusTCP1" }, new[] { "192.0.2.31 Operator panel" }),
        };
        foreach (var c in cases)
        {
            Page page = Open(c.mode, c.devices);
            Assert.Equal(c.rows, page.Rows);
            foreach (string row in c.rows)
                Assert.Contains("<Address>" + row.Split(' ')[0] + "</Address>", page.Stored);
            Close(page);
        }
    }

    [Fact]
    public void Job21_TypingAnAddress()
    {
        Page page = Open(ProtocolMode.CANopen, "CANopen1", "CANopen2");
        TextBox box = Edit(page, 0);
        Assert.Equal("10", Key(box, 'a'));
        Assert.Equal("10", Key(box, '0'));
        Assert.Equal("10", Key(box, '\b'));
        Assert.Equal("1", Key(box, '1'));
        Assert.Equal("12", Key(box, '2'));
        Assert.Equal("122", Key(box, '2'));
        box.Select(2, 1);
        Assert.Equal("122", Key(box, '7'));
        Assert.Equal("126", Key(box, '6'));
        Assert.Equal("12", Key(box, '\b'));
        Assert.Equal("1", Key(box, '\b'));
        Assert.Equal("1", Key(box, '\b'));
        Assert.True(page.Grid.EndEdit());
        Assert.Equal("1 Valve island", page.Rows[0]);
        Close(page);
    }

    [Fact]
    public void ModbusSerialRange_SkipAddressRangeCheck()
    {
        try
        {
            foreach (var (skip, max) in new[] { (null, "247"), ((object)false, "247"), (true, "255") })
            {
                GlobalDataManager.SetEntry("SkipAddressRangeCheck", skip);
                Page page = Open(ProtocolMode.MBSL, "ModbusSerial1");
                TextBox box = Edit(page, 0);
                Key(box, max[0]);
                Key(box, max[1]);
                Assert.Equal(max.Substring(0, 2), Key(box, (char)(max[2] + 1)));
                Assert.Equal(max, Key(box, max[2]));
                Close(page);
            }
        }
        finally
        {
            GlobalDataManager.RemoveEntriesStartingWithId("SkipAddressRangeCheck");
        }
    }

    [Fact]
    public void Job22_HeaderClickSortsNumerically()
    {
        foreach (int mode in new[] { ProtocolMode.CANopen, ProtocolMode.MBSL })
        {
            Page page = Open(mode, mode == ProtocolMode.CANopen ? new[] { "CANopen1", "CANopen2" } : new[] { "ModbusSerial1", "ModbusSerial2" });
            string[] rows = page.Rows;
            Assert.Equal(new[] { "10", "9" }, rows.Select(r => r.Split(' ')[0]));
            typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page.Grid,
                new object[] { new DataGridViewCellMouseEventArgs(AddressTableView.Index_Address, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)) });
            ScreenHost.Pump();
            Assert.Equal(Enumerable.Reverse(rows), page.Rows);
            Close(page);
        }
    }
}
