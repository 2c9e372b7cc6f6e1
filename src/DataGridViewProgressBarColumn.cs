using System.Drawing;
using System.Windows.Forms;

namespace VoicePicker
{
    /// <summary>
    /// Columna del DataGridView que muestra VoiceJob.Progress (0–100) como barra con su porcentaje.
    /// </summary>
    public class DataGridViewProgressBarColumn : DataGridViewColumn
    {
        public DataGridViewProgressBarColumn() : base(new DataGridViewProgressBarCell())
        {
        }
    }

    /// <summary>
    /// Pinta el fondo de la celda, una barra proporcional al valor y el porcentaje entero, p.e. "43%".
    /// </summary>
    public class DataGridViewProgressBarCell : DataGridViewTextBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
                                      DataGridViewElementStates cellState, object value, object formattedValue,
                                      string errorText, DataGridViewCellStyle cellStyle,
                                      DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            double percent = value is double p ? p : 0;
            // Fondo y bordes como cualquier celda de texto, pero sin texto propio.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, "", errorText, cellStyle,
                       advancedBorderStyle, paintParts);

            int width = (int)((cellBounds.Width - 6) * percent / 100);
            graphics.FillRectangle(Brushes.LightGreen, cellBounds.X + 2, cellBounds.Y + 2, width, cellBounds.Height - 6);
            TextRenderer.DrawText(graphics, $"{percent:0}%", cellStyle.Font, cellBounds, Color.Black,
                                  TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
