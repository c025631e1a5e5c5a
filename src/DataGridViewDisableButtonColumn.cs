using System.Drawing;
using System.Windows.Forms;

namespace AlmeNia
{
    /// <summary>
    /// A button column whose cells can be greyed out.
    /// </summary>
    public class DataGridViewDisableButtonColumn : DataGridViewButtonColumn
    {
        public DataGridViewDisableButtonColumn()
        {
            this.CellTemplate = new DataGridViewDisableButtonCell();
        }
    }

    /// <summary>
    /// A button cell that can be greyed out; getSetIsStartProcess marks a start button already used.
    /// </summary>
    public class DataGridViewDisableButtonCell : DataGridViewButtonCell
    {
        private bool enabledValue;
        private bool isStartProcess;
        private FlatStyle flatStyle = FlatStyle.Standard;

        public DataGridViewDisableButtonCell()
        {
            this.enabledValue = true;
            this.isStartProcess = false;
        }

        public bool Enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        /// <summary>
        /// Mono's button cell refuses the Popup style that the colour swatches ask for; it is kept
        /// here and the cell is drawn Flat there.
        /// </summary>
        public new FlatStyle FlatStyle
        {
            get { return flatStyle; }
            set
            {
                flatStyle = value;
                try
                {
                    base.FlatStyle = value;
                }
                catch (System.Exception)
                {
                    base.FlatStyle = FlatStyle.Flat;
                }
            }
        }

        public bool getSetIsStartProcess
        {
            get { return isStartProcess; }
            set { isStartProcess = value; }
        }

        public override object Clone()
        {
            DataGridViewDisableButtonCell cell = (DataGridViewDisableButtonCell)base.Clone();
            cell.Enabled = this.Enabled;
            cell.getSetIsStartProcess = this.getSetIsStartProcess;
            cell.FlatStyle = this.FlatStyle;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (enabledValue)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText,
                    cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            // A disabled cell is drawn as a flat grey button with grey text.
            using (SolidBrush back = new SolidBrush(cellStyle.BackColor))
                graphics.FillRectangle(back, cellBounds);
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            Rectangle button = Rectangle.Inflate(cellBounds, -2, -2);
            ControlPaint.DrawButton(graphics, button, ButtonState.Inactive);
            if (formattedValue is string)
                TextRenderer.DrawText(graphics, (string)formattedValue, cellStyle.Font, button, SystemColors.GrayText);
        }
    }
}
