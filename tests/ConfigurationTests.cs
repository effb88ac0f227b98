/*
 * Drives the communication DTM's configuration screen through ScreenHost and checks what each page
 * shows and what reaches the DTM parameters. Each test builds a fresh ScreenHost, which can first
 * seed parameters or channel state through its setup lambda. The test then finds controls by name
 * under the page panels, changes them, and reads back either the control state or the parameter
 * dictionary. Edits reach the DTM only after the frame's Apply or an ApplyChanges call, so tests
 * assert the old value first and the new value after. Address table tests must wait for the
 * table's first rebuild before touching the grid.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using AddressTableLib;
using EtherNetIPCommGUI;
using JaldeMex.DtmGuiLibrary;
using Stubs.Hosts;
using Xunit;

public class ConfigurationTests
{
    /// <summary>
    /// Host address that CommChannel.Hosts() does not report, used to raise the unavailable-host
    /// messages; the first test expects it listed ahead of the reported hosts.
    /// </summary>
    const string Unreported = "192.0.2.254";

    static PanelConfiguration Config(ScreenHost s) => s.Get<PanelConfiguration>("panelConfig");
    static dcComboBoxLabel HostBox(ScreenHost s) => s.Get<dcComboBoxLabel>("dcComboBoxHostAddress", Config(s));
    /// <summary>
    /// The ComboBox is reached as the first child of the wrapper's first child, so a change in that
    /// wrapper's layout breaks every host test.
    /// </summary>
    static ComboBox Hosts(ScreenHost s) => (ComboBox)HostBox(s).Controls[0].Controls[0];
    static dci Icon(ScreenHost s) => s.Get<dci>("icon", HostBox(s));
    /// <summary>
    /// Internal so LoggingTests can set the timeout to prove the rest of the screen still applies.
    /// </summary>
    internal static TextBox Timeout(ScreenHost s) => s.Get<dcTextBox>("dcTextBox1", Config(s)).dscTextBox1;

    /// <summary>Opens the address table and waits until its first rebuild is stored.</summary>
    static AddressTableView OpenTable(ScreenHost s)
    {
        s.Select("Address table");
        // Polls up to 200 times at 50 ms, about ten seconds, pumping the message loop each round
        // so the rebuild can run, and stops once P_AddressTable_ID holds a value. The last pump
        // lets queued UI work settle, and Single throws unless exactly one table view exists.
        for (int i = 0; i < 200 && s.Dtm["P_AddressTable_ID"].Length == 0; i++) { ScreenHost.Pump(); Thread.Sleep(50); }
        ScreenHost.Pump();
        return ScreenHost.All<AddressTableView>(s.Control).Single();
    }

    [Fact]
    public void Job2_HostAddressList()
    {
        using (var screen = new ScreenHost(d => d["P_HostAddress_ID"] = Unreported))
        {
            var hosts = Hosts(screen);
            // The stored address stays first even though the channel does not report it, followed
            // by the reported hosts in their order.
            Assert.Equal(new[] { Unreported }.Concat(CommChannel.Hosts()), hosts.Items.Cast<string>());
            Assert.Equal("Selected host address is unavailable. Select a different one from the list.", Icon(screen).ErrorItem?.Message);

            // Picks the last reported host and finds the local adapter carrying that address, so
            // the machine running the test must have it bound.
            string host = CommChannel.Hosts().Last();
            hosts.SelectedItem = host;
            var nic = NetworkInterface.GetAllNetworkInterfaces().First(n => n.GetIPProperties().UnicastAddresses.Any(a => a.Address.ToString() == host));
            // textBox1 shows the adapter as its description followed by its name in parentheses.
            Assert.Equal(nic.Description + " (" + nic.Name + ")", screen.Get<TextBox>("textBox1", Config(screen)).Text);
            Assert.Null(Icon(screen).ErrorItem);

            // Adding the unreported address to the channel's list means that after Refresh the
            // combo shows exactly that list, and the chosen host stays selected.
            screen.Dtm.Channel.SupportedHosts = CommChannel.Hosts().Concat(new[] { Unreported }).ToArray();
            screen.Get<Button>("refreshHostAddressButton", Config(screen)).PerformClick();
            Assert.Equal(screen.Dtm.Channel.SupportedHosts, hosts.Items.Cast<string>());
            Assert.Equal(host, hosts.Text);
        }
    }

    [Fact]
    public void Job2_EmptyHostOrNoHostList_ShowMessage()
    {
        using (var screen = new ScreenHost(d => d["P_HostAddress_ID"] = ""))
        {
            // With an empty stored address the icon shows the empty-address message, and the
            // adapter text stays empty.
            Assert.Equal("Empty host address. Please select one from the list.", Icon(screen).ErrorItem?.Message);
            Assert.Equal("", screen.Get<TextBox>("textBox1", Config(screen)).Text);
        }
        // When the channel reports no hosts, the list holds only the stored address, the message
        // says no alternative exists, and the icon's data state is Cat2.
        using (var screen = new ScreenHost(d => { d["P_HostAddress_ID"] = Unreported; d.Channel.SupportedHosts = new string[0]; }))
        {
            Assert.Equal(new[] { Unreported }, Hosts(screen).Items.Cast<string>());
            Assert.Equal("Selected host address is unavailable. No other host address is available.", Icon(screen).ErrorItem?.Message);
            Assert.Equal(ParameterDataState.Cat2, Icon(screen).ParameterDataState);
        }
    }

    [Fact]
    public void Job3_MessageTimeoutReachesDtmOnApply()
    {
        using (var screen = new ScreenHost())
        {
            // Typing alone does not write the parameter: it keeps its starting 1000 until Apply is
            // clicked.
            Timeout(screen).Text = "2500";
            Assert.Equal("1000", screen.Dtm["P_MessageTimeout_ID"]);
            screen.Form.ApplyButton.PerformClick();
            Assert.Equal("2500", screen.Dtm["P_MessageTimeout_ID"]);
        }
    }

    [Fact]
    public void Job6_ScanModeEnablesAddressesAndApplies()
    {
        using (var screen = new ScreenHost())
        {
            screen.Select("Scan");
            var scan = screen.Get<PanelScan>("panelScan");
            var start = screen.Get<dcIPAddress>("dcIPAddressStart", scan);
            var end = screen.Get<dcIPAddress>("dcIPAddressEnd", scan);
            // Checks the radio button whose Tag equals mode (null leaves the choice alone) and
            // returns the start and end boxes' Enabled flags as text, e.g. "True False".
            string Mode(string mode)
            {
                if (mode != null) ScreenHost.All<RadioButton>(scan).Single(b => (string)b.Tag == mode).Checked = true;
                return start.Enabled + " " + end.Enabled;
            }
            // At open only the start address is enabled; mode 2 disables both, 1 enables both, and
            // 0 enables only the start.
            Assert.Equal("True False", Mode(null));
            Assert.Equal("False False", Mode("2"));
            Assert.Equal("True True", Mode("1"));
            Assert.Equal("True False", Mode("0"));
            // Mode 1 is left selected so the end address is editable before Apply stores the mode
            // and the range maximum.
            Mode("1");
            end.dscTextBox1.Text = "192.0.2.100";
            screen.Form.ApplyButton.PerformClick();
            Assert.Equal("1", screen.Dtm["P_FlagScanMode_ID"]);
            Assert.Equal("192.0.2.100", screen.Dtm["P_AddressRangeMax_ID"]);
        }
    }

    [Fact]
    public void Job7_ApplyAndDataMessages()
    {
        // The log file goes in a fresh temp directory that is deleted after the screen is
        // disposed; logging is switched off at the end of the block before that.
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // Log mode 2 with private dialogs off lets the 1070 "Y" message start logging without any
        // dialog.
        using (var screen = new ScreenHost(d => { d["P_LogFile_ID"] = Path.Combine(dir, "a.log"); d["P_LogMode_ID"] = "2"; d.PrivateDialogEnabled = 0; }))
        {
            var dtm = screen.Dtm;
            var channel = dtm.Channel;
            Timeout(screen).Text = "2500";
            // 1069 leaves LastParameterDataState at 1, and 1070 with "N" does too without applying
            // the timeout. Only 1070 with "Y" applies it, sets the state to 2 and starts logging
            // from the seeded settings.
            dtm.SendMessage(1069, null);
            Assert.Equal(1, channel.LastParameterDataState);
            dtm.SendMessage(1070, "N");
            Assert.Equal(1, channel.LastParameterDataState);
            Assert.Equal("1000", dtm["P_MessageTimeout_ID"]);
            dtm.SendMessage(1070, "Y");
            Assert.Equal(2, channel.LastParameterDataState);
            Assert.Equal("2500", dtm["P_MessageTimeout_ID"]);
            Assert.Equal(1, channel.IsLoggingActive());
            // The same 1069 arriving through the control's ActiveX message handler sets the state
            // to 0.
            screen.Control.IisFdtActiveX4_ActiveXMessage(1069u, null);
            Assert.Equal(0, channel.LastParameterDataState);

            // Once opened, the address table is applied too.
            var grid = OpenTable(screen);
            // Finds the Device1 row by its system tag column and makes its address cell current
            // before editing.
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[AddressTableView.Index_Systemtag].Value == "Device1").Cells[AddressTableView.Index_Address];
            Assert.True(grid.BeginEdit(true));
            grid.EditingControl.Text = "192.0.2.99";
            Assert.True(grid.EndEdit());
            // ApplyChanges writes the edited address into Device1's DTM, which the frame looks up
            // by system tag.
            Assert.True(screen.Control.ApplyChanges());
            Assert.Equal("192.0.2.99", ((DeviceDtm)dtm.Frame.GetDtmForSystemTag("Device1")).Address);
            channel.SetLogging("", 0);
        }
        Directory.Delete(dir, true);
    }

    [Fact]
    public void Job8_OnlineDisablesConfigurationAndAddressTable()
    {
        using (var screen = new ScreenHost())
        {
            // The expected array follows this order: Configuration and Address table are disabled
            // while online, while Scan and Logging stay enabled.
            var pages = new Control[] { Config(screen), screen.Get<PanelAddressTable>("panelAddressTable1"), screen.Get<PanelScan>("panelScan"), screen.Get<PageRuntime>("pageRuntime1") };
            screen.Form.OnlineBox.Checked = true;
            Assert.Equal(new[] { false, false, true, true }, pages.Select(p => p.Enabled));
            screen.Form.OnlineBox.Checked = false;
            Assert.All(pages, p => Assert.True(p.Enabled));
        }
        // Below user level 3 the Configuration page stays disabled after going offline.
        using (var screen = new ScreenHost(d => d.UserLevel = 2))
        {
            screen.Form.OnlineBox.Checked = true;
            screen.Form.OnlineBox.Checked = false;
            Assert.All(new[] { "panelConfig", "panelAddressTable1" }, page => Assert.False(screen.Get<Control>(page).Enabled));
        }
    }

    [Fact]
    public void Job9_UserLevelBelow3DisablesPages()
    {
        // With user level 2 all four pages are disabled from the start, not only after going
        // online.
        using (var screen = new ScreenHost(d => d.UserLevel = 2))
        {
            Assert.All(new[] { "panelConfig", "panelAddressTable1", "panelScan", "pageRuntime1" },
                page => Assert.False(screen.Get<Control>(page).Enabled));
        }
    }

    [Fact]
    public void Job10_HelpTopicPerTab()
    {
        using (var screen = new ScreenHost())
        {
            var asm = typeof(EtherNetIP).Assembly;
            // The help file name comes from the GUI assembly's localized resources and is expected
            // in that assembly's directory.
            string file = new ResourceManager("EtherNetIPCommGUI.LocalizedLiterals", asm).GetString("HelpFile");
            var help = screen.Control.HelpProvider;
            Assert.Equal(Path.Combine(Path.GetDirectoryName(asm.Location), file), help.HelpNamespace);
            Assert.Equal("EIPDTM_D-SG-0028378.htm", help.GetHelpKeyword(screen.Control));
            // The table is opened through OpenTable so its keyword is read only after the table
            // has loaded.
            OpenTable(screen);
            Assert.Equal("EIPDTM_D-SG-0027466.htm", help.GetHelpKeyword(screen.Control));
            screen.Select("Scan");
            Assert.Equal("EIPDTM_D-SG-0027467.htm", help.GetHelpKeyword(screen.Control));
            screen.Select("Logging");
            Assert.Equal("EIPDTM_D-SG-0027465.htm", help.GetHelpKeyword(screen.Control));
            // UpdateLanguage must keep the current tab's keyword and leave the navigator on Topic.
            Assert.True(((IOnTheFlyLocalization)screen.Control).UpdateLanguage());
            Assert.Equal("EIPDTM_D-SG-0027465.htm", help.GetHelpKeyword(screen.Control));
            Assert.Equal(HelpNavigator.Topic, help.GetHelpNavigator(screen.Control));
        }
    }
}
