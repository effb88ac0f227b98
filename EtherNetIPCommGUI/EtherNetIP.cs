/*
 * Builds and drives the configuration screen of the EtherNet/IP communication DTM. Init fetches
 * the DTM, its communication channel, FDT container and parameter handler, stores them in
 * GlobalDataManager under keys prefixed with a per-instance GUID, and hands that GUID to the
 * pages' Init calls. The address table tab is initialised on its first selection. A hidden channel
 * check tab appears only after the Ctrl+A+P key chord. Container messages arrive through
 * IisFdtActiveX4_ActiveXMessage and either go to the address table and the shown channel page, or
 * are answered on the channel with an apply state. Dispose removes the GUID entries and turns the
 * DTM's GUI function back on.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using ISFDTTEMPLATE4Lib;
using ETHERNETIPCOMMDTMLib;
using Jigfdt.Fdt100;
using JaldeMex.DtmGuiLibrary;
using ToolLib;
using System.IO;

namespace EtherNetIPCommGUI
{
  /// <summary>
  /// Configuration screen of the EtherNet/IP communication DTM: the Configuration, Logging,
  /// Address table and Scan pages, and the hidden channel check page.
  /// </summary>
  public class EtherNetIP : StdDtmFormControl, IOnTheFlyLocalization
  {
    #region Private members
    /// <summary>
    /// Message codes compared in IisFdtActiveX4_ActiveXMessage after the incoming message is
    /// widened to long.
    /// </summary>
    private const long EVENT_ELEMENT_CHANGE = 1066;
    private const long EVENT_ELEMENT_ADD = 1067;
    private const long EVENT_ELEMENT_REMOVE = 1068;
    private const long EVENT_VOLATILE_DATA_CHANGE = 1069;
    private const long EVENT_UPD_VOL_DATA_CHANGE = 1070;

    /// <summary>
    /// Apply states sent back with SendParameterDataChanged: 1 while the data manager holds changed
    /// parameters, 0 after a volatile data change with none pending, and 2 after an update request
    /// was applied.
    /// </summary>
    private const int PARAMETER_DATA_HAVE_BEEN_APPLIED = 0;
    private const int PARAMETER_DATA_ARE_NOT_APPLIED_YET = 1;
    private const int PARAMETER_DATA_HAVE_BEEN_APPLIED_DISCARD = 2;

    private IEtherNetIPCommunicationDTM _dtm = null;
    private IEtherNetIPCommChannel _channel = null;
    private IFdtContainer _fdtContainer = null;
    private IisFdtParameterHandler4 _paraHandler = null;
    private IDtmEvents _dtmEvents = null;
    /// <summary>
    /// Per-instance prefix for every GUID-keyed GlobalDataManager entry this screen writes, and the
    /// id passed to the pages.
    /// </summary>
    private string _guid = null;
    /// <summary>
    /// Set on the first selection of the address table tab; until then panelAddressTable1 is not
    /// initialised and ApplyChanges skips it.
    /// </summary>
    private bool _isAddressTableInitialized = false;
    private int _isPrivateDialogEnabled = 0;
    private int _userRole = 0;
    private string helpfilePath;

    /// <summary>
    /// Last tab index given to InitHelpFile, replayed after a language change.
    /// </summary>
    private int lastHelpFileState = 0;
    /// <summary>
    /// Keys held down, set in tabControl_KeyDown and cleared in tabControl_KeyUp; Ctrl+A+L toggles
    /// advanced logging and Ctrl+A+P toggles the channel tab.
    /// </summary>
    bool _bCtrl = false;
    bool _bA = false;
    bool _bL = false;
    bool _bP = false;
    /// <summary>
    /// _bChannelTabActive means the channel tab is in tabControl1 and its page receives element
    /// events; _bChannelTabInitialized means the page has been built, which happens once.
    /// </summary>
    bool _bChannelTabActive = false;
    bool _bChannelTabInitialized = false;


    #endregion

    private System.Windows.Forms.TabControl tabControl1;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private System.Windows.Forms.TabPage tabConfiguration;
    private System.Windows.Forms.TabPage TabLogging;
    private System.Windows.Forms.TabPage tabAddressTable;
    private System.Windows.Forms.TabPage tabScan;
    private PanelConfiguration panelConfig;
    private PanelScan panelScan;
    private PanelAddressTable panelAddressTable1;
    /// <summary>
    /// The designer code does not add this tab to tabControl1. ActivateChannelTab adds and removes
    /// it and creates pageProcessChannelValidation1, which stays null until then.
    /// </summary>
    private System.Windows.Forms.TabPage tabProcessChannelValidation;
    private PageProcessChannelValidation pageProcessChannelValidation1;
    private PageRuntime pageRuntime1;

    #region Constructor


    public EtherNetIP()
      : this(null)
    {

    }


    public EtherNetIP(IRuntime runtime)
      : base(runtime)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // Init runs after InitializeComponent because it calls Init on pages that the designer code
      // creates.
      Init();
    }

    #endregion

    #region Init

    void Init()
    {
      PreventFromUploadAndCompare = true ;
      _guid = Guid.NewGuid().ToString();
      // Throws if the runtime gives no DTM of the expected interface, so _dtm is non-null for the
      // rest of Init.
      RetrieveDTMPointer();

      _isPrivateDialogEnabled = _dtm.IsPrivateDialogEnabled();

      // Turned off for the lifetime of this screen; Dispose turns it back on.
      _dtm.EnableGUIFunction(false);
      GlobalDataManager.SetEntry(_guid + "DTM", _dtm);
      GlobalDataManager.SetEntry(_guid + "CommChannel", _channel);
      GlobalDataManager.SetEntry(_guid + "FdtContainer", _fdtContainer);
      GlobalDataManager.SetEntry(_guid + "DataManager", DataManager);      
      GlobalDataManager.SetEntry(_guid + "ParaHandler", _paraHandler);
      GlobalDataManager.SetEntry(_guid + "IDtmEvents", _dtmEvents);
      GlobalDataManager.SetEntry(_guid + "PrivateDialog", _isPrivateDialogEnabled);
      // Stored a second time without the GUID prefix, unlike the other entries.
      GlobalDataManager.SetEntry("PrivateDialog", _isPrivateDialogEnabled);

      IisFdtBaseDTM iisFdtBaseDTM = _dtm as IisFdtBaseDTM;
      if (iisFdtBaseDTM != null)
      {
        string sSystemTag = iisFdtBaseDTM.GetSystemTag();
        string sChannelPath = sSystemTag + "/EtherNetIPCommChannel";
        GlobalDataManager.SetEntry(_guid + "ChannelPath", sChannelPath);
        GlobalDataManager.SetEntry(_guid + "Systemtag", sSystemTag);
      }
      else
      {
        // The system tag is needed for the channel path; for a tag T the path is
        // T/EtherNetIPCommChannel.
        throw new InvalidCastException("Pointer to CoreDTM could not be initialized");
      }

      labelDtmSpecificLine.Text = String.Empty;
      labelDeviceDescription.Text = "Communication DTM";
      labelDeviceNameAndType.Text = _dtm.GetDeviceTypeName() + " V" + _dtm.GetDeviceTypeVersion();

      panelConfig.Init(_guid);
      pageRuntime1.Init(_guid);
      panelScan.Init();

      // If the DTM does not implement IUserInfo, no role is read and no page is disabled.
      IUserInfo user = _dtm as IUserInfo;

      if (user != null)
      {
        user.GetUserLevel(out _userRole);

        if (_userRole < 3)
        {
          // User has less privilige than maintenance
          // -> Disable the configuration pages
          panelConfig.PageDisable();
          panelAddressTable1.PageDisable();
          panelScan.PageDisable();
          pageRuntime1.PageDisable();
        }
      }

      // Ends with the directory separator, so InitHelpFile can append the localised help file name
      // directly.
      helpfilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar;
      InitHelpFile(0);
    }
    #endregion

    #region ApplyChanges

    /// <summary>
    /// pageRuntime1 is applied first; if it fails, base.ApplyChanges and the address table are not
    /// tried. The address table is applied only once initialised, otherwise it counts as done. The
    /// result is true only when every attempted step succeeded.
    /// </summary>
    public override bool ApplyChanges()
    {
      bool blnApply = false;

      if (pageRuntime1.Apply() &&
          (base.ApplyChanges())
          )
      {
        if (_isAddressTableInitialized)
        {
          if (panelAddressTable1.Apply())
          {
            blnApply = true;
          }
        }
        else
        {
          blnApply = true;
        }
      }

      return blnApply;
    }
    #endregion

    #region Online State Changed

    public override void OnlineStateChanged(bool online)
    {
      base.OnlineStateChanged(online);

      // Only the configuration and address table panels receive the online flag.
      if ((panelConfig != null) && (panelScan != null) && (panelAddressTable1 != null))
      {
        if (online)
        {
          panelConfig.SetOnline(true);
          panelAddressTable1.SetOnline(true);
        }
        else
        {
          panelConfig.SetOnline(false);
          panelAddressTable1.SetOnline(false);
        }
      }
    }

    #endregion

    #region Activex messages

    public override void IisFdtActiveX4_ActiveXMessage(object vMessage,
                                object vData)
    {
      //Base class
      base.IisFdtActiveX4_ActiveXMessage(vMessage, vData);
      long lMsg = 0;
      // If a cast of vData or any call in a case throws, the empty catch below ends handling with
      // no further effect.
      try
      {
        // The message may arrive boxed as uint or int, and both are widened to long. Any other
        // type leaves 0, which reaches the default case.
        if (vMessage is uint)
        {
          lMsg = (uint)vMessage;
        }

        if (vMessage is int)
        {
          lMsg = (int)vMessage;
        }


        switch (lMsg)
        {
          // vData carries the element as a string. The address table always gets it; the channel
          // page gets it only while its tab is shown, since pageProcessChannelValidation1 may
          // still be null.
          case EVENT_ELEMENT_CHANGE:
            {
              string dataChanged = (string)vData;
              // Set Core Manager Sync Flag for Address Table
              panelAddressTable1.CoreSync_ChangeEntry(dataChanged);

              if (_bChannelTabActive == true)
              {
                pageProcessChannelValidation1.ChangeEntry(dataChanged);
              }
            }
            break;

          case EVENT_ELEMENT_ADD:
            {
              string dataChanged = (string)vData;
              // Set Core Manager Sync Flag for Address Table
              panelAddressTable1.CoreSync_AddEntry(dataChanged);

              if (_bChannelTabActive == true)
              {
                pageProcessChannelValidation1.AddEntry(dataChanged);
              }
            }
            break;

          case EVENT_ELEMENT_REMOVE:
            {
              string dataChanged = (string)vData;
              // Set Core Manager Sync Flag for Address Table
              panelAddressTable1.CoreSync_RemoveEntry(dataChanged);

              if (_bChannelTabActive == true)
              {
                pageProcessChannelValidation1.RemoveEntry(dataChanged);
              }
            }
            break;

          // Answers the channel with the apply state derived from whether the data manager lists
          // changed parameters.
          case EVENT_VOLATILE_DATA_CHANGE:
            {
              if (IsParameterDataChanged())
              {
                _channel.SendParameterDataChanged(PARAMETER_DATA_ARE_NOT_APPLIED_YET);
              }
              else
              {
                _channel.SendParameterDataChanged(PARAMETER_DATA_HAVE_BEEN_APPLIED);
              }
            }
            break;
          case EVENT_UPD_VOL_DATA_CHANGE:
            {
              List<ParameterData> parameterList = DataManager.GetChangedParameterData();

              bool blApply;
              // Only a vData of "Y" applies; any other value leaves the changes pending and sends
              // nothing.
              if (vData.Equals("Y"))
              {
                // Applies the changed parameters in the data manager, then the pages through
                // ApplyChanges, then reports state 2.
                DataManager.ApplyChanges(parameterList, out blApply);
                ApplyChanges();
                _channel.SendParameterDataChanged(PARAMETER_DATA_HAVE_BEEN_APPLIED_DISCARD);
              }
            }
            break;

          default:
            break;
        }

      }
      catch (Exception)
      {

      }
    }
    #endregion

    #region Retrieve Dtm pointer
    private void RetrieveDTMPointer()
    {
      _dtm = RuntimeInterface.GetDtmInterface() as IEtherNetIPCommunicationDTM;
      if (_dtm != null)
      {
        _paraHandler = _dtm as IisFdtParameterHandler4;
        // The container is also cast to IDtmEvents. Either cast may yield null, which is stored as
        // is.
        _fdtContainer = _dtm.GetFDTContainer() as IFdtContainer;
        _dtmEvents = _fdtContainer as IDtmEvents;
        _channel = _dtm.GetCommChannel() as IEtherNetIPCommChannel;
      }
      else
      {
        throw new Exception("Pointer to DTM could not be initalized");
      }
    }
    #endregion

    #region Dispose
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Runs on both dispose paths, before the DTM's GUI function is re-enabled.
      GlobalDataManager.RemoveEntriesStartingWithId(_guid);

      if (disposing)
      {
        _dtm.EnableGUIFunction(true);

        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }
    #endregion

	#region tabControl1_SelectedIndexChanged
    private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      InitHelpFile(tabControl1.SelectedIndex);
      if (tabControl1.SelectedTab == tabAddressTable)
      {
        if (_isAddressTableInitialized == false)
        {
          // The channel reports whether an address table already exists; the panel gets that flag
          // with the GUID, once.
          bool flagUpload = _channel.IsAddressTableInitialized();
          panelAddressTable1.Init(_guid, flagUpload, AddressTableLib.ProtocolMode.EtherNetIP);
          _isAddressTableInitialized = true;
        }
      }

      // Just for debugging reasons, test the DTM after the address table is initialized
      if (tabControl1.SelectedTab == tabProcessChannelValidation)
      {
        // Unlike the address table, the channel page is initialised again on every selection of
        // its tab.
        pageProcessChannelValidation1.Init(_guid);
      }
    }
    #endregion

    #region #### HELPER FUNCTION ####
    /// <summary>
    /// Are there any parameter-specific data which has been changed?
    /// </summary>
    /// <returns></returns>
    private bool IsParameterDataChanged()
    {
      List<ParameterData> parameterList = DataManager.GetChangedParameterData();
      // An empty list means nothing is pending.
      return parameterList.Count != 0;
    }
    #endregion

    #region KeyDown Event function

    private void tabControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      
      if (e.Control == true)
      {
        _bCtrl = true;
      }
      if (e.KeyCode == System.Windows.Forms.Keys.A)
      {
        _bA = true;
      }
      if (e.KeyCode == System.Windows.Forms.Keys.L)
      {
        _bL = true;
      }

      if (e.KeyCode == System.Windows.Forms.Keys.P)
      {
        _bP = true;
      }

      // Toggles the channel's debug flag and reports the new state. The chord flags are reset
      // afterwards, so an auto-repeated L keystroke alone does not toggle again.
      if ((_bCtrl == true) && (_bA == true) && (_bL == true))
      {
        // Shown if _channel is null. Dialogs appear only when the DTM reports private dialogs as
        // 1.
        string message = "Internal error: CommChannel not defined";

        // Set advanced logging mode
        if (_channel != null)
        {
          bool flagDebugMode = _channel.GetFlagDebugMode();
          if (flagDebugMode == true)
          {
            _channel.SetFlagDebugMode(false);


            message = LocalizedLiterals.Advanced_logging_has_been_deactivated;
          }
          else
          {
            _channel.SetFlagDebugMode(true);

           
            message = LocalizedLiterals.Advanced_logging_has_been_activated;
          }
        }

        // Show message
        if (_isPrivateDialogEnabled == 1)
        {           
           System.Windows.Forms.MessageBox.Show(message);
        }

        _bCtrl = false;
        _bA = false;
        _bL = false;
      }
      // Flips the channel tab; ActivateChannelTab resets the chord flags in both branches.
      if ((_bCtrl == true) && (_bA == true) && (_bP == true))
      {
        bool active;
        string msg;
        if (_bChannelTabActive == false)
        {
          msg = "ChannelTab has been activated";
          active = true;
        }
        else
        {
          msg = "ChannelTab has been deactivated";
          active = false;
        }

        // Show message
        if (_isPrivateDialogEnabled == 1)
        {
          System.Windows.Forms.MessageBox.Show(msg);
        }

        ActivateChannelTab(active);
      }
    }

    #endregion

    /// <summary>
    /// Builds the channel page on its first activation, applying designer resources under the
    /// tabPage1 key. After that it only adds or removes the tab page, so the same page instance
    /// survives being hidden.
    /// </summary>
    void ActivateChannelTab(bool active)
    {
      if (active == true)
      {
        if (_bChannelTabInitialized == false)
        {
          this.pageProcessChannelValidation1 = new PageProcessChannelValidation();
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EtherNetIP));
          this.tabProcessChannelValidation.Controls.Add(this.pageProcessChannelValidation1);
          resources.ApplyResources(this.tabProcessChannelValidation, "tabPage1");
          this.tabProcessChannelValidation.Name = "tabPage1";
          this.tabProcessChannelValidation.UseVisualStyleBackColor = true;
          // 
          // pageProcessChannelValidation1
          // 
          resources.ApplyResources(this.pageProcessChannelValidation1, "pageProcessChannelValidation1");
          this.pageProcessChannelValidation1.Name = "pageProcessChannelValidation1";
          this.pageProcessChannelValidation1.Dock = System.Windows.Forms.DockStyle.Fill;

          _bChannelTabInitialized = true;
        }

        // Appended after the four designer tabs, so its tab index is 4.
        tabControl1.Controls.Add(tabProcessChannelValidation);

        _bChannelTabActive = true;
        _bCtrl = false;
        _bA = false;
        _bP = false;
      }
      else
      {
        tabControl1.Controls.Remove(tabProcessChannelValidation);

        _bChannelTabActive = false;
        _bCtrl = false;
        _bA = false;
        _bP = false;
      }
    }

    #region KeyUp Event function

    private void tabControl_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (e.Control == true)
      {
        _bCtrl = false;
      }
      if (e.KeyCode == System.Windows.Forms.Keys.A)
      {
        _bA = false;
      }
      if (e.KeyCode == System.Windows.Forms.Keys.L)
      {
        _bL = false;
      }
      if (e.KeyCode == System.Windows.Forms.Keys.P)
      {
        _bP = false;
      }
    }
    #endregion

    private void InitHelpFile(int state)
    {
      string sHtmlHelpFilePath = helpfilePath + LocalizedLiterals.HelpFile;
      lastHelpFileState = state;
      // state is a tab index: 0 to 3 map to the configuration, logging, address table and scan
      // tabs in designer order. Any other value, e.g. 4 for the channel tab, sets no help file, so
      // the previous topic stays while lastHelpFileState records 4.
      switch (state)
      {
        case 0:
          SetHelpFile(sHtmlHelpFilePath, System.Windows.Forms.HelpNavigator.Topic, "EIPDTM_D-SG-0028378.htm");
          break;

        case 1:
          SetHelpFile(sHtmlHelpFilePath, System.Windows.Forms.HelpNavigator.Topic, "EIPDTM_D-SG-0027465.htm");
          break;

        case 2:
          SetHelpFile(sHtmlHelpFilePath, System.Windows.Forms.HelpNavigator.Topic, "EIPDTM_D-SG-0027466.htm");
          break;

        case 3:
          SetHelpFile(sHtmlHelpFilePath, System.Windows.Forms.HelpNavigator.Topic, "EIPDTM_D-SG-0027467.htm");
          break;
      }
    }

    #region IOnTheFlyLocalization Members

    /// <summary>
    /// Reapplies the help file after a language change, because the help file name comes from
    /// LocalizedLiterals.
    /// </summary>
    bool IOnTheFlyLocalization.UpdateLanguage()
    {
      bool success = UpdateLanguage();
      InitHelpFile(lastHelpFileState);
      return success;
    }

    #endregion

    #region Designer code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EtherNetIP));
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.tabConfiguration = new System.Windows.Forms.TabPage();
      this.panelConfig = new EtherNetIPCommGUI.PanelConfiguration();
      this.TabLogging = new System.Windows.Forms.TabPage();
      this.tabAddressTable = new System.Windows.Forms.TabPage();
      this.panelAddressTable1 = new EtherNetIPCommGUI.PanelAddressTable();
      this.tabScan = new System.Windows.Forms.TabPage();
      this.panelScan = new EtherNetIPCommGUI.PanelScan();
      this.tabProcessChannelValidation = new System.Windows.Forms.TabPage();
      this.pageRuntime1 = new EtherNetIPCommGUI.PageRuntime();
      this.panel3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.decriptionArea)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.devicePicture)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.companyLogo)).BeginInit();
      this.panel1.SuspendLayout();
      this.tabControl1.SuspendLayout();
      this.tabConfiguration.SuspendLayout();
      this.TabLogging.SuspendLayout();
      this.tabAddressTable.SuspendLayout();
      this.tabScan.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel3
      // 
      this.panel3.Controls.Add(this.tabControl1);
      resources.ApplyResources(this.panel3, "panel3");
      // 
      // decriptionArea
      // 
      resources.ApplyResources(this.decriptionArea, "decriptionArea");
      // 
      // devicePicture
      // 
      this.devicePicture.BackColor = System.Drawing.Color.White;
      resources.ApplyResources(this.devicePicture, "devicePicture");
      // 
      // companyLogo
      // 
      this.companyLogo.BackColor = System.Drawing.Color.White;
      resources.ApplyResources(this.companyLogo, "companyLogo");
      // 
      // panel1
      // 
      this.panel1.BackColor = System.Drawing.Color.White;
      resources.ApplyResources(this.panel1, "panel1");
      // 
      // tabControl1
      // 
      this.tabControl1.Controls.Add(this.tabConfiguration);
      this.tabControl1.Controls.Add(this.TabLogging);
      this.tabControl1.Controls.Add(this.tabAddressTable);
      this.tabControl1.Controls.Add(this.tabScan);
      resources.ApplyResources(this.tabControl1, "tabControl1");
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tabControl_KeyUp);
      this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
      this.tabControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControl_KeyDown);
      // 
      // tabConfiguration
      // 
      this.tabConfiguration.Controls.Add(this.panelConfig);
      resources.ApplyResources(this.tabConfiguration, "tabConfiguration");
      this.tabConfiguration.Name = "tabConfiguration";
      this.tabConfiguration.UseVisualStyleBackColor = true;
      // 
      // panelConfig
      // 
      resources.ApplyResources(this.panelConfig, "panelConfig");
      this.panelConfig.Name = "panelConfig";
      // 
      // TabLogging
      // 
      this.TabLogging.Controls.Add(this.pageRuntime1);
      resources.ApplyResources(this.TabLogging, "TabLogging");
      this.TabLogging.Name = "TabLogging";
      this.TabLogging.UseVisualStyleBackColor = true;
      // 
      // tabAddressTable
      // 
      this.tabAddressTable.Controls.Add(this.panelAddressTable1);
      resources.ApplyResources(this.tabAddressTable, "tabAddressTable");
      this.tabAddressTable.Name = "tabAddressTable";
      this.tabAddressTable.UseVisualStyleBackColor = true;
      // 
      // panelAddressTable1
      // 
      resources.ApplyResources(this.panelAddressTable1, "panelAddressTable1");
      this.panelAddressTable1.Name = "panelAddressTable1";
      // 
      // tabScan
      // 
      this.tabScan.Controls.Add(this.panelScan);
      resources.ApplyResources(this.tabScan, "tabScan");
      this.tabScan.Name = "tabScan";
      this.tabScan.UseVisualStyleBackColor = true;
      // 
      // panelScan
      // 
      resources.ApplyResources(this.panelScan, "panelScan");
      this.panelScan.Name = "panelScan";
      // 
      // tabProcessChannelValidation
      // 
      resources.ApplyResources(this.tabProcessChannelValidation, "tabProcessChannelValidation");
      this.tabProcessChannelValidation.Name = "tabProcessChannelValidation";
      // 
      // pageRuntime1
      // 
      resources.ApplyResources(this.pageRuntime1, "pageRuntime1");
      this.pageRuntime1.Name = "pageRuntime1";
      // 
      // EtherNetIP
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "EtherNetIP";
      this.panel3.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.decriptionArea)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.devicePicture)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.companyLogo)).EndInit();
      this.panel1.ResumeLayout(false);
      this.tabControl1.ResumeLayout(false);
      this.tabConfiguration.ResumeLayout(false);
      this.TabLogging.ResumeLayout(false);
      this.tabAddressTable.ResumeLayout(false);
      this.tabScan.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
