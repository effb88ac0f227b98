using System.Linq;
using System.Windows.Forms;
using EtherNetIPCommGUI;
using Stubs.Hosts;
using ToolLib;
using Xunit;

public class ScreenTests
{
    static T[] All<T>(Control c) where T : Control =>
        c.Controls.Cast<Control>().SelectMany(x => (x is T t ? new[] { t } : new T[0]).Concat(All<T>(x))).ToArray();

    [Fact]
    public void Job1_OpenAndClose()
    {
        var dtm = StandIn.Create();
        var screen = new EtherNetIP(dtm) { Dock = DockStyle.Fill };
        dtm.Screen = screen;
        var guid = (string)typeof(EtherNetIP).GetField("_guid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(screen);
        using (var form = new Form())
        {
            form.Controls.Add(screen);
            form.Show();
            var labels = All<Label>(screen).Select(l => l.Text).ToArray();
            Assert.Contains("Communication DTM", labels);
            Assert.Contains(dtm.GetDeviceTypeName() + " V" + dtm.GetDeviceTypeVersion(), labels);
            Assert.Equal(new[] { "Configuration", "Logging", "Address table", "Scan" },
                All<TabControl>(screen)[0].TabPages.Cast<TabPage>().Select(p => p.Text));
            Assert.False(dtm.GuiFunctionEnabled);
            Assert.NotNull(GlobalDataManager.GetEntry(guid + "DTM"));

            screen.Dispose();
            Assert.True(dtm.GuiFunctionEnabled);
            Assert.Null(GlobalDataManager.GetEntry(guid + "DTM"));
            Assert.Null(GlobalDataManager.GetEntry(guid + "DataManager"));
        }
    }
}
