/*
 * Paints a group box with a settable border color. The caption is drawn over a box filled with the
 * background color near the top left, and the frame is drawn as separate lines that leave a gap
 * where the caption sits. With an empty caption, the frame is drawn as one full rectangle instead.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MYGROUPBOXNamespace
{
    public class MyGroupBox : GroupBox
    {
        private Color _borderColor = Color.Black;

        public Color BorderColor
        {
            get { return _borderColor; }
            // No repaint is requested here, so the new color appears at the next paint.
            set { _borderColor = value; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var textSize = TextRenderer.MeasureText(this.Text, this.Font);
            Graphics g = e.Graphics;

            var rect = base.ClientRectangle;
            // Shifting the frame down by half the text height makes the top line run through the
            // middle of the caption.
            rect.Y += textSize.Height / 2;
            rect.Height -= textSize.Height / 2;

            var rect2 = base.ClientRectangle;
            // The caption box sits 6 pixels in from the left and is padded 3 pixels wider and 5
            // pixels taller than the measured text.
            rect2.X = rect2.X + 6;
            rect2.Width = textSize.Width + 3;
            rect2.Height = textSize.Height + 5;
            using (var backBrush = new SolidBrush(this.BackColor))
            using (var foreBrush = new SolidBrush(this.ForeColor))
            {
                // Filling first covers whatever lies behind the caption.
                e.Graphics.FillRectangle(backBrush, rect2);
                e.Graphics.DrawString(this.Text, this.Font, foreBrush, rect2);
            }


            if (textSize.Width > 0)
            {
                using (var pen = new Pen(_borderColor))
                {
                    // The top edge is drawn in two pieces around the caption box; the -1 offsets
                    // below keep the bottom and right lines inside the client area.
                    g.DrawLine(pen, rect.X, rect.Y, rect2.X, rect.Y);
                    g.DrawLine(pen, rect2.X + rect2.Width, rect.Y, rect.X + rect.Width, rect.Y);
                    g.DrawLine(pen, rect.X, rect.Y, rect.X, rect.Y + rect.Height);
                    g.DrawLine(pen, rect.X, rect.Y + rect.Height - 1, rect.X + rect.Width - 1, rect.Y + rect.Height - 1);
                    g.DrawLine(pen, rect.X + rect.Width - 1, rect.Y, rect.X + rect.Width - 1, rect.Y + rect.Height - 1);
                }
            }
            else
            {
                // Empty Text measures zero width, so no caption gap is needed.
                ControlPaint.DrawBorder(e.Graphics, rect, _borderColor, ButtonBorderStyle.Solid);
            }
        }
    }
}
