/*
 * Sets up the scan page: a start address, an end address and a scan-mode radio group, each bound
 * to its own parameter. Changing the radio group's value raises an event that turns the two
 * address fields on or off. Init sets the group's tooltip after construction, and PageDisable
 * turns off the whole page.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using JaldeMex.DtmGuiLibrary;

namespace EtherNetIPCommGUI
{
    /// <summary>
    /// This Panel represents the content of the scan page.
    /// </summary>
    public class PanelScan : UserControl
    {
        private IContainer components;
        /// <summary>
        /// Bound to the range minimum parameter and enabled for modes "0" and "1".
        /// </summary>
        private dcIPAddress dcIPAddressStart;
        /// <summary>
        /// Bound to the range maximum parameter and enabled only for mode "1".
        /// </summary>
        private dcIPAddress dcIPAddressEnd;
        private dcRadioButtonWithHeading dcRadioButtonGroupScanMode;

        /// <summary>
        /// Constructor. 
        /// Initializing the controls.
        /// </summary>
        public PanelScan()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the panel
        /// </summary>
        public void Init()
        {
            dcRadioButtonGroupScanMode.SetTooltipText(LocalizedLiterals.Scan_mode);
        }

        /// <summary>
        /// Scan mode "0" enables only the start address, "1" enables both ends of the range, and
        /// "2" enables neither. Any other value leaves the fields unchanged.
        /// </summary>
        StatesOverride dcRadioButtonGroupScanMode_OnControlEvent(object sender, EventArgs e)
        {
            // Only value-update events change which fields are enabled.
            if (e is DtmEventArg dtmEvent && dtmEvent.IsUpdateValue())
            {
                // The three checks are separate ifs, not else-if, but a value can equal only one
                // of these strings, so at most one branch runs.
                if (dtmEvent.Value.Equals("0"))
                {
                    dcIPAddressStart.Enabled = true;
                    dcIPAddressEnd.Enabled = false;
                }
                if (dtmEvent.Value.Equals("1"))
                {
                    dcIPAddressStart.Enabled = true;
                    dcIPAddressEnd.Enabled = true;
                }
                if (dtmEvent.Value.Equals("2"))
                {
                    dcIPAddressStart.Enabled = false;
                    dcIPAddressEnd.Enabled = false;
                }
            }
            // Never returns an override, so the scan mode value is always shown as is.
            return null;
        }

        /// <summary>
        /// Unlike the configuration page, this keeps no disabled flag and only clears Enabled.
        /// </summary>
        internal void PageDisable()
        {
            Enabled = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hooks up the scan-mode event handler; without it the address fields would not follow the
        /// selected mode.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PanelScan));
            dcIPAddressStart = new dcIPAddress();
            dcIPAddressEnd = new dcIPAddress();
            dcRadioButtonGroupScanMode = new dcRadioButtonWithHeading();
            SuspendLayout();
            //
            // dcIPAddressStart
            //
            dcIPAddressStart.ColumnStyleLabel = new ColumnStyle(SizeType.Percent, 50F);
            dcIPAddressStart.CustomFilter = null;
            dcIPAddressStart.EnableLabel = true;
            dcIPAddressStart.EnableTextBox = true;
            dcIPAddressStart.IconWidth = 21F;
            dcIPAddressStart.LabelWidth = 50F;
            resources.ApplyResources(dcIPAddressStart, "dcIPAddressStart");
            dcIPAddressStart.MonitoringRefreshTime = TimeSpan.Parse("00:00:00");
            dcIPAddressStart.Name = "dcIPAddressStart";
            dcIPAddressStart.ParameterId = "P_AddressRangeMin_ID";
            dcIPAddressStart.Postfix = " : ";
            dcIPAddressStart.Prefix = null;
            dcIPAddressStart.ReadOnly = false;
            dcIPAddressStart.TextBoxWidth = 50F;
            dcIPAddressStart.UnitWidth = 20F;
            //
            // dcIPAddressEnd
            //
            dcIPAddressEnd.ColumnStyleLabel = new ColumnStyle(SizeType.Percent, 50F);
            dcIPAddressEnd.CustomFilter = null;
            dcIPAddressEnd.EnableLabel = true;
            dcIPAddressEnd.EnableTextBox = true;
            dcIPAddressEnd.IconWidth = 21F;
            dcIPAddressEnd.LabelWidth = 50F;
            resources.ApplyResources(dcIPAddressEnd, "dcIPAddressEnd");
            dcIPAddressEnd.MonitoringRefreshTime = TimeSpan.Parse("00:00:00");
            dcIPAddressEnd.Name = "dcIPAddressEnd";
            dcIPAddressEnd.ParameterId = "P_AddressRangeMax_ID";
            dcIPAddressEnd.Postfix = " : ";
            dcIPAddressEnd.Prefix = null;
            dcIPAddressEnd.ReadOnly = false;
            dcIPAddressEnd.TextBoxWidth = 50F;
            dcIPAddressEnd.UnitWidth = 20F;
            //
            // dcRadioButtonGroupScanMode
            //
            resources.ApplyResources(dcRadioButtonGroupScanMode, "dcRadioButtonGroupScanMode");
            dcRadioButtonGroupScanMode.CustomFilter = null;
            dcRadioButtonGroupScanMode.MonitoringRefreshTime = TimeSpan.Parse("00:00:00");
            dcRadioButtonGroupScanMode.Name = "dcRadioButtonGroupScanMode";
            dcRadioButtonGroupScanMode.ParameterId = "P_FlagScanMode_ID";
            dcRadioButtonGroupScanMode.OnControlEvent += new DtmControlEventHandler(dcRadioButtonGroupScanMode_OnControlEvent);
            //
            // PanelScan
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(dcRadioButtonGroupScanMode);
            Controls.Add(dcIPAddressEnd);
            Controls.Add(dcIPAddressStart);
            Name = "PanelScan";
            ResumeLayout(false);
        }
    }
}
