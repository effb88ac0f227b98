using System;
using System.Windows.Forms;
using Stubs.Hosts;

namespace EtherNetIPExample
{
  /// <summary>
  /// The start: plays the FDT frame's part. Builds the stand-in DTM, frame and devices and shows
  /// the EtherNetIP screen with the frame's Apply button and an Online check box.
  /// Argument: the user level (default 3).
  /// </summary>
  static class Program
  {
    [STAThread]
    static void Main(string[] args)
    {
      Application.EnableVisualStyles();
      var dtm = StandIn.Create();
      if (args.Length > 0)
      {
        dtm.UserLevel = int.Parse(args[0]);
      }

      var screen = new EtherNetIPCommGUI.EtherNetIP(dtm) { Dock = DockStyle.Fill };
      dtm.Screen = screen;
      var apply = new Button { Text = "Apply", Dock = DockStyle.Right };
      apply.Click += (s, e) => screen.ApplyChanges();
      var online = new CheckBox { Text = "Online", Dock = DockStyle.Left };
      online.CheckedChanged += (s, e) => screen.OnlineStateChanged(online.Checked);
      var bar = new Panel { Dock = DockStyle.Bottom, Height = 32, Padding = new Padding(4) };
      bar.Controls.Add(online);
      bar.Controls.Add(apply);

      var form = new Form { Text = "EtherNet/IP communication DTM", ClientSize = new System.Drawing.Size(700, 560) };
      form.Controls.Add(screen);
      form.Controls.Add(bar);
      form.FormClosed += (s, e) => screen.Dispose();
      Application.Run(form);
    }
  }
}
