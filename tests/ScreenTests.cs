/*
 * Opens the communication DTM screen and checks its header labels and its four tabs in order. It
 * checks that while open the DTM's GUI function is disabled and a global entry keyed by the
 * screen's _guid plus "DTM" exists. Closing the form re-enables the function and removes both the
 * DTM and DataManager entries.
 */
using System.Linq;
using System.Windows.Forms;
using ToolLib;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void Job1_OpenAndClose()
    {
        using (var screen = new ScreenHost())
        {
            var dtm = screen.Dtm;
            var guid = screen.Get<string>("_guid");
            var labels = ScreenHost.All<Label>(screen.Control).Select(l => l.Text).ToArray();
            Assert.Contains("Communication DTM", labels);
            Assert.Contains(dtm.GetDeviceTypeName() + " V" + dtm.GetDeviceTypeVersion(), labels);
            Assert.Equal(new[] { "Configuration", "Logging", "Address table", "Scan" },
                screen.Tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
            Assert.False(dtm.GuiFunctionEnabled);
            Assert.NotNull(GlobalDataManager.GetEntry(guid + "DTM"));

            screen.Form.Close();
            Assert.True(dtm.GuiFunctionEnabled);
            Assert.Null(GlobalDataManager.GetEntry(guid + "DTM"));
            Assert.Null(GlobalDataManager.GetEntry(guid + "DataManager"));
        }
    }
}
