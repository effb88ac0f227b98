using System;
using System.Windows.Forms;

namespace AddressTableLib
{
    /// <summary>
    /// Class representing an IPAddressTextBox based cell to identify the used type and the specific editing media for DataGridView.
    /// Use DataGridViewColumn CellTemplate to set this type as cell type.
    /// </summary>
    public class AddressCellTcp : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Standard Constructor void.
        /// </summary>
        public AddressCellTcp()
            : base()
        {
        }

        /// <summary>
        /// OverrideMethod for initializing an instance of the used media. 
        /// Here we set the initial value of the child editing control of the instance of the type IPAddressEditingControl we must set manually.
        /// Mono's text box cell puts its own text box editor in its place, so the EditingControl is used as a Control.
        /// </summary>
        /// <param name="rowIndex">Zero-based Index of row that holds this cell </param>
        /// <param name="initialFormattedValue">Initial formatted value of the parental DataGridViewCell.</param>
        /// <param name="dataGridViewCellStyle">Initial CellStyle of ta parental DataGridViewCell.</param>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            // The editor's text is set by hand from the cell value; a DBNull value makes this cast
            // throw.
            DataGridView.EditingControl.Text = (string)this.Value;
        }

        /// <summary>
        /// OverrideProperty for the type of the Cells editing control.
        /// </summary>
        public override Type EditType
        {
            get
            {
                // Tells the grid to host the IP address editor in place of the default text box.
                return typeof(IPAddressEditingControl);
            }
        }

        /// <summary>
        /// OverrideProperty for the type of the hosted value.
        /// </summary>
        public override Type ValueType
        {
            get
            {
                return typeof(string);
            }
        }
    }
}
