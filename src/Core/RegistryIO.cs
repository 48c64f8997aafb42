/*
 * Writes the product's entry under the HKLM Uninstall key and checks whether that entry exists.
 * The installed check is the key's presence alone, so any existing entry, even an empty one,
 * counts as installed.
 */
using Microsoft.Win32;
using System.IO;

namespace dalviZaService.Core
{
    public class RegistryIO
    {
        /// <summary>
        /// Built once when the class is first used, so a later change to Config.RegistryNodeName is
        /// not seen.
        /// </summary>
        private static readonly string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + Config.RegistryNodeName;

        /// <summary>
        /// 写入卸载信息
        /// </summary>
        public static void WriteUninstall()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(UninstallKey))
            {
                key.SetValue("DisplayName", Config.ProductName);
                key.SetValue("DisplayIcon", Path.Combine(Config.InstallPath, Config.MainExeName));
                key.SetValue("InstallLocation", Config.InstallPath);
                key.SetValue("UninstallString", Path.Combine(Config.InstallPath, Config.UninstallExeName));
                key.SetValue("Publisher", Config.CompName);
                key.SetValue("URLInfoAbout", Config.UrlInfoAbout);
            }
        }

        /// <summary>
        /// 是否已经安装
        /// </summary>
        public static bool CheckIsInstalMDBox()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(UninstallKey))
            {
                return key != null;
            }
        }
    }
}
