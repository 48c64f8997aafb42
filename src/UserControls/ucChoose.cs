/*
 * Folder-choice screen layered over the inherited title screen. Pressing install runs checks in
 * order: the client processes must not be running, the CAD program must not be running, an
 * existing install must be confirmed, and the path must be non-empty and not the bare C drive
 * root. Only then is the folder created, stored in Config.InstallPath, given folder security, and
 * the installer state moved to Installing. Any exception in that last stage keeps the user on this
 * screen with a message and a log entry.
 */
using dalviZaService.Core;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace dalviZaService.UserControls
{
    public class ucChoose : ucDoing
    {
        private IContainer components = null;
        private PicButton picInstall;
        private Label label3;
        private PicButton picButton1;
        private PicButton picChooseFolder;
        private TextBox txtFolder;
        private PictureBox pictureBox2;

        public ucChoose()
        {
            InitializeComponent();
            // Fills the path box with the default folder so the user can install without browsing.
            this.txtFolder.Text = Utility.DefaultInstallerDir();
        }
        private bool AskSwIsOpen()
        {
            // Counts SLDWORKS processes that have a main window or a working set above 10 * 1024 *
            // 1024 = 10,485,760 bytes; a process whose properties throw, such as one that has
            // exited, is skipped and not counted.
            int i = 0;
            foreach (var item in Process.GetProcessesByName("SLDWORKS"))
            {
                try
                {
                    if (item.MainWindowHandle != IntPtr.Zero || item.WorkingSet64 > 10 * 1024 * 1024)
                    {
                        i++;
                    }
                }
                catch
                {
                }
            }
            return i > 0;
        }
        // 工具法 通用方法检测多个名称并确认
        private static bool IsClientRunning(params string[] processNames)
        {
            // Returns true on the first process, under any of the given names, that has not exited
            // and has a main window or more than 10 MB working set. A failed name lookup moves on
            // to the next name. If HasExited throws, the process is treated as live, so the window
            // and memory test still decides.
            foreach (var name in processNames)
            {
                Process[] procs;
                try
                {
                    procs = Process.GetProcessesByName(name);
                }
                catch
                {
                    continue;
                }

                foreach (var p in procs)
                {
                    bool exited = false;
                    try
                    {
                        exited = p.HasExited; // 可能抛异常
                    }
                    catch { }

                    if (!exited)
                    {
                        try
                        {
                            if (p.MainWindowHandle != IntPtr.Zero || p.WorkingSet64 > 10 * 1024 * 1024)
                                return true;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return false;
        }
        private void picInstall_Click(object sender, EventArgs e)
        {
            if (IsClientRunning("LansaTix", "LansaTix.Core"))
            {
                MessageBox.Show("请先关闭打开的大国工匠客户端!\n再开始安装!", "温馨提示",
                                   MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (AskSwIsOpen())
            {
                MessageBox.Show("请先关闭所有打开的solidworks!\n再开始安装!", "温馨提示",
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            string folder = this.txtFolder.Text;

            if (RegistryIO.CheckIsInstalMDBox())
            {
                DialogResult result = MessageBox.Show("您已经安装过大国工匠了,是否继续安装？", "大国工匠",
                     MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.No)
                {
                    return;
                }
            }
            if (string.IsNullOrEmpty(folder))
            {
                MessageBox.Show(this.FindForm(), "安装路径不能为空!", "大国工匠",
                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Only the trimmed text is compared, and only to the exact root "C:\" in any letter
            // case; subfolders of C are accepted.
            if (folder.Trim().Equals("C:\\", StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show(this.FindForm(), "安装路径不能安装在C盘根目录下!", "大国工匠",
                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            try
            {
                //写入目录
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                // InstallPath must be set before the next line, which reads it back to choose the
                // folder to secure.
                Config.InstallPath = folder;
                FileSecurityControl.AddSecurityControll2Folder(Config.InstallPath);
                // Reached only when folder creation and the security call both succeed; the catch
                // below leaves the state unchanged so the user can pick another folder.
                Utility.InstallerState(InstallState.Installing, "");
            }
            catch (Exception ex)
            {
                MessageBox.Show(this.FindForm(), "请选择正确的安装目录!", "大国工匠",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Utility.WriteLog("请选择正确的安装目录", ex.ToString());
            }
        }

        private void picChooseFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Cancelling the dialog leaves the typed path as it was.
                this.txtFolder.Text = dialog.SelectedPath;
            }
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
            this.picInstall = new PicButton();
            this.label3 = new Label();
            this.picButton1 = new PicButton();
            this.picChooseFolder = new PicButton();
            this.txtFolder = new TextBox();
            this.pictureBox2 = new PictureBox();
            ((ISupportInitialize)(this.picInstall)).BeginInit();
            ((ISupportInitialize)(this.picButton1)).BeginInit();
            ((ISupportInitialize)(this.picChooseFolder)).BeginInit();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // picInstall
            // 
            this.picInstall.BackColor = Color.White;
            this.picInstall.Cursor = Cursors.Hand;
            this.picInstall.Image = dalviZaService.Properties.Resources.img_install;
            this.picInstall.Location = new Point(256, 220);
            this.picInstall.Name = "picInstall";
            this.picInstall.NormalImage = dalviZaService.Properties.Resources.img_install;
            this.picInstall.OverImage = dalviZaService.Properties.Resources.img_install;
            this.picInstall.PressImage = dalviZaService.Properties.Resources.img_install;
            this.picInstall.Size = new Size(209, 51);
            this.picInstall.TabIndex = 13;
            this.picInstall.TabStop = false;
            this.picInstall.Click += picInstall_Click;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = Color.FromArgb(150, 150, 159);
            this.label3.Location = new Point(168, 339);
            this.label3.Name = "label3";
            this.label3.Size = new Size(79, 20);
            this.label3.TabIndex = 16;
            this.label3.Text = "安装目录：";
            // 
            // picButton1
            // 
            this.picButton1.BackColor = Color.White;
            this.picButton1.Image = dalviZaService.Properties.Resources.img_input;
            this.picButton1.Location = new Point(252, 338);
            this.picButton1.Name = "picButton1";
            this.picButton1.NormalImage = dalviZaService.Properties.Resources.img_input;
            this.picButton1.OverImage = dalviZaService.Properties.Resources.img_input;
            this.picButton1.PressImage = dalviZaService.Properties.Resources.img_input;
            this.picButton1.Size = new Size(277, 28);
            this.picButton1.TabIndex = 17;
            this.picButton1.TabStop = false;
            // 
            // picChooseFolder
            // 
            this.picChooseFolder.BackColor = Color.White;
            this.picChooseFolder.Cursor = Cursors.Hand;
            this.picChooseFolder.Image = dalviZaService.Properties.Resources.img_folder;
            this.picChooseFolder.Location = new Point(506, 342);
            this.picChooseFolder.Name = "picChooseFolder";
            this.picChooseFolder.NormalImage = dalviZaService.Properties.Resources.img_folder;
            this.picChooseFolder.OverImage = dalviZaService.Properties.Resources.img_folder;
            this.picChooseFolder.PressImage = dalviZaService.Properties.Resources.img_folder;
            this.picChooseFolder.Size = new Size(18, 16);
            this.picChooseFolder.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picChooseFolder.TabIndex = 18;
            this.picChooseFolder.TabStop = false;
            this.picChooseFolder.Click += picChooseFolder_Click;
            // 
            // txtFolder
            // 
            this.txtFolder.BackColor = Color.FromArgb(250, 251, 255);
            this.txtFolder.BorderStyle = BorderStyle.None;
            this.txtFolder.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.txtFolder.ForeColor = Color.FromArgb(161, 163, 171);
            this.txtFolder.Location = new Point(255, 341);
            this.txtFolder.Name = "txtFolder";
            this.txtFolder.Size = new Size(246, 19);
            this.txtFolder.TabIndex = 19;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = dalviZaService.Properties.Resources.logo;
            this.pictureBox2.Location = new Point(225, 70);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(65, 65);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 20;
            this.pictureBox2.TabStop = false;
            // 
            // ucChoose
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.txtFolder);
            this.Controls.Add(this.picChooseFolder);
            this.Controls.Add(this.picButton1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.picInstall);
            this.Name = "ucChoose";
            this.Size = new Size(720, 400);
            this.Controls.SetChildIndex(this.picInstall, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.picButton1, 0);
            this.Controls.SetChildIndex(this.picChooseFolder, 0);
            this.Controls.SetChildIndex(this.txtFolder, 0);
            this.Controls.SetChildIndex(this.pictureBox2, 0);
            ((ISupportInitialize)(this.picInstall)).EndInit();
            ((ISupportInitialize)(this.picButton1)).EndInit();
            ((ISupportInitialize)(this.picChooseFolder)).EndInit();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
