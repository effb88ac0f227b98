/*
 * Drives the communication DTM's screen through ScreenHost to check the Address table tab. The
 * first visit rebuilds the table in the background while a strip shows progress, then stores it on
 * the DTM under P_AddressTable_ID. The tests compare the grid and the stored XML with what
 * StandIn's device DTMs report. They cover cancelling, closing during a rebuild, reusing or
 * rebuilding a stored table, applying an edited address to the device, rows that follow the
 * frame's add, remove and address-change messages, and header sorting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using AddressTableLib;
using EtherNetIPCommGUI;
using Stubs.Hosts;
using Xunit;

public class AddressTableTabTests
{
    // The screen with private dialogs off; setup runs on the DTM before the screen is built.
    static ScreenHost Open(Action<CommDtm> setup = null) =>
        new ScreenHost(d => { d.PrivateDialogEnabled = 0; setup?.Invoke(d); });

    static PanelAddressTable Page(ScreenHost s) => s.Get<PanelAddressTable>("panelAddressTable1");
    static PanelAddressTableUpdate Strip(ScreenHost s) => s.Get<PanelAddressTableUpdate>("panelAddressTableUpdate1", Page(s));
    static AddressTableView Grid(ScreenHost s) => ScreenHost.All<AddressTableView>(Page(s)).Single();

    // Waits until the rebuild strip hides; returns the info texts it showed.
    static HashSet<string> WaitForStrip(ScreenHost s)
    {
        var texts = new HashSet<string>();
        Label info = s.Get<Label>("labelInfo", Strip(s));
        // The info label is read on every poll, so the set collects each progress text that was on
        // screen while the strip was up.
        ScreenHost.Until(() => { texts.Add(info.Text); return !Strip(s).Visible; });
        Assert.False(Strip(s).Visible);
        return texts;
    }

    static ScreenHost Visited(Action<CommDtm> setup = null)
    {
        var s = Open(setup);
        s.Select("Address table");
        WaitForStrip(s);
        return s;
    }

    // Grid rows as "address|instance name|name|vendor|system tag".
    static string[] Rows(ScreenHost s) => Grid(s).Rows.Cast<DataGridViewRow>()
        .Select(r => string.Join("|", Enumerable.Range(1, 5).Select(i => r.Cells[i].Value))).ToArray();

    /// <summary>
    /// The expected row is read from a freshly loaded device DTM; name replaces the DTM's name for
    /// rows shown from a stored table.
    /// </summary>
    static string Row(string tag, string name = null)
    {
        DeviceDtm d = StandIn.LoadDevice(tag);
        return string.Join("|", d.Address, d.Tag, name ?? d.Name, d.Vendor, tag);
    }

    // The stored table's devices as "system tag address".
    static string[] Stored(CommDtm dtm) => XDocument.Parse(dtm["P_AddressTable_ID"]).Root.Elements("Device")
        .Select(d => d.Element("Systemtag").Value + " " + d.Element("Address").Value).ToArray();

    // A stored table of the given devices, each named "stored".
    static string Table(params string[] tags) => new XElement("DeviceList", tags.Select(t =>
    {
        // Every device is named stored, so a row shown from the stored table can be told apart
        // from one rebuilt from the DTM.
        DeviceDtm d = StandIn.LoadDevice(t);
        return new XElement("Device", new XElement("Address", d.Address), new XElement("Name", "stored"), new XElement("DeviceTag", d.Tag),
            new XElement("Vendor", d.Vendor), new XElement("Systemtag", t), new XElement("State", "Offline"));
    })).ToString();

    [Fact]
    public void Job11_FirstVisitRebuildsAndStoresTheTable()
    {
        using (var s = Open())
        {
            Assert.False(s.Dtm.Channel.IsAddressTableInitialized());
            s.Select("Address table");
            var texts = WaitForStrip(s);
            Assert.Contains("Updating address table: device 1 of 3", texts);
            Assert.Contains("Updating address table: device 2 of 3", texts);
            Assert.Equal(new[] { Row("Device1"), Row("Device2"), Row("Device3") }, Rows(s));
            Assert.Equal(new[] { "Device1 192.0.2.10", "Device2 192.0.2.11", "Device3 192.0.2.12" }, Stored(s.Dtm));
        }
        // A device whose parameters lack its tag: the error is shown, the strip hides, nothing is stored.
        DeviceDtm broken = StandIn.LoadDevice("Device4");
        // AddChild runs first because it reads address, tag, name and vendor from the document to
        // write the stored row. The document is emptied only afterwards, so the rebuild's reads
        // fail for Device4.
        using (var s = Open(d => { d.Frame.AddChild(broken); broken.Document.DocumentElement.RemoveAll(); }))
        {
            // Exactly one OK dialog reports the failure; the other three rows are still shown, but
            // the table is not stored.
            Assert.Single(ScreenHost.Dialogs("OK", () => { s.Select("Address table"); WaitForStrip(s); }));
            Assert.Equal(3, Rows(s).Length);
            Assert.False(s.Dtm.Channel.IsAddressTableInitialized());
        }
    }

    [Fact]
    public void Cancel_StoresWhatWasRead()
    {
        using (var s = Open())
        {
            // Selecting index 2 starts the rebuild, and Cancel is pressed at once; the device read
            // so far, Device1, is expected to be shown and stored.
            s.Tabs.SelectedIndex = 2;
            s.Get<Button>("buttonCancel", Strip(s)).PerformClick();
            WaitForStrip(s);
            Assert.Equal(new[] { Row("Device1") }, Rows(s));
            Assert.Equal(new[] { "Device1 192.0.2.10" }, Stored(s.Dtm));
            Assert.True(s.Get<Button>("buttonCancel", Strip(s)).Enabled);
        }
    }

    [Fact]
    public void ClosingDuringTheRebuild_ShowsNoError()
    {
        var s = Open();
        s.Tabs.SelectedIndex = 2;
        var worker = s.Get<System.ComponentModel.BackgroundWorker>("backgroundWorker1", Page(s));
        // The screen is disposed as soon as the first row appears, while the worker is still
        // running; the worker must then wind down.
        ScreenHost.Until(() => Grid(s).Rows.Count > 0);
        s.Dispose();
        ScreenHost.Until(() => !worker.IsBusy);
        Assert.False(worker.IsBusy);
    }

    [Fact]
    public void Job12_StoredTableShownOrRebuilt()
    {
        // Matching devices in another order: shown as stored.
        using (var s = Visited(d => d.Channel.InitAddressTable(Table("Device3", "Device1", "Device2"))))
            Assert.Equal(new[] { Row("Device3", "stored"), Row("Device1", "stored"), Row("Device2", "stored") }, Rows(s));
        // A device added since, or one device swapped for another: rebuilt and stored again.
        foreach (string table in new[] { Table("Device1", "Device2"), Table("Device1", "Device2", "Device4") })
            using (var s = Visited(d => d.Channel.InitAddressTable(table)))
            {
                // The names come from the DTMs, not from the stored table, so the table was
                // rebuilt in device order and stored again with three rows.
                Assert.Equal(new[] { Row("Device1"), Row("Device2"), Row("Device3") }, Rows(s));
                Assert.Equal(3, Stored(s.Dtm).Length);
            }
    }

    [Fact]
    public void Job13_EditedAddressIsAppliedToTheDevice()
    {
        using (var s = Visited())
        {
            AddressTableView grid = Grid(s);
            grid.CurrentCell = grid.Rows[0].Cells[AddressTableView.Index_Address];
            grid.BeginEdit(true);
            grid.EditingControl.Text = "192.0.2.50";
            grid.EndEdit();
            var changed = Page(s).GetChangedEntries();
            Assert.Equal("192.0.2.50", ((System.Collections.ArrayList)changed["Device1"])[0]);

            // Apply writes the new address into the device DTM, the stored table and the grid,
            // then clears the changed entries.
            s.Form.ApplyButton.PerformClick();
            Assert.Empty(Page(s).GetChangedEntries());
            Assert.Equal("192.0.2.50", ((DeviceDtm)s.Dtm.Frame.GetDtmForSystemTag("Device1")).Address);
            Assert.Equal("Device1 192.0.2.50", Stored(s.Dtm)[0]);
            Assert.Equal("192.0.2.50", Rows(s)[0].Split('|')[0]);
        }
    }

    [Fact]
    public void Job14_TopologyMessagesAddRemoveAndChangeRows()
    {
        using (var s = Visited())
        {
            s.Dtm.Frame.AddChild(StandIn.LoadDevice("Device4"));
            s.Dtm.Frame.RemoveChild("Device2");
            s.Dtm.Channel.SetChildDeviceAddress("Device3", "192.0.2.77");
            // Device4 is appended at the end, Device2 is dropped, and Device3's address is
            // replaced in place.
            Assert.Equal(new[] { Row("Device1"), Row("Device3").Replace("192.0.2.12", "192.0.2.77"), Row("Device4") }, Rows(s));
        }
    }

    [Fact]
    public void Job15_AddressHeaderClickSorts()
    {
        using (var s = Visited())
        {
            // Removing and re-adding Device1 moves its row to the end, so the addresses start out
            // unsorted.
            s.Dtm.Frame.RemoveChild("Device1");
            s.Dtm.Frame.AddChild(StandIn.LoadDevice("Device1"));
            AddressTableView grid = Grid(s);
            var header = grid.GetCellDisplayRectangle(AddressTableView.Index_Address, -1, false);
            // Control's OnMouseClick is raised at a point inside the address header, so the grid
            // must work out for itself that the header was hit. The first click sorts ascending,
            // the second descending.
            MethodInfo click = typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance);
            Func<string[]> addresses = () => Rows(s).Select(r => r.Split('|')[0]).ToArray();
            Assert.Equal(new[] { "192.0.2.11", "192.0.2.12", "192.0.2.10" }, addresses());
            click.Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, header.X + 5, header.Y + 5, 0) });
            Assert.Equal(new[] { "192.0.2.10", "192.0.2.11", "192.0.2.12" }, addresses());
            click.Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, header.X + 5, header.Y + 5, 0) });
            Assert.Equal(new[] { "192.0.2.12", "192.0.2.11", "192.0.2.10" }, addresses());
        }
    }
}
