/*
 * Unit tests of the core helpers against the shared stub server: the uninstall entry, background
 * and blocking downloads, the installed-file list, shortcut round trips and domain rewriting. All
 * three test classes share the installer collection, so xUnit runs them one at a time. They need
 * this because they change static Config values, the registry and the server's files.
 */
using dalviZaService.Core;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using Xunit;

namespace dalviZaService.Tests
{
    [Collection("installer")]
    public class CoreTests
    {
        private readonly StubServer stubs;

        /// <summary>
        /// xUnit passes in the StubServer fixture that the whole collection shares.
        /// </summary>
        public CoreTests(StubServer stubs)
        {
            this.stubs = stubs;
        }

        [Fact]
        public void UninstallEntryIsWrittenAndThenSeenAsInstalled()
        {
            const string key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\LansaTix";
            // Removed first, without throwing when absent, so the check must start false.
            Registry.LocalMachine.DeleteSubKeyTree(key, false);
            Assert.False(RegistryIO.CheckIsInstalMDBox());

            // WriteUninstall reads InstallPath, so a fresh folder gives values this test can
            // predict.
            Config.InstallPath = StubServer.NewFolder();
            RegistryIO.WriteUninstall();

            Assert.True(RegistryIO.CheckIsInstalMDBox());
            using (RegistryKey entry = Registry.LocalMachine.OpenSubKey(key))
            {
                Assert.Equal(Config.ProductName, entry.GetValue("DisplayName"));
                Assert.Equal(Path.Combine(Config.InstallPath, "LansaTix.exe"), entry.GetValue("DisplayIcon"));
                Assert.Equal(Config.InstallPath, entry.GetValue("InstallLocation"));
                Assert.Equal(Path.Combine(Config.InstallPath, "卸载.exe"), entry.GetValue("UninstallString"));
            }
        }

        [Fact]
        public void DownloadReportsProgressAndCompletes()
        {
            string path = Path.Combine(StubServer.NewFolder(), "pack.zip");
            // -1 is never a real percentage, so ending at 100 proves that progress was reported up
            // to the end.
            int lastPercentage = -1;
            AsyncCompletedEventArgs done = null;
            ManualResetEventSlim finished = new ManualResetEventSlim();

            new HttpCore().DownLoadFile(Common.BasePackUrl, path, e => lastPercentage = e.ProgressPercentage, e =>
            {
                done = e;
                finished.Set();
            });

            // Bounded at 30 seconds, so a stalled download fails the test rather than hanging it.
            Assert.True(finished.Wait(30000));
            Assert.Null(done.Error);
            Assert.Equal(100, lastPercentage);
            Assert.Equal(File.ReadAllBytes(stubs.Pack), File.ReadAllBytes(path));
        }

        [Fact]
        public void FailedDownloadsReportTheError()
        {
            string url = Common.downHost + "/Environment/missing.exe";
            string path = Path.Combine(StubServer.NewFolder(), "missing.exe");
            AsyncCompletedEventArgs done = null;
            ManualResetEventSlim finished = new ManualResetEventSlim();

            new HttpCore().DownLoadFile(url, path, e => { }, e =>
            {
                done = e;
                finished.Set();
            });

            Assert.True(finished.Wait(30000));
            // A 404 does not throw in the background call; it arrives as a WebException in
            // e.Error, whose response must be disposed.
            using (HttpWebResponse response = (HttpWebResponse)Assert.IsType<WebException>(done.Error).Response)
                Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
            // The blocking call throws the same kind of exception instead.
            Assert.Throws<WebException>(() => new HttpCore().DownLoadFileSyn(url, path)).Response.Dispose();
        }

        [Fact]
        public void FileListRecordsEachFileAndFolderUnderTheInstallFolder()
        {
            Config.InstallPath = StubServer.NewFolder();
            string folder = Path.Combine(Config.InstallPath, "data");

            // Absolute and relative names are both accepted and end up in the same absolute form,
            // in call order.
            InstallerLog.AddFileLog(folder, false);
            InstallerLog.AddFileLog("data/readme.txt", true);

            Assert.Equal(new[] { "D|" + folder, "F|" + Path.Combine(folder, "readme.txt") },
                File.ReadAllLines(Path.Combine(Config.InstallPath, InstallerLog.FileListName)));
        }

        [Fact]
        public void ShortcutKeepsTargetArgumentsWorkingFolderAndDescription()
        {
            string lnk = Path.Combine(StubServer.NewFolder(), "大国工匠.lnk");
            new Shortcut
            {
                Path = @"C:\Program Files\大国工匠\卸载.exe",
                Arguments = "/quiet 参数",
                WorkingDirectory = @"C:\Program Files\大国工匠",
                Description = "大国工匠说明"
            }.Save(lnk);

            // Expected order is target, description, working folder, arguments; the non-ASCII text
            // exercises the UTF-16 strings.
            Assert.Equal(new[] { @"C:\Program Files\大国工匠\卸载.exe", "大国工匠说明", @"C:\Program Files\大国工匠", "/quiet 参数" }, LinkReader.Read(lnk));

            // Empty strings leave their flags clear, so nothing is read back for them.
            new Shortcut { Path = @"C:\LansaTix\LansaTix.exe", Arguments = "", Description = "" }.Save(lnk);
            Assert.Equal(new[] { @"C:\LansaTix\LansaTix.exe", null, null, null }, LinkReader.Read(lnk));
        }

        [Fact]
        public void ReplaceDomainSwapsSchemeHostAndPortOnlyWhenSet()
        {
            // Saved here and restored in finally, because other tests read this variable.
            string setting = Environment.GetEnvironmentVariable("DALVIZA_DOMAIN");
            try
            {
                Environment.SetEnvironmentVariable("DALVIZA_DOMAIN", null);
                Assert.Equal("https://api60.installer.example/a?b=1", DomainSelector.ReplaceDomain("https://api60.installer.example/a?b=1"));

                Environment.SetEnvironmentVariable("DALVIZA_DOMAIN", "http://127.0.0.1:8765/");
                // Scheme, host and port come from the variable while path and query stay, and its
                // trailing slash is not doubled.
                Assert.Equal("http://127.0.0.1:8765/a/b.zip?b=1", DomainSelector.ReplaceDomain("https://api60.installer.example:443/a/b.zip?b=1"));
                // With no path, no slash is added.
                Assert.Equal("http://127.0.0.1:8765", DomainSelector.ReplaceDomain("https://down.installer.example"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("DALVIZA_DOMAIN", setting);
            }
        }
    }
}
