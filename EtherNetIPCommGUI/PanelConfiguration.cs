/*
 * Builds the configuration page that lets the user pick the host address and edit the message
 * timeout. Init looks up the channel, data manager and parameter handler that other code stored
 * under the page's guid, then fills the host combo box. To fill it, the channel's supported hosts
 * are merged with the host address already in the configuration. Each change in the combo box
 * raises OnControlEvent, which checks the chosen address against the channel's current list and
 * shows the local network adapter that owns it. SetOnline and PageDisable switch the whole page on
 * or off, and PageDisable's lock is never released.
 */
using System;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using ETHERNETIPCOMMDTMLib;
using ISFDTTEMPLATE4Lib;
using JaldeMex.DtmGuiLibrary;
using ToolLib;
using Tools = ToolLib.Tools;

namespace EtherNetIPCommGUI
{
    /// <summary>
    /// This Panel represents the content of the configuration page.
    /// </summary>
    public class PanelConfiguration : UserControl
    {
        // Variables
        EtherNetIPCommChannel _channel;
        /// <summary>
        /// Used only to read the configured host address value through the parameter handle the
        /// data manager supplies.
        /// </summary>
        IisFdtParameterHandler4 _paraHandler;
        DataManagement _manager;
        /// <summary>
        /// Set only by PageDisable; once true, SetOnline no longer changes Enabled.
        /// </summary>
        private bool isDisabled;

        private IContainer components;
        private DataFilterDynamicEnum dynamicFilterHosts;
        private dcComboBoxLabel dcComboBoxHostAddress;
        private Heading sectionSelectedHost;
        private Button refreshHostAddressButton;
        private dcTextBox dcTextBox1;
        private TextBox textBox1;
        private Label label1;

        private readonly ToolTipHelper _toolTipHelper = new ToolTipHelper();

        /// <summary>
        /// Constructor.
        /// Initializing the controls.
        /// </summary>
        public PanelConfiguration()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the panel.
        /// </summary>
        /// <param name="guid"></param>
        public void Init(string guid)
        {
            // Each lookup uses as, so a missing entry or one of another type leaves the field
            // null. OnControlEvent uses _manager without a check, so Init has to run before the
            // combo box raises events.
            _channel = GlobalDataManager.GetEntry(guid + "CommChannel") as EtherNetIPCommChannel;
            _manager = GlobalDataManager.GetEntry(guid + "DataManager") as DataManagement;
            _paraHandler = GlobalDataManager.GetEntry(guid + "ParaHandler") as IisFdtParameterHandler4;

            dcComboBoxHostAddress.SetTooltipText(LocalizedLiterals.Host_address);
            _toolTipHelper.AddToolTip(refreshHostAddressButton, LocalizedLiterals.Refresh_host_address);
            dcTextBox1.SetTooltipText(LocalizedLiterals.Message_timeout);
            _toolTipHelper.AddToolTip(textBox1, LocalizedLiterals.Adapter_info);

            // Fills the host list straight away, so the combo box has entries before the user
            // clicks refresh.
            dcComboBoxHostAddress_Load(null, null);
        }

        private void dcComboBoxHostAddress_Load(object sender, EventArgs e)
        {
            int attributeCount;
            string supportedHosts;
            if (_channel != null)
            {
                _channel.GetSupportedHosts(out attributeCount, out supportedHosts);
            }
            else
            {
                // With no channel, a one-element XML string with a placeholder ip is passed
                // through the same extraction as a real reply.
                supportedHosts = "<Host ip = \"no Hosts\" />";
            }
            // hosts may be null; every later step checks for that.
            var hosts = Tools.ExtractAttributeFromElementList(supportedHosts, "Host", "ip");
            // When Config File Imported, even the Channel interface can not get the supported hosts
            // We should insert the current configuration String in case it isn't shown on the list.
            string currentConfigAddressStr = null;
            if (_manager != null)
            {
                ParameterData data;
                _manager.GetParameterData("P_HostAddress_ID", out data);
                // If the value is not a string, the result is null and the configured address is
                // not merged in.
                currentConfigAddressStr = _paraHandler.GetParameterValue(data.ParameterHandle) as string;
            }
            if (currentConfigAddressStr != null)
            {
                bool isNewAddress = true;
                // The loop has no break, so every entry is compared; a match anywhere means the
                // address is already listed.
                foreach (string str in hosts ?? new string[0])
                {
                    // If this host is in the list, the configuration string is not a new address
                    if (str.Equals(currentConfigAddressStr))
                    {
                        isNewAddress = false;
                    }
                }
                // If this is a new configuration string, Append it on the list.
                if (isNewAddress)
                {
                    var reportedHosts = hosts;
                    if (reportedHosts != null)
                    {
                        hosts = new string[reportedHosts.Length + 1];
                    }
                    else
                    {
                        hosts = new string[1];
                    }
                    hosts[0] = currentConfigAddressStr;
                    reportedHosts?.CopyTo(hosts, 1);
                }
            }
            if (hosts != null)
            {
                // Set the combo box items(values/display names) for the supported hosts.
                dynamicFilterHosts.EnumValues = hosts;
                dynamicFilterHosts.EnumMultilanguageValues = hosts;
            }
            else
            {
                // With no hosts at all, a single empty entry is offered. Picking it sends
                // OnControlEvent down its empty-address branch.
                hosts = new string[] { "" };
                dynamicFilterHosts.EnumValues = hosts;
                dynamicFilterHosts.EnumMultilanguageValues = hosts;
            }

            // The combo box reads its choices from dynamicFilterHosts, so its value and texts are
            // refreshed after the enum arrays are replaced.
            dcComboBoxHostAddress.UpdateValue();
            dcComboBoxHostAddress.UpdateLanguage();
        }

        /// <summary>
        /// Disables the whole page while online and enables it again when offline. After
        /// PageDisable, this never enables it again.
        /// </summary>
        internal void SetOnline(bool online)
        {
            // Online disables the page and offline enables it, but only while PageDisable has not
            // been called.
            if (isDisabled == false)
                Enabled = !online;
        }

        private void OnRefreshHostAddress(object sender, EventArgs e)
        {
            dcComboBoxHostAddress_Load(sender, e);
        }

        private StatesOverride OnControlEvent(object sender, EventArgs e)
        {
            StatesOverride overrideStates = null;

            // Reads the text shown in the first child of the combo box's first child, so it
            // depends on how dcComboBoxLabel nests its controls.
            string hostAddress = dcComboBoxHostAddress.Controls[0].Controls[0].Text;
            if (hostAddress.Length == 0)
            {
                textBox1.Text = "";
                // An empty address clears the adapter text and returns early, without asking the
                // channel for hosts.
                return new StatesOverride(ControlState.Hide, ValueState.Cat3,
                    ToolTipState.Cat3, ParameterDataState.Hide,
                    "Empty host address. Please select one from the list.");
            }

            ParameterData data;
            _manager.GetParameterData("P_HostAddress_ID", out data);
            string supportedHosts;
            int attributeCount;
            if (_channel != null)
            {
                _channel.GetSupportedHosts(out attributeCount, out supportedHosts);
            }
            else
            {
                supportedHosts = "<Host ip = \"no Hosts\" />";
            }
            // The host list is fetched again here, so a host that dropped out after the list was
            // filled is reported as unavailable.
            var hosts = Tools.ExtractAttributeFromElementList(supportedHosts, "Host", "ip");

            bool isContained = false;
            if (hosts != null)
            {
                foreach (string host in hosts)
                {
                    if (hostAddress.Equals(host))
                    {
                        isContained = true;
                    }
                }
                if (!isContained)
                {
                    overrideStates = new StatesOverride(ControlState.Hide, ValueState.Cat3,
                        ToolTipState.Cat3, ParameterDataState.Hide,
                        "Selected host address is unavailable. Select a different one from the list.");
                }
            }
            else
            {
                // With no hosts at all, the parameter data state is Cat2 rather than Hide, and the
                // message says no alternative exists.
                overrideStates = new StatesOverride(ControlState.Hide,
                    ValueState.Cat3, ToolTipState.Cat3, ParameterDataState.Cat2,
                    "Selected host address is unavailable. No other host address is available.");
            }

            // Only IPv4-capable adapters are searched, and each unicast address is compared as
            // text. The inner break leaves the address loop, and the check below leaves the
            // adapter loop.
            NetworkInterface myInterface = null;
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface oneInterface in interfaces)
            {
                if (oneInterface.Supports(NetworkInterfaceComponent.IPv4))
                {
                    IPInterfaceProperties properties = oneInterface.GetIPProperties();
                    foreach (IPAddressInformation address in properties.UnicastAddresses)
                    {
                        if (address.Address.ToString() == hostAddress)
                        {
                            myInterface = oneInterface;
                            break;
                        }
                    }
                }
                if (myInterface != null)
                    break;
            }
            // Shows the adapter's Description, then its Name in brackets, for example "Intel
            // Ethernet (Ethernet 2)". The text is updated even when an override is returned.
            if (myInterface != null)
                textBox1.Text = myInterface.Description + " (" + myInterface.Name + ")";
            else
                textBox1.Text = "";

            // Null means the selected host is valid and no state override applies.
            return overrideStates;
        }

        internal void PageDisable()
        {
            // Sets the lock before disabling, so a later SetOnline(false) cannot enable the page
            // again.
            isDisabled = true;
            Enabled = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's container, which owns dynamicFilterHosts.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Binds the combo box and timeout text box to their parameter IDs. It wires the refresh
        /// button and the combo box event, and starts the host filter with empty arrays until Init
        /// fills them.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PanelConfiguration));
            sectionSelectedHost = new Heading();
            refreshHostAddressButton = new Button();
            dcTextBox1 = new dcTextBox();
            textBox1 = new TextBox();
            label1 = new Label();
            dcComboBoxHostAddress = new dcComboBoxLabel();
            dynamicFilterHosts = new DataFilterDynamicEnum(components);
            SuspendLayout();
            //
            // sectionSelectedHost
            //
            resources.ApplyResources(sectionSelectedHost, "sectionSelectedHost");
            sectionSelectedHost.Name = "sectionSelectedHost";
            sectionSelectedHost.TabStop = false;
            //
            // refreshHostAddressButton
            //
            resources.ApplyResources(refreshHostAddressButton, "refreshHostAddressButton");
            refreshHostAddressButton.Name = "refreshHostAddressButton";
            refreshHostAddressButton.UseVisualStyleBackColor = true;
            refreshHostAddressButton.Click += new EventHandler(OnRefreshHostAddress);
            //
            // dcTextBox1
            //
            dcTextBox1.ColumnStyleLabel = new ColumnStyle(SizeType.Percent, 45F);
            dcTextBox1.CustomFilter = null;
            dcTextBox1.EnableLabel = true;
            dcTextBox1.EnableTextBox = true;
            dcTextBox1.EnableUnit = true;
            dcTextBox1.IconWidth = 21F;
            dcTextBox1.LabelWidth = 45F;
            resources.ApplyResources(dcTextBox1, "dcTextBox1");
            dcTextBox1.MonitoringRefreshTime = TimeSpan.Parse("00:00:00");
            dcTextBox1.Multiline = false;
            dcTextBox1.Name = "dcTextBox1";
            dcTextBox1.ParameterId = "P_MessageTimeout_ID";
            dcTextBox1.Postfix = " : ";
            dcTextBox1.Prefix = null;
            dcTextBox1.ReadOnly = false;
            dcTextBox1.ScrollBars = ScrollBars.None;
            dcTextBox1.TextBoxWidth = 45F;
            dcTextBox1.UnitWidth = 10F;
            //
            // textBox1
            //
            resources.ApplyResources(textBox1, "textBox1");
            textBox1.Name = "textBox1";
            textBox1.ReadOnly = true;
            //
            // label1
            //
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            //
            // dcComboBoxHostAddress
            //
            dcComboBoxHostAddress.CustomFilter = dynamicFilterHosts;
            dcComboBoxHostAddress.EnableLabel = true;
            resources.ApplyResources(dcComboBoxHostAddress, "dcComboBoxHostAddress");
            dcComboBoxHostAddress.MonitoringRefreshTime = TimeSpan.Parse("00:00:00");
            dcComboBoxHostAddress.Name = "dcComboBoxHostAddress";
            dcComboBoxHostAddress.ParameterId = "P_HostAddress_ID";
            dcComboBoxHostAddress.Postfix = " : ";
            dcComboBoxHostAddress.Prefix = null;
            dcComboBoxHostAddress.OnControlEvent += new DtmControlEventHandler(OnControlEvent);
            //
            // dynamicFilterHosts
            //
            dynamicFilterHosts.EnumMultilanguageValues = new string[0];
            dynamicFilterHosts.EnumValues = new string[0];
            //
            // PanelConfiguration
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(label1);
            Controls.Add(textBox1);
            Controls.Add(dcTextBox1);
            Controls.Add(refreshHostAddressButton);
            Controls.Add(dcComboBoxHostAddress);
            Controls.Add(sectionSelectedHost);
            Name = "PanelConfiguration";
            ResumeLayout(false);
        }
    }
}
