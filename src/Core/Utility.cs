/*
 * Gives the default install folder, switches pages from any thread, and appends to a timestamped
 * log under Common.ProgramData.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace dalviZaService.Core
{
    public class Utility
    {
        /// <summary>
        /// 默认安装目录
        /// </summary>
        public static string DefaultInstallerDir()
        {
            return Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), Config.ProgramDirName));
        }

        /// <summary>
        /// 切换安装状态，由主窗体在界面线程上显示对应页面
        /// </summary>
        public static void InstallerState(InstallState state, string msg)
        {
            // StateNow changes at once, but the page changes only when the UI thread runs the
            // queued ShowState, even when this is called on that thread.
            Config.StateNow = state;
            // First throws InvalidOperationException when no FrmMain is open.
            FrmMain main = Application.OpenForms.OfType<FrmMain>().First();
            main.BeginInvoke(new Action(() => main.ShowState(state, msg)));
        }

        /// <summary>
        /// 写入日志
        /// </summary>
        public static void WriteLog(string title, string content)
        {
            if (!Directory.Exists(Common.ProgramData))
            {
                Directory.CreateDirectory(Common.ProgramData);
            }
            // Each entry is two lines: the timestamp and title, then the content.
            File.AppendAllText(Path.Combine(Common.ProgramData, "install.log"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + title + Environment.NewLine + content + Environment.NewLine);
        }
    }
}
