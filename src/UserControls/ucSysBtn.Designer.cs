namespace dalviZaService.UserControls
{
    partial class ucSysBtn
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
            this.picClose = new dalviZaService.UserControls.PicButton();
            this.picMin = new dalviZaService.UserControls.PicButton();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMin)).BeginInit();
            this.SuspendLayout();
            // 
            // picClose
            // 
            this.picClose.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.picClose.BackColor = System.Drawing.Color.White;
            this.picClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picClose.Image = global::dalviZaService.Properties.Resources.img_close;
            this.picClose.Location = new System.Drawing.Point(32, 9);
            this.picClose.Name = "picClose";
            this.picClose.NormalImage = global::dalviZaService.Properties.Resources.img_close;
            this.picClose.OverImage = global::dalviZaService.Properties.Resources.img_close;
            this.picClose.PressImage = global::dalviZaService.Properties.Resources.img_close;
            this.picClose.Size = new System.Drawing.Size(12, 13);
            this.picClose.TabIndex = 8;
            this.picClose.TabStop = false;
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // picMin
            // 
            this.picMin.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.picMin.BackColor = System.Drawing.Color.White;
            this.picMin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picMin.Image = global::dalviZaService.Properties.Resources.img_min;
            this.picMin.Location = new System.Drawing.Point(8, 15);
            this.picMin.Name = "picMin";
            this.picMin.NormalImage = global::dalviZaService.Properties.Resources.img_min;
            this.picMin.OverImage = global::dalviZaService.Properties.Resources.img_min;
            this.picMin.PressImage = global::dalviZaService.Properties.Resources.img_min;
            this.picMin.Size = new System.Drawing.Size(14, 2);
            this.picMin.TabIndex = 7;
            this.picMin.TabStop = false;
            this.picMin.Click += new System.EventHandler(this.picMin_Click);
            // 
            // ucSysBtn
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picMin);
            this.Name = "ucSysBtn";
            this.Size = new System.Drawing.Size(53, 30);
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMin)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private UserControls.PicButton picClose;
        private UserControls.PicButton picMin;
    }
}
