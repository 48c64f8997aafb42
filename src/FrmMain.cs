/*
 * Borderless main window that shows one page at a time. Each state change builds a fresh page and
 * swaps it in, then starts it for the installing state or fills it with the message for the error
 * state.
 */
using dalviZaService.Core;
using dalviZaService.UserControls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace dalviZaService
{
    /// <summary>
    /// 安装程序主窗体：无边框，按安装状态切换页面
    /// </summary>
    public class FrmMain : Form
    {
        public FrmMain()
        {
            this.ClientSize = new Size(720, 400);
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.BackColor = Color.White;
            this.Text = Config.Title;
            ShowState(InstallState.Choose, "");
        }

        /// <summary>
        /// 显示安装状态对应的页面，旧页面移除但不释放，仍在工作的页面可以完成并报告结果
        /// </summary>
        public void ShowState(InstallState state, string msg)
        {
            // Controls[0] is the current page: the new page is appended after it, and removing the
            // old one leaves the new one at index 0.
            Control old = this.Controls.Count > 0 ? this.Controls[0] : null;
            Control screen;
            switch (state)
            {
                case InstallState.Installing:
                    screen = new ucInstalling();
                    break;
                case InstallState.Success:
                    screen = new ucSuccess();
                    break;
                case InstallState.Error:
                    screen = new ucError();
                    break;
                // Choose and any value outside the enum land here; only the error page uses msg.
                default:
                    screen = new ucChoose();
                    break;
            }
            this.Controls.Add(screen);
            if (old != null)
            {
                this.Controls.Remove(old);
            }

            if (screen is ucInstalling installing)
            {
                installing.Start();
            }
            else if (screen is ucError error)
            {
                error.SetError(msg, "请检查网络或安装目录后点击重新安装");
            }
        }
    }
}
