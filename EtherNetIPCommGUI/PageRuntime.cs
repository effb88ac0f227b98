/*
 * Shows the live counters of a communication channel and lets the user set up its log file and log
 * mode. Init must run first: it fetches the channel, the DataManagement parameter store, the
 * IDtmEvents sink and the private-dialog flag from GlobalDataManager under keys built from the
 * guid, then starts a 500 ms timer. Each tick asks the channel for a counter string and parses it
 * into the read-only text boxes. Apply checks the configured file's drive, directory and file
 * before handing it to the channel. When the flag is 1 the page asks and warns through its own
 * message boxes; otherwise messages go to IDtmEvents.OnErrorMessage.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using ETHERNETIPCOMMDTMLib;
using Jigfdt.Fdt100;
using JaldeMex.DtmGuiLibrary;
using ToolLib;

// ReSharper disable LocalizableElement

namespace EtherNetIPCommGUI
{
    public partial class PageRuntime : UserControl
    {
        /// <summary>
        /// Prefix for every GlobalDataManager key; ErrorMessage also uses it to fetch the system
        /// tag.
        /// </summary>
        private string _guid;
        /// <summary>
        /// Created on the first Browse click and reused, so the text box seeds its folder and name
        /// only that first time.
        /// </summary>
        private SaveFileDialog _fileDialog;
        private IEtherNetIPCommChannel _channel;
        private IDtmEvents _dtmEvents;
        private readonly ToolTipHelper _toolTipHelper = new ToolTipHelper();
        private DataManagement _manager;
        /// <summary>
        /// 1 lets this page show its own message boxes and enables Browse; any other value sends
        /// problems to ErrorMessage and skips the questions that need a user answer.
        /// </summary>
        private int _isPrivateDialogEnabled;

        /// <summary>
        /// Builds only the controls; fields stay null until Init runs.
        /// </summary>
        public PageRuntime()
        {
            InitializeComponent();
        }

        public void Init(string guid)
        {         
            _guid = guid;

            try
            {
                _channel = GlobalDataManager.GetEntry(guid + "CommChannel") as IEtherNetIPCommChannel;
                _manager = GlobalDataManager.GetEntry(guid + "DataManager") as DataManagement;
                _dtmEvents = GlobalDataManager.GetEntry(guid + "IDtmEvents") as IDtmEvents;
                // Unboxing to int throws if the entry is missing or not an int. The catch then
                // reports it, and _dtmEvents is already set by then, but the timer and tooltips
                // are skipped.
                _isPrivateDialogEnabled = (int)GlobalDataManager.GetEntry(guid + "PrivateDialog");

                // Without both the manager and the channel, the counter timer never starts and the
                // log controls keep their designer state.
                if (_manager != null && _channel != null)
                {
                    // enable/disable logging controls
                    ParameterData parameterData;

                    _manager.GetParameterData("P_LogFile_ID", out parameterData);
                    var filename = parameterData.GetControlString();

                    // IsLoggingActive returning 1 with a file name locks the controls, and 0
                    // unlocks them. Returning 1 with an empty name, or any other value, leaves
                    // them unchanged.
                    var iRet = _channel.IsLoggingActive();
                    if (iRet == 1 && filename.Length > 0)
                    {
                        EnableLogControls(false);
                    }
                    if (iRet == 0)
                    {
                        EnableLogControls(true);
                    }

                    timerUpdateCounter.Enabled = true; // start counter
                }

                _toolTipHelper.AddToolTip(labelConnections, LocalizedLiterals.Number_of_connections_established);
                _toolTipHelper.AddToolTip(labelSendMessages, LocalizedLiterals.Number_of_sent_messages);
                _toolTipHelper.AddToolTip(labelRecvMessages, LocalizedLiterals.Number_of_recieved_messages);
                _toolTipHelper.AddToolTip(labelExceptions, LocalizedLiterals.Number_of_exceptions);
                _toolTipHelper.AddToolTip(labelTimeouts, LocalizedLiterals.Number_of_occured_timeout_errors);
                _toolTipHelper.AddToolTip(buttonReset, LocalizedLiterals.Resets_all_counters_to_zero);
                _toolTipHelper.AddToolTip(buttonBrowse, LocalizedLiterals.Opens_the_file_browser);
                dcComboBoxLogMode.SetTooltipText(LocalizedLiterals.Specifies_logging_mode);
                _toolTipHelper.AddToolTip(labelLogFile, LocalizedLiterals.Log_file_path);
            }
            catch (Exception exc)
            {
                ErrorMessage(exc.Message);
            }
        }

        /// <summary>
        /// Locks or unlocks only the log file box and Browse; the log mode combo box is not
        /// touched. Unlocking still leaves Browse disabled unless the private-dialog flag is 1.
        /// </summary>
        public void EnableLogControls(bool enable)
        {
            dcTextBoxLogfile.ReadOnly = !enable; 
            if (enable)
            {
                buttonBrowse.Enabled = _isPrivateDialogEnabled == 1;
            }
            else
            {
                buttonBrowse.Enabled = false;
            }            
        }

        /// <summary>
        /// False means a check stopped or the user cancelled. A channel that refuses the file still
        /// yields true, after the mode is reset and the failure reported.
        /// </summary>
        internal bool Apply()
        {
            return SetLogging();
        }

        /// <summary>
        /// The drive, directory and file checks run in that order, and each runs only if the one
        /// before returned true. An empty file name turns logging off and returns true without
        /// calling the channel, so the rest of the screen still applies.
        /// </summary>
        private bool SetLogging()
        {
            var retVal = true;

            ParameterData parameterData;
            _manager.GetParameterData("P_LogFile_ID", out parameterData);
            var filename = parameterData.GetControlString();

            if (filename.Equals(string.Empty))
            {
                ResetLogMode();
                return true;
            }

            FileInfo fileInfo = null;
            var iLogMode = 0;
            if (retVal)
            {
                _manager.GetParameterData("P_LogMode_ID", out parameterData);
                var logMode = parameterData.GetControlString();
                // The mode is stored as text; a non-numeric value throws FormatException, which is
                // not caught here and reaches the caller of Apply.
                iLogMode = short.Parse(logMode);

                // A relative name is resolved against the process's current directory.
                fileInfo = new FileInfo(filename);
                retVal = CheckDrive(fileInfo, iLogMode);
            }

            if (retVal)
            {
                retVal = CheckDirectory(fileInfo, iLogMode);
            }

            if (retVal)
            {
                retVal = CheckFile(filename, iLogMode);
            }

            if (retVal)
            {
                // 1 means the channel accepted the file and mode. Logging is queried again because
                // acceptance alone does not decide whether the controls lock.
                var iRet = _channel.SetLogging(filename, iLogMode);

                if (iRet == 1)
                {
                    var iRetIsLogging = _channel.IsLoggingActive();
                    if (iRetIsLogging == 1)
                    {
                        EnableLogControls(false);
                    }
                    if (iRetIsLogging == 0)
                    {
                        EnableLogControls(true);
                    }
                }
                else
                {
                    // Setting the mode back to 0 keeps the screen from showing an active mode the
                    // channel refused.
                    ResetLogMode();
                    if (_isPrivateDialogEnabled == 1)
                    {
                        MessageBox.Show(LocalizedLiterals.Logfile_could_not_be_opened);
                    }
                    else
                    {
                        ErrorMessage(LocalizedLiterals.Logfile_could_not_be_opened);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Asks only when the file exists, logging is not already active, the mode is above 0 and
        /// the private-dialog flag is 1. Every other case returns true and the existing file is
        /// passed on as is. Any answer but Yes resets the mode and stops Apply.
        /// </summary>
        private bool CheckFile(string filename, int iLogMode)
        {
            var retVal = true;

            // is file already existing
            if (File.Exists(filename))
            {
                if (_channel.IsLoggingActive() == 0)
                {
                    if (iLogMode > 0)
                    {
                        if (_isPrivateDialogEnabled == 1)
                        {
                            var iRetMessageBox = MessageBox.Show(
                                LocalizedLiterals.File_already_exist_override,
                                LocalizedLiterals.Logging,
                                MessageBoxButtons.YesNo);
                            if (iRetMessageBox != DialogResult.Yes)
                            {
                                ResetLogMode();
                                retVal = false;
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Only runs when the directory is missing and the mode is above 0. With dialogs, Yes
        /// creates it and continues even if creation fails; No resets the mode and returns false;
        /// Cancel returns false but keeps the mode. Without dialogs, the missing path is reported
        /// and created, and the method returns true.
        /// </summary>
        private bool CheckDirectory(FileInfo fileInfo, int iLogMode)
        {
            var retVal = true;

            // is directory existing
            if (!Directory.Exists(fileInfo.DirectoryName))
            {
                if (iLogMode > 0)
                {
                    if (_isPrivateDialogEnabled == 1)
                    {
                        // The localized text carries the literal token X1, replaced by the
                        // directory, e.g. C:\logs.
                        var texts = LocalizedLiterals.The_path_X1_does_not_exist.Replace("X1", fileInfo.DirectoryName);
                        texts = texts + "\n";
                        texts = texts + LocalizedLiterals.Do_you_want_to_create_this_path;
                        texts = texts + " ";
                        texts = texts + LocalizedLiterals.No_deactivates_logging;

                        var iRetMessageBox = MessageBox.Show(
                            texts,
                            LocalizedLiterals.Logging,
                            MessageBoxButtons.YesNoCancel);
                        if (iRetMessageBox == DialogResult.Yes)
                        {
                            // create directory
                            try {
                                Directory.CreateDirectory(fileInfo.DirectoryName);
                            }
                            catch(Exception)
                            {
                                texts = LocalizedLiterals.The_path_X1_could_not_be_created.Replace("X1", fileInfo.DirectoryName);
                                MessageBox.Show(texts, LocalizedLiterals.Logging, MessageBoxButtons.OK);
                            }
                        }
                        else if (iRetMessageBox == DialogResult.No)
                        {
                            ResetLogMode();
                            retVal = false;
                        }
                        else
                        {
                            retVal = false;
                        }
                    }
                    else
                    {
                        ErrorMessage(LocalizedLiterals.The_path_X1_does_not_exist.Replace("X1", fileInfo.DirectoryName));
                        // create directory
                        try {
                            Directory.CreateDirectory(fileInfo.DirectoryName);
                        }
                        catch(Exception)
                        {
                            ErrorMessage(LocalizedLiterals.The_path_X1_could_not_be_created.Replace("X1", fileInfo.DirectoryName));
                        }
                    }                    
                }
            }

            return retVal;
        }

        /// <summary>
        /// Tests the path root, e.g. Q:\ for Q:\logs\a.log. A missing root with a mode above 0 is
        /// reported and returns false, but the mode is not reset, unlike the other checks.
        /// </summary>
        private bool CheckDrive(FileInfo fileInfo, int iLogMode)
        {
            var retVal = true;

            // check if drive is existing
            if (!Directory.Exists(fileInfo.Directory.Root.FullName))
            {
                if (iLogMode > 0)
                {
                    if (_isPrivateDialogEnabled == 1)
                    {
                        MessageBox.Show(
                            LocalizedLiterals.The_drive_X1_does_not_exist.Replace("X1", fileInfo.Directory.Root.FullName));
                    }
                    else
                    {
                        ErrorMessage(LocalizedLiterals.The_drive_X1_does_not_exist.Replace("X1", fileInfo.Directory.Root.FullName));
                    }
                    retVal = false;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Writes 0 into the mode parameter, the value that SetLogging and the checks treat as no
        /// logging.
        /// </summary>
        private void ResetLogMode()
        {
            // set loggingmode to off
            ParameterData parameterData;
            _manager.GetParameterData("P_LogMode_ID", out parameterData);
            parameterData.SetControlString("0");
        }

        /// <summary>
        /// Dropped silently when no IDtmEvents was registered. The system tag is looked up on every
        /// call and may be null if that entry is absent or not a string.
        /// </summary>
        private void ErrorMessage(string message)
        {
            if (_dtmEvents != null)
            {
                var sysTag = GlobalDataManager.GetEntry(_guid + "Systemtag") as string;
                _dtmEvents.OnErrorMessage(sysTag, message);
            }
        }

        /// <summary>
        /// Blanks four boxes at once but leaves the connection count alone. The next timer tick
        /// replaces all of them with whatever the channel reports after ResetCounters.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            textBoxSend.Text = "0";
            textBoxRecv.Text = "0";
            textBoxExceptions.Text = "0";
            textBoxTimeouts.Text = "0";

            if (_channel != null)
            {
                _channel.ResetCounters();
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            // create file dialog with default filename from text field
            if (_fileDialog == null)
            {
                _fileDialog = new SaveFileDialog();
                // Offers *.log files first and all files second.
                _fileDialog.Filter = "Logfiles (*.log)|*.log|All files (*.*)|*.*||";
                _fileDialog.Title = LocalizedLiterals.Specify_Logfile;
                var currentPath = dcTextBoxLogfile.dscTextBox1.Text;
                if (!string.IsNullOrWhiteSpace(currentPath))
                {
                    var fileInfo = new FileInfo(currentPath);
                    _fileDialog.InitialDirectory = fileInfo.DirectoryName;
                    _fileDialog.FileName = fileInfo.Name;
                }
            }

            var ret = _fileDialog.ShowDialog();
            if (ret == DialogResult.OK)
            {
                // The chosen path goes into the inner text box; nothing is validated until Apply.
                dcTextBoxLogfile.dscTextBox1.Text = _fileDialog.FileName;
            }
        }

        /// <summary>
        /// Two formats are read. "C:3" puts the text after index 2 ("3") into the connections box.
        /// "M:10:9:0:1:2" splits on ':' into send 10, received 9, exceptions 0, timeouts 1,
        /// connections 2. Other first characters are ignored; an empty string, or an M string with
        /// fewer than six fields, throws.
        /// </summary>
        internal void UpdateConnectionCounter(string data)
        {
            if (data[0] == 'C')
            {
                textBoxConnections.Text = data.Substring(2);
            }

            if (data[0] == 'M')
            {
                var array = data.Split(':');

                textBoxSend.Text = array[1];
                textBoxRecv.Text = array[2];
                textBoxExceptions.Text = array[3];
                textBoxTimeouts.Text = array[4];
                textBoxConnections.Text = array[5];
            }
        }

        /// <summary>
        /// A Windows Forms timer, so this runs on the UI thread every 500 ms; exceptions from the
        /// channel call or the parsing are not caught here.
        /// </summary>
        private void timerUpdateCounter_Tick(object sender, EventArgs e)
        {
            var data = _channel.GetConnectionCounters();
            UpdateConnectionCounter(data);
        }

        /// <summary>
        /// Disables the control and all its children; the counter timer keeps ticking.
        /// </summary>
        internal void PageDisable()
        {
            Enabled = false;
        }
    }
}
