/*
 * Decides whether the add-in's COM class and CAD load entries are missing or stale, and
 * re-registers the add-in assembly when they are. NeedsRegistration only reads the registry and
 * compares what it finds with the assembly in the install directory. Register runs the .NET
 * registration tool, elevated through the shell when the process is not an administrator. It then
 * rewrites the per-user auto-load value as it was before the run and checks every key again. Both
 * methods share the class and ProgId constants and the same identity and path test, so a
 * successful Register should leave NeedsRegistration returning false.
 */
namespace LansaTix.Deployment
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Security.Principal;
    using Microsoft.Win32;

    internal static class SwAddinRegistration
    {
        /// <summary>
        /// Every registry path below is built from this CLSID, so it has to match the COM class the
        /// registration tool writes for the add-in assembly, or the checks after registration fail.
        /// </summary>
        private const string Clsid = "{3724EF89-BF55-4511-BC11-BA6B4B617E6A}";
        private const string ProgId = "LansaTix.SW.SwAddin";

        /// <summary>
        /// Registration counts only when the two keys point at each other: the CLSID's ProgId
        /// default value names ProgId, and ProgId's CLSID default value names Clsid. The comparison
        /// ignores case. A missing key, or a null value that Convert.ToString turns into an empty
        /// string, gives false.
        /// </summary>
        private static bool HasOwnProgId(RegistryKey classes)
        {
            using (var clsidProgId = classes.OpenSubKey("CLSID\\" + Clsid + "\\ProgId"))
            using (var ownProgId = classes.OpenSubKey(ProgId + "\\CLSID"))
            {
                return clsidProgId != null
                    && ownProgId != null
                    && string.Equals(Convert.ToString(clsidProgId.GetValue(null)), ProgId, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(Convert.ToString(ownProgId.GetValue(null)), Clsid, StringComparison.OrdinalIgnoreCase);
            }
        }

        internal static bool NeedsRegistration(string installDirectory)
        {
            var solidWorksDll = Path.Combine(installDirectory, "LansaTix.SW.dll");
            // With no add-in assembly installed there is nothing to register, so false is returned
            // instead of true.
            if (!File.Exists(solidWorksDll)) return false;

            var expectedIdentity = AssemblyName.GetAssemblyName(solidWorksDll);
            // On a 64-bit OS the 64-bit view is read even from a 32-bit process, which matches the
            // Framework64 registration tool that Register runs.
            var registryView = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;
            using (var currentUser = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, registryView))
            using (var startup = currentUser.OpenSubKey("Software\\SolidWorks\\AddInsStartup\\" + Clsid))
            {
                // A missing per-user auto-load key, or one without a default value, already means
                // registration is needed, so the machine-wide keys are not opened.
                if (startup == null || startup.GetValue(null) == null) return true;
            }

            using (var classes = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, registryView))
            using (var inProc = classes.OpenSubKey("CLSID\\" + Clsid + "\\InprocServer32"))
            using (var machine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
            using (var plugin = machine.OpenSubKey("SOFTWARE\\SolidWorks\\Addins\\" + Clsid))
            {
                // Any missing piece forces registration: the ProgId pairing, the InprocServer32
                // key, the add-in entry, or a Title that is not exactly the expected string
                // (ordinal, case-sensitive).
                if (!HasOwnProgId(classes) || inProc == null || plugin == null || !string.Equals(Convert.ToString(plugin.GetValue("Title")), "大国工匠", StringComparison.Ordinal))
                    return true;
                var assembly = Convert.ToString(inProc.GetValue("Assembly"));
                var code = Convert.ToString(inProc.GetValue("CodeBase"));
                Uri codeUri;
                return !string.Equals(assembly, expectedIdentity.FullName, StringComparison.OrdinalIgnoreCase)
                    || !Uri.TryCreate(code, UriKind.Absolute, out codeUri)
                    || !codeUri.IsFile
                    || !string.Equals(Path.GetFullPath(codeUri.LocalPath), Path.GetFullPath(solidWorksDll), StringComparison.OrdinalIgnoreCase);
            }
        }

        internal static void Register(string installDirectory)
        {
            var solidWorksDll = Path.Combine(installDirectory, "LansaTix.SW.dll");
            if (!File.Exists(solidWorksDll))
                throw new FileNotFoundException("缺少 SolidWorks 插件文件", solidWorksDll);
            var expectedIdentity = AssemblyName.GetAssemblyName(solidWorksDll);
            const string startupKey = "Software\\SolidWorks\\AddInsStartup\\" + Clsid;
            object originalStartup;
            RegistryValueKind originalStartupKind = RegistryValueKind.DWord;
            // The user's auto-load value and its registry kind are captured before the tool runs,
            // so they can be written back whatever the run leaves there.
            using (var startup = Registry.CurrentUser.OpenSubKey(startupKey))
            {
                originalStartup = startup == null ? null : startup.GetValue(null);
                if (originalStartup != null) originalStartupKind = startup.GetValueKind(string.Empty);
            }

            var windowsDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            var registryView = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;
            var regAsm = Path.Combine(windowsDirectory, Environment.Is64BitOperatingSystem
                ? "Microsoft.NET\\Framework64\\v4.0.30319\\RegAsm.exe"
                : "Microsoft.NET\\Framework\\v4.0.30319\\RegAsm.exe");
            if (!File.Exists(regAsm))
                throw new FileNotFoundException("未找到 .NET Framework 插件注册工具", regAsm);

            var isAdministrator = new WindowsPrincipal(WindowsIdentity.GetCurrent())
                .IsInRole(WindowsBuiltInRole.Administrator);
            // /codebase records the file path as CodeBase, which the checks below require.
            // UseShellExecute must be true for the runas verb to raise elevation.
            var startInfo = new ProcessStartInfo(regAsm, "\"" + solidWorksDll + "\" /codebase /nologo")
            {
                WorkingDirectory = installDirectory,
                UseShellExecute = true,
                WindowStyle = ProcessWindowStyle.Hidden
            };
            if (!isAdministrator) startInfo.Verb = "runas";
            bool registrationSucceeded = false;
            try
            {
                using (var process = Process.Start(startInfo))
                {
                    if (process == null) throw new InvalidOperationException("无法启动 SolidWorks 插件注册工具");
                    // The tool gets one minute. After that it is killed and given five seconds to
                    // exit, and either outcome ends in a TimeoutException.
                    if (!process.WaitForExit(60000))
                    {
                        process.Kill();
                        if (!process.WaitForExit(5000))
                            throw new TimeoutException("SolidWorks 插件注册进程未能终止");
                        throw new TimeoutException("SolidWorks 插件注册未在一分钟内完成");
                    }
                    if (process.ExitCode != 0)
                        throw new InvalidOperationException("SolidWorks 插件注册失败，退出码=" + process.ExitCode);
                }
                registrationSucceeded = true;
            }
            finally
            {
                // This runs whether or not the tool succeeded. It writes back the original value,
                // or DWord 1 when there was none.
                try
                {
                    using (var startup = Registry.CurrentUser.CreateSubKey(startupKey))
                    {
                        if (startup == null) throw new InvalidOperationException("无法写入 SolidWorks 插件自动加载项");
                        startup.SetValue(null, originalStartup ?? 1,
                            originalStartup == null ? RegistryValueKind.DWord : originalStartupKind);
                    }
                }
                catch
                {
                    // A write failure is swallowed only when registration already failed, so the
                    // earlier exception is not replaced by this one.
                    if (registrationSucceeded) throw;
                }
            }

            // The keys are re-read with the same rules NeedsRegistration uses, so a zero exit code
            // alone does not count as success.
            using (var classes = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, registryView))
            using (var comServer = classes.OpenSubKey("CLSID\\" + Clsid + "\\InprocServer32"))
            {
                if (comServer == null || !HasOwnProgId(classes))
                    throw new InvalidOperationException("缺少 SolidWorks 插件 COM 注册或独立 ProgID");
                var actualAssembly = Convert.ToString(comServer.GetValue("Assembly"));
                var actualCodeBase = Convert.ToString(comServer.GetValue("CodeBase"));
                Uri actualCodeUri;
                if (!string.Equals(actualAssembly, expectedIdentity.FullName, StringComparison.OrdinalIgnoreCase)
                    || !Uri.TryCreate(actualCodeBase, UriKind.Absolute, out actualCodeUri)
                    || !actualCodeUri.IsFile
                    || !string.Equals(Path.GetFullPath(actualCodeUri.LocalPath), Path.GetFullPath(solidWorksDll), StringComparison.OrdinalIgnoreCase))
                {
                    throw new InvalidOperationException("SolidWorks 插件注册版本或路径与安装文件不一致");
                }
            }

            using (var machine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
            using (var plugin = machine.OpenSubKey("SOFTWARE\\SolidWorks\\Addins\\" + Clsid))
            {
                if (plugin == null || !string.Equals(Convert.ToString(plugin.GetValue("Title")), "大国工匠", StringComparison.Ordinal))
                    throw new InvalidOperationException("SolidWorks 插件加载登记不完整");
            }

            using (var startup = Registry.CurrentUser.CreateSubKey(startupKey))
            {
                if (startup == null) throw new InvalidOperationException("无法写入 SolidWorks 插件自动加载项");
                // A DWord reads back as a boxed int, so Equals with the boxed 1 holds when the
                // default was written.
                if (!Equals(startup.GetValue(null), originalStartup ?? 1))
                    throw new InvalidOperationException("SolidWorks 插件自动加载项校验失败");
            }
        }
    }
}
