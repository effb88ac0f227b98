/*
 * Both methods look up the channel in GlobalDataManager under this page's guid followed by
 * "CommChannel", and do nothing if no entry of the expected interface is found. Apply sends the
 * first item of each changed entry as the new address for its system tag.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using ETHERNETIPCOMMDTMLib;
using ToolLib;
using AddressTableLib;

namespace EtherNetIPCommGUI
{
	// The address table page of the screen: sends the changed addresses to the channel on Apply
	// and stores a rebuilt table in it.
	public class PanelAddressTable : PageAddressTable
	{
		public PanelAddressTable()
		{
			InitializeComponent();

		}


		/* Public methods */

		public bool Apply()
		{
			// Stays false if the channel is missing or any call throws; becomes true even when no
			// entries changed.
			bool updated = false;
			try 
			{
				IEtherNetIPCommChannel pCommChannel = GlobalDataManager.GetEntry(guid+"CommChannel") as IEtherNetIPCommChannel;

				if (pCommChannel != null)
				{
					Hashtable updateTable = GetChangedEntries();
					if (updateTable.Count > 0)
					{
						IDictionaryEnumerator enumerator = updateTable.GetEnumerator();
						while( enumerator.MoveNext() ) 
						{
							ArrayList entry = (ArrayList) enumerator.Value;
							String systemTag = enumerator.Key.ToString();
							String newAddress = (String) entry[0];

							pCommChannel.SetChildDeviceAddress(systemTag, newAddress);
						}
						// Reached only after every address was sent; an exception partway skips
						// it, so the pending changes are kept.
						ResetChanges();
					}
					updated = true;
				}
			}
			catch (Exception) 
			{
			}
			return updated;

		}


		// overridden methods from PageAddressTable
		public override void StoreAddressResults(string addressTable)
		{
			IEtherNetIPCommChannel pCommChannel = GlobalDataManager.GetEntry(guid+"CommChannel") as IEtherNetIPCommChannel;
			if (pCommChannel != null)
			{
				// Gets the address table string unchanged.
				pCommChannel.InitAddressTable(addressTable);
			}
		}


		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelAddressTable));
			this.SuspendLayout();
			// 
			// PanelAddressTable
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.DoubleBuffered = true;
			this.Name = "PanelAddressTable";
			this.ResumeLayout(false);

		}

	}
}
