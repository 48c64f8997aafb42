/*
 * Builds the download URL and the local paths for the installer package. Static fields initialize
 * in textual order, and downHost is read once when the type first loads. With ENV "Release",
 * PackName becomes "rennerio_Release.zip" and BasePackUrl becomes downHost +
 * "/Release/rennerio/rennerio_Release.zip". The two path properties create their folder on every
 * read before returning it.
 */
using System;
using System.IO;

namespace dalviZaService.Core
{
    public class Common
    {
        /// <summary>
        /// DomainSelector runs only once, so DALVIZA_DOMAIN must already be set in the environment
        /// before anything first touches Common.
        /// </summary>
        public static readonly string downHost = DomainSelector.ReplaceDomain("https://down.installer.example");

        public static readonly string ProgramData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Config.CompName, Config.ProductName);
        /// <summary>
        /// This captures the working directory at type initialization, so a later change of the
        /// current directory does not affect it.
        /// </summary>
        public static readonly string OffLineProgramData = Environment.CurrentDirectory;
        public static string BasePackPath
        {
            get
            {
                if (!Directory.Exists(ProgramData))
                {
                    Directory.CreateDirectory(ProgramData);
                }
                return Path.Combine(ProgramData, PackName);
            }
        }

        public static string OffLineBasePackPath
        {
            get
            {
                if (!Directory.Exists(OffLineProgramData))
                {
                    Directory.CreateDirectory(OffLineProgramData);
                }
                return Path.Combine(OffLineProgramData, PackName);
            }
        }

        public static readonly string ENV = "Release";
        public static readonly string PackName = "rennerio_" + ENV + ".zip";
        public static readonly string BasePackUrl = downHost + "/" + ENV + "/rennerio/" + PackName;
    }
}
