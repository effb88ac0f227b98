/*
 * Drives PageAddressTable in the CANopen, Modbus serial and Modbus TCP modes through the library's
 * example window, whose frame holds named example devices. Open waits until the page has stored
 * its rebuilt table. The tests then read the grid, feed characters to the address editor as window
 * messages and click the address header. They check the stored XML, the range of addresses the
 * editor accepts, and numeric sorting.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AddressTableLib;
using EtherNetIPExample;
using ToolLib;
using Xunit;
using Page = EtherNetIPExample.AddressTableForm.Page;

/// <summary>PageAddressTable in the CANopen and Modbus modes, through the library's example (AddressTableForm).</summary>
public class AddressTableModesTests
{
    static AddressTableView Grid(Page page) => ScreenHost.All<AddressTableView>(page).Single();

    /// <summary>The rows as the grid shows them: "address name".</summary>
    static string[] Rows(Page page) => Grid(page).Rows.Cast<DataGridViewRow>()
        .Select(r => r.Cells[AddressTableView.Index_Address].Value + " " + r.Cells[AddressTableView.Index_Name].Value).ToArray();

    /// <summary>The example's window in the mode, its frame holding the devices; waits until the table is rebuilt.</summary>
    static Page Open(int mode, params string[] devices)
    {
        var form = new AddressTableForm(mode, devices);
        form.Show();
        // Stored stays null until the rebuilt table has been stored; Pump then lets the grid catch
        // up.
        ScreenHost.Until(() => form.Table.Stored != null);
        ScreenHost.Pump();
        return form.Table;
    }

    static void Close(Page page)
    {
        var form = page.FindForm();
        form.Close();
        form.Dispose();
    }

    /// <summary>Starts editing the row's address as F2 does (the whole text selected).</summary>
    static TextBox Edit(Page page, int row)
    {
        var grid = Grid(page);
        grid.CurrentCell = grid.Rows[row].Cells[AddressTableView.Index_Address];
        Assert.True(grid.BeginEdit(true));
        return (TextBox)grid.EditingControl;
    }

    /// <summary>A key's character reaching the editing box (WM_CHAR) as a user's key does; the text after it.</summary>
    static string Key(TextBox box, char c)
    {
        // WndProc is protected, so it is called through reflection; the character then passes
        // through the box's own key handling instead of setting Text directly.
        typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(box, new object[] { Message.Create(box.Handle, 0x0102, (IntPtr)c, IntPtr.Zero) });
        return box.Text;
    }

    [Fact]
    public void Job20_RebuildInCANopenAndModbusModes()
    {
        // Rows are expected in device order, not sorted, which is why 10 comes before 9.
        var cases = new (int mode, string[] devices, string[] rows)[]
        {
            (ProtocolMode.CANopen, new[] { "CANopen1", "CANopen2" }, new[] { "10 Valve island", "9 Servo drive" }),
            (ProtocolMode.MBSL, new[] { "ModbusSerial1", "ModbusSerial2" }, new[] { "10 Energy meter", "9 Flow meter" }),
            (ProtocolMode.MBTCP, new[] { "ModbusTCP1" }, new[] { "192.0.2.31 Operator panel" }),
        };
        foreach (var c in cases)
        {
            Page page = Open(c.mode, c.devices);
            Assert.Equal(c.rows, Rows(page));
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
        // With the whole text selected, three keys are refused and the text stays 10: a letter, a
        // 0 that would leave 0, and a backspace that would leave nothing. The next digit replaces
        // the selection.
        Assert.Equal("10", Key(box, 'a'));
        Assert.Equal("10", Key(box, '0'));
        Assert.Equal("10", Key(box, '\b'));
        Assert.Equal("1", Key(box, '1'));
        Assert.Equal("12", Key(box, '2'));
        Assert.Equal("122", Key(box, '2'));
        box.Select(2, 1);
        // Replacing the last 2 with 7 would give 127 and is refused, while 126 is accepted, so 126
        // is the highest address allowed in this mode.
        Assert.Equal("122", Key(box, '7'));
        Assert.Equal("126", Key(box, '6'));
        Assert.Equal("12", Key(box, '\b'));
        Assert.Equal("1", Key(box, '\b'));
        // The last remaining digit cannot be deleted, because an empty address is refused.
        Assert.Equal("1", Key(box, '\b'));
        Assert.True(Grid(page).EndEdit());
        Assert.Equal("1 Valve island", Rows(page)[0]);
        Close(page);
    }

    [Fact]
    public void ModbusSerialRange_SkipAddressRangeCheck()
    {
        try
        {
            // The setting is tried absent, false and true, and only true raises the highest serial
            // address from 247 to 255. The object cast gives the tuples one type that holds both
            // null and bool.
            foreach (var (skip, max) in new[] { (null, "247"), ((object)false, "247"), (true, "255") })
            {
                GlobalDataManager.SetEntry("SkipAddressRangeCheck", skip);
                Page page = Open(ProtocolMode.MBSL, "ModbusSerial1");
                TextBox box = Edit(page, 0);
                Key(box, max[0]);
                Key(box, max[1]);
                // One above the maximum (248 or 256) is refused and the text stays at two digits;
                // the maximum's own last digit is then accepted.
                Assert.Equal(max.Substring(0, 2), Key(box, (char)(max[2] + 1)));
                Assert.Equal(max, Key(box, max[2]));
                Close(page);
            }
        }
        finally
        {
            // The global setting is removed even when a check fails, so other tests see the
            // default range.
            GlobalDataManager.RemoveEntriesStartingWithId("SkipAddressRangeCheck");
        }
    }

    [Fact]
    public void Job22_HeaderClickSortsNumerically()
    {
        foreach (int mode in new[] { ProtocolMode.CANopen, ProtocolMode.MBSL })
        {
            Page page = Open(mode, mode == ProtocolMode.CANopen ? new[] { "CANopen1", "CANopen2" } : new[] { "ModbusSerial1", "ModbusSerial2" });
            string[] rows = Rows(page);
            Assert.Equal(new[] { "10", "9" }, rows.Select(r => r.Split(' ')[0]));
            // OnColumnHeaderMouseClick is protected, so reflection raises it for the address
            // column; row index -1 is the header.
            typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Grid(page),
                new object[] { new DataGridViewCellMouseEventArgs(AddressTableView.Index_Address, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)) });
            ScreenHost.Pump();
            // With two rows, reversing means 9 now comes before 10. The column sorts by number,
            // whereas text order would have kept 10 first.
            Assert.Equal(Enumerable.Reverse(rows), Rows(page));
            Close(page);
        }
    }
}
