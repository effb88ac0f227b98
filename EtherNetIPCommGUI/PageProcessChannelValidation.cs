/*
 * Shows a two-level device and channel browser for an EtherNet/IP communication channel: each
 * device from the address table becomes a root tree node, and selecting it loads that device's
 * numbered process channels and their assembly members as child nodes. Selecting a channel or
 * member fills three tabs: pretty-printed XML, a grid of caption and attribute rows, and the
 * device's UDB XML. The tree itself carries the state. Root nodes are keyed by system tag, channel
 * nodes store their channel XML in Name, and member nodes are keyed by member id. _parentnode
 * records whose UDB is on screen. Init must run before any selection, and AddEntry, RemoveEntry
 * and ChangeEntry keep the root nodes in step with the address table.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using ToolLib;
using System.Xml;
using System.Xml.Schema;
using JaldeMex.DtmGuiLibrary;

#endregion

namespace EtherNetIPCommGUI
{
    /// <summary>
    /// User control whose tree selection drives what is shown in the XML, grid and UDB tabs.
    /// </summary>
    public class PageProcessChannelValidation : UserControl
    {
        #region Private Data Members

        /// <summary>
        /// Channel object that supplies device UDB parameters, channel counts and per-channel XML.
        /// It stays null until Init finds it.
        /// </summary>
        private ETHERNETIPCOMMDTMLib.IEtherNetIPCommChannel _channel = null;
        /// <summary>
        /// Data manager holding the address table parameter that lists the devices.
        /// </summary>
        private DataManagement _manager = null;
        /// <summary>
        /// System tag of the device whose UDB is currently in textBoxUDB, so SetChannel refetches
        /// it only when the user moves to another device.
        /// </summary>
        private string _parentnode = String.Empty;
        /// <summary>
        /// Messages gathered by MyValidationEventHandler, one per line.
        /// </summary>
        private string _errormessage = string.Empty;
        /// <summary>
        /// Original caption of the grid tab, kept so a trailing "*" can be added and removed.
        /// </summary>
        private readonly string _tabpagename = string.Empty;
        /// <summary>
        /// Set once the device roots have been loaded, so that later Init calls do not add the same
        /// devices a second time.
        /// </summary>
        private bool _isTableInitialized = false;

        /// <summary>
        ///   Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private TreeView treeViewDevices;
        private GroupBox groupBoxDevices;
        private GroupBox groupBoxData;
        private TextBox textBoxData;
        private TabControl tabControlData;
        private TabPage tabPageXML;
        private TabPage tabPageXMLTags;
        private DataGridView dataGridViewData;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn TagAttribute;
        private DataGridViewTextBoxColumn Value;
        private TabPage tabPageUDB;
        private TextBox textBoxUDB;
        
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent has to run first, because the next line reads tabControlData.
        /// TabPages[1] is tabPageXMLTags, the grid tab, since the tabs are added in the order XML,
        /// XMLTags, UDB.
        /// </summary>
        public PageProcessChannelValidation()
        {
            InitializeComponent();

            _tabpagename = tabControlData.TabPages[1].Text;
        }       
        #endregion

        #region Public methods

        public void Init(string guid)
        {
            try
            {
                // Both objects are looked up under the guid with a fixed suffix appended. If an
                // entry is missing or of another type, `as` yields null, the check below fails,
                // and the user is asked to open the address table tab.
                _channel = GlobalDataManager.GetEntry(guid + "CommChannel") as ETHERNETIPCOMMDTMLib.IEtherNetIPCommChannel;
                _manager = GlobalDataManager.GetEntry(guid + "DataManager") as DataManagement;

                if (_isTableInitialized == false)
                {
                    // process address entries
                    if ((_channel != null) && _channel.IsAddressTableInitialized() && (_manager != null))
                    {
                        ParameterData xmlData;
                        _manager.GetParameterData("P_AddressTable_ID", out xmlData);
                        string myControl = xmlData.GetControlString();

                        XmlDocument xmlAddress = new XmlDocument();
                        // A null resolver means the XML loader fetches no external DTDs or
                        // entities; every document in this control is loaded the same way.
                        xmlAddress.XmlResolver = null;
                        xmlAddress.LoadXml(myControl);

                        //--------------------------------
                        XmlNamespaceManager nsmgr;
                        XmlHelper.AddNamespaces(xmlAddress, out nsmgr);
                        //---------------------------------

                        XmlNodeList nl = xmlAddress.GetElementsByTagName("Device");
                        // A device becomes a root node only if it has non-empty Name, Address and
                        // Systemtag children; the others are skipped without notice.
                        foreach (XmlNode xn in nl)
                        {
                            string name = null;
                            string address = null;
                            string systemtag = null;

                            XmlNode nNode = xn.SelectSingleNode("Name");
                            XmlNode aNode = xn.SelectSingleNode("Address");
                            XmlNode sNode = xn.SelectSingleNode("Systemtag");
                            if (nNode != null)
                            {
                                name = nNode.InnerText;
                            }
                            if (aNode != null)
                            {
                                address = aNode.InnerText;
                            }
                            if (sNode != null)
                            {
                                systemtag = sNode.InnerText;
                            }

                            if (String.IsNullOrEmpty(name) == false &&
                                String.IsNullOrEmpty(address) == false &&
                                String.IsNullOrEmpty(systemtag) == false)
                            {
                                treeViewDevices.Nodes.Add(systemtag, name + " " + address);
                            }
                        }

                        // The flag is set only on success. After the message branch below it stays
                        // false, so the next Init call tries again.
                        _isTableInitialized = true;
                    }
                    else
                    {
                        MessageBox.Show("Please click first on tab \"AddressTable\"");
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure while reading or parsing the address table is shown to the user
                // rather than passed on.
                MessageBox.Show(e.Message);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// process XML string of process channel parameter data (all channels of 
        /// one process channel parameter data). Display each process channel together
        /// with the corresponding parameter data. 
        /// </summary>
        /// <param name="xml">
        /// XML string of process channel parameter data. </param>
        void ReadXmlAddProcessChannelData(string xml)
        {
            // This first namespace is the one the VersionInformation name attribute is looked up
            // in.
            string myNameSpace = "x-schema:FDTCIPChannelParameterSchema.xml";

            //---------------------
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            XmlNamespaceManager nsmgr;
            XmlHelper.AddNamespaces(doc, out nsmgr);
            //---------------------

            AddCaptionRow("FDTChannelType");
            // The table shows one caption per element, and each attribute row names the schema its
            // attribute belongs to. The order of the myNameSpace reassignments matters: serviceCode
            // and the CIPObjectAddress attributes below use the value last set for
            // frameApplicationTag.
            string myPattern = "/_cipchpar:FDT/_cipchpar:FDTChannelType/_fdt:VersionInformation";
            XmlNode xn = doc.SelectSingleNode(myPattern, nsmgr);
            if (xn != null)
            {
                AddAttributeRow(xn, "name", myNameSpace);
            }


            // A caption row is added even when its element is missing; in that case no attribute
            // rows follow it.
            AddCaptionRow("FDTChannel");
            myPattern = "/_cipchpar:FDT/_cipchpar:FDTChannel";
            XmlNode myNode = doc.SelectSingleNode(myPattern, nsmgr);
            if (myNode != null)
            {
                myNameSpace = "x-schema:FDTDataTypesSchema.xml";
                AddAttributeRow(myNode, "id", myNameSpace);                
                AddAttributeRow(myNode, "tag", myNameSpace);
                AddAttributeRow(myNode, "dataType", myNameSpace);

                myNameSpace = "x-schema:FDTCIPChannelParameterSchema.xml";
                AddAttributeRow(myNode, "assemblySize", myNameSpace);

                myNameSpace = "x-schema:FDTDataTypesSchema.xml";
                AddAttributeRow(myNode, "signalType", myNameSpace);

                myNameSpace = "x-schema:FDTCIPChannelParameterSchema.xml";
                AddAttributeRow(myNode, "frameApplicationTag", myNameSpace);

                AddSubCaptionRow("ServiceSet");
                myPattern = "_cipchpar:ServiceSet/_cip:Service";
                XmlNode service = myNode.SelectSingleNode(myPattern, nsmgr);
                if (service != null)
                {
                    AddAttributeRow(service, "serviceCode", myNameSpace);
                }

                AddSubCaptionRow("CIPObjectAddress");
                myPattern = "_cip:CIPObjectAddress/_cip:HexAddress";
                XmlNode hexAddress = myNode.SelectSingleNode(myPattern, nsmgr);
                // The hex ePath form takes precedence. The classId, instanceId and attributeId
                // triple is shown only when no HexAddress element exists.
                if (hexAddress != null)
                {
                    AddAttributeRow(hexAddress, "ePath", myNameSpace);
                }
                else
                {
                    myPattern = "_cip:CIPObjectAddress/_cip:CIPObjectId";
                    XmlNode objectId = myNode.SelectSingleNode(myPattern, nsmgr);
                    if (objectId != null)
                    {
                        AddAttributeRow(objectId, "classId", myNameSpace);
                        AddAttributeRow(objectId, "instanceId", myNameSpace);
                        AddAttributeRow(objectId, "attributeId", myNameSpace);
                    }
                }                                
            }
        }

        /// <summary>
        /// Fills the grid for one assembly member. amr is the channel's AssemblyMember element, the
        /// parent of the matching reference, and amd is the UDB's AssemblyMemberDefinition.
        /// Attributes are looked up in whichever schema namespace is set just before each group.
        /// </summary>
        private void ShowProcessChannelData(string arid, XmlNode amr, XmlNode amd)
        {
            AddCaptionRow("ChannelParameter");

            string myNameSpace = "x-schema:FDTDataTypesSchema.xml";            
            XmlNode myNode = amr["AssemblyMemberReference"];
            if (myNode != null)
            {
                AddAttributeRow(myNode, "idref", myNameSpace);
            }
            else if (amr.ChildNodes != null)
            {
                // With no AssemblyMemberReference child, the first child's name and text are shown
                // as a plain data row instead.
                AddDataRow(amr.ChildNodes[0].Name, amr.ChildNodes[0].InnerText);
            }

            myNameSpace = "x-schema:FDTCIPChannelParameterSchema.xml";
            AddAttributeRow(amr, "memberPosition", myNameSpace);
            AddAttributeRow(amr, "memberSize", myNameSpace);

            AddCaptionRow("DtmParameter");
            
            myNameSpace = "x-schema:FDTDataTypesSchema.xml";
            AddAttributeRow(amd, "tag", myNameSpace);
            AddAttributeRow(amd, "descriptor", myNameSpace);
            AddAttributeRow(amd, "bitLength", myNameSpace);

            myNameSpace = "x-schema:DTMCIPDataTypeSchema.xml";
            AddAttributeRow(amd, "dataType", myNameSpace);
        }

      
        /// <summary>
        /// Matches the ValidationEventHandler signature and appends each message on a new line.
        /// </summary>
        public void MyValidationEventHandler(object sender, ValidationEventArgs args)
        {
            _errormessage = _errormessage + Environment.NewLine + args.Message;
        }

        private void dataGridViewData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header. A change to any data cell marks the grid tab with "*",
            // and only the Value column is editable.
            if (e.RowIndex > -1)
            {
                tabControlData.TabPages[1].Text = _tabpagename + "*";
            }
        }

        /// <summary>
        /// Adds a read-only section heading in white on blue. With AllowUserToAddRows off, the last
        /// row is always the one just added.
        /// </summary>
        private void AddCaptionRow(string text)
        {
            dataGridViewData.Rows.Add(new object[] { text, string.Empty });
            dataGridViewData.Rows[dataGridViewData.Rows.Count - 1].DefaultCellStyle.ForeColor = Color.White;
            dataGridViewData.Rows[dataGridViewData.Rows.Count - 1].DefaultCellStyle.BackColor = Color.FromArgb(49, 106, 197);
            dataGridViewData.Rows[dataGridViewData.Rows.Count - 1].ReadOnly = true;
        }

        /// <summary>
        /// Same as AddCaptionRow but styled black on light sky blue, for subsections inside a
        /// caption.
        /// </summary>
        private void AddSubCaptionRow(string text)
        {
            dataGridViewData.Rows.Add(new object[] { text, string.Empty });
            dataGridViewData.Rows[dataGridViewData.Rows.Count - 1].DefaultCellStyle.ForeColor = Color.Black;
            dataGridViewData.Rows[dataGridViewData.Rows.Count - 1].DefaultCellStyle.BackColor = Color.LightSkyBlue;
            dataGridViewData.Rows[dataGridViewData.Rows.Count - 1].ReadOnly = true;
  
        }

        

        /// <summary>
        /// Add a data row containing the name and the value of an attribute.
        /// </summary>
        /// <param name="xn">XML node of an XML element</param>
        /// <param name="attribute">Name of an Attribute</param>
        /// <param name="myNameSpace">Qualified name of the schema of the attribute</param>
        private void AddAttributeRow(XmlNode xn, string attribute, string myNameSpace)
        {
            string myAttribute = null;
            // The prefix is the one bound to the schema URI at this node. If fdt is bound to the
            // data types schema, "tag" becomes "fdt:tag"; an empty prefix leaves the bare name.
            string myPrefix = xn.GetPrefixOfNamespace(myNameSpace);
            if (myPrefix.Length > 0)
            {
                myAttribute = myPrefix + ":" + attribute;
            }
            else
            {
                myAttribute = attribute;
            }
     
            XmlAttribute xa = xn.Attributes[myAttribute];
            if (xa != null)
            {
                AddDataRow(attribute, xa.Value);
            }
            else
            {
                // A missing attribute still gets a row, with an empty value and a salmon
                // background, so gaps stand out.
                DataGridViewRow myRow = AddDataRow(attribute, "");
                myRow.DefaultCellStyle.BackColor = Color.Salmon;                
            }
        }

        /// <summary>
        /// Add a data row containing an Name and a Value.
        /// </summary>
        private DataGridViewRow AddDataRow(string name, string value)
        {
            dataGridViewData.Rows.Add(new object[] { name, value });                        
            return dataGridViewData.Rows[dataGridViewData.Rows.Count - 1];               
        }

        /// <summary>
        /// If the selection is a direct child of the node being collapsed, selection first moves to
        /// that node, which runs AfterSelect for it, and the node is then collapsed.
        /// </summary>
        private void treeViewDevices_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            if(treeViewDevices.SelectedNode.Parent == e.Node)
            {                
                treeViewDevices.SelectedNode = e.Node;
                e.Node.Collapse();
            }
        }

        private void ClearData()
        {
            dataGridViewData.Rows.Clear();
            textBoxData.Clear();
        }

        /// <summary>
        /// Resets the "*" marker and empties the grid and XML text but leaves the UDB text. It then
        /// sends roots to PopulateProcessChannels, "Process_Channel " nodes to SetChannel, and
        /// every other node to SetAssemblyMember.
        /// </summary>
        private void treeViewDevices_AfterSelect(object sender, TreeViewEventArgs e)
        {
            tabControlData.TabPages[1].Text = _tabpagename;
            ClearData();

            // tree view root item has no parent only childs which contains the process channels
            // start building the tree of channels/udb's only for the childs
            if (treeViewDevices.SelectedNode.Parent == null)
            {
                PopulateProcessChannels();
                return;
            }

            string processChannelPattern = "Process_Channel ";
            string selectedText = treeViewDevices.SelectedNode.Text;

            if (selectedText.StartsWith(processChannelPattern))
            {
                SetChannel(selectedText, processChannelPattern);
            }
            else
            {
                SetAssemblyMember();
            }
        }

        /// <summary>
        /// Relies on the three-level tree. The member node's Name is the member id, its parent's
        /// Name is the channel XML, and the grandparent's Name is the device system tag.
        /// </summary>
        private void SetAssemblyMember()
        {
            TreeNode theNode = treeViewDevices.SelectedNode;

            string id = theNode.Name;

            TreeNode theParent = theNode.Parent;
            string channelXml = theParent.Name;

            TreeNode parentsParent = theParent.Parent;
            string deviceSystemTag = parentsParent.Name;

            string udb = _channel.GetParameter(deviceSystemTag);

            string amrAsString = null;
            string amdAsString = null;            
            XmlNode xmlAmr = null;

            XmlDocument xmlAssemblyMemberReferences = new XmlDocument();
            xmlAssemblyMemberReferences.XmlResolver = null;
            XmlDocument xmlParameters = new XmlDocument();
            xmlParameters.XmlResolver = null;

            xmlAssemblyMemberReferences.LoadXml(channelXml);            
            XmlNamespaceManager nsmgr;
            XmlHelper.AddNamespaces(xmlAssemblyMemberReferences, out nsmgr);

            XmlNodeList listOfAssemblyMemberReferences
                = xmlAssemblyMemberReferences.GetElementsByTagName("AssemblyMemberReference",
                "x-schema:FDTCIPChannelParameterSchema.xml");
            // The first reference whose fdt:idref equals the id wins. Its parent element is the
            // member entry that is shown.
            foreach (XmlNode assemblyMemberRef in listOfAssemblyMemberReferences)
            {
                if (assemblyMemberRef.Attributes["fdt:idref"].Value == id)
                {
                    xmlAmr = assemblyMemberRef.ParentNode;
                    amrAsString = XmlHelper.BeautifyXml(xmlAmr.OuterXml);
                    break;
                }
            }

            XmlNode xmlAmd = null;
            xmlParameters.LoadXml(udb);

            XmlNamespaceManager nsmgr1;
            XmlHelper.AddNamespaces(xmlParameters, out nsmgr1);

            XmlNodeList listOfAssemblyMemberDefinitions
                = xmlParameters.GetElementsByTagName("AssemblyMemberDefinition",
                "x-schema:FDTCIPDTMParameterSchema.xml");
            // Looks up the UDB definition whose fdt:id matches the same id, again taking the first
            // match.
            foreach (XmlNode assemblyMemberDef in listOfAssemblyMemberDefinitions)
            {
                if (assemblyMemberDef.Attributes["fdt:id"].Value == id)
                {
                    xmlAmd = assemblyMemberDef;
                    amdAsString = XmlHelper.BeautifyXml(xmlAmd.OuterXml);
                    break;
                }
            }

            // A side that was not found adds nothing before or after the line break.
            textBoxData.Text = amrAsString + Environment.NewLine + amdAsString;

            // The grid is filled only when both the reference and the definition were found.
            if (xmlAmd != null && xmlAmr != null)
            {
                ShowProcessChannelData(id, xmlAmr, xmlAmd);
            }
        }

        private void SetChannel(string selectedText, string processChannelPattern)
        {
            string idString = selectedText.Substring(processChannelPattern.Length);
            // For "Process_Channel 3" the substring after the 16-character prefix is "3", so
            // channel 3 is requested.
            int id = int.Parse(idString);

            // in case of change of set of process channels get first the new udb
            if (treeViewDevices.SelectedNode.Parent.Name != _parentnode)
            {
                string udb = _channel.GetParameter(treeViewDevices.SelectedNode.Parent.Name);
                // Line feeds are widened to Environment.NewLine for the multiline text box; every
                // XML display in this control does the same.
                textBoxUDB.Text = XmlHelper.XmlFormat(udb).Replace("\n", Environment.NewLine);
                _parentnode = treeViewDevices.SelectedNode.Parent.Name;
            }
           
            // extract channel data
            string xml = _channel.GetChannelData(treeViewDevices.SelectedNode.Parent.Name, id);
            textBoxData.Text = XmlHelper.XmlFormat(xml).Replace("\n", Environment.NewLine);

            // show channel data
            ReadXmlAddProcessChannelData(xml);           
        }

        private void PopulateProcessChannels()
        {
            // remove any childnodes, the childnodes represent the currently available Process Channels
            treeViewDevices.SelectedNode.Nodes.Clear();
            // The device key is reused for the UDB lookup and for every GetChannelData call below.
            string deviceSystemTag = treeViewDevices.SelectedNode.Name;

            // extract and display UDB
            string udb = _channel.GetParameter(deviceSystemTag);
            textBoxUDB.Text = XmlHelper.XmlFormat(udb).Replace("\n", Environment.NewLine);

            // extract the currently available number of channels and populate the list of channels
            int channelCount = _channel.GetChannels(treeViewDevices.SelectedNode.Name);
            // Channels are numbered from 1 to the reported count. A count of zero leaves the
            // device with no child nodes.
            for (int i = 1; i <= channelCount; i++)
            {
                string mytag = "Process_Channel " + i;
                TreeNode mynode = treeViewDevices.SelectedNode.Nodes.Add(mytag);
                string xml = _channel.GetChannelData(deviceSystemTag, i);
                // The channel XML is stored in the node's Name. SetAssemblyMember reads it back from
                // there instead of querying the channel again.
                mynode.Name = xml;

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(xml);

                XmlNamespaceManager nsmgr;
                XmlHelper.AddNamespaces(doc, out nsmgr);

                // current channel configuration requires the udb to display the corresponding parameter tag
                string param = _channel.GetParameter(deviceSystemTag);
                // The UDB is fetched and parsed again for each channel rather than once per
                // device.
                XmlDocument docUDB = new XmlDocument();
                docUDB.XmlResolver = null;
                docUDB.LoadXml(param);

                XmlNamespaceManager nsUDB;
                XmlHelper.AddNamespaces(docUDB, out nsUDB);

                // These prefixed paths rely on the prefixes that XmlHelper.AddNamespaces
                // registered in nsUDB.
                XmlNodeList udbAssemblyMemberDefinitions =
                    docUDB.SelectNodes("/_par:FDT/_par:DtmDevice/_par:BusInformation/_par:UserDefinedBus" +
                    "/_cippar:CIPNode/_cippar:AssemblyMemberDefinitions/_cippar:AssemblyMemberDefinition", nsUDB);

                // select all elements with tag-name AssemblyMember which have the specified namespace URI
                XmlNodeList xnl = doc.GetElementsByTagName("AssemblyMember", "x-schema:FDTCIPChannelParameterSchema.xml");
                foreach (XmlNode xn in xnl)
                {
                    // default parameter tag value
                    string myname = "<undefined>";

                    // extract the idref
                    string myref = xn["AssemblyMemberReference"].Attributes["fdt:idref"].Value;

                    // if an udb exists for this scanner entry than lookup the corresponding tag
                    foreach (XmlNode node in udbAssemblyMemberDefinitions)
                    {
                        if (node.Attributes["fdt:id"].Value == myref)
                        {
                            myname = node.Attributes["fdt:tag"].Value;
                            break;
                        }
                    }

                    // Each member node is keyed by its idref, which SetAssemblyMember reads back
                    // as the member id. Its caption is the UDB tag, or "<undefined>" when no
                    // definition matches.
                    mynode.Nodes.Add(myref, myname);
                }
            }

            // The UDB just shown belongs to this device, so SetChannel skips refetching it for
            // this device's channels.
            _parentnode = treeViewDevices.SelectedNode.Name;
            treeViewDevices.SelectedNode.Expand();
        }

        /// <summary>
        /// Reloads the address table and returns the Device element of the first Systemtag equal to
        /// systemTag, or null if none matches.
        /// </summary>
        private XmlNode GetNodeBySystemtag(string systemTag)
        {
            ParameterData xmlData;
            _manager.GetParameterData("P_AddressTable_ID", out xmlData);

            string myControl = xmlData.GetControlString();
            XmlDocument xmlAddress = new XmlDocument();
            xmlAddress.XmlResolver = null;
            xmlAddress.LoadXml(myControl);

            XmlNode node = null;
            foreach (XmlNode tagNode in xmlAddress.SelectNodes("/DeviceList/Device/Systemtag"))
            {
                if (tagNode.InnerText == systemTag)
                {
                    node = tagNode.ParentNode;
                    break;
                }
            }

            return node;
        }

        /// <summary>
        /// Adds a root node keyed and captioned the same way as in Init. Nothing is added when the
        /// system tag is not in the address table.
        /// </summary>
        internal void AddEntry(string systemTag)
        {
            XmlNode node = GetNodeBySystemtag(systemTag);

            if (node != null)
            {
                string address = node["Address"].InnerText;
                string name = node["Name"].InnerText;
                treeViewDevices.Nodes.Add(systemTag, name + " " + address);
            }
        }

        internal void RemoveEntry(string systemTag)
        {
            // Only root nodes are searched, since searchAllChildren is false, so the tag is
            // matched against device keys only.
            TreeNode[] nodes = treeViewDevices.Nodes.Find(systemTag, false);            
            treeViewDevices.Nodes.Remove(nodes[0]);           
            // Once the last device is gone, the grid, the XML text and the UDB text are emptied.
            if (treeViewDevices.Nodes.Count == 0)
            {               
                ClearData();                
                textBoxUDB.Clear();
            }
        }


        /// <summary>
        /// Recaptions the device node, then refreshes the views only if they show this device: the
        /// UDB for a selected device root, or the UDB plus channel data for a selected channel. A
        /// selected member node is left as shown, because its parent's Name is channel XML rather
        /// than a system tag.
        /// </summary>
        internal void ChangeEntry(string systemTag)
        {
            XmlNode node = GetNodeBySystemtag(systemTag);

            if (node != null)
            {
                string address = node["Address"].InnerText;
                string name = node["Name"].InnerText;

                TreeNode[] nodes = treeViewDevices.Nodes.Find(systemTag, false);
                nodes[0].Text = name + " " + address;

                TreeNode selectedNode = treeViewDevices.SelectedNode;
                if (selectedNode == null) return;

                if (selectedNode.Parent == null)
                {    
                    if (selectedNode.Name == systemTag)
                    {
                        _parentnode = System.String.Empty;
                        ClearData();

                        // for changes in Process_Channel numbers this member must be cleared
                        textBoxUDB.Clear();

                        // The UDB is refetched even though _parentnode may already name this
                        // device, because the device's parameters may have changed.
                        string udb = _channel.GetParameter(selectedNode.Name);
                        textBoxUDB.Text = XmlHelper.XmlFormat(udb).Replace("\n", Environment.NewLine);
                        _parentnode = selectedNode.Name;
                    }
                }
                else if ((selectedNode.Parent != null) && 
                    (selectedNode.Parent.Name == systemTag))
                {
                    _parentnode = System.String.Empty;
                    ClearData();

                    // for changes in Process_Channel numbers this member must be cleared
                    textBoxUDB.Clear();

                    string udb = _channel.GetParameter(selectedNode.Parent.Name);
                    textBoxUDB.Text = XmlHelper.XmlFormat(udb).Replace("\n", Environment.NewLine);
                    _parentnode = selectedNode.Parent.Name;

                    // "Process_Channel".Length + 1 is 16, so "Process_Channel 2" yields channel
                    // index 2.
                    int index = Convert.ToInt32(selectedNode.Text.Substring("Process_Channel".Length + " ".Length));

                    // extract channel data
                    string xmlData = _channel.GetChannelData(selectedNode.Parent.Name,index);
                    textBoxData.Text = XmlHelper.XmlFormat(xmlData).Replace("\n", Environment.NewLine);

                    // show channel data
                    ReadXmlAddProcessChannelData(xmlData);                    
                }                
            }
        }        
        #endregion

        /// <summary>
        /// Disposes designer-created components before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Lays out the device tree and the three tabs and wires the tree's BeforeCollapse and
        /// AfterSelect events and the grid's CellValueChanged event. The TagAttribute column is
        /// read-only, and users cannot add, delete or resize grid rows.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageProcessChannelValidation));
            this.treeViewDevices = new System.Windows.Forms.TreeView();
            this.groupBoxDevices = new System.Windows.Forms.GroupBox();
            this.groupBoxData = new System.Windows.Forms.GroupBox();
            this.tabControlData = new System.Windows.Forms.TabControl();
            this.tabPageXML = new System.Windows.Forms.TabPage();
            this.textBoxData = new System.Windows.Forms.TextBox();
            this.tabPageXMLTags = new System.Windows.Forms.TabPage();
            this.dataGridViewData = new System.Windows.Forms.DataGridView();
            this.TagAttribute = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPageUDB = new System.Windows.Forms.TabPage();
            this.textBoxUDB = new System.Windows.Forms.TextBox();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBoxDevices.SuspendLayout();
            this.groupBoxData.SuspendLayout();
            this.tabControlData.SuspendLayout();
            this.tabPageXML.SuspendLayout();
            this.tabPageXMLTags.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewData)).BeginInit();
            this.tabPageUDB.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewDevices
            // 
            resources.ApplyResources(this.treeViewDevices, "treeViewDevices");
            this.treeViewDevices.Name = "treeViewDevices";
            this.treeViewDevices.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewDevices_BeforeCollapse);
            this.treeViewDevices.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewDevices_AfterSelect);
            // 
            // groupBoxDevices
            // 
            resources.ApplyResources(this.groupBoxDevices, "groupBoxDevices");
            this.groupBoxDevices.Controls.Add(this.treeViewDevices);
            this.groupBoxDevices.Name = "groupBoxDevices";
            this.groupBoxDevices.TabStop = false;
            // 
            // groupBoxData
            // 
            resources.ApplyResources(this.groupBoxData, "groupBoxData");
            this.groupBoxData.Controls.Add(this.tabControlData);
            this.groupBoxData.Name = "groupBoxData";
            this.groupBoxData.TabStop = false;
            // 
            // tabControlData
            // 
            this.tabControlData.Controls.Add(this.tabPageXML);
            this.tabControlData.Controls.Add(this.tabPageXMLTags);
            this.tabControlData.Controls.Add(this.tabPageUDB);
            resources.ApplyResources(this.tabControlData, "tabControlData");
            this.tabControlData.Name = "tabControlData";
            this.tabControlData.SelectedIndex = 0;
            // 
            // tabPageXML
            // 
            this.tabPageXML.Controls.Add(this.textBoxData);
            resources.ApplyResources(this.tabPageXML, "tabPageXML");
            this.tabPageXML.Name = "tabPageXML";
            this.tabPageXML.UseVisualStyleBackColor = true;
            // 
            // textBoxData
            // 
            this.textBoxData.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.textBoxData, "textBoxData");
            this.textBoxData.Name = "textBoxData";
            this.textBoxData.ReadOnly = true;
            // 
            // tabPageXMLTags
            // 
            this.tabPageXMLTags.Controls.Add(this.dataGridViewData);
            resources.ApplyResources(this.tabPageXMLTags, "tabPageXMLTags");
            this.tabPageXMLTags.Name = "tabPageXMLTags";
            this.tabPageXMLTags.UseVisualStyleBackColor = true;
            // 
            // dataGridViewData
            // 
            this.dataGridViewData.AllowUserToAddRows = false;
            this.dataGridViewData.AllowUserToDeleteRows = false;
            this.dataGridViewData.AllowUserToResizeColumns = false;
            this.dataGridViewData.AllowUserToResizeRows = false;
            this.dataGridViewData.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewData.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridViewData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.TagAttribute,
            this.Value});
            resources.ApplyResources(this.dataGridViewData, "dataGridViewData");
            this.dataGridViewData.MultiSelect = false;
            this.dataGridViewData.Name = "dataGridViewData";
            this.dataGridViewData.RowHeadersVisible = false;
            this.dataGridViewData.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewData_CellValueChanged);
            // 
            // TagAttribute
            // 
            this.TagAttribute.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.TagAttribute, "TagAttribute");
            this.TagAttribute.Name = "TagAttribute";
            this.TagAttribute.ReadOnly = true;
            this.TagAttribute.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Value
            // 
            this.Value.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Value, "Value");
            this.Value.Name = "Value";
            this.Value.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // tabPageUDB
            // 
            this.tabPageUDB.Controls.Add(this.textBoxUDB);
            resources.ApplyResources(this.tabPageUDB, "tabPageUDB");
            this.tabPageUDB.Name = "tabPageUDB";
            this.tabPageUDB.UseVisualStyleBackColor = true;
            // 
            // textBoxUDB
            // 
            this.textBoxUDB.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.textBoxUDB, "textBoxUDB");
            this.textBoxUDB.Name = "textBoxUDB";
            this.textBoxUDB.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PageProcessChannelValidation
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxData);
            this.Controls.Add(this.groupBoxDevices);
            this.Name = "PageProcessChannelValidation";
            this.groupBoxDevices.ResumeLayout(false);
            this.groupBoxData.ResumeLayout(false);
            this.tabControlData.ResumeLayout(false);
            this.tabPageXML.ResumeLayout(false);
            this.tabPageXML.PerformLayout();
            this.tabPageXMLTags.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewData)).EndInit();
            this.tabPageUDB.ResumeLayout(false);
            this.tabPageUDB.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
