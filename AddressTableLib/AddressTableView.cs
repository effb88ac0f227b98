/*
 * Shows a device address table in a DataGridView bound to a one-table DataSet, and records the
 * addresses the user edits. Init must run first: it builds the seven columns whose order the
 * Index_ constants name, sets the address bound and editor per protocol mode, and loads rows from
 * the Device elements of an XML string. For CANopen and MBSL a key filter lets only digits and
 * backspace through and checks the resulting text against min and max; the TCP modes use
 * AddressCellTcp instead. CellBeginEdit and CellEndEdit fill listChanged, which the two-argument
 * ChangeEntry and callers of ChangedEntries read and clear.
 */
namespace AddressTableLib
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Xml;
	using System.Collections;
	using System.Data;
	using ToolLib;

	

	public class AddressTableView : DataGridView
	{
		/// <summary>
		/// Index of the DataGridViewCell for the icon
		/// </summary>
		public const int Index_Icon = 0;
		/// <summary>
		/// Index of the DataGridViewCell for the address
		/// </summary>
		public const int Index_Address = 1;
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
		/// <summary>
		/// Index of the DataGridViewCell for the systemtag
		/// </summary>
		public const int Index_Systemtag = 5;
		/// <summary>
		/// Index of the DataGridViewCell for the state (Online/Offline)
		/// </summary>
		public const int Index_State = 6;

		/// <summary>
		/// Holds the single table the grid is bound to; it is null until Init runs, so every member
		/// that reads its table needs Init first.
		/// </summary>
		private DataSet data;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Upper bound for typed addresses. It is 255 unless Init lowers it for CANopen (126) or
		/// MBSL (247), and only the key filter reads it, together with min.
		/// </summary>
		private int max = 255;
		const int min = 1;
		/// <summary>
		/// Keyed by system tag; AddressTableView_CellEndEdit describes the value layout.
		/// </summary>
		private Hashtable listChanged = new Hashtable();
		/// <summary>
		/// Address of the edited row as it was when the current edit began.
		/// </summary>
		private String addressBeforeEdit;
		bool isAscending = true;

		/// <summary>
		/// Declares a new AddressTableView
		/// </summary>
		public AddressTableView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Declares a new AddressTableView and adds it to the container
		/// </summary>
		public AddressTableView(System.ComponentModel.IContainer container)
		{
			// Adding the grid to the container lets the container dispose it along with its other
			// components.
			container.Add(this);
			InitializeComponent();
		}

        public void Init(String addressTable, int protocolMode)
		{
			data = new DataSet();
			DataTable table = new DataTable();

			// Columns are added in the order of the Index_ constants, so changing one means
			// changing the other.
			table.Columns.Add(" ", typeof(Icon));
			table.Columns.Add(LocalizedStrings.Address);
			table.Columns.Add(LocalizedStrings.InstanceName);
			table.Columns.Add(LocalizedStrings.Name);
			table.Columns.Add(LocalizedStrings.Vendor);
			table.Columns.Add("Systemtag");
			table.Columns.Add("State", typeof(Icon));
			data.Tables.Add(table);
			// Binding generates the grid's columns from the table, so the Columns[...] settings
			// below need this line first.
			this.DataSource = data.Tables[0];
			
			Columns[Index_Icon].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
			Columns[Index_Icon].ReadOnly = true;
			Columns[Index_Icon].CellTemplate.Style.BackColor = Color.FromKnownColor(KnownColor.Control);
			Columns[Index_Icon].SortMode = DataGridViewColumnSortMode.Programmatic;
			Columns[Index_Icon].Visible = true;
			Columns[Index_Icon].Selected = false;

			// Automatic sorting sorts the address as text, e.g. "10" before "9"; the integer modes
			// below leave it to the header click handler, which sorts numerically.
			Columns[Index_Address].SortMode = DataGridViewColumnSortMode.Automatic;
			Columns[Index_Address].Selected = false;
			Columns[Index_Address].Resizable = DataGridViewTriState.True;

			object obj;
			// For any other protocolMode value, the address keeps the default cell with no key
			// filter, and max stays 255.
			switch(protocolMode)
			{
				case ProtocolMode.CANopen :
					Columns[Index_Address].Width = 50;
					max = 126;
					Columns[Index_Address].SortMode = DataGridViewColumnSortMode.Programmatic;
					this.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(AddressTableView_EditingControlShowing);
					break;
				case ProtocolMode.MBSL :
					Columns[Index_Address].Width = 50;
					max = 247;
					Columns[Index_Address].SortMode = DataGridViewColumnSortMode.Programmatic;
					// When this global entry is present and true, the MBSL bound goes back to 255.
					obj = ToolLib.GlobalDataManager.GetEntry("SkipAddressRangeCheck");
					if(obj != null)
					{
						if((bool)obj)
						{
							max = 255;
						}
					}
					this.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(AddressTableView_EditingControlShowing);
					break;
				case ProtocolMode.MBTCP :
				case ProtocolMode.EtherNetIP :
					// The TCP modes edit the address with AddressCellTcp's editor and attach no
					// key filter, so max is not applied.
					Columns[Index_Address].CellTemplate = new AddressCellTcp();
					Columns[Index_Address].Width = 100;
					break;
			}

			Columns[Index_InstanceName].ReadOnly = true;
			Columns[Index_InstanceName].SortMode = DataGridViewColumnSortMode.Automatic;
			Columns[Index_InstanceName].Selected = false;

			Columns[Index_Name].ReadOnly = true;
			Columns[Index_Name].SortMode = DataGridViewColumnSortMode.Automatic;
			Columns[Index_Name].Selected = false;

			Columns[Index_Vendor].ReadOnly = true;
			Columns[Index_Vendor].SortMode = DataGridViewColumnSortMode.Automatic;
			Columns[Index_Vendor].Selected = false;

			Columns[Index_Systemtag].ReadOnly = true;
			Columns[Index_Systemtag].SortMode = DataGridViewColumnSortMode.Automatic;
			Columns[Index_Systemtag].Visible = false;
			Columns[Index_Systemtag].Selected = false;

			Columns[Index_State].ReadOnly = true; 
			Columns[Index_State].SortMode = DataGridViewColumnSortMode.NotSortable;
			Columns[Index_State].Visible = false;
			Columns[Index_State].Selected = false;

			// Malformed XML throws here, after the columns are set up but before any row is added.
			XmlDocument xmlDoc = new XmlDocument(); 
			xmlDoc.LoadXml(addressTable);
			// GetElementsByTagName finds Device elements at any depth, in document order.
			XmlNodeList deviceList = xmlDoc.GetElementsByTagName("Device");
			foreach(XmlNode device in deviceList)
			{
				// SelectSingleNode returns null for a missing child, so a Device that lacks any of
				// these six elements throws here, outside the try.
				String name = device.SelectSingleNode("Name").InnerText;
				String devicetag = device.SelectSingleNode("DeviceTag").InnerText;
				String address = device.SelectSingleNode("Address").InnerText;
				String vendor = device.SelectSingleNode("Vendor").InnerText;
				String sysTag = device.SelectSingleNode("Systemtag").InnerText;
				String state = device.SelectSingleNode("State").InnerText;
				try
				{
					// An exception from AddEntry is swallowed, and that device is left out of the
					// table.
					AddEntry(address, name, devicetag,vendor, sysTag,state);
				}
				catch( Exception e)
				{
				}
			}
			this.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(AddressTableView_ColumnHeaderMouseClick);
		}

		private void AddressTableView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			// The cast relies on the text box editor of the default address cell, the only
			// editable column in the CANopen and MBSL modes.
			TextBox  textbox = (TextBox)e.Control;
			// The grid reuses its editing control, so the handler is removed before being added,
			// which keeps it attached only once.
			textbox.KeyPress -= new KeyPressEventHandler(tb_KeyPress);
			textbox.KeyPress += new KeyPressEventHandler(tb_KeyPress);
			//Hide cut and paste menu items.
			if(textbox.ContextMenuStrip == null) textbox.ContextMenuStrip = new ContextMenuStrip();
		}

		private void tb_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Setting Handled drops the character, so a refused key never reaches the text box.
			e.Handled = !IsInputValid(e.KeyChar, (TextBox)sender);
		}

		private bool IsInputValid(Char c, TextBox textbox) 
		{
			// Character code 8 is backspace; any other character that is not a digit is refused.
			if((c!=8) && (!Char.IsDigit(c))) return false;
			if (c != 8)
			{
				String s;
				// The candidate text is what the box would hold after the key: the selection
				// replaced by the digit, or the digit inserted at the caret. With "12" and the
				// caret at the end, typing 7 gives "127"; with the "1" of "12" selected, typing 9
				// gives "92".
				if(textbox.SelectedText.Length > 0)
				{
					s = textbox.Text.Remove(textbox.SelectionStart, textbox.SelectedText.Length).Insert(textbox.SelectionStart, String.Empty + c);
				}
				else
				{
					s = textbox.Text.Insert(textbox.SelectionStart, "" + c);
				}
				// The candidate text goes to Tools.IsValueInRange with min and max, and a false
				// result refuses the digit.
				if (!Tools.IsValueInRange(s, min, max)) return false;
			}
			//Backspace is allowed if not the whole text is selected and more than one character is present
			else
			{
				// Refusing these cases keeps at least one character, so backspace cannot empty the
				// box. In an empty box, SelectedText and Text are both empty, so backspace is
				// refused there too.
				if(textbox.SelectedText.Equals(textbox.Text) || textbox.Text.Length == 1) return false;
				else return true;
			}
			return true;
		}

		private void AddressTableView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			// TCP addresses are left to the grid's automatic sorting; integer addresses go through
			// SortIntAddresses.
			if(e.ColumnIndex == Index_Address && !(Columns[Index_Address].CellTemplate is AddressCellTcp))
			{
				SortIntAddresses(isAscending);
			}
		}

		/// <summary>
		/// Bubble-sorts the rows by address parsed as an integer. Each pass moves the largest
		/// remaining value (the smallest when descending) to the end of the unsorted part, which
		/// then shrinks by one. An address that is not an integer makes Int32.Parse throw. With
		/// zero or one row, count drops to -1 or 0 and the loop ends. The parameter shadows the
		/// field of the same name.
		/// </summary>
		public void SortIntAddresses(bool isAscending)
		{
			int count = data.Tables[0].Rows.Count;
			do
			{
				// For addresses 3,1,2 ascending, the pass with count 2 gives 1,3,2 and then 1,2,3;
				// with count 1 nothing moves, and the loop stops.
				count--;
				for(int i = 0; i < count; i++) 
				{	
					DataRow currRow = data.Tables[0].Rows[i];
					DataRow nextRow  =data.Tables[0].Rows[i+1];
					int currValue = Int32.Parse((String)currRow[Index_Address]);
					int nextValue = Int32.Parse((String)nextRow[Index_Address]);
					// Rows out of order are swapped: the greater first when isAscending is false.
					if(currValue != nextValue)
					{
						// Equal addresses never reach this test, so rows that share an address
						// keep their relative order.
						if(isAscending == (currValue > nextValue))
						{
							// The swap copies all seven columns of both rows into new rows, so a
							// column added in Init must be copied here as well.
							DataRow swapRow = data.Tables[0].NewRow();
							swapRow[Index_Icon] = nextRow[Index_Icon];
							swapRow[Index_Address] = nextRow[Index_Address];
							swapRow[Index_InstanceName] = nextRow[Index_InstanceName];
							swapRow[Index_Name] = nextRow[Index_Name];
							swapRow[Index_Vendor] = nextRow[Index_Vendor];
							swapRow[Index_Systemtag] = nextRow[Index_Systemtag];
							swapRow[Index_State] = nextRow[Index_State];
								
							DataRow saveRow = data.Tables[0].NewRow();
							saveRow[Index_Icon] = currRow[Index_Icon];
							saveRow[Index_Address] = currRow[Index_Address];
							saveRow[Index_InstanceName] = currRow[Index_InstanceName];
							saveRow[Index_Name] = currRow[Index_Name];
							saveRow[Index_Vendor] = currRow[Index_Vendor];
							saveRow[Index_Systemtag] = currRow[Index_Systemtag];
							saveRow[Index_State] = currRow[Index_State];

							// Once currRow is removed, nextRow sits at index i, so both removals
							// come before the inserts at i and i+1.
							data.Tables[0].Rows.Remove(currRow);
							data.Tables[0].Rows.Remove(nextRow);
							data.Tables[0].Rows.InsertAt (swapRow, i);
							data.Tables[0].Rows.InsertAt (saveRow, i+1);
						}
					}
						
				}
			}while (count > 1); 
		}

		public DataSet Data
		{
			get{ return data; }
		}

		/// <summary>
		/// This is the live change list, so a caller that clears it also clears the grid's own
		/// record.
		/// </summary>
		public Hashtable ChangedEntries
		{
			get{return listChanged;}
		}

		public void ResetEntries()
		{
			int rowCount = data.Tables[0].Rows.Count;
			// Every row's icon goes back to no_value; the change list itself is not touched.
			Icon no_value_icon = LocalizedStrings.no_value;
			for(int i = 0; i < rowCount; i++)
			{
				DataRow row = data.Tables[0].Rows[i];
				row[Index_Icon] = no_value_icon;
			}
			this.Refresh();
		}

		/// <summary>
		/// Rows are appended at the end without sorting. State gets the connected icon only when it
		/// compares equal to "Online", and the no_connection icon otherwise.
		/// </summary>
		internal void AddEntry(String id, String name, String devicetag, String vendor, String sysTag, string state)
		{
			Icon no_value_icon = LocalizedStrings.no_value;
			DataRow row = data.Tables[0].NewRow();
			row[Index_Icon] = no_value_icon;
			row[Index_Address] = id;
			row[Index_Name] = name;
			row[Index_InstanceName] = devicetag;
			row[Index_Vendor] = vendor;
			row[Index_Systemtag] = sysTag;
			if(state.CompareTo("Online")==0)
			{
				row[Index_State] = LocalizedStrings.connected;
			}
			else
			{
				row[Index_State] = LocalizedStrings.no_connection;
			}
			
			data.Tables[0].Rows.Add(row);
		}

		internal void RemoveEntry(String systemTag)
		{
			DataRow row = GetRowBySystemtag(systemTag);
			// An unknown system tag does nothing.
			if( row != null) row.Delete();
		}


		/// <summary>
		/// Here id goes to the address and tag to the instance name. The icon and the change list
		/// are left as they are, and an unknown system tag does nothing.
		/// </summary>
		internal void ChangeEntry(String systemTag, String id, String tag, String name, string state)
		{
			DataRow row = GetRowBySystemtag(systemTag);
			if( row != null)
			{
				row[Index_Address] = id;
				row[Index_InstanceName] = tag;
				row[Index_Name] = name;
				if(state.CompareTo("Online")==0)
				{
					row[Index_State] = LocalizedStrings.connected;
				}
				else
				{
					row[Index_State] = LocalizedStrings.no_connection;
				}
			}
		}

		/// <summary>
		/// Puts the address back into the row and drops the row from the change list.
		/// </summary>
		internal void ChangeEntry(String systemTag, String address)
		{
			// There is no null check here, so an unknown system tag throws.
			DataRow row = GetRowBySystemtag(systemTag);
			row[Index_Address] = address;
			row[Index_Icon] = LocalizedStrings.no_value;
			listChanged.Remove(systemTag);
		}

		private void AddressTableView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			// The value comes from the address cell of the edited row, whichever column began the
			// edit.
			addressBeforeEdit = (String)Rows[e.RowIndex].Cells[Index_Address].Value;
		}

		/// <summary>
		/// Records a user's edit of an address: system tag -> { new address, instance name, address
		/// before the first edit }; editing back to that address drops the entry.
		/// </summary>
		private void AddressTableView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex != Index_Address) return;
			DataGridViewCellCollection cells = Rows[e.RowIndex].Cells;
			String sysTag = (String)cells[Index_Systemtag].Value;
			String address = (String)cells[Index_Address].Value;
			ArrayList entry = (ArrayList)listChanged[sysTag];
			// If address "5" is edited to "7", there is no entry yet, so original is "5" and the
			// entry becomes {"7", instance name, "5"}. A later edit to "9" keeps "5" from
			// entry[2], and editing back to "5" removes the entry. Addresses compare as strings,
			// so "05" counts as a change.
			String original = entry != null ? (String)entry[2] : addressBeforeEdit;
			if (address == original)
			{
				listChanged.Remove(sysTag);
				cells[Index_Icon].Value = LocalizedStrings.no_value;
			}
			else
			{
				listChanged[sysTag] = new ArrayList { address, cells[Index_InstanceName].Value, original };
				cells[Index_Icon].Value = LocalizedStrings.value_changed;
			}
		}

		/// <summary>
		/// Scans in the current row order: the first row with an equal system tag wins, and null
		/// means no row matched.
		/// </summary>
		public DataRow GetRowBySystemtag(String systemTag)
		{
			foreach(DataRow row in data.Tables[0].Rows)
			{
				String currSystemTag = (String) row[Index_Systemtag];
				if(currSystemTag.Equals(systemTag)) return row;
			}
			return null;
		}

		/// <summary>
		/// Runs the same scan as GetRowBySystemtag but returns the address text, or null.
		/// </summary>
		public string GetAddressBySystemtag(String systemTag)
		{
			foreach(DataRow row in data.Tables[0].Rows)
			{
				String currSystemTag = (String) row[Index_Systemtag];
				if(currSystemTag.Equals(systemTag)) return (String) row[Index_Address];
			}
			return null;
		}

		public void Clear()
		{
			// Only the rows are removed; listChanged keeps its entries.
			data.Tables[0].Rows.Clear();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// AddressTableView
			// 
			this.AllowUserToAddRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.MultiSelect = false;
			this.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
			this.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.AddressTableView_CellBeginEdit);
			this.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.AddressTableView_CellEndEdit);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
