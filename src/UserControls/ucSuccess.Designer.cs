namespace dalviZaService.UserControls
{
    partial class ucSuccess
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTilte = new System.Windows.Forms.Label();
            this.picOpen = new dalviZaService.UserControls.PicButton();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picOpen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTilte
            // 
            this.lblTilte.AutoSize = true;
            this.lblTilte.BackColor = System.Drawing.Color.White;
            this.lblTilte.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblTilte.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(158)))), ((int)(((byte)(166)))));
            this.lblTilte.Location = new System.Drawing.Point(100, 148);
            this.lblTilte.Name = "lblTilte";
            this.lblTilte.Size = new System.Drawing.Size(0, 17);
            this.lblTilte.TabIndex = 17;
            this.lblTilte.Text = "安装完成";
            // 
            // picOpen
            // 
            this.picOpen.BackColor = System.Drawing.Color.White;
            this.picOpen.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picOpen.Image = global::dalviZaService.Properties.Resources.img_open;
            this.picOpen.Location = new System.Drawing.Point(287, 339);
            this.picOpen.Name = "picOpen";
            this.picOpen.NormalImage = global::dalviZaService.Properties.Resources.img_open;
            this.picOpen.OverImage = global::dalviZaService.Properties.Resources.img_open;
            this.picOpen.PressImage = global::dalviZaService.Properties.Resources.img_open;
            this.picOpen.Size = new System.Drawing.Size(146, 45);
            this.picOpen.TabIndex = 18;
            this.picOpen.TabStop = false;
            this.picOpen.Click += new System.EventHandler(this.picOpen_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::dalviZaService.Properties.Resources.wc;
            this.pictureBox2.Location = new System.Drawing.Point(0, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(720, 322);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 19;
            this.pictureBox2.TabStop = false;
            // 
            // ucSuccess
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.picOpen);
            this.Controls.Add(this.lblTilte);
            this.Name = "ucSuccess";
            this.Size = new System.Drawing.Size(720, 400);
            this.Controls.SetChildIndex(this.lblTilte, 0);
            this.Controls.SetChildIndex(this.picOpen, 0);
            this.Controls.SetChildIndex(this.pictureBox2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.picOpen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label lblTilte;
        private UserControls.PicButton picOpen;
        private System.Windows.Forms.PictureBox pictureBox2;
    }
}
