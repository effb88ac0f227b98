using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Xml;
using System.IO;
using System.Text;

using Jigfdt.Fdt100;
using JaldeMex.DtmGuiLibrary;

using ToolLib;

namespace AddressTableLib
{
    /// <summary>
    /// Address table page for one channel. It rebuilds the list in a BackgroundWorker and keeps it
    /// in step through the CoreSync_* methods.
    /// </summary>
    public class PageAddressTable : System.Windows.Forms.UserControl
    {
        #region Members

        private static string updateText;
        public DataManagement manager;
        public string guid;
        private bool isAddressTableBlocked;
        private bool isDisabled;
        private IDtmDeviceAddress dtmDeviceAddress;

        #endregion Members

        #region Construction

        public PageAddressTable()
        {
            InitializeComponent();
        }

        #endregion Construction

        #region Methods

        /// <summary>
        /// If flagAddressTableInit is false, the table is always rebuilt from an empty list. If it
        /// is true, the stored table is used and rebuilt only when it no longer matches the channel
        /// topology. The CoreSync_* methods depend on manager, which is set here.
        /// </summary>
        public void Init(string guid, bool flagAddressTableInit, int protocolMode)
        {
            this.guid = guid;

            // A protocol mode not listed here leaves dtmDeviceAddress unchanged.
            switch (protocolMode)
            {
                case ProtocolMode.CANopen:
                    dtmDeviceAddress = new DtmDeviceAddressCANopen();
                    break;
                case ProtocolMode.MBSL:
                    dtmDeviceAddress = new DtmDeviceAddressMBSL();
                    break;
                case ProtocolMode.MBTCP:
                    dtmDeviceAddress = new DtmDeviceAddressMBTCP();
                    break;
                case ProtocolMode.EtherNetIP:
                    dtmDeviceAddress = new DtmDeviceAddressEtherNetIp();
                    break;
					
            }

            //To access on the parameters in the GlobalDataManager
            manager = GlobalDataManager.GetEntry(guid + "DataManager") as DataManagement;


            if (flagAddressTableInit == false)
            {
                // updateText is static and is set only on this path. During a rebuild it is
                // formatted with {0} as the current device number and {1} as the device count. If
                // it is null, the info text is empty.
                updateText = LocalizedStrings.UpdatingTable;

                // The control starts from an empty device list, and the worker fills it in through
                // ProgressChanged.
                string addressTableStr = "<?xml version = \"1.0\" encoding = \"UTF-8\"?>\n" +
                 "<DeviceList></DeviceList>";
    
                dcAddressTable1.Init(addressTableStr, protocolMode);
                isAddressTableBlocked = true;
                backgroundWorker1.RunWorkerAsync();
             
            }
            else
            {
                ParameterData paramData;
                manager.GetParameterData("P_AddressTable_ID", out paramData);
                string str = paramData.GetControlString();

                // The stored table is shown first and then checked against the topology.
                // ProgressChanged only appends entries, so an incomplete table is cleared before
                // the worker starts. Otherwise old rows would stay next to the new ones.
                dcAddressTable1.Init(str, protocolMode);

                //Is the AddressTable complete,
                //  if no, update the AddressTable
                if (IsAddressTableComplete(str) == false)
                {
                    // Clear old AddressTable
                    dcAddressTable1.Clear();
                    // Update AddressTable
                    isAddressTableBlocked = true;
                    backgroundWorker1.RunWorkerAsync();

                }
                else
                {
                    panelAddressTableUpdate1.Hide();
                }
            }
        }



        //------------------------------------------------------------------
        //Initialize the AddressTable
        //------------------------------------------------------------------
        private bool IsAddressTableComplete(string addressTable)
        {

            //
            //Fdt-Container
            //
            // Cast IFdtContainer and IFdtTopology, to access on the FDT interfaces
            IFdtContainer fdtContainer = GlobalDataManager.GetEntry(guid + "FdtContainer") as IFdtContainer;
            IFdtTopology fdtTopology = fdtContainer as IFdtTopology;

            //
            //FDT-Topology  
            //  
            //Read information about the devices in the network  
            string channelpath = GlobalDataManager.GetEntry(guid + "ChannelPath") as string;
            string systemtag = GlobalDataManager.GetEntry(guid + "Systemtag") as string;
            string xmlStrChildNodes = fdtTopology.GetChildNodes(systemtag, channelpath);


            XmlDocument xmlChildNodes = new XmlDocument();
            xmlChildNodes.LoadXml(xmlStrChildNodes);
            XmlNodeList systemTags = xmlChildNodes.GetElementsByTagName("DtmSystemTag");

            int numberOfSystemTag = systemTags.Count;


            XmlDocument tmpAddressTable = new XmlDocument();
            tmpAddressTable.LoadXml(addressTable);

            XmlNodeList deviceNode = tmpAddressTable.GetElementsByTagName("Device");
            int numberOfDevices = deviceNode.Count;

            // Different counts mean a device was added to or removed from the channel. Equal
            // counts are not enough, so the tags are compared below. Both lists empty gives true.
            if (numberOfSystemTag != numberOfDevices)
            {
                //
                //Number of devices are different. Addresstable is incomplete
                //
                return false;
            }
            else
            {  // collect all systemstags
                List<string> nodeSysTags = new List<string>();
                List<string> deviceSysTags = new List<string>();
                
                for (int n1 = 0; n1 < systemTags.Count; n1++)
                {
                    XmlNode node1 = systemTags[n1];
                    XmlNode device = deviceNode[n1];

                    // Every DtmSystemTag node must carry a systemTag attribute, and every Device
                    // must have a Systemtag child.
                    string nodeSysTag = node1.Attributes["systemTag"].Value;

                    XmlNode childNode = device.SelectSingleNode("Systemtag");
                    string deviceSysTag = childNode.InnerText;

                    nodeSysTags.Add(nodeSysTag);
                    deviceSysTags.Add(deviceSysTag);
                }

                // Sorting both lists makes the check independent of order: devices B,A against
                // topology A,B still count as complete. Duplicate tags must also occur the same
                // number of times on both sides.
                nodeSysTags.Sort();
                deviceSysTags.Sort();

                for (int n1 = 0; n1 < nodeSysTags.Count; n1++)
                {
                    string ns = nodeSysTags[n1];
                    string ds = deviceSysTags[n1];
                    if (!ns.Equals(ds))
                    {
                        // not the same 
                        return false;
                    }
                }  
            }

            return true;
        }


        /// <summary>
        /// Public method for the synchronizer, to add an entry in the address table
        /// </summary>
        /// <param name="systemTag"></param>
        public void CoreSync_AddEntry(string systemTag)
        {
            //Is the backgoundworker still running? If so don't block address table from incoming entries!
            //Is the AddressTable blocket?
            if (isAddressTableBlocked == false)
            {
                // The node is looked up in the stored parameter, not in the grid. The Address,
                // Name, DeviceTag, Vendor and State children must exist, otherwise the indexer
                // returns null and InnerText throws.
                XmlNode node = CoreSync_GetNodeBySystemtag(systemTag);
                if (node != null)
                {
                    string address = node["Address"].InnerText;
                    string name = node["Name"].InnerText;
                    string tag = node["DeviceTag"].InnerText;
                    string vendor = node["Vendor"].InnerText;
                    string state = node["State"].InnerText;
                    dcAddressTable1.AddEntry(address, name, tag, vendor, systemTag, state);
                }
            }
        }

        /// <summary>
        /// Public method for the synchronizer, to change an entry in the address table
        /// </summary>
        /// <param name="systemTag"></param>
        public void CoreSync_ChangeEntry(string systemTag)
        {
            //Is the backgoundworker still running? If so don't block address table from incoming entries!
            //Is the AddressTable blocket?
            if (isAddressTableBlocked == false)
            {
                XmlNode node = CoreSync_GetNodeBySystemtag(systemTag);
                if (node != null)
                {
                    string address = node["Address"].InnerText;
                    string tag = node["DeviceTag"].InnerText;
                    string name = node["Name"].InnerText;
                    string rawVendor = node["Vendor"].InnerText;
                    string state = node["State"].InnerText;
                    // The argument order differs from AddEntry: system tag first, then address,
                    // tag, name and state.
                    dcAddressTable1.ChangeEntry(systemTag, address, tag, name, state);
                }
            }
        }

        /// <summary>
        /// Public method for the synchronizer, to remove an entry in the address table
        /// </summary>
        /// <param name="systemTag"></param>
        public void CoreSync_RemoveEntry(string systemTag)
        {
            //Is the backgoundworker still running? If so don't block address table from incoming entries!
            //Is the AddressTable blocket?
            if (isAddressTableBlocked == false)
            {
                dcAddressTable1.RemoveEntry(systemTag);
            }
        }


        /// <summary>
        /// Returns the device node of the stored address table with the given system tag
        /// </summary>
        /// <param name="systemTag"></param>
        /// <returns></returns>
        private XmlNode CoreSync_GetNodeBySystemtag(string systemTag)
        {
            ParameterData paramData;
            manager.GetParameterData("P_AddressTable_ID", out paramData);
            string str = paramData.GetControlString();
            XmlDocument xmlNodes = new XmlDocument();
            xmlNodes.LoadXml(str);
            XmlNode deviceNode = null;
            foreach (XmlNode device in xmlNodes.SelectNodes("/DeviceList/Device"))
            {
                XmlNode sysTagNode = device.SelectSingleNode("Systemtag");
                // A null systemTag is matched against an empty string. Devices without a Systemtag
                // child are skipped, and the first match wins.
                if (sysTagNode != null && sysTagNode.InnerText == (systemTag ?? string.Empty))
                {
                    deviceNode = device;
                    break;
                }
            }
            // Null when no device matches; the CoreSync_* callers then do nothing.
            return deviceNode;
        }

        public Hashtable GetChangedEntries()
        {
            return dcAddressTable1.GetChangedEntries();
        }

        public void ResetChanges()
        {
            dcAddressTable1.ResetChanges();
        }

        public void ResetChangedEntry(string systemTag)
        {
            dcAddressTable1.ResetChangedEntry(systemTag);
        }
        public string GetDtmInfo(string systemTag)
        {
            return dcAddressTable1.GetDtmInfo(systemTag);
        }

        #region PageHandling

        public void PageDisable()
        {
            isDisabled = true;
            Enabled = false;
        }
        /// <summary>
        /// Online disables the page and offline enables it. After PageDisable, this never enables
        /// it again.
        /// </summary>
        public void SetOnline(bool online)
        {
            if (isDisabled == false)
            {
                if (online == true)
                    Enabled = false;
                else
                    Enabled = true;
            }
        }

        #endregion

        #region AddressTable Update 

        //
        //Backgroundworker which  
        //
        //Flow: 1.DoWork - Runs the sequence to build up an address table (InitByUpdate)
        //
        //      2.ProgressChanged - Contains the presentation for the updated values
        //
        //      3.RunWorkerComplete - Store the old result or result of the AddressUpdateSequence 
        //
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            //Priority at lowest position
            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;

            InitByUpdate(e);
        }

        private void panelAddressTableUpdate_CancelPressed(object sender, EventArgs e)
        {
            //Starts the CancelAsync process of the backgroundworker-class
            backgroundWorker1.CancelAsync();

        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            AddressResults receivedData = e.UserState as AddressResults;

            //Change UI
            panelAddressTableUpdate1.UpdateInformation(e.ProgressPercentage, receivedData.infoText);
            // Entries built during a rebuild always start in the "Offline" state.
            dcAddressTable1.AddEntry(receivedData.address, receivedData.name, receivedData.tag, receivedData.vendor, receivedData.systemtag, "Offline");
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            LogMessage("Backgroundworker completed - Start");

            //
            //Unblock the AddressTable
            isAddressTableBlocked = false;


            // On cancel nothing is stored here, because InitByUpdate already stored the partial
            // table before returning.
            if (e.Cancelled == true)
            {
                LogMessage("Backgroundworker canceled");
                //
                //AddressUpdateSquence canceled
            }
            else
            {
                AddressResults receivedData = e.Result as AddressResults;

                //
                //Store the datas; after an error in the worker (already shown) there is no result
                if (receivedData != null)
                    StoreAddressResults(receivedData.addressTable);

                LogMessage("Backgroundworker completed");
            }

            //
            //Hides The  UpdateStatus Panel
            panelAddressTableUpdate1.Hide();

        }


        //
        //Communication Sequence
        //
        private void InitByUpdate(DoWorkEventArgs e)
        {
            LogMessage("Thread - Start");
            try
            {
                #region Communication Sequence

                //Blocks The AddressTable
                isAddressTableBlocked = true;

                //
                //Fdt-Container
                //
                //Cast IFdtContainer and IFdtTopology, to access on the FDT interfaces	
                IFdtContainer fdtContainer = GlobalDataManager.GetEntry(guid + "FdtContainer") as IFdtContainer;
                IFdtTopology fdtTopology = fdtContainer as IFdtTopology;

                //
                //FDT-Topology  
                //
                //Read information about the devices in the network  
                string channelPath = GlobalDataManager.GetEntry(guid + "ChannelPath") as string;
                string systemtag = GlobalDataManager.GetEntry(guid + "Systemtag") as string;
                string xmlStrChildNodes = fdtTopology.GetChildNodes(systemtag, channelPath);

                XmlDocument xmlDocNodes = new XmlDocument();
                xmlDocNodes.LoadXml(xmlStrChildNodes);
                XmlNodeList systemTags = xmlDocNodes.GetElementsByTagName("DtmSystemTag");

                Int32 nSystemTag = systemTags.Count;

                //Counter for progressbar
                Int32 iDevice = 1;

                //Base for XMLDeviceList
                string addressTable = "<?xml version = \"1.0\" encoding = \"UTF-8\"?>\n" +
                                       "<DeviceList>" +
                                       "%DEVICES%" +
                                       "</DeviceList>";

                StringBuilder stb = new StringBuilder();

                foreach (XmlNode sysTag in systemTags)
                {
                    //
                    //Progressbar
                    //
                    double progressPercentage = ((double)iDevice / nSystemTag) * 100.0;

                    //will be changed in detailed steps
                    string infoText;

                    //
                    //Requirements for Getting the device-Parameter
                    //- Is there a Systemtag? -> SystemTag of the actual device
                    //- Is there a IDtm-Class? -> IDtm instance against the SystemTag
                    //- Is there a IDtmParameter-Interface? -> To access on the device parameters
                    //
                    //And Here we go ->

                    //Systemtag::
                    string tmpSystemTag = sysTag.Attributes["systemTag"].Value;

                    // IDtmInterface::
                    IDtm tmpDtm = fdtTopology.GetDtmForSystemTag(tmpSystemTag);
                    if (tmpDtm != null)
                    {
                        //Delay that prevents a sporadical dropout (propably on an incorrect timing among GlobalDataManager and IDtm-Interface storing) of an IDtmParameter element
                        Thread.Sleep(100);

                        // IDtmParameter-Interface
                        IDtmParameter tmpDtmParameter = tmpDtm as IDtmParameter;

                        if (tmpDtmParameter != null)
                        {
                            const Int32 MAXTRIES = 2;
                            // At most MAXTRIES reads per device. Only an empty parameter string
                            // triggers the second read. After a successful read, tryNr is set to
                            // MAXTRIES - 1, so the loop increment ends the loop. If both reads
                            // come back empty, the device is left out of the table and no progress
                            // is reported for it.
                            for (Int32 tryNr = 0; tryNr <= (MAXTRIES - 1); tryNr++)
                            {

                                if (tryNr > 0)
                                {
                                    //Log this event to indicate a speed problem (to far away from the elementary application described as task this code is "registered" on)
                                    LogMessage("Thread - GetParameters on " + tmpSystemTag + " failed. I try " + (tryNr + 1) + "nd time.");
                                }
                                string sParameters = tmpDtmParameter.GetParameters("FDT");

                                LogMessage("Parameters from device " + tmpSystemTag + ":\r\n");
                                LogMessage(sParameters);

                                // An empty parameter string counts as a failed read and leads to
                                // the retry.
                                if (sParameters.Length > 0)
                                {
                                    //
                                    //UI Update
                                    //Frequent changing on the actual user interface ensures the situation that the program is still running.
                                    //(Failure/hang-up on the access on other DTMs would result in a loss of the PageAddressTable-window without this evidence-procedure)
                                    //Therefore, every time we get access to a Device we send a kind of "evidence" to the application
                                    //
                                    if (updateText != null)
                                        infoText = string.Format(updateText, iDevice, nSystemTag);
                                    else
                                        infoText = "";

                                    //
                                    //Get address value of device
                                    AddressResults result = new AddressResults();
                                    // The returned Device fragment goes into the stored XML. The
                                    // grid values are filled into result and sent through
                                    // ReportProgress.
                                    string backAddress = dtmDeviceAddress.GetDeviceAddressXml(sParameters, tmpSystemTag, ref result);

                                    stb.Append(backAddress);

                                    result.infoText = infoText;

                                    //
                                    //Changeprogress only UI-Changes
                                    this.backgroundWorker1.ReportProgress((int)progressPercentage, result);

                                    // Try
                                    tryNr = (MAXTRIES - 1);

                                }
                            }
                        }

                        //
                        //Close DTMs
                        //
                        if (fdtTopology.ReleaseDtmForSystemTag(tmpSystemTag) == false)
                        {
                            //Log this event to indicate a problem which may come up on opening the channel of the device-dtm (to far away from the elementary application described as task this code is "registered" on)
                            LogMessage("Thread - ReleaseDtmForSystemTag " + tmpSystemTag + " failed");
                        }
                    }
                    
                    iDevice++;

                    // Stop the Communication-Sequence if the user pressed the 
                    // Cancel-Button on the usercontrol "panelAddressTableUpdate" 
                    if (this.backgroundWorker1.CancellationPending == true)
                    {
                        // Store actual built up part
                        StoreAddressResults(addressTable.Replace("%DEVICES%", stb.ToString()));

                        e.Cancel = true;

                        //
                        //Change look of cancelButton
                        //
                        panelAddressTableUpdate1.EnableCancelButton();
                        LogMessage("Thread - Canceled");
                        return;
                    }
                } // end of : foreach(XmlNode sysTag in systemTags)

                //
                //Store the results

                addressTable = addressTable.Replace("%DEVICES%", stb.ToString());
                // Handed to RunWorkerCompleted through e.Result, which stores the full table.
                AddressResults results = new AddressResults(addressTable);

                //Store the Result for the main thread
                e.Result = results;

                //
                //Change look of cancelButton
                panelAddressTableUpdate1.EnableCancelButton();
                #endregion

                #region Exceptionhandling

            }
            catch (Exception exc)
            {
                // We have to catch all Exceptions which could occur in a sequence containing several inherited method calls 
                // to the respective DTMs to counteract sporadical failures maybe corresponding with the load of the Processor.
                // Nevertheless the address table will mostly be updated only for a certain area 
                // and indicate that something went wrong. The developers have the chance now to see where the update terminated
                // earlier and compare this with further debug outputs.                    
                MessageBox.Show(exc.Message);
            }
            #endregion
            LogMessage("Thread - End");
        }

        //
        //Used by sender to store the address result
        public virtual void StoreAddressResults(string addressTable)
        {
            // A channel-specific subclass must override this. It is called from the worker thread
            // on cancel and from RunWorkerCompleted on normal completion.
            throw new NotImplementedException("Please add here your channel specific storage!");
        }

        //
        //Simple Logging
        private void LogMessage(string str)
        {
            
            string fileFolder = "c:\\LogForAddressTable";
            // Logging happens only when the folder exists. The file is appended to and never
            // truncated.
            if (Directory.Exists(fileFolder))
            {
                DateTime date = DateTime.Now;
                string dateStr = string.Format("{0:MM/dd/yyy hh:mm:ss.fff} :", date);
                File.AppendAllText(fileFolder + "\\log.txt", dateStr + " " + str + "\r\n");
            }
            
        }

        #endregion AddressTable Update

        #endregion Methods

        #region UI

        private IContainer components;
        private PanelAddressTableUpdate panelAddressTableUpdate1;
        private dcAddressTable dcAddressTable1;
        private BackgroundWorker backgroundWorker1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.dcAddressTable1 = new dcAddressTable();
            this.panelAddressTableUpdate1 = new PanelAddressTableUpdate();
            this.SuspendLayout();
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            // 
            // dcAddressTable1
            // 
            this.dcAddressTable1.CustomFilter = null;
            this.dcAddressTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dcAddressTable1.Location = new System.Drawing.Point(0, 57);
            this.dcAddressTable1.Margin = new System.Windows.Forms.Padding(0);
            this.dcAddressTable1.MonitoringRefreshTime = System.TimeSpan.Parse("00:00:00");
            this.dcAddressTable1.Name = "dcAddressTable1";
            this.dcAddressTable1.ParameterId = "P_AddressTable_ID";
            this.dcAddressTable1.Size = new System.Drawing.Size(646, 354);
            this.dcAddressTable1.TabIndex = 1;
            // 
            // panelAddressTableUpdate1
            // 
            this.panelAddressTableUpdate1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAddressTableUpdate1.Location = new System.Drawing.Point(0, 0);
            this.panelAddressTableUpdate1.Name = "panelAddressTableUpdate1";
            this.panelAddressTableUpdate1.Size = new System.Drawing.Size(646, 57);
            this.panelAddressTableUpdate1.TabIndex = 0;
            this.panelAddressTableUpdate1.CancelPressed += new System.EventHandler(this.panelAddressTableUpdate_CancelPressed);
            // 
            // PageAddressTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dcAddressTable1);
            this.Controls.Add(this.panelAddressTableUpdate1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PageAddressTable";
            this.Size = new System.Drawing.Size(646, 411);
            this.ResumeLayout(false);
        }

        #endregion UI

    }
}
