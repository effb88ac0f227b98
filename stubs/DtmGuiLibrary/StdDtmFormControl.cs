// Stand-in for the DTM GUI library: the base of a DTM's screen (header, data manager, apply, help).
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ISFDTTEMPLATE4Lib;

namespace JaldeMex.DtmGuiLibrary
{
    /// <summary>A DTM's screen: a white header (panel1) above the screen's own content (panel3).</summary>
    public class StdDtmFormControl : UserControl
    {
        protected Panel panel1 = new Panel { Name = "panel1", Dock = DockStyle.Top, Height = 80, BackColor = Color.White };
        protected Panel panel3 = new Panel { Name = "panel3", Dock = DockStyle.Fill };
        protected PictureBox companyLogo = new PictureBox { Name = "companyLogo", Dock = DockStyle.Right, Width = 100, SizeMode = PictureBoxSizeMode.Zoom };
        protected PictureBox devicePicture = new PictureBox { Name = "devicePicture", Dock = DockStyle.Right, Width = 80, SizeMode = PictureBoxSizeMode.Zoom };
        protected PictureBox decriptionArea = new PictureBox { Name = "decriptionArea", Dock = DockStyle.Fill };
        protected Label labelDeviceNameAndType = new Label { Name = "labelDeviceNameAndType", Location = new Point(10, 10), AutoSize = true };
        protected Label labelDeviceDescription = new Label { Name = "labelDeviceDescription", Location = new Point(10, 34), AutoSize = true };
        protected Label labelDtmSpecificLine = new Label { Name = "labelDtmSpecificLine", Location = new Point(10, 54), AutoSize = true };

        public StdDtmFormControl(IRuntime runtime)
        {
            RuntimeInterface = runtime;
            if (runtime != null) DataManager = new DataManagement(runtime.GetDtmInterface() as IisFdtParameterHandler4);
            labelDeviceNameAndType.Font = new Font(Font.FontFamily, 10F, FontStyle.Bold);
            decriptionArea.Controls.AddRange(new Control[] { labelDeviceNameAndType, labelDeviceDescription, labelDtmSpecificLine });
            panel1.Controls.AddRange(new Control[] { decriptionArea, devicePicture, companyLogo });
            Controls.Add(panel3);
            Controls.Add(panel1);
        }

        public IRuntime RuntimeInterface { get; }
        public DataManagement DataManager { get; }
        public bool PreventFromUploadAndCompare { get; set; }
        public bool IsOnline { get; private set; }
        /// <summary>The screen's F1 help.</summary>
        public HelpProvider HelpProvider { get; } = new HelpProvider();

        /// <summary>Applies the changed parameters to the DTM; true when applied or nothing to apply.</summary>
        public virtual bool ApplyChanges()
        {
            bool applied = true;
            List<ParameterData> changed = DataManager?.GetChangedParameterData();
            if (changed?.Count > 0) DataManager.ApplyChanges(changed, out applied);
            return applied;
        }

        public virtual void OnlineStateChanged(bool online)
        {
            IsOnline = online;
        }

        /// <summary>The host's messages arrive here.</summary>
        public virtual void IisFdtActiveX4_ActiveXMessage(object message, object data)
        {
        }

        public void SetHelpFile(string path, HelpNavigator navigator, string topic)
        {
            HelpProvider.HelpNamespace = path;
            HelpProvider.SetHelpNavigator(this, navigator);
            HelpProvider.SetHelpKeyword(this, topic);
            HelpProvider.SetShowHelp(this, true);
        }

        /// <summary>Every dc control below the screen re-reads its texts.</summary>
        public bool UpdateLanguage()
        {
            UpdateTexts(this);
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) HelpProvider.Dispose();
            base.Dispose(disposing);
        }

        private static void UpdateTexts(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                (control as dc)?.UpdateLanguage();
                UpdateTexts(control);
            }
        }
    }
}
