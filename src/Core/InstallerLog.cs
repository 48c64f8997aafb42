/*
 * Appends an F| or D| line with an absolute path for each installed file or folder.
 */
using System;
using System.IO;

namespace dalviZaService.Core
{
    public class InstallerLog
    {
        /// <summary>
        /// 安装文件清单，卸载时按清单删除
        /// </summary>
        public static readonly string FileListName = "InstallFiles.log";

        /// <summary>
        /// 记录安装包释放到安装目录的文件或文件夹
        /// </summary>
        public static void AddFileLog(string name, bool isFile)
        {
            // Path.Combine keeps a rooted name as is, and data/readme.txt becomes
            // InstallPath\data\readme.txt.
            string fullName = Path.GetFullPath(Path.Combine(Config.InstallPath, name));
            File.AppendAllText(Path.Combine(Config.InstallPath, FileListName), (isFile ? "F|" : "D|") + fullName + Environment.NewLine);
        }
    }
}
