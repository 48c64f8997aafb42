/*
 * Radio button drawn entirely by hand: a 14-pixel ring with an 8-pixel dot, blue when checked and
 * pale grey when not, followed by the text, black when checked and grey otherwise.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace dalviZaService.UserControls
{
    /// <summary>
    ///  Radio Button
    /// </summary>
    public class RadioButtonEx : RadioButton
    {
        private Color HighColor = Color.FromArgb(63, 130, 255);
        private Color NormalColor = Color.FromArgb(224, 227, 238);
        public RadioButtonEx()
        {
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            UpdateStyles();
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {

            Graphics g = pevent.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;
            // Painting white over the whole client area, one pixel past each edge, hides the
            // native glyph and the previous frame before the custom parts are drawn.
            g.FillRectangle(Brushes.White, new Rectangle(-1, -1, ClientRectangle.Width + 1, ClientRectangle.Height + 1));
            Rectangle rect = new Rectangle(0, 0, 14, 14);
            Rectangle rect2 = new Rectangle(3, 3, 8, 8);
            if (Checked)
            {
                using (SolidBrush highBrush = new SolidBrush(HighColor))
                using (Pen highPen = new Pen(highBrush))
                {
                    g.DrawEllipse(highPen, rect);
                    g.FillEllipse(highBrush, rect2);
                }
            }
            else
            {
                using (Pen normalPen = new Pen(NormalColor))
                {
                    g.DrawEllipse(normalPen, rect);
                }
                g.FillEllipse(Brushes.White, rect2);
            }
            using (Brush textBrush = new SolidBrush(Checked ? Color.Black : Color.FromArgb(154, 155, 162)))
            {
                // Text starts at x = 17, three pixels right of the 14-pixel ring.
                g.DrawString(this.Text, this.Font, textBrush, 17, 0);
            }
        }
    }
}
