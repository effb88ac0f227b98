namespace EtherNetIPCommGUI
{
    partial class PageRuntime
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.TextBox textBoxRecv;
        private System.Windows.Forms.TextBox textBoxSend;
        private System.Windows.Forms.TextBox textBoxTimeouts;
        private System.Windows.Forms.TextBox textBoxExceptions;
        private System.Windows.Forms.TextBox textBoxConnections;
        private System.Windows.Forms.Label labelRecvMessages;
        private System.Windows.Forms.Label labelTimeouts;
        private System.Windows.Forms.Label labelExceptions;
        private System.Windows.Forms.Label labelConnections;
        private System.Windows.Forms.Label labelLogFile;
        private JaldeMex.DtmGuiLibrary.Heading line2;
        private System.Windows.Forms.Button buttonBrowse;
        private JaldeMex.DtmGuiLibrary.Heading line1;
        private JaldeMex.DtmGuiLibrary.dcComboBoxLabel dcComboBoxLogMode;
        private System.Windows.Forms.Label labelSendMessages;
        private JaldeMex.DtmGuiLibrary.dcTextBox dcTextBoxLogfile;
        private System.Windows.Forms.Timer timerUpdateCounter;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label LogFileWarning;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageRuntime));
            this.buttonReset = new System.Windows.Forms.Button();
            this.textBoxRecv = new System.Windows.Forms.TextBox();
            this.textBoxSend = new System.Windows.Forms.TextBox();
            this.textBoxTimeouts = new System.Windows.Forms.TextBox();
            this.textBoxExceptions = new System.Windows.Forms.TextBox();
            this.textBoxConnections = new System.Windows.Forms.TextBox();
            this.labelRecvMessages = new System.Windows.Forms.Label();
            this.labelTimeouts = new System.Windows.Forms.Label();
            this.labelExceptions = new System.Windows.Forms.Label();
            this.labelConnections = new System.Windows.Forms.Label();
            this.labelLogFile = new System.Windows.Forms.Label();
            this.line2 = new JaldeMex.DtmGuiLibrary.Heading();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.line1 = new JaldeMex.DtmGuiLibrary.Heading();
            this.dcComboBoxLogMode = new JaldeMex.DtmGuiLibrary.dcComboBoxLabel();
            this.labelSendMessages = new System.Windows.Forms.Label();
            this.dcTextBoxLogfile = new JaldeMex.DtmGuiLibrary.dcTextBox();
            this.timerUpdateCounter = new System.Windows.Forms.Timer(this.components);
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.LogFileWarning = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonReset
            // 
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // textBoxRecv
            // 
            resources.ApplyResources(this.textBoxRecv, "textBoxRecv");
            this.textBoxRecv.Name = "textBoxRecv";
            this.textBoxRecv.ReadOnly = true;
            this.textBoxRecv.TabStop = false;
            // 
            // textBoxSend
            // 
            resources.ApplyResources(this.textBoxSend, "textBoxSend");
            this.textBoxSend.Name = "textBoxSend";
            this.textBoxSend.ReadOnly = true;
            this.textBoxSend.TabStop = false;
            // 
            // textBoxTimeouts
            // 
            resources.ApplyResources(this.textBoxTimeouts, "textBoxTimeouts");
            this.textBoxTimeouts.Name = "textBoxTimeouts";
            this.textBoxTimeouts.ReadOnly = true;
            this.textBoxTimeouts.TabStop = false;
            // 
            // textBoxExceptions
            // 
            resources.ApplyResources(this.textBoxExceptions, "textBoxExceptions");
            this.textBoxExceptions.Name = "textBoxExceptions";
            this.textBoxExceptions.ReadOnly = true;
            this.textBoxExceptions.TabStop = false;
            // 
            // textBoxConnections
            // 
            resources.ApplyResources(this.textBoxConnections, "textBoxConnections");
            this.textBoxConnections.Name = "textBoxConnections";
            this.textBoxConnections.ReadOnly = true;
            this.textBoxConnections.TabStop = false;
            // 
            // labelRecvMessages
            // 
            resources.ApplyResources(this.labelRecvMessages, "labelRecvMessages");
            this.labelRecvMessages.Name = "labelRecvMessages";
            // 
            // labelTimeouts
            // 
            resources.ApplyResources(this.labelTimeouts, "labelTimeouts");
            this.labelTimeouts.Name = "labelTimeouts";
            // 
            // labelExceptions
            // 
            resources.ApplyResources(this.labelExceptions, "labelExceptions");
            this.labelExceptions.Name = "labelExceptions";
            // 
            // labelConnections
            // 
            resources.ApplyResources(this.labelConnections, "labelConnections");
            this.labelConnections.Name = "labelConnections";
            // 
            // labelLogFile
            // 
            resources.ApplyResources(this.labelLogFile, "labelLogFile");
            this.labelLogFile.Name = "labelLogFile";
            // 
            // line2
            // 
            resources.ApplyResources(this.line2, "line2");
            this.line2.Name = "line2";
            this.line2.TabStop = false;
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // line1
            // 
            resources.ApplyResources(this.line1, "line1");
            this.line1.Name = "line1";
            this.line1.TabStop = false;
            // 
            // dcComboBoxLogMode
            // 
            this.dcComboBoxLogMode.CustomFilter = null;
            this.dcComboBoxLogMode.EnableLabel = true;
            resources.ApplyResources(this.dcComboBoxLogMode, "dcComboBoxLogMode");
            this.dcComboBoxLogMode.MonitoringRefreshTime = System.TimeSpan.Parse("00:00:00");
            this.dcComboBoxLogMode.Name = "dcComboBoxLogMode";
            this.dcComboBoxLogMode.ParameterId = "P_LogMode_ID";
            this.dcComboBoxLogMode.Postfix = " : ";
            this.dcComboBoxLogMode.Prefix = null;
            // 
            // labelSendMessages
            // 
            resources.ApplyResources(this.labelSendMessages, "labelSendMessages");
            this.labelSendMessages.Name = "labelSendMessages";
            // 
            // dcTextBoxLogfile
            // 
            resources.ApplyResources(this.dcTextBoxLogfile, "dcTextBoxLogfile");
            this.dcTextBoxLogfile.ColumnStyleLabel = new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 0F);
            this.dcTextBoxLogfile.CustomFilter = null;
            this.dcTextBoxLogfile.EnableLabel = true;
            this.dcTextBoxLogfile.EnableTextBox = true;
            this.dcTextBoxLogfile.EnableUnit = true;
            this.dcTextBoxLogfile.IconWidth = 21F;
            this.dcTextBoxLogfile.LabelWidth = 0F;
            this.dcTextBoxLogfile.MonitoringRefreshTime = System.TimeSpan.Parse("00:00:00");
            this.dcTextBoxLogfile.Multiline = false;
            this.dcTextBoxLogfile.Name = "dcTextBoxLogfile";
            this.dcTextBoxLogfile.ParameterId = "P_LogFile_ID";
            this.dcTextBoxLogfile.Postfix = null;
            this.dcTextBoxLogfile.Prefix = null;
            this.dcTextBoxLogfile.ReadOnly = false;
            this.dcTextBoxLogfile.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dcTextBoxLogfile.TextBoxWidth = 45F;
            this.dcTextBoxLogfile.UnitWidth = 0F;
            // 
            // timerUpdateCounter
            // 
            this.timerUpdateCounter.Interval = 500;
            this.timerUpdateCounter.Tick += new System.EventHandler(this.timerUpdateCounter_Tick);
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // LogFileWarning
            // 
            resources.ApplyResources(this.LogFileWarning, "LogFileWarning");
            this.LogFileWarning.Name = "LogFileWarning";
            // 
            // PageRuntime
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.LogFileWarning);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.dcTextBoxLogfile);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.textBoxRecv);
            this.Controls.Add(this.textBoxSend);
            this.Controls.Add(this.textBoxTimeouts);
            this.Controls.Add(this.textBoxExceptions);
            this.Controls.Add(this.textBoxConnections);
            this.Controls.Add(this.labelRecvMessages);
            this.Controls.Add(this.labelTimeouts);
            this.Controls.Add(this.labelExceptions);
            this.Controls.Add(this.labelSendMessages);
            this.Controls.Add(this.labelConnections);
            this.Controls.Add(this.labelLogFile);
            this.Controls.Add(this.line2);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.line1);
            this.Controls.Add(this.dcComboBoxLogMode);
            this.Name = "PageRuntime";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
