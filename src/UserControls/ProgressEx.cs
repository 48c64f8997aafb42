/*
 * Progress bar that paints itself as a rounded track with a rounded filled part, in place of the
 * native bar. Each appearance property repaints on change. OnPaint builds both shapes through
 * DrawRoundRect from the control size and the ratio of Value to Maximum.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace dalviZaService.UserControls
{
    /// <summary>
    /// 自定义绘制进度条
    /// </summary>
    public class ProgressEx : ProgressBar
    {
        public ProgressEx()
        {
            this.DoubleBuffered = true;
            // UserPaint hands all drawing to OnPaint, and the buffering styles stop the flicker of
            // erase-then-draw on each value change.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            UpdateStyles();
        }

        /// <summary>
        /// 进度条的颜色
        /// </summary>
        private Color _HighColor = Color.FromArgb(79, 123, 240);

        /// <summary>
        /// 进度条的颜色
        /// </summary>
        public Color HighColor
        {
            get { return _HighColor; }
            set
            {
                _HighColor = value;
                this.Invalidate();//重绘
            }
        }

        private int _Radius = 5;

        /// <summary>
        /// 工作区的圆角大小
        /// </summary>
        public int Radius
        {
            get { return _Radius; }
            set
            {
                _Radius = value;
                this.Invalidate();//重绘
            }
        }


        private Color _BackColorEx = Color.FromArgb(238, 240, 248);

        /// <summary>
        /// 进度条工作空间底色
        /// </summary>
        public Color BackColorEx
        {
            get { return _BackColorEx; }
            set
            {
                _BackColorEx = value;
                this.Invalidate();//重绘
            }
        }

        /// <summary>
        /// 外观重绘
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;//图像质量
                                                        //计算工作区
            Rectangle rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);

            //绘制底色
            // The track rectangle is one pixel smaller than the control so its right and bottom
            // edges stay inside the drawable area; the outline uses the fill color, so it only
            // smooths the edge.
            using (GraphicsPath path = DrawRoundRect(rect.X, rect.Y, rect.Width, rect.Height, Radius))
            using (SolidBrush backBrush = new SolidBrush(BackColorEx))
            using (Pen backPen = new Pen(backBrush))
            {
                g.FillPath(backBrush, path);
                g.DrawPath(backPen, path);
            }

            // 进度条
            if (this.Value > 1)
            {
                // Fill width is Width scaled by Value/Maximum, less one: for Width 400, Maximum
                // 100 and Value 25 it is 400 / 100 * 25 - 1 = 99 pixels. Values 0 and 1 skip this
                // block and show an empty track.
                using (GraphicsPath highPath = DrawRoundRect(rect.X, rect.Y, (int)(((double)Width) / Maximum * Value) - 1, rect.Height, Radius))
                using (SolidBrush highBrush = new SolidBrush(HighColor))
                {
                    g.FillPath(highBrush, highPath);
                }
            }
        }

        /// <summary>
        /// 利用GraphicsPath类绘制圆角矩形
        /// </summary>
        /// <param name="x">X坐标</param>
        /// <param name="y">Y坐标</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="radius">圆角大小</param>
        public GraphicsPath DrawRoundRect(int x, int y, int width, int height, int radius)
        {
            GraphicsPath gp = new GraphicsPath();
            // radius is passed as the size of each arc's bounding box, so the visible corner
            // radius is half of it. The right and bottom arcs are placed from width and height
            // alone, so the shape fills the given rectangle only when x and y are 0, which is what
            // OnPaint passes.
            gp.AddArc(x, y, radius, radius, 180, 90);
            gp.AddArc(width - radius, y, radius, radius, 270, 90);
            gp.AddArc(width - radius, height - radius, radius, radius, 0, 90);
            gp.AddArc(x, height - radius, radius, radius, 90, 90);
            gp.CloseAllFigures();
            return gp;
        }
    }
}
