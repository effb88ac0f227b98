/*
 * Checks the screen's hidden key chords and the Channel check tab they unlock. Press holds Ctrl
 * and further keys together on the tab control through its protected key handlers: Ctrl+A+L
 * toggles advanced logging, and Ctrl+A+P adds or removes the Channel check tab. That tab lists the
 * devices of the stored address table, so a test first visits the Address table tab and waits
 * until the channel holds the table. Selecting a device, process channel or member then fills the
 * XML boxes and the attribute grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EtherNetIPExample;
using Stubs.Hosts;
using Xunit;

public class ChannelCheckTests
{
    const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>Holds Ctrl, presses the keys in turn on the tab control, then releases them all.</summary>
    static void Press(ScreenHost s, params Keys[] keys)
    {
        // All keys go down in the given order and come up in reverse, each with the Control
        // modifier, so every key is held when the last one goes down.
        foreach (string m in new[] { "OnKeyDown", "OnKeyUp" })
            foreach (Keys k in m == "OnKeyDown" ? keys : Enumerable.Reverse(keys))
                typeof(Control).GetMethod(m, Hidden).Invoke(s.Tabs, new object[] { new KeyEventArgs(k | Keys.Control) });
    }

    /// <summary>Visits the Address table tab and waits until the channel holds the table.</summary>
    static void StoreTable(ScreenHost s)
    {
        s.Select("Address table");
        // The rebuild runs in the background, so the table exists only once this poll succeeds.
        ScreenHost.Until(() => s.Dtm.Channel.IsAddressTableInitialized(), 20);
    }

    /// <summary>Opens the channel check tab on a stored table; gives its page.</summary>
    static EtherNetIPCommGUI.PageProcessChannelValidation OpenChannelCheck(ScreenHost s)
    {
        StoreTable(s);
        // The chord comes first, so the tab exists before it is selected.
        Press(s, Keys.ControlKey, Keys.A, Keys.P);
        s.Select("Channel check");
        return s.Get<EtherNetIPCommGUI.PageProcessChannelValidation>("pageProcessChannelValidation1");
    }

    static string[] Texts(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();

    static TreeNode Node(TreeNodeCollection nodes, string text) => nodes.Cast<TreeNode>().Single(n => n.Text == text);

    static DataGridViewRow Row(DataGridView grid, string name) => grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == name);

    [Fact]
    public void Job16_CtrlALTogglesAdvancedLogging()
    {
        using (var screen = new ScreenHost(d => d.PrivateDialogEnabled = 0))
        {
            var channel = screen.Dtm.Channel;
            // With private dialogs off, the toggle shows no message.
            Assert.Empty(ScreenHost.Dialogs("OK", () => Press(screen, Keys.ControlKey, Keys.A, Keys.L)));
            Assert.True(channel.GetFlagDebugMode());
            Press(screen, Keys.ControlKey, Keys.A, Keys.L);
            Assert.False(channel.GetFlagDebugMode());

            // A released before L is pressed: no toggle.
            Press(screen, Keys.ControlKey, Keys.A);
            Press(screen, Keys.L);
            Assert.False(channel.GetFlagDebugMode());
            // Nor L released before A is pressed.
            Press(screen, Keys.A);
            Assert.False(channel.GetFlagDebugMode());
        }
    }

    [Fact]
    public void AdvancedLoggingAndChannelTab_ShowMessagesWithPrivateDialogs()
    {
        using (var screen = new ScreenHost())
        {
            // With private dialogs on, each toggle reports itself in an OK dialog, in this order;
            // two presses of each chord leave logging off and the tab removed.
            Assert.Equal(new[] { "Advanced logging has been activated.", "Advanced logging has been deactivated.",
                "ChannelTab has been activated", "ChannelTab has been deactivated" },
                ScreenHost.Dialogs("OK", () =>
                {
                    Press(screen, Keys.ControlKey, Keys.A, Keys.L);
                    Press(screen, Keys.ControlKey, Keys.A, Keys.L);
                    Press(screen, Keys.ControlKey, Keys.A, Keys.P);
                    Press(screen, Keys.ControlKey, Keys.A, Keys.P);
                }));
            Assert.False(screen.Dtm.Channel.GetFlagDebugMode());
        }
    }

    [Fact]
    public void Job17_CtrlAPShowsChannelCheckListingStoredDevices()
    {
        using (var screen = new ScreenHost(d => d.PrivateDialogEnabled = 0))
        {
            Press(screen, Keys.ControlKey, Keys.A, Keys.P);
            // The chord adds Channel check as the fifth tab.
            Assert.Equal("Channel check", screen.Tabs.TabPages[4].Text);
            var page = screen.Get<EtherNetIPCommGUI.PageProcessChannelValidation>("pageProcessChannelValidation1");
            var tree = screen.Get<TreeView>("treeViewDevices", page);
            Assert.Equal(DockStyle.Fill, page.Dock);

            // Until the address table is stored, the tab lists no devices; it asks for the Address
            // table tab to be visited first.
            Assert.Equal(new[] { "Please click first on tab \"AddressTable\"" }, ScreenHost.Dialogs("OK", () => screen.Select("Channel check")));
            Assert.Empty(tree.Nodes);

            StoreTable(screen);
            Assert.Empty(ScreenHost.Dialogs("OK", () => screen.Select("Channel check")));
            // One node per stored device, labelled with its name and address, in stored order.
            Assert.Equal(new[] { "IO block 8DI/8DO 192.0.2.10", "Servo drive 1 kW 192.0.2.11", "Valve terminal 16 192.0.2.12" }, Texts(tree.Nodes));

            Press(screen, Keys.ControlKey, Keys.A, Keys.P);
            // A second chord removes the tab again.
            Assert.Equal(4, screen.Tabs.TabPages.Count);
        }
    }

    [Fact]
    public void Job18_ChannelCheckShowsDeviceChannelAndMember()
    {
        using (var screen = new ScreenHost(d => d.PrivateDialogEnabled = 0))
        {
            var page = OpenChannelCheck(screen);
            var tree = screen.Get<TreeView>("treeViewDevices", page);
            var grid = screen.Get<DataGridView>("dataGridViewData", page);
            var xml = screen.Get<TextBox>("textBoxData", page);
            var udb = screen.Get<TextBox>("textBoxUDB", page);

            // A change while no device is selected yet renames the device's node (the screen drops
            // an error of the page's ChangeEntry, so it is called here as the screen calls it).
            screen.Dtm.Channel.SetChildDeviceAddress("Device3", "192.0.2.32");
            // ChangeEntry is private, so it is reached through reflection.
            typeof(EtherNetIPCommGUI.PageProcessChannelValidation).GetMethod("ChangeEntry", Hidden).Invoke(page, new object[] { "Device3" });
            Assert.Equal("Valve terminal 16 192.0.2.32", tree.Nodes[2].Text);

            TreeNode drive = tree.SelectedNode = Node(tree.Nodes, "Servo drive 1 kW 192.0.2.11");
            // Selecting a device shows its parameter document in textBoxUDB and lists its process
            // channels as child nodes, each with its members below it.
            Assert.Contains("fdt:tag=\"Drive_1\"", udb.Text);
            Assert.Equal(new[] { "Process_Channel 1", "Process_Channel 2" }, Texts(drive.Nodes));
            Assert.Equal(new[] { "StatusWord", "ActualSpeed" }, Texts(drive.Nodes[0].Nodes));

            TreeNode output = tree.SelectedNode = drive.Nodes[1];
            Assert.Contains("fdt:tag=\"Drive_1_Out\"", xml.Text);
            // Selecting a process channel shows its XML and fills the grid with one row per
            // attribute: the name in column 0 and the value in column 1.
            Assert.Equal("Drive_1.Control", Row(grid, "frameApplicationTag").Cells[1].Value);
            Assert.Equal("151", Row(grid, "instanceId").Cells[1].Value);
            Assert.Equal("", Row(grid, "signalType").Cells[1].Value);
            // An attribute with an empty value still gets a row, marked in salmon.
            Assert.Equal(Color.Salmon, Row(grid, "signalType").DefaultCellStyle.BackColor);

            tree.SelectedNode = Node(output.Nodes, "TargetSpeed");
            // A member's node shows its member definition and lists that member's attributes in
            // the same grid.
            Assert.Contains("AssemblyMemberDefinition fdt:id=\"M4\"", xml.Text);
            Assert.Equal(new object[] { "M4", "16", "TargetSpeed", "DINT" },
                new[] { "idref", "memberPosition", "tag", "dataType" }.Select(n => Row(grid, n).Cells[1].Value));

            // Topology messages while the tab is active.
            tree.SelectedNode = drive;
            // While the device node is selected, an address change renames the node and updates
            // the document shown for it.
            screen.Dtm.Channel.SetChildDeviceAddress("Device2", "192.0.2.21");
            Assert.Equal("Servo drive 1 kW 192.0.2.21", drive.Text);
            Assert.Contains("extendedIdentifier=\"192.0.2.21\"", udb.Text);
            screen.Dtm.Frame.AddChild(StandIn.LoadDevice("Device4"));
            screen.Dtm.Frame.RemoveChild("Device1");
            Assert.Equal(new[] { "Servo drive 1 kW 192.0.2.21", "Valve terminal 16 192.0.2.32", "Pressure sensor 10 bar 192.0.2.13" }, Texts(tree.Nodes));
        }
    }

    [Fact]
    public void ChannelCheck_HexAddressAndTopologyOnlyWhileActive()
    {
        using (var screen = new ScreenHost(d => d.PrivateDialogEnabled = 0))
        {
            var page = OpenChannelCheck(screen);
            var tree = screen.Get<TreeView>("treeViewDevices", page);
            var grid = screen.Get<DataGridView>("dataGridViewData", page);

            TreeNode io = tree.SelectedNode = Node(tree.Nodes, "IO block 8DI/8DO 192.0.2.10");
            tree.SelectedNode = io.Nodes[1];
            // ePath is shown as space-separated hex bytes, and no classId row appears for this
            // channel.
            Assert.Equal("20 04 24 96 30 03", Row(grid, "ePath").Cells[1].Value);
            Assert.DoesNotContain(grid.Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[0].Value == "classId");

            // Once the chord has hidden the tab, it stops following the topology: removing Device3
            // leaves all three nodes.
            Press(screen, Keys.ControlKey, Keys.A, Keys.P);
            screen.Dtm.Frame.RemoveChild("Device3");
            Assert.Equal(3, tree.Nodes.Count);
        }
    }
}
