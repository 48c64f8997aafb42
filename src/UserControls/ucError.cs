/*
 * Failure screen built on the completion layout, adding an error icon, a headline and two text
 * boxes for the error and a hint. The reinstall button sends the installer back to the
 * folder-choice state.
 */
using dalviZaService.Core;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace dalviZaService.UserControls
{
    public class ucError : ucComplete
    {
        private IContainer components = null;
        private PictureBox pictureBox2;
        private Label label1;
        private PicButton picReinstall;
        private TextBox txtError;
        private TextBox txtTips;

        public ucError()
        {
            InitializeComponent();
        }
        public void SetError(string txt,string tips)
        {
            // Invoke runs the assignments on the thread that owns the text box and waits for them
            // to finish, so SetError can be called from a worker thread.
            txtError.Invoke(new Action(() =>
            {
                txtError.Text = txt;
                txtTips.Text = tips;
            }));
        }

        private void picReinstall_Click(object sender, EventArgs e)
        {
            Utility.InstallerState(InstallState.Choose, "");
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
            this.pictureBox2 = new PictureBox();
            this.label1 = new Label();
            this.picReinstall = new PicButton();
            this.txtError = new TextBox();
            this.txtTips = new TextBox();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((ISupportInitialize)(this.picReinstall)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = dalviZaService.Properties.Resources.img_error;
            this.pictureBox2.Location = new Point(320, 80);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(80, 62);
            this.pictureBox2.TabIndex = 15;
            this.pictureBox2.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.White;
            this.label1.Font = new Font("微软雅黑", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new Point(314, 150);
            this.label1.Name = "label1";
            this.label1.Size = new Size(92, 27);
            this.label1.TabIndex = 17;
            this.label1.Text = "安装失败";
            // 
            // picReinstall
            // 
            this.picReinstall.BackColor = Color.White;
            this.picReinstall.Image = dalviZaService.Properties.Resources.img_reinstall;
            this.picReinstall.Location = new Point(287, 303);
            this.picReinstall.Name = "picReinstall";
            this.picReinstall.NormalImage = dalviZaService.Properties.Resources.img_reinstall;
            this.picReinstall.OverImage = dalviZaService.Properties.Resources.img_reinstall;
            this.picReinstall.PressImage = dalviZaService.Properties.Resources.img_reinstall;
            this.picReinstall.Size = new Size(146, 30);
            this.picReinstall.TabIndex = 18;
            this.picReinstall.TabStop = false;
            this.picReinstall.Click += picReinstall_Click;
            // 
            // txtError
            // 
            this.txtError.BorderStyle = BorderStyle.None;
            this.txtError.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.txtError.ForeColor = Color.FromArgb(157, 158, 166);
            this.txtError.Location = new Point(200, 181);
            this.txtError.Multiline = true;
            this.txtError.Name = "txtError";
            this.txtError.Size = new Size(320, 80);
            this.txtError.TabIndex = 19;
            this.txtError.TextAlign = HorizontalAlignment.Center;
            // 
            // txtTips
            // 
            this.txtTips.BorderStyle = BorderStyle.None;
            this.txtTips.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.txtTips.ForeColor = Color.FromArgb(157, 158, 166);
            this.txtTips.Location = new Point(200, 267);
            this.txtTips.Multiline = true;
            this.txtTips.Name = "txtTips";
            this.txtTips.Size = new Size(320, 26);
            this.txtTips.TabIndex = 20;
            this.txtTips.TextAlign = HorizontalAlignment.Center;
            // 
            // ucError
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.txtTips);
            this.Controls.Add(this.txtError);
            this.Controls.Add(this.picReinstall);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox2);
            this.Name = "ucError";
            this.Size = new Size(720, 400);
            this.Controls.SetChildIndex(this.pictureBox2, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.picReinstall, 0);
            this.Controls.SetChildIndex(this.txtError, 0);
            this.Controls.SetChildIndex(this.txtTips, 0);
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            ((ISupportInitialize)(this.picReinstall)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
