/*
 * Checks the main window's first page and titles, page changes requested from a worker thread, and
 * the error page's message and reinstall click.
 */
using dalviZaService.Core;
using dalviZaService.UserControls;
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace dalviZaService.Tests
{
    [Collection("installer")]
    public class MainWindowTests
    {
        [Fact]
        public void OpensOnTheChooseScreenWithConfigTitlesAndTheDefaultFolder()
        {
            Ui.Run(form =>
            {
                Application.DoEvents();
                Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
                // The constructor's Choose page is the only control on the form.
                Assert.IsType<ucChoose>(Assert.Single(form.Controls.Cast<Control>()));
                Assert.Equal(Config.Title, Ui.Text(form, "lblTitle"));
                Assert.Equal(Config.SecondTitle, Ui.Text(form, "lblSecondTitle"));
                Assert.Equal(Utility.DefaultInstallerDir(), Ui.Text(form, "txtFolder"));
                Assert.True(System.IO.Path.IsPathRooted(Utility.DefaultInstallerDir()));
                Assert.EndsWith(Config.ProgramDirName, Utility.DefaultInstallerDir());
            });
        }

        [Fact]
        public void StateChangeFromAWorkerThreadReachesItsScreen()
        {
            Ui.Run(form =>
            {
                // Wait returns once the switch is queued; StateNow is already set, and the page
                // follows when the UI thread handles the queued call.
                Task.Run(() => Utility.InstallerState(InstallState.Success, "")).Wait();
                Ui.WaitFor<ucSuccess>(form, 10);
                Assert.Equal(InstallState.Success, Config.StateNow);
                // The old page was removed, not left beside the new one.
                Assert.Single(form.Controls.Cast<Control>());
            });
        }

        [Fact]
        public void ErrorScreenShowsTheMessageAndReinstallReturnsToChoose()
        {
            Ui.Run(form =>
            {
                Utility.InstallerState(InstallState.Error, "文件下载失败:测试");
                ucError error = Ui.WaitFor<ucError>(form, 10);
                Assert.Equal("文件下载失败:测试", Ui.Text(error, "txtError"));
                Assert.False(string.IsNullOrEmpty(Ui.Text(error, "txtTips")));

                // OnClick is protected, so reflection raises the click as a user's click would.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(Ui.Find(error, "picReinstall"), new object[] { EventArgs.Empty });
                Ui.WaitFor<ucChoose>(form, 10);
                Assert.Equal(InstallState.Choose, Config.StateNow);
            });
        }
    }
}
