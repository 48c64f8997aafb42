namespace dalviZaService.UserControls
{
    partial class ucInstalling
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
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.progressEx1 = new dalviZaService.UserControls.ProgressEx();
            this.lblTip = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox2
            // 
            this.pictureBox2.Location = new System.Drawing.Point(0, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(720, 300);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 13;
            this.pictureBox2.TabStop = false;
            // 
            // progressEx1
            // 
            this.progressEx1.BackColor = System.Drawing.Color.White;
            this.progressEx1.BackColorEx = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(240)))), ((int)(((byte)(248)))));
            this.progressEx1.HighColor = System.Drawing.Color.FromArgb(((int)(((byte)(79)))), ((int)(((byte)(123)))), ((int)(((byte)(240)))));
            this.progressEx1.Location = new System.Drawing.Point(41, 353);
            this.progressEx1.Name = "progressEx1";
            this.progressEx1.Radius = 5;
            this.progressEx1.Size = new System.Drawing.Size(640, 5);
            this.progressEx1.TabIndex = 14;
            // 
            // lblTip
            // 
            this.lblTip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(177)))), ((int)(((byte)(177)))));
            this.lblTip.Location = new System.Drawing.Point(40, 336);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(540, 15);
            this.lblTip.TabIndex = 15;
            // 
            // ucInstalling
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblTip);
            this.Controls.Add(this.progressEx1);
            this.Controls.Add(this.pictureBox2);
            this.Name = "ucInstalling";
            this.Size = new System.Drawing.Size(718, 370);
            this.Controls.SetChildIndex(this.pictureBox2, 0);
            this.Controls.SetChildIndex(this.progressEx1, 0);
            this.Controls.SetChildIndex(this.lblTip, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.PictureBox pictureBox2;
        private ProgressEx progressEx1;
        private System.Windows.Forms.Label lblTip;
    }
}
