/*
 * Runs the whole install shown on the progress page. Start shows a tip, starts a background
 * slideshow and calls DownloadFile. DownloadFile first installs any missing .NET 4.5.2 or VC++ x86
 * runtime synchronously, then downloads the package asynchronously while reporting progress. On
 * completion a worker task unzips the package into Config.InstallPath, deletes the zip and any old
 * upgrade zips, then writes the uninstall entry, registers the add-in and creates shortcuts; the
 * last step reports Success. Failures at each stage are reported through
 * Utility.InstallerState(Error) and logged. The _isLb flag is shared state that stops the
 * slideshow.
 */
using dalviZaService.Core;
using dalviZaService.Properties;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;

namespace dalviZaService.UserControls
{
    public partial class ucInstalling : ucDoing
    {
        /// <summary>
        /// This is a P/Invoke into shell32. WriteRegistry calls it after the uninstall entry is
        /// written so that Explorer refreshes its cached associations.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "SHChangeNotify")]
        public static extern void SHChangeNotify(uint wEventId, uint uFlags, IntPtr dwItem1, IntPtr dwItem2);

        /// <summary>
        /// These are the resource names the slideshow cycles through. A name that is missing from
        /// Resources makes GetObject return null, which clears the picture for that slide.
        /// </summary>
        string[] bg_arr = new string[] { "new_bg1", "new_bg2", "new_bg3", "new_bg4", "new_bg5" };

        /// <summary>
        /// The slideshow runs while this is true. It is set in _startLbImage and cleared when the
        /// environment check fails, when Start catches an exception, and when the download
        /// finishes, whether or not it succeeded.
        /// </summary>
        bool _isLb = false;
        /// <summary>
        /// Limits the SSL repair and restart to one attempt for the lifetime of this control
        /// instance.
        /// </summary>
        bool _sslRetried = false;
        public ucInstalling()
        {
            InitializeComponent();
        }

        public void Start()
        {
            VisibleTip("正在安装...");
            _startLbImage();
            // The download handler writes ProgressPercentage (0–100) into the bar, so with a
            // maximum of 200 a completed download fills half of it.
            if (Config.InstallVer == InstallVer.Transform)
            {
                progressEx1.Maximum = 200;
            }

            // This only catches exceptions thrown synchronously while starting the download;
            // failures that arrive in the completion callback are reported there.
            try
            {
                DownloadFile(Common.BasePackUrl, Common.BasePackPath);
            }
            catch (Exception ex)
            {
                _isLb = false;
                Utility.InstallerState(InstallState.Error, "文件下载失败:" + ex.Message);
                Utility.WriteLog("文件下载失败", ex.ToString());
            }

        }
        void _startLbImage()
        {
            // The flag must be set before the task starts, otherwise the loop condition could be
            // false on its first check.
            this._isLb = true;
            Task.Factory.StartNew(() =>
            {
                var bgIndex = 0;
                while (this._isLb)
                {
                    // Five names give indices 0–4; after index 4 the index wraps back to 0.
                    if (bgIndex >= bg_arr.Length)
                        bgIndex = 0;

                    // Invoke marshals the image swap onto the UI thread and blocks this worker
                    // until the swap is done.
                    this.Invoke(new Action(() =>
                    {
                        Image old = pictureBox2.Image;
                        pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
                        pictureBox2.Image = (Bitmap)Resources.ResourceManager.GetObject(bg_arr[bgIndex]);
                        // The previous bitmap is disposed only after the new one is assigned, so
                        // the PictureBox never paints a disposed image.
                        old?.Dispose();
                    }));

                    bgIndex++;
                    // The flag is checked only between 2.5-second sleeps, so clearing it can take
                    // up to 2.5 s to stop the loop.
                    System.Threading.Thread.Sleep(2500);
                }
            });
        }
        #region 安装逻辑
        private void DownloadFile(string url, string path)
        {
            // A leftover package from an earlier run is removed so the download always writes a
            // fresh file.
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            VisibleTip("正在检查环境...");
            HttpCore httpClient = new HttpCore();
            // The environment check runs on the calling thread and can block while runtimes
            // download and install. A failure has already been reported inside
            // CheckTheEnvironment, so this only stops the slideshow.
            if (!CheckTheEnvironment(httpClient))
            {
                _isLb = false;
                return;
            }

            //开始下载
            VisibleTip("正在下载安装包...");
            // The first delegate receives progress updates and the second receives completion. In
            // the completion, arg.Error is null on success.
            httpClient.DownLoadFile(url, path, (arg) =>
             {
                 progressEx1.Value = arg.ProgressPercentage;
             },
            (arg) =>
            {
                if (arg.Error == null)
                {
                    //开始解压文件
                    VisibleTip("准备释放文件...");
                    ExtractFile(Common.BasePackPath);
                }
                else
                {
                    Utility.InstallerState(InstallState.Error, "文件下载失败:" + arg.Error.Message);
                    Utility.WriteLog("文件下载失败", arg.Error.ToString());

                    // 检查是否为SSL/TLS错误并修复，只重试一次
                    if (arg.Error.Message.Contains("SSL/TLS") && !_sslRetried)
                    {
                        _sslRetried = true;
                        string currentDomain = DomainSelector.ReplaceDomain("https://api60.installer.example");
                        CheckAndFixSsl(currentDomain);
                        // 重试下载
                        Start();
                    }
                }
                // ExtractFile returns as soon as its task is queued, so on success the slideshow
                // stops while extraction continues in the background.
                _isLb = false;
            });
        }

        /// <summary>
        /// 清理安装目录 upgrade 下遗留的旧升级 zip 包
        /// </summary>
        private static void ClearPendingUpgradePackages()
        {
            // If the upgrade folder is missing, the method does nothing. Per-file failures are
            // logged and skipped, and the outer catch covers errors from listing the folder.
            try
            {
                string upgradeDir = Path.Combine(Config.InstallPath, "upgrade");
                if (!Directory.Exists(upgradeDir))
                    return;

                foreach (string zip in Directory.GetFiles(upgradeDir, "*.zip"))
                {
                    try
                    {
                        // File.Delete throws on read-only files, so attributes are reset to Normal
                        // first.
                        File.SetAttributes(zip, FileAttributes.Normal);
                        File.Delete(zip);
                    }
                    catch (Exception ex)
                    {
                        Utility.WriteLog("清理旧升级包失败", zip + " " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.WriteLog("清理旧升级包失败", ex.ToString());
            }
        }

        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="srcFilePath"></param>
        private void ExtractFile(string srcFilePath)
        {
            // 开启任务解压
            Task.Factory.StartNew(() =>
            {
                // Runs on a worker task. The failure handlers rethrow out of FastZip, so any
                // extraction error ends up in the catch below and the registry and shortcut steps
                // are skipped.
                try
                {

                    //解压本地压缩文件
                    FastZipEvents fastZipEvents = new FastZipEvents
                    {
                        ProcessFile = ExtructFile,
                        FileFailure = ExtructFileFailed,
                        DirectoryFailure = ExtructDirFailed
                    };
                    fastZipEvents.ProcessDirectory += ExtructDir;
                    FastZip fastZip = new FastZip(fastZipEvents);

                    // Without this, folders that are empty in the archive would not be recreated
                    // under InstallPath.
                    fastZip.CreateEmptyDirectories = true;
                    fastZip.ExtractZip(srcFilePath, Config.InstallPath, "");
                    System.Threading.Thread.Sleep(5000);

                    // 安装包已经使用完了,直接在安装程序中清理临时包即可
                    try { File.Delete(srcFilePath); } catch (Exception) { }

                    // 清理遗留的旧升级 zip 包
                    ClearPendingUpgradePackages();

                    // 文件释放完毕，写入安装信息
                    WriteRegistry();
                }
                catch (Exception ex)
                {
                    Utility.InstallerState(InstallState.Error, "文件解压失败:" + ex.Message);
                    Utility.WriteLog("文件解压失败", ex.ToString());
                }
            });
        }

        /// <summary>
        /// 读取 .NET Framework 4.5+ 的 Release 注册表值
        /// </summary>
        private static int? GetDotnet45Release()
        {
            // The result is null when the key is missing or when Release is not stored as an
            // integer (a DWORD reads back as a boxed int).
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
            {
                return key?.GetValue("Release") as int?;
            }
        }

        /// <summary>
        /// 检测 .NET Framework 4.5.2 是否已安装:
        ///   1) Release 注册表值不小于 379893 (4.5.2 的 Release 值)
        ///   2) Framework v4.0.30319 下 clr.dll 存在
        /// </summary>
        private static bool IsDotnet452Installed()
        {
            const int NET452ReleaseKey = 379893;

            var release = GetDotnet45Release();
            // A Release of 379892 returns false here, while 379893 or higher goes on to the
            // clr.dll check.
            if (release == null || release < NET452ReleaseKey)
                return false;

            FileInfo clrFile = new FileInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), @"Microsoft.NET\Framework\v4.0.30319\clr.dll"));
            // A zero-length clr.dll counts as not installed.
            if (!clrFile.Exists || clrFile.Length == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Reads the 32-bit registry view whatever the bitness of the process. It requires
        /// Installed == 1 and a Version such as "v14.29.30133": major 14 and minor 29 pass, while
        /// "v14.0.24215" fails because its minor is 0. A non-integer Installed value throws
        /// InvalidCastException, which CheckTheEnvironment reports as an environment failure.
        /// </summary>
        private static bool IsVcpp2015x86Installed()
        {
            using (RegistryKey view32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            {
                using (RegistryKey key = view32.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes\x86", false))
                {
                    if (key != null)
                    {
                        object installed = key.GetValue("Installed");
                        string version = key.GetValue("Version") as string;
                        bool versionOk = false;
                        if (installed != null && (int)installed == 1 && !string.IsNullOrEmpty(version) && version.StartsWith("v"))
                        {
                            string[] parts = version.Substring(1).Split('.');
                            if (parts.Length >= 1 && int.TryParse(parts[0], out int major) && parts.Length >= 2 && int.TryParse(parts[1], out int minor))
                            {
                                versionOk = major > 14 || (major == 14 && minor >= 20);
                            }
                        }
                        if (!versionOk)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            // On a 64-bit OS the 32-bit runtime DLLs are in SysWOW64; otherwise they are in the
            // System folder. Both DLLs must be present.
            string sysDir = Environment.Is64BitOperatingSystem ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "SysWOW64") : Environment.GetFolderPath(Environment.SpecialFolder.System);
            foreach (string dll in new[] { "msvcp140.dll", "vcruntime140.dll" })
            {
                if (!File.Exists(Path.Combine(sysDir, dll)))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Installs .NET 4.5.2 first, then the VC++ x86 runtime, each only if its check fails.
        /// Installers are stored in InstallPath\DotNetInstall, and a file already there is reused
        /// without downloading again. Each installer is started through the shell and waited on
        /// before the next step. Any exception sets the Error state, logs it and returns false.
        /// </summary>
        private bool CheckTheEnvironment(HttpCore client)
        {
            try
            {
                // --- .NET Framework 4.5.2 (CLR / 平台基础) ---
                if (!IsDotnet452Installed())
                {
                    VisibleTip("正在下载 .NET Framework 4.5.2...");
                    string installDir = Path.Combine(Config.InstallPath, "DotNetInstall");
                    if (!Directory.Exists(installDir))
                    {
                        Directory.CreateDirectory(installDir);
                    }
                    string installPath = Path.Combine(installDir, "NDP452-KB2901907-x86-x64.exe");
                    if (!File.Exists(installPath))
                    {
                        client.DownLoadFileSyn(Common.downHost + "/Environment/NDP452-KB2901907-x86-x64.exe", installPath);
                    }

                    VisibleTip("正在安装 .NET Framework 4.5.2...");
                    ProcessStartInfo psi = new ProcessStartInfo(installPath);
                    psi.UseShellExecute = true;
                    psi.CreateNoWindow = true;
                    psi.WindowStyle = ProcessWindowStyle.Hidden;
                    // WaitForExit blocks until the installer finishes, so the VC++ check and the
                    // package download do not start until then.
                    Process.Start(psi).WaitForExit();
                }

                // --- VC++ x86 运行库 ---
                if (!IsVcpp2015x86Installed())
                {
                    VisibleTip("正在下载 VC++ 运行库...");
                    string installDir = Path.Combine(Config.InstallPath, "DotNetInstall");
                    if (!Directory.Exists(installDir))
                    {
                        Directory.CreateDirectory(installDir);
                    }
                    string installPath = Path.Combine(installDir, "vc_redist.x86.exe");
                    if (!File.Exists(installPath))
                    {
                        client.DownLoadFileSyn(Common.downHost + "/Environment/vc_redist.x86.exe", installPath);
                    }

                    VisibleTip("正在安装 VC++ 运行库...");
                    ProcessStartInfo psi = new ProcessStartInfo(installPath);
                    psi.UseShellExecute = true;
                    psi.CreateNoWindow = true;
                    psi.WindowStyle = ProcessWindowStyle.Hidden;
                    Process.Start(psi).WaitForExit();
                }
                return true;
            }
            catch (Exception ex)
            {
                Utility.InstallerState(InstallState.Error, "环境安装失败:" + ex.Message);
                Utility.WriteLog("环境安装失败", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 操作目录失败
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExtructDirFailed(object sender, ICSharpCode.SharpZipLib.Core.ScanFailureEventArgs e)
        {
            // Setting ContinueRunning to false stops the scan. ExtractError then throws out of
            // this handler so that ExtractFile's catch receives the error.
            e.ContinueRunning = false;
            ExtractError(e, false);
        }

        /// <summary>
        /// 操作文件失败
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExtructFileFailed(object sender, ICSharpCode.SharpZipLib.Core.ScanFailureEventArgs e)
        {
            e.ContinueRunning = false;
            ExtractError(e, true);
        }

        /// <summary>
        /// 错误处理提示
        /// </summary>
        /// <param name="e"></param>
        /// <param name="isFile">如果等于true，表示操作文件，否则为操作文件夹</param>
        private void ExtractError(ICSharpCode.SharpZipLib.Core.ScanFailureEventArgs e, bool isFile = true)
        {
            string errDesc = e.Exception.Message;

            // Only an exception of exactly type IOException gets the message about files being in
            // use. Derived types such as FileNotFoundException fail this check and are rethrown
            // unchanged.
            if (e.Exception.GetType() == typeof(IOException))
            {
                //当为IO异常时加以友好提示
                errDesc = errDesc + "\n安装目录下存在" + (isFile ? "文件" : "文件夹") + "被占用，安装失败，您可以尝试清理相关进程后重新安装";
                throw new IOException(errDesc);
            }
            else
            {
                throw e.Exception;
            }
        }

        /// <summary>
        /// 内部文件释放
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExtructFile(object sender, ICSharpCode.SharpZipLib.Core.ScanEventArgs e)
        {
            // Every extracted file is recorded with true, while ExtructDir records directories
            // with false. The tip shows only the file name, not the path inside the archive.
            InstallerLog.AddFileLog(e.Name, true);
            VisibleTip("正在释放文件:" + Path.GetFileName(e.Name));
        }
        /// <summary>
        /// 内部目录创建
        /// </summary>
        private void ExtructDir(object sender, ICSharpCode.SharpZipLib.Core.DirectoryEventArgs e)
        {
            InstallerLog.AddFileLog(e.Name, false);
        }

        /// <summary>
        /// 写入安装注册表
        /// </summary>
        private void WriteRegistry()
        {
            // The steps run in order: uninstall entry, add-in registration, shell notify,
            // shortcuts. An exception in any of the first three sets the Error state without
            // calling WriteLog, and the shortcuts are then not created.
            try
            {
                //写入卸载表
                VisibleTip("正在写入注册表...");
                RegistryIO.WriteUninstall();

                // 注册 SolidWorks 插件
                InstallSwTool();

                //刷新文件关联缓存
                SHChangeNotify(0x08000000, 0x0000, IntPtr.Zero, IntPtr.Zero);
                //创建快捷方式
                CreateShortCut();

            }
            catch (Exception ex)
            {
                Utility.InstallerState(InstallState.Error, "注册表写入错误:" + ex.Message);
            }
        }

        /// <summary>
        /// 注册 SolidWorks 插件
        /// </summary>
        private static void InstallSwTool()
        {
            LansaTix.Deployment.SwAddinRegistration.Register(Config.InstallPath);
        }

        /// <summary>
        /// 创建快捷方式
        /// </summary>
        private void CreateShortCut()
        {
            // Saves one Shortcut object twice, to the all-users desktop and to the Start
            // Menu\Programs\ProductName folder, then adds 卸载.lnk beside it. With ShortName "大国工匠"
            // the desktop file is <CommonDesktop>\大国工匠.lnk. Success is reported only at the end of
            // this method, so it marks the end of the whole install.
            try
            {
                VisibleTip("创建快捷方式...");
                string finalName = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory) + @"\" + Config.ShortName + ".lnk";

                //创建应用程序的快捷方式,才会显示附加功能图标
                Shortcut shortcut = new Shortcut();
                shortcut.Path = Path.Combine(Config.InstallPath, Config.LauncherExeName);
                shortcut.Arguments = "";
                shortcut.WorkingDirectory = Config.InstallPath;
                shortcut.Description = "";
                // An existing desktop shortcut with the same name is deleted before the new one is
                // saved.
                if (File.Exists(finalName))
                {
                    File.Delete(finalName);
                }
                shortcut.Save(finalName);

                //放置在开始菜单中的快捷方式
                string startMenuDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu), @"Programs", Config.ProductName);
                if (!Directory.Exists(startMenuDir))
                {
                    Directory.CreateDirectory(startMenuDir);
                }
                string startMenuShortcutPath = Path.Combine(startMenuDir, Config.ShortName + ".lnk");
                shortcut.Save(startMenuShortcutPath);

                //创建卸载快捷方式
                Shortcut uninstallShortcut = new Shortcut();
                uninstallShortcut.Path = Path.Combine(Config.InstallPath, Config.UninstallExeName);
                uninstallShortcut.Arguments = "";
                uninstallShortcut.WorkingDirectory = Config.InstallPath;
                uninstallShortcut.Description = "";

                string uninstallShortcutPath = Path.Combine(startMenuDir, "卸载.lnk");
                uninstallShortcut.Save(uninstallShortcutPath);

                Utility.InstallerState(InstallState.Success, "");
            }
            catch (Exception ex)
            {
                Utility.InstallerState(InstallState.Error, "创建快捷方式失败:" + ex.Message);
                Utility.WriteLog("创建快捷方式失败", ex.ToString());
            }
        }
        #endregion

        #region 主线程调用
        private void VisibleTip(string msg)
        {
            // Called from both the UI thread and worker tasks. Invoke waits until the label has
            // been updated, so the calling worker blocks briefly on each tip.
            lblTip.Invoke(new Action(() =>
            {
                lblTip.Text = msg;
            }));
        }
        #endregion

        #region SSL/TLS修复功能
        /// <summary>
        /// 检查并修复SSL/TLS连接问题
        /// </summary>
        /// <param name="testUrl">用于测试的URL</param>
        public static void CheckAndFixSsl(string testUrl)
        {
            // Any exception here is swallowed. A certificate is installed only when the test
            // reports a trust failure.
            try
            {
                // 测试SSL连接
                if (TestSslConnection(testUrl))
                {
                    return; // 连接正常，无需修复
                }

                // 连接失败，尝试安装Certum根证书
                InstallCertumRootCertificate();
            }
            catch
            {
                // 静默失败，不影响主流程
            }
        }

        /// <summary>
        /// 测试SSL连接是否正常
        /// </summary>
        private static bool TestSslConnection(string url)
        {
            try
            {
                var request = WebRequest.Create(url);
                // The 3000 ms timeout bounds the test. A timeout is a WebException whose status is
                // not TrustFailure, so it counts as a working connection.
                request.Timeout = 3000; // 3秒超时
                using (var response = request.GetResponse())
                {
                    return true; // 连接成功
                }
            }
            catch (WebException ex)
            {
                // 如果是证书错误则返回false，其他错误返回true
                return ex.Status != WebExceptionStatus.TrustFailure;
            }
        }

        /// <summary>
        /// 安装Certum根证书
        /// </summary>
        private static void InstallCertumRootCertificate()
        {
            try
            {
                string certUrl = Common.downHost + "/Environment/ctnca.cer";
                // The certificate is downloaded to a fixed name in the temp folder, so an earlier
                // copy is overwritten.
                string tempPath = Path.Combine(Path.GetTempPath(), "certum-root.cer");

                // 下载证书
                using (var client = new WebClient())
                {
                    client.DownloadFile(certUrl, tempPath);
                }

                // 验证证书指纹（使用SHA256）
                string expectedFingerprint = "5c58468d55f58e497e743982d2b50010b6d165374acf83a7d4a32db768c4408e";
                using (var sha256 = SHA256.Create())
                {
                    byte[] certData = File.ReadAllBytes(tempPath);
                    byte[] fingerprint = sha256.ComputeHash(certData);
                    // BitConverter produces text such as "0A-FF"; removing the dashes and lowering
                    // the case gives "0aff", matching the format of the expected value.
                    string actualFingerprint = BitConverter.ToString(fingerprint).Replace("-", "").ToLower();

                    if (actualFingerprint != expectedFingerprint)
                    {
                        // If the hashes differ, the downloaded file is deleted and nothing is
                        // added to the certificate store.
                        File.Delete(tempPath);
                        return;
                    }
                }

                // 使用certutil安装证书
                var process = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = "certutil.exe",
                        Arguments = $"-addstore \"Root\" \"{tempPath}\"",
                        UseShellExecute = true,
                        CreateNoWindow = true,
                        Verb = "runas" // 需要管理员权限
                    }
                };
                // The runas verb asks for elevation. If the user declines, Start throws and the
                // outer catch swallows the exception.
                process.Start();
                process.WaitForExit();

                // 清理临时文件
                if (File.Exists(tempPath))
                {
                    File.Delete(tempPath);
                }
            }
            catch
            {
                // 静默失败，不影响主流程
            }
        }
        #endregion

    }
}
