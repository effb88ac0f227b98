using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using AddressTableLib;
using JaldeMex.DtmGuiLibrary;
using Stubs.Hosts;
using ToolLib;

namespace EtherNetIPExample
{
  /// <summary>
  /// The address table library's example: plays a communication DTM screen's part for
  /// PageAddressTable in one mode. The stand-in frame holds the mode's devices; Apply writes each
  /// changed entry to the console (system tag, new address, original address) and resets the changes.
  /// </summary>
  public class AddressTableForm : Form
  {
    /// <summary>The modes by their command line names, with the devices the frame holds for each.</summary>
    public static readonly Dictionary<string, (int Mode, string[] Devices)> Modes = new Dictionary<string, (int, string[])>
    {
      { "CANopen", (ProtocolMode.CANopen, new[] { "CANopen1", "CANopen2" }) },
      { "MBSL", (ProtocolMode.MBSL, new[] { "ModbusSerial1", "ModbusSerial2" }) },
      { "MBTCP", (ProtocolMode.MBTCP, new[] { "ModbusTCP1" }) },
    };

    /// <summary>The caller's page, as PanelAddressTable: keeps the table it is given to store.</summary>
    public class Page : PageAddressTable
    {
      public string Stored;
      public override void StoreAddressResults(string addressTable) => Stored = addressTable;
    }

    public readonly Page Table = new Page { Dock = DockStyle.Fill };
    public readonly Button ApplyButton = new Button { Text = "Apply", Dock = DockStyle.Bottom };

    /// <summary>Sets the entries EtherNetIP.Init sets for the page; the page is rebuilt from the frame once the window loads.</summary>
    public AddressTableForm(int mode, params string[] devices)
    {
      var dtm = new CommDtm();
      foreach (string device in devices)
      {
        dtm.Frame.AddChild(StandIn.LoadDevice(device));
      }
      string guid = Guid.NewGuid().ToString();
      GlobalDataManager.SetEntry(guid + "FdtContainer", dtm.Frame);
      GlobalDataManager.SetEntry(guid + "ChannelPath", dtm.Frame.ChannelPath);
      GlobalDataManager.SetEntry(guid + "Systemtag", dtm.SystemTag);
      GlobalDataManager.SetEntry(guid + "DataManager", new DataManagement(dtm));
      ApplyButton.Click += (s, e) =>
      {
        foreach (DictionaryEntry entry in Table.GetChangedEntries())
        {
          var values = (ArrayList)entry.Value;
          Console.WriteLine("{0} {1} {2}", entry.Key, values[0], values[2]);
        }
        Table.ResetChanges();
      };

      Text = "Address table";
      ClientSize = new System.Drawing.Size(700, 400);
      Controls.Add(Table);
      Controls.Add(ApplyButton);
      Load += (s, e) => Table.Init(guid, false, mode);
      FormClosed += (s, e) => GlobalDataManager.RemoveEntriesStartingWithId(guid);
    }
  }
}
