using System;
using System.Windows.Forms;

namespace AddressTableLib
{
    /// <summary>
    /// Strip shown above the address table while it is rebuilt: progress bar, info text and a
    /// Cancel button.
    /// </summary>
    public class PanelAddressTableUpdate : UserControl
    {
        private ProgressBar progressBar1 = new ProgressBar();
        private Label labelInfo = new Label();
        private Button buttonCancel = new Button();

        /// <summary>
        /// Raised when the user presses Cancel; the button stays disabled until EnableCancelButton.
        /// </summary>
        public event EventHandler CancelPressed;

        public PanelAddressTableUpdate()
        {
            progressBar1.Dock = DockStyle.Top;
            labelInfo.Dock = DockStyle.Fill;
            buttonCancel.Dock = DockStyle.Right;
            buttonCancel.Text = "Cancel";
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            // Docking runs from the last control added: the button takes the right side first.
            Controls.AddRange(new Control[] { labelInfo, progressBar1, buttonCancel });
        }

        public void UpdateInformation(int percent, string info)
        {
            progressBar1.Value = percent;
            labelInfo.Text = info;
        }

        /// <summary>
        /// Makes the Cancel button usable again; may be called from the worker thread, and does
        /// nothing there once the strip's window is gone (the screen was closed).
        /// </summary>
        public void EnableCancelButton()
        {
            if (!InvokeRequired)
                buttonCancel.Enabled = true;
            else if (IsHandleCreated)
                Invoke(new MethodInvoker(EnableCancelButton));
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            buttonCancel.Enabled = false;
            if (CancelPressed != null) CancelPressed(this, EventArgs.Empty);
        }
    }
}
