/*
 * Picture box that acts as a button by swapping between three images as the mouse enters, presses,
 * releases and leaves. The constructor wires the four mouse handlers, and the image properties
 * feed them. An unset hover image falls back to the normal one, and an unset pressed image falls
 * back to the hover one, so a control with only NormalImage set never changes its look.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace dalviZaService.UserControls
{
    /// <summary>
    /// 图片按钮
    /// </summary>
    public class PicButton : PictureBox
    {
        private Image _NormalImage;
        private Image _OverImage;
        private Image _PressImage;

        public PicButton()
        {
            BackColor = Color.White;
            this.MouseEnter += PicButton_MouseEnter;
            this.MouseLeave += PicButton_MouseLeave;
            this.MouseDown += PicButton_MouseDown;
            this.MouseUp += PicButton_MouseUp;
            // PictureBox starts with no image, so this leaves the field null until NormalImage is
            // assigned.
            _NormalImage = Image;
        }

        private void PicButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // On release the pointer is still over the control, so it returns to the hover
                // image rather than the normal one.
                Image = OverImage;
                SetRegion();
            }
        }

        private void PicButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Image = PressImage;
                SetRegion();
            }
        }

        private void PicButton_MouseLeave(object sender, System.EventArgs e)
        {
            Image = NormalImage;
            SetRegion();
        }

        private void PicButton_MouseEnter(object sender, System.EventArgs e)
        {
            Image = OverImage;
            SetRegion();
        }

        private void SetRegion()
        {
        }

        [Category("外观")]
        public Image NormalImage
        {
            get { return _NormalImage; }
            set
            {
                // Null is ignored and the previous image is kept; a real image also resizes the
                // control to that image's pixel size and shows it at once.
                if (value != null)
                {
                    _NormalImage = value;
                    Width = value.Width;
                    Height = value.Height;
                    Image = value;
                    SetRegion();
                }
            }
        }

        [Category("外观"), Description("鼠标滑过图片")]
        public Image OverImage
        {
            get
            {
                // The fallback is stored in the field, so once this has been read, later changes
                // to NormalImage no longer reach the hover image, nor the pressed image that falls
                // back to it.
                if (_OverImage == null) _OverImage = NormalImage;
                return _OverImage;
            }
            set { _OverImage = value; }
        }

        [Category("外观"), Description("鼠标按下图片")]
        public Image PressImage
        {
            get
            {
                if (_PressImage == null) _PressImage = OverImage;
                return _PressImage;
            }
            set { _PressImage = value; }
        }

        private void InitializeComponent()
        {
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            this.Cursor = Cursors.Hand;
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }
    }
}
