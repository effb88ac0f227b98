using System;
using System.Windows.Forms;
using Stubs.Hosts;

namespace EtherNetIPExample
{
  /// <summary>
  /// The start: plays the FDT frame's part. Builds the stand-in DTM, frame and devices and shows
  /// the EtherNetIP screen with the frame's Apply button and an Online check box.
  /// Argument: the user level (default 3), or CANopen, MBSL or MBTCP for the address table
  /// library's example (AddressTableForm) in that mode.
  /// </summary>
  static class Program
  {
    [STAThread]
    static void Main(string[] args)
    {
      Application.EnableVisualStyles();
      if (args.Length > 0 && AddressTableForm.Modes.TryGetValue(args[0], out var example))
      {
        Application.Run(new AddressTableForm(example.Mode, example.Devices));
        return;
      }
      var dtm = StandIn.Create();
      if (args.Length > 0)
      {
        dtm.UserLevel = int.Parse(args[0]);
      }
      Application.Run(new HostForm(dtm));
    }
  }

  /// <summary>
  /// The frame's window around the screen: Apply calls ApplyChanges, Online calls
  /// OnlineStateChanged, and closing the window disposes the screen.
  /// </summary>
  public class HostForm : Form
  {
    public readonly EtherNetIPCommGUI.EtherNetIP Screen;
    public readonly Button ApplyButton = new Button { Text = "Apply", Dock = DockStyle.Right };
    public readonly CheckBox OnlineBox = new CheckBox { Text = "Online", Dock = DockStyle.Left };

    public HostForm(CommDtm dtm)
    {
      Screen = new EtherNetIPCommGUI.EtherNetIP(dtm) { Dock = DockStyle.Fill };
      dtm.Screen = Screen;
      ApplyButton.Click += (s, e) => Screen.ApplyChanges();
      OnlineBox.CheckedChanged += (s, e) => Screen.OnlineStateChanged(OnlineBox.Checked);
      var bar = new Panel { Dock = DockStyle.Bottom, Height = 32, Padding = new Padding(4) };
      bar.Controls.Add(OnlineBox);
      bar.Controls.Add(ApplyButton);

      Text = "EtherNet/IP communication DTM";
      ClientSize = new System.Drawing.Size(700, 560);
      Controls.Add(Screen);
      Controls.Add(bar);
      FormClosed += (s, e) => Screen.Dispose();
    }
  }
}
