/*
 * Title screen shared by later steps: on load it fills the title labels from Config and centers
 * them on the parent form, over a full-size background image. ucChoose derives from it and adds
 * its controls on top.
 */
using dalviZaService.Core;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace dalviZaService.UserControls
{
    public class ucDoing : UserControl
    {
        private IContainer components = null;
        private Label lblSecondTitle;
        private Label lblSecondTitle2;
        private Label lblTitle;
        private ucSysBtn ucSysBtn1;
        private PictureBox pictureBox1;

        public ucDoing()
        {
            this.InitializeComponent();
            this.Load += UcDoing_Load;
        }

        private void UcDoing_Load(object sender, EventArgs e)
        {
            // During design, or before the control sits on a form, there is no form to center
            // against, so the labels keep their designer text and place.
            if (this.FindForm() == null)
            {
                return;
            }
            lblTitle.Text = Config.Title;
            lblSecondTitle.Text = Config.SecondTitle;
            lblSecondTitle2.Text = "暨装备制造业数字供应链平台";
            // Labels auto-size, so their widths already match the text set above; for a 720-wide
            // form and a 192-wide title, Left is (720 - 192) / 2 + 30 = 294.
            lblTitle.Left = (this.FindForm().Width - lblTitle.Width) / 2 + 30;
            lblTitle.Top = (this.FindForm().Height - lblTitle.Height) / 2 - 100;

            lblSecondTitle.Left = (this.FindForm().Width - lblSecondTitle.Width) / 2;
            lblSecondTitle.Top = (this.FindForm().Height - lblSecondTitle.Height) / 2 - 25;
            lblSecondTitle2.Left = (this.FindForm().Width - lblSecondTitle2.Width) / 2;
            lblSecondTitle2.Top = lblSecondTitle.Top + lblSecondTitle.Height + 2;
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
            this.lblSecondTitle = new Label();
            this.lblSecondTitle2 = new Label();
            this.lblTitle = new Label();
            this.ucSysBtn1 = new ucSysBtn();
            this.pictureBox1 = new PictureBox();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSecondTitle
            // 
            this.lblSecondTitle.AutoSize = true;
            this.lblSecondTitle.BackColor = Color.White;
            this.lblSecondTitle.Font = new Font("微软雅黑", 16F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lblSecondTitle.ForeColor = Color.FromArgb(51, 65, 97);
            this.lblSecondTitle.Location = new Point(106, 150);
            this.lblSecondTitle.Name = "lblSecondTitle";
            this.lblSecondTitle.Size = new Size(0, 30);
            this.lblSecondTitle.TabIndex = 12;
            // 
            // lblSecondTitle2
            // 
            this.lblSecondTitle2.AutoSize = true;
            this.lblSecondTitle2.BackColor = Color.White;
            this.lblSecondTitle2.Font = new Font("微软雅黑", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lblSecondTitle2.ForeColor = Color.FromArgb(110, 122, 142);
            this.lblSecondTitle2.Location = new Point(106, 182);
            this.lblSecondTitle2.Name = "lblSecondTitle2";
            this.lblSecondTitle2.Size = new Size(0, 0);
            this.lblSecondTitle2.TabIndex = 13;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.BackColor = Color.White;
            this.lblTitle.Font = new Font("微软雅黑", 42F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.lblTitle.ForeColor = Color.FromArgb(220, 0, 0);
            this.lblTitle.Location = new Point(290, 82);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(192, 56);
            this.lblTitle.TabIndex = 11;
            this.lblTitle.Text = "大国工匠";
            // 
            // ucSysBtn1
            // 
            this.ucSysBtn1.BackColor = Color.White;
            this.ucSysBtn1.Location = new Point(667, 2);
            this.ucSysBtn1.Name = "ucSysBtn1";
            this.ucSysBtn1.Size = new Size(53, 30);
            this.ucSysBtn1.TabIndex = 9;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = DockStyle.Fill;
            this.pictureBox1.Image = dalviZaService.Properties.Resources.bg;
            this.pictureBox1.Location = new Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(720, 370);
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            // 
            // ucDoing
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = Color.White;
            this.Controls.Add(this.lblSecondTitle);
            this.Controls.Add(this.lblSecondTitle2);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.ucSysBtn1);
            this.Controls.Add(this.pictureBox1);
            this.Name = "ucDoing";
            this.Size = new Size(720, 370);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
