/*
 * Grants the Everyone and Users accounts full control on a file or directory. Each method reads
 * the current ACL, adds Allow rules for both accounts, and writes the ACL back. Only the directory
 * version sets inheritance, so that new child files and folders pick up the rules.
 */
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace dalviZaService.Core
{
    internal class FileSecurityControl
    {
        public static void AddSecurityControll2File(string filePath)
        {
            FileInfo fileInfo = new FileInfo(filePath);
            FileSecurity fileSecurity = fileInfo.GetAccessControl();
            // These rules carry no inheritance flags, which is all a single file needs; rules
            // already on the file are kept and the new ones are added.
            fileSecurity.AddAccessRule(new FileSystemAccessRule("Everyone",
                FileSystemRights.FullControl, AccessControlType.Allow));
            fileSecurity.AddAccessRule(new FileSystemAccessRule("Users",
                FileSystemRights.FullControl, AccessControlType.Allow));
            fileInfo.SetAccessControl(fileSecurity);
        }

        /// <summary>
        /// 处理文件夹权限
        /// </summary>
        public static void AddSecurityControll2Folder(string dirPath)
        {
            bool modified = false;

            DirectoryInfo dInfo = new DirectoryInfo(dirPath);
            DirectorySecurity dSecurity;
            // On a platform without ACL support the method returns before any change is made.
            try { dSecurity = dInfo.GetAccessControl(AccessControlSections.All); }
            catch (System.PlatformNotSupportedException) { return; } // 平台不支持 ACL 时目录保持原样
            // With ContainerInherit | ObjectInherit and PropagationFlags.None, the rule applies to
            // the folder itself and is inherited by every subfolder and file below it.
            InheritanceFlags iFlags = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
            FileSystemAccessRule everyoneRule = new FileSystemAccessRule("Everyone", FileSystemRights.FullControl, iFlags, PropagationFlags.None, AccessControlType.Allow);
            FileSystemAccessRule usersRule = new FileSystemAccessRule("Users", FileSystemRights.FullControl, iFlags, PropagationFlags.None, AccessControlType.Allow);

            // With AccessControlModification.Add, the new rule is merged with any matching
            // existing rule and does not replace the other entries.
            dSecurity.ModifyAccessRule(AccessControlModification.Add, everyoneRule, out modified);
            dSecurity.ModifyAccessRule(AccessControlModification.Add, usersRule, out modified);

            dInfo.SetAccessControl(dSecurity);
        }
    }
}
