/*
 * Completion screen: a full-size background image with the ucSysBtn control placed in the
 * top-right corner over it; ucError builds on this same layout.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace dalviZaService.UserControls
{
    public class ucComplete : UserControl
    {
        private IContainer components = null;
        private ucSysBtn ucSysBtn1;
        private PictureBox pictureBox1;

        public ucComplete()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ucSysBtn1 = new ucSysBtn();
            this.pictureBox1 = new PictureBox();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // ucSysBtn1
            // 
            this.ucSysBtn1.BackColor = Color.White;
            this.ucSysBtn1.Location = new Point(667, 2);
            this.ucSysBtn1.Name = "ucSysBtn1";
            this.ucSysBtn1.Size = new Size(53, 30);
            this.ucSysBtn1.TabIndex = 13;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = DockStyle.Fill;
            this.pictureBox1.Image = dalviZaService.Properties.Resources.bg2;
            this.pictureBox1.Location = new Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(720, 370);
            this.pictureBox1.TabIndex = 14;
            this.pictureBox1.TabStop = false;
            // 
            // ucComplete
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.ucSysBtn1);
            this.Controls.Add(this.pictureBox1);
            this.Name = "ucComplete";
            this.Size = new Size(720, 370);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
