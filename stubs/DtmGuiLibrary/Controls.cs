// Stand-in for the DTM GUI library: the data-connected controls (dc...), the state icon and the heading.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JaldeMex.DtmGuiLibrary
{
    /// <summary>Base of the controls that show and edit one DTM parameter.</summary>
    public class dc : UserControl
    {
        private ParameterData data;
        private bool busy;
        private string tooltipText;
        private readonly ToolTip toolTip = new ToolTip();
        /// <summary>Shows the message of a StatesOverride; the subclasses place it.</summary>
        protected readonly dci icon = new dci();

        public string ParameterId { get; set; }
        public CustomDataFilter CustomFilter { get; set; }
        public TimeSpan MonitoringRefreshTime { get; set; }
        public string Prefix { get; set; }
        public string Postfix { get; set; }

        /// <summary>Raised after a value is shown or changed by the user; a non-null result shows its message.</summary>
        public event DtmControlEventHandler OnControlEvent;

        /// <summary>The parameter of ParameterId, bound through the StdDtmFormControl that holds the control.</summary>
        protected ParameterData parameterData
        {
            get
            {
                if (data == null)
                {
                    Control form = Parent;
                    while (form != null && !(form is StdDtmFormControl)) form = form.Parent;
                    DataManagement manager = (form as StdDtmFormControl)?.DataManager;
                    if (manager != null && manager.GetParameterData(ParameterId, out data))
                    {
                        data.Changed += OnDataChanged;
                        CustomFilter?.SetDataConnector(data);
                    }
                }
                return data;
            }
        }

        /// <summary>The label that shows Prefix + parameter label + Postfix, if any.</summary>
        protected virtual Label Caption => null;

        public static bool CalculateEnableForAccess(ParameterData data)
        {
            return data == null || !data.IsReadOnly;
        }

        public virtual void UpdateLanguage()
        {
            if (Caption != null && parameterData != null) Caption.Text = Prefix + parameterData.Label + Postfix;
        }

        /// <summary>Shows the current value (enum controls reload their entries first).</summary>
        public void UpdateValue()
        {
            if (parameterData == null) return;
            string value = parameterData.GetControlString();
            busy = true;
            try
            {
                ShowValue(value);
            }
            finally
            {
                busy = false;
            }
            if (tooltipText != null) SetTooltipText(tooltipText);
            RaiseControlEvent(value);
        }

        public void SetTooltipText(string text)
        {
            tooltipText = text;
            SetToolTip(this, text);
        }

        protected virtual void ShowValue(string value)
        {
        }

        /// <summary>The user changed the value: write it as an edit and raise OnControlEvent.</summary>
        protected void UserChanged(string value)
        {
            if (busy || parameterData == null) return;
            busy = true;
            parameterData.SetControlString(value);
            busy = false;
            RaiseControlEvent(value);
        }

        /// <summary>The enum entries: the filter's enum datatype when there is one, else the parameter's.</summary>
        protected void GetEnumEntries(out string[] values, out string[] labels)
        {
            if (CustomFilter?.GetComplexDatatype() is DatatypeDescriptorEnum type)
            {
                values = type.Values;
                labels = type.Labels;
            }
            else if (!parameterData.GetEnumEntries(out values, out labels))
            {
                values = labels = new string[0];
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UpdateValue();
            UpdateLanguage();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (data != null) data.Changed -= OnDataChanged;
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        private void OnDataChanged(object sender, EventArgs e)
        {
            if (!busy) UpdateValue();
        }

        private void RaiseControlEvent(string value)
        {
            if (OnControlEvent == null) return;
            StatesOverride states = OnControlEvent(this, new DtmEventArg(true, value));
            icon.ErrorItem = states == null ? null : new ErrorItem(states.Message);
            icon.ControlState = states?.ControlState ?? ControlState.Normal;
            icon.ToolTipState = states?.ToolTipState ?? ToolTipState.NoToolTip;
            icon.ParameterDataState = states?.ParameterDataState ?? ParameterDataState.NoError;
            icon.Visible = states != null;
            toolTip.SetToolTip(icon, states?.Message);
        }

        private void SetToolTip(Control control, string text)
        {
            if (control != icon) toolTip.SetToolTip(control, text);
            foreach (Control child in control.Controls) SetToolTip(child, text);
        }
    }

    /// <summary>One row: label, value control, unit and icon; the widths are percent columns (icon in pixels).</summary>
    public abstract class dcRow : dc
    {
        private readonly TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 4, RowCount = 1 };
        private readonly Label label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
        protected readonly Label unit = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
        private bool enableLabel = true;

        protected dcRow(Control editor)
        {
            editor.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            icon.Anchor = AnchorStyles.None;
            layout.Controls.Add(editor, 1, 0);
            layout.Controls.Add(label, 0, 0);
            layout.Controls.Add(unit, 2, 0);
            layout.Controls.Add(icon, 3, 0);
            foreach (float width in new[] { 45F, 45F, 10F }) layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, width));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 21F));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            Controls.Add(layout);
            Size = new Size(300, 26);
        }

        protected override Label Caption => label;

        public ColumnStyle ColumnStyleLabel
        {
            get => layout.ColumnStyles[0];
            set
            {
                layout.ColumnStyles[0].SizeType = value.SizeType;
                layout.ColumnStyles[0].Width = value.Width;
            }
        }

        public bool EnableLabel { get => enableLabel; set => label.Visible = enableLabel = value; }
        public float LabelWidth { get => layout.ColumnStyles[0].Width; set => layout.ColumnStyles[0].Width = value; }
        protected float EditorWidth { get => layout.ColumnStyles[1].Width; set => layout.ColumnStyles[1].Width = value; }
        public float UnitWidth { get => layout.ColumnStyles[2].Width; set => layout.ColumnStyles[2].Width = value; }
        public float IconWidth { get => layout.ColumnStyles[3].Width; set => layout.ColumnStyles[3].Width = value; }
    }

    /// <summary>A row with a text box (dcTextBox, dcIPAddress).</summary>
    public abstract class dcTextRow : dcRow
    {
        public readonly TextBox dscTextBox1;
        private bool enableTextBox = true;

        protected dcTextRow() : this(new TextBox())
        {
        }

        private dcTextRow(TextBox textBox) : base(textBox)
        {
            dscTextBox1 = textBox;
            textBox.TextChanged += (sender, e) => UserChanged(textBox.Text);
        }

        public bool EnableTextBox { get => enableTextBox; set => dscTextBox1.Visible = enableTextBox = value; }
        public float TextBoxWidth { get => EditorWidth; set => EditorWidth = value; }
        public bool ReadOnly { get => dscTextBox1.ReadOnly; set => dscTextBox1.ReadOnly = value; }

        protected override void ShowValue(string value)
        {
            dscTextBox1.Text = value;
        }
    }

    public class dcTextBox : dcTextRow
    {
        private bool enableUnit = true;

        public bool EnableUnit { get => enableUnit; set => unit.Visible = enableUnit = value; }
        public bool Multiline { get => dscTextBox1.Multiline; set => dscTextBox1.Multiline = value; }
        public ScrollBars ScrollBars { get => dscTextBox1.ScrollBars; set => dscTextBox1.ScrollBars = value; }
    }

    /// <summary>An IPv4 address text: digits and dots.</summary>
    public class dcIPAddress : dcTextRow
    {
        public dcIPAddress()
        {
            dscTextBox1.MaxLength = 15;
            dscTextBox1.KeyPress += (sender, e) => e.Handled = !(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) || e.KeyChar == '.');
        }
    }

    /// <summary>Label and drop-down list of the enum entries; Controls[0].Controls[0] is the ComboBox.</summary>
    public class dcComboBoxLabel : dcRow
    {
        private readonly ComboBox comboBox;
        private string[] values = new string[0];

        public dcComboBoxLabel() : this(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList })
        {
        }

        private dcComboBoxLabel(ComboBox comboBox) : base(comboBox)
        {
            this.comboBox = comboBox;
            comboBox.SelectedIndexChanged += (sender, e) =>
            {
                if (comboBox.SelectedIndex >= 0) UserChanged(values[comboBox.SelectedIndex]);
            };
        }

        protected override void ShowValue(string value)
        {
            GetEnumEntries(out values, out string[] labels);
            comboBox.Items.Clear();
            comboBox.Items.AddRange(labels);
            comboBox.SelectedIndex = Array.IndexOf(values, value);
        }
    }

    /// <summary>A caption (the parameter label) and a RadioButton per enum entry.</summary>
    public class dcRadioButtonWithHeading : dc
    {
        private readonly Label caption = new Label { Dock = DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleLeft };
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };

        public dcRadioButtonWithHeading()
        {
            icon.Dock = DockStyle.Right;
            caption.Controls.Add(icon);
            Controls.Add(buttons);
            Controls.Add(caption);
        }

        protected override Label Caption => caption;

        protected override void ShowValue(string value)
        {
            GetEnumEntries(out string[] values, out string[] labels);
            while (buttons.Controls.Count > values.Length) buttons.Controls[0].Dispose();
            while (buttons.Controls.Count < values.Length)
            {
                var button = new RadioButton { AutoSize = true };
                button.CheckedChanged += (sender, e) =>
                {
                    if (button.Checked) UserChanged((string)button.Tag);
                };
                buttons.Controls.Add(button);
            }
            for (int i = 0; i < values.Length; i++)
            {
                var button = (RadioButton)buttons.Controls[i];
                button.Text = labels[i];
                button.Tag = values[i];
                button.Checked = values[i] == value;
            }
        }
    }

    /// <summary>A section caption with a horizontal line after it.</summary>
    public class Heading : Control
    {
        public Heading()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            TabStop = false;
        }

        protected override Size DefaultSize => new Size(300, 20);

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Size text = TextRenderer.MeasureText(Text, Font);
            TextRenderer.DrawText(e.Graphics, Text, Font, Point.Empty, ForeColor);
            int y = text.Height / 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, text.Width + 2, y, Width, y);
        }
    }

    /// <summary>The state icon of a dc control.</summary>
    public class dci : PictureBox
    {
        public dci()
        {
            Size = new Size(16, 16);
            SizeMode = PictureBoxSizeMode.Zoom;
            Image = SystemIcons.Warning.ToBitmap();
            Visible = false;
        }

        public ControlState ControlState { get; set; }
        public ErrorItem ErrorItem { get; set; }
        public ParameterDataState ParameterDataState { get; set; }
        public ToolTipState ToolTipState { get; set; }
    }
}
