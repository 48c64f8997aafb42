/*
 * End-to-end installs driven through the main window against the stub server's programs. Each
 * checks that a run ends on the success page, or on the error page with the right message prefix.
 * Tests that break the server's files, the registry or the server itself restore them in finally
 * blocks, since later tests in the collection use the same ones.
 */
using dalviZaService.Core;
using dalviZaService.UserControls;
using LansaTix.Deployment;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace dalviZaService.Tests
{
    [Collection("installer")]
    public class InstallTests
    {
        /// <summary>
        /// Matches the Guid attribute on the add-in class SwAddin.
        /// </summary>
        private const string Clsid = "{3724EF89-BF55-4511-BC11-BA6B4B617E6A}";
        /// <summary>
        /// Where the .NET Framework 4.x Release value lives; the 4.5.2 installer served by the stub
        /// server writes 379893 here.
        /// </summary>
        private const string Ndp = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";
        private readonly StubServer stubs;

        public InstallTests(StubServer stubs)
        {
            this.stubs = stubs;
        }

        [Fact]
        public void InstallRunsFromInstallingToSuccessAgainstTheStandIns()
        {
            Config.InstallPath = Path.Combine(StubServer.NewFolder(), "LansaTix");
            // An old file in upgrade lets the test show that the install clears that folder.
            Directory.CreateDirectory(Path.Combine(Config.InstallPath, "upgrade"));
            File.WriteAllText(Path.Combine(Config.InstallPath, "upgrade", "old.zip"), "old");

            Ui.Run(form =>
            {
                Utility.InstallerState(InstallState.Installing, "");
                Ui.WaitFor<ucSuccess>(form);
            });

            // Each packed file must be on disk and listed with an F| line.
            foreach (string file in new[] { "LansaTix.exe", "LansaTix.SW.dll", "卸载.exe", "data/readme.txt" })
            {
                Assert.True(File.Exists(Path.Combine(Config.InstallPath, file)), file);
                Assert.Contains("F|" + Path.Combine(Config.InstallPath, file), File.ReadAllLines(Path.Combine(Config.InstallPath, InstallerLog.FileListName)));
            }
            // The downloaded pack must not remain once the install succeeds.
            Assert.False(File.Exists(Common.BasePackPath));
            Assert.False(File.Exists(Path.Combine(Config.InstallPath, "upgrade", "old.zip")));
            Assert.True(RegistryIO.CheckIsInstalMDBox());
            Assert.False(SwAddinRegistration.NeedsRegistration(Config.InstallPath));
            Assert.Equal(Path.Combine(Config.InstallPath, "LansaTix.exe"), LinkReader.Read("\\大国工匠.lnk")[0]);
            Assert.Equal(Path.Combine(Config.InstallPath, "LansaTix.exe"), LinkReader.Read("Programs/大国工匠/大国工匠.lnk")[0]);
            // The uninstall shortcut has the install folder as its working folder and no
            // description or arguments.
            Assert.Equal(new[] { Path.Combine(Config.InstallPath, "卸载.exe"), null, Config.InstallPath, null }, LinkReader.Read("Programs/大国工匠/卸载.lnk"));
        }

        [Fact]
        public void SslRetryInstallsAfterTheErrorScreenIsUp()
        {
            Config.InstallPath = Path.Combine(StubServer.NewFolder(), "LansaTix");
            // A folder in the pack's place fails the first download at once, before the retry's turn.
            File.Delete(Common.BasePackPath);
            Directory.CreateDirectory(Common.BasePackPath);
            Ui.Run(form =>
            {
                // ShowState is called directly so that the installing page can be taken from
                // Controls[0] right after.
                form.ShowState(InstallState.Installing, "");
                ucInstalling installing = (ucInstalling)form.Controls[0];
                Directory.Delete(Common.BasePackPath);
                // In the same turn of the UI thread, what the download's handler does on an SSL/TLS failure.
                Utility.InstallerState(InstallState.Error, "文件下载失败:SSL/TLS");
                // InstallerState only queued the error page, so the installing page is still
                // current when Start runs a second time; the install must still reach the success
                // page after the error page has appeared.
                installing.Start();
                Ui.WaitFor<ucSuccess>(form);
            });
            Assert.True(File.Exists(Path.Combine(Config.InstallPath, "LansaTix.exe")));
        }

        [Fact]
        public void FailedDownloadEndsOnTheErrorScreen()
        {
            // With the pack moved away the server cannot supply it, so the download fails; finally
            // puts it back.
            File.Move(stubs.Pack, stubs.Pack + ".away");
            try
            {
                Assert.StartsWith("文件下载失败:", InstallUntilError());
            }
            finally
            {
                File.Move(stubs.Pack + ".away", stubs.Pack);
            }
        }

        [Fact]
        public void FailedRuntimeDownloadEndsTheInstallAfterTheEarlierInstallerHasRun()
        {
            // Only .NET Framework 4.0 here: its clr.dll, no Release value. The 4.5.2 installer runs;
            // then the VC++ runtime cannot be downloaded, and the pack is not.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Ndp))
                key.DeleteValue("Release", false);
            // Written into the real Windows folder, which needs administrator rights, and deleted
            // in finally.
            string clr = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), @"Microsoft.NET\Framework\v4.0.30319\clr.dll");
            File.WriteAllText(clr, "clr");
            string vcRedist = Path.Combine(stubs.Root, "Environment", "vc_redist.x86.exe");
            // With the VC++ installer moved away, its download fails.
            File.Move(vcRedist, vcRedist + ".away");
            try
            {
                Assert.StartsWith("环境安装失败:", InstallUntilError());
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Ndp))
                    Assert.Equal(379893, key.GetValue("Release"));
                // The one-second wait gives any download that kept going time to write the pack
                // before the check.
                Thread.Sleep(1000);
                Assert.False(File.Exists(Common.BasePackPath));
            }
            finally
            {
                File.Delete(clr);
                File.Move(vcRedist + ".away", vcRedist);
            }
        }

        [Fact]
        public void PackRefusedOverSslIsRetriedOnceAfterTheRuntimeInstallersHaveFinished()
        {
            // Without a Release value the .NET installer has to run, and the value it writes is
            // what the listener records.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Ndp))
                key.DeleteValue("Release", false);
            int packRequests = 0;
            object releaseAtFirstPackRequest = null;
            // In the download server's place: the runtime installers are served, the pack is refused over SSL/TLS.
            stubs.Stop();
            HttpListener listener = new HttpListener();
            // The same address the installer downloads from, taken from DALVIZA_DOMAIN.
            listener.Prefixes.Add(Environment.GetEnvironmentVariable("DALVIZA_DOMAIN") + "/");
            listener.Start();
            Task.Run(() =>
            {
                // Loops until listener.Stop in finally makes GetContext throw; the task is never
                // awaited.
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    string path = context.Request.Url.AbsolutePath;
                    if (path.StartsWith("/Environment/"))
                    {
                        byte[] file = File.ReadAllBytes(stubs.Root + path);
                        context.Response.ContentLength64 = file.Length;
                        context.Response.OutputStream.Write(file, 0, file.Length);
                    }
                    else
                    {
                        // The count is bumped atomically on the listener's thread, and only the
                        // first pack request records the Release value.
                        if (path.StartsWith("/Release/") && Interlocked.Increment(ref packRequests) == 1)
                        {
                            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Ndp))
                                releaseAtFirstPackRequest = key.GetValue("Release");
                        }
                        context.Response.StatusCode = 403;
                        // A 403 with an SSL/TLS status description is how this listener refuses
                        // the pack.
                        context.Response.StatusDescription = "SSL/TLS required";
                    }
                    context.Response.Close();
                }
            });
            try
            {
                Config.InstallPath = StubServer.NewFolder();
                Ui.Run(form =>
                {
                    Utility.InstallerState(InstallState.Installing, "");
                    Ui.WaitFor<ucError>(form);
                    Stopwatch watch = Stopwatch.StartNew();
                    // Three more seconds of message pumping let any further retry happen and any
                    // later page replace the error page.
                    while (watch.Elapsed.TotalSeconds < 3)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                    Assert.StartsWith("文件下载失败:", Ui.Text(Ui.WaitFor<ucError>(form), "txtError"));
                });
                // The .NET installer had finished before the pack was first requested.
                Assert.Equal(379893, releaseAtFirstPackRequest);
                // Exactly two pack requests: the first one and one retry.
                Assert.Equal(2, packRequests);
            }
            finally
            {
                listener.Stop();
                // Restarts the stub server for later tests.
                stubs.Start();
            }
        }

        [Fact]
        public void FailedExtractionEndsOnTheErrorScreen()
        {
            File.Move(stubs.Pack, stubs.Pack + ".away");
            // Text that is not a zip makes extraction fail after a good download.
            File.WriteAllText(stubs.Pack, "not a zip");
            try
            {
                Assert.StartsWith("文件解压失败:", InstallUntilError());
            }
            finally
            {
                File.Delete(stubs.Pack);
                File.Move(stubs.Pack + ".away", stubs.Pack);
            }
        }

        private static string InstallUntilError()
        {
            // Installs into a fresh folder and returns the message on the error page the run must
            // end on.
            Config.InstallPath = StubServer.NewFolder();
            string message = null;
            Ui.Run(form =>
            {
                Utility.InstallerState(InstallState.Installing, "");
                message = Ui.Text(Ui.WaitFor<ucError>(form), "txtError");
            });
            return message;
        }

        [Fact]
        public void NeedsRegistrationUntilEveryKeyIsInPlace()
        {
            string folder = StubServer.NewFolder();
            // With no add-in DLL in the folder there is nothing to register.
            Assert.False(SwAddinRegistration.NeedsRegistration(folder));

            File.Copy(Path.Combine(StubServer.Repo, "stubs", "payload", "LansaTix.SW.dll"), Path.Combine(folder, "LansaTix.SW.dll"));
            SwAddinRegistration.Register(folder);
            Assert.False(SwAddinRegistration.NeedsRegistration(folder));

            // Each call breaks one registry entry in turn: the startup value, the ProgId's CLSID,
            // the add-in Title and the CodeBase. Each broken entry must make registration needed,
            // and the entry is then restored.
            AssertNeededWhileChanged(Registry.CurrentUser, @"Software\SolidWorks\AddInsStartup\" + Clsid, null, null);
            AssertNeededWhileChanged(Registry.ClassesRoot, @"LansaTix.SW.SwAddin\CLSID", null, "{00000000-0000-0000-0000-000000000000}");
            AssertNeededWhileChanged(Registry.LocalMachine, @"SOFTWARE\SolidWorks\Addins\" + Clsid, "Title", "大国工匠 ");
            AssertNeededWhileChanged(Registry.ClassesRoot, @"CLSID\" + Clsid + @"\InprocServer32", "CodeBase", new Uri(Path.Combine(StubServer.NewFolder(), "LansaTix.SW.dll")).AbsoluteUri);
            Assert.False(SwAddinRegistration.NeedsRegistration(folder));

            void AssertNeededWhileChanged(RegistryKey hive, string path, string name, string value)
            {
                using (RegistryKey key = hive.OpenSubKey(path, true))
                {
                    object original = key.GetValue(name);
                    // A null value deletes the entry; a null name targets the key's default value.
                    if (value == null) key.DeleteValue(name ?? "");
                    else key.SetValue(name, value);
                    Assert.True(SwAddinRegistration.NeedsRegistration(folder), path + " " + name);
                    // SetValue infers the kind from the saved object, so an int goes back as a
                    // DWord.
                    key.SetValue(name, original);
                }
            }
        }
    }
}
