namespace AddressTableLib
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Resources;
	using System.Collections;


	using JaldeMex.DtmGuiLibrary;
	using ToolLib;

	public class dcAddressTable : dc
	{
		/// <summary>
		/// Index of the DataGridViewCell for the instanceName
		/// </summary>
		public const int Index_InstanceName = 2;
		/// <summary>
		/// Index of the DataGridViewCell for the name
		/// </summary>
		public const int Index_Name = 3;
		/// <summary>
		/// Index of the DataGridViewCell for the vendor
		/// </summary>
		public const int Index_Vendor = 4;

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The grid that holds the rows and the change list.
		/// </summary>
		private AddressTableView dscAddressTable1;
		private JaldeMex.DtmGuiLibrary.dci dci1;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dcAddressTable));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dci1 = new JaldeMex.DtmGuiLibrary.dci();
            this.dscAddressTable1 = new AddressTableLib.AddressTableView(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dci1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dscAddressTable1)).BeginInit();
            this.SuspendLayout();
            // 
            // dci1
            // 
            this.dci1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dci1.BackgroundImage")));
            this.dci1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.dci1.ControlState = JaldeMex.DtmGuiLibrary.ControlState.Normal;
            this.dci1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dci1.ErrorItem = null;
            this.dci1.Location = new System.Drawing.Point(44, 104);
            this.dci1.Name = "dci1";
            this.dci1.ParameterDataState = JaldeMex.DtmGuiLibrary.ParameterDataState.NoError;
            this.dci1.Size = new System.Drawing.Size(21, 21);
            this.dci1.TabIndex = 1;
            this.dci1.TabStop = false;
            this.dci1.ToolTipState = JaldeMex.DtmGuiLibrary.ToolTipState.NoToolTip;
            this.dci1.Visible = false;
            // 
            // dscAddressTable1
            // 
            this.dscAddressTable1.AllowUserToAddRows = false;
            this.dscAddressTable1.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.dscAddressTable1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dscAddressTable1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dscAddressTable1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dscAddressTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dscAddressTable1.Location = new System.Drawing.Point(0, 0);
            this.dscAddressTable1.MultiSelect = false;
            this.dscAddressTable1.Name = "dscAddressTable1";
            this.dscAddressTable1.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            this.dscAddressTable1.RowHeadersVisible = false;
            this.dscAddressTable1.Size = new System.Drawing.Size(554, 405);
            this.dscAddressTable1.TabIndex = 0;
            this.dscAddressTable1.VirtualMode = true;
            // 
            // dcAddressTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dscAddressTable1);
            this.Controls.Add(this.dci1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "dcAddressTable";
            this.Size = new System.Drawing.Size(554, 405);
            ((System.ComponentModel.ISupportInitialize)(this.dci1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dscAddressTable1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion  

		/// <summary>
		/// Declares a new dcAddressTable instance
		/// </summary>
		public dcAddressTable()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Must be called before any other member, because the table's DataSet is created only
        /// there.
        /// </summary>
        public void Init(String addressTable, int protocolMode)
		{
			dscAddressTable1.Init(addressTable, protocolMode);
		}

		/// <summary>
		/// Adds a new scanned device to the address table
		/// </summary>
        public void AddEntry(String address, String name, String devicetag, String vendor, String sysTag, string state)
		{
			dscAddressTable1.AddEntry(address, name, devicetag, vendor,sysTag,state);
		}

		/// <summary>
		/// Removes a disappeared device from the address table
		/// </summary>
		public void RemoveEntry(String systemTag)
		{
			dscAddressTable1.RemoveEntry(systemTag);
		}

		/// <summary>
		/// Removes all entries from the address table
		/// </summary>
		public void Clear()
		{
			dscAddressTable1.Clear();
		}

		/// <summary>
		/// Changes an existing entry in the address table
		/// </summary>
		public void ChangeEntry(String systemTag, String id, String tag, String name, string state)
		{
			dscAddressTable1.ChangeEntry(systemTag, id, tag, name,state);
		}

		/// <summary>
		/// Returns a hash table containing all changed entries
		/// </summary>
		public Hashtable GetChangedEntries()
		{
			return dscAddressTable1.ChangedEntries;
		}

		/// <summary>
		/// Returns info string containing the name
		/// </summary>
		public string GetDtmInfo(string systemTag)
		{
            // Returns only the name column. A system tag that is not found gives a null row and
            // throws.
			System.Data.DataRow row = dscAddressTable1.GetRowBySystemtag(systemTag);
			return (string)row[Index_Name];
		}

		/// <summary>
		/// Removes all entries from the change list
		/// </summary>
		public void ResetChanges()
		{
			// Clears the change list and then puts every row's icon back to no_value.
			dscAddressTable1.ChangedEntries.Clear();
			dscAddressTable1.ResetEntries();
		}

		/// <summary>
		/// Removes one entry from the change list
		/// </summary>
		public void ResetChangedEntry(String systemTag)
		{
			// The system tag must be in the change list, or entry is null and the cast below
			// throws.
			ArrayList entry = (ArrayList)dscAddressTable1.ChangedEntries[systemTag];
			String originalAddress = (String)entry[2];
			// Puts back the address stored at index 2 of the change entry.
			dscAddressTable1.ChangeEntry(systemTag, originalAddress);

		}

		public override void UpdateLanguage()
		{
			// Enabled follows the access rights taken from parameterData; the base language update
			// runs only when parameterData is set.
			this.Enabled = dc.CalculateEnableForAccess(parameterData); 
			if (parameterData!=null) base.UpdateLanguage();
		}

	}
}
