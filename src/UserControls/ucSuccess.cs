/*
 * Implements the completion page. On load it centers the title within the parent form. Clicking
 * the open button tries to start the installed launcher and then kills the installer process
 * whether or not the launch worked.
 */
using dalviZaService.Core;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace dalviZaService.UserControls
{
    public partial class ucSuccess : ucComplete
    {
        public ucSuccess()
        {
            InitializeComponent();
            this.Load += UcSuccess_Load;
        }

        /// <summary>
        /// Centering uses the form's width, not the control's. A 720 px form and an 80 px label
        /// give Left = 320.
        /// </summary>
        private void UcSuccess_Load(object sender, EventArgs e)
        {
            //设置标题到合适的位置
            lblTilte.Left = (this.FindForm().Width - lblTilte.Width) / 2;
        }

        private void picOpen_Click(object sender, EventArgs e)
        {
            //打开大国工匠
            try
            {
                Process.Start(Path.Combine(Config.InstallPath, Config.LauncherExeName));
            }
            catch (Exception)
            {
            }

            // Kill ends the process at once, without closing forms or running their Closing
            // handlers.
            Process.GetCurrentProcess().Kill();
        }
    }
}
