/*
 * Builds a .lnk file byte by byte: a fixed header, then a LinkInfo block naming the target path,
 * then optional UTF-16 strings whose presence the header flags announce.
 */
using System;
using System.IO;
using System.Text;

namespace dalviZaService
{
    /// <summary>
    /// 快捷方式，直接按 Shell Link (.lnk) 二进制格式写出，不依赖 COM
    /// </summary>
    public class Shortcut
    {
        private const uint HasLinkInfo = 0x02, HasName = 0x04, HasWorkingDir = 0x10, HasArguments = 0x20, IsUnicode = 0x80;

        public string Path { get; set; }
        public string Arguments { get; set; }
        public string WorkingDirectory { get; set; }
        public string Description { get; set; }

        public void Save(string lnkPath)
        {
            // WriteString skips the same null or empty values that leave a flag cleared, so flags
            // and strings stay in step.
            uint flags = HasLinkInfo | IsUnicode;
            if (!string.IsNullOrEmpty(Description)) flags |= HasName;
            if (!string.IsNullOrEmpty(WorkingDirectory)) flags |= HasWorkingDir;
            if (!string.IsNullOrEmpty(Arguments)) flags |= HasArguments;

            using (BinaryWriter writer = new BinaryWriter(File.Create(lnkPath)))
            {
                // ShellLinkHeader: 大小、CLSID、标志，文件属性/时间/大小/图标为 0，正常窗口显示
                writer.Write(0x4C);
                // Write(int) emits four bytes, so the header totals 4+16+4+36+4+12 = 76 bytes, the
                // 0x4C written first.
                writer.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
                writer.Write(flags);
                writer.Write(new byte[36]);
                writer.Write(1);
                writer.Write(new byte[12]);

                // LinkInfo: 本地固定磁盘上的目标路径，同时写 ANSI 与 Unicode 两份
                byte[] ansiPath = Encoding.Default.GetBytes(Path + "\0");
                byte[] unicodePath = Encoding.Unicode.GetBytes(Path + "\0");
                // 0x24 covers the nine four-byte LinkInfo fields written next; 0x11 is the volume
                // block: four four-byte fields plus an empty label byte.
                const int headerSize = 0x24, volumeIdSize = 0x11;
                int localBasePathOffset = headerSize + volumeIdSize;
                // Offsets use byte counts, so a multibyte ANSI path still lands right. For
                // C:\a.exe the base path starts at 53, the ANSI suffix at 62, the Unicode path at
                // 63 and the Unicode suffix at 81, giving a size of 83.
                int suffixOffset = localBasePathOffset + ansiPath.Length;
                int unicodePathOffset = suffixOffset + 1;
                int unicodeSuffixOffset = unicodePathOffset + unicodePath.Length;
                writer.Write(unicodeSuffixOffset + 2);
                writer.Write(headerSize);
                writer.Write(1);
                writer.Write(headerSize);
                writer.Write(localBasePathOffset);
                writer.Write(0);
                writer.Write(suffixOffset);
                writer.Write(unicodePathOffset);
                writer.Write(unicodeSuffixOffset);
                writer.Write(volumeIdSize);
                writer.Write(3);
                writer.Write(0);
                writer.Write(0x10);
                // The (byte) and (short) casts fix these empty strings at one and two bytes.
                writer.Write((byte)0);
                writer.Write(ansiPath);
                writer.Write((byte)0);
                writer.Write(unicodePath);
                writer.Write((short)0);

                // StringData: 说明、工作目录、参数
                WriteString(writer, Description);
                WriteString(writer, WorkingDirectory);
                WriteString(writer, Arguments);
                // Four zero bytes end the file.
                writer.Write(0);
            }
        }

        private static void WriteString(BinaryWriter writer, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            // The count is in UTF-16 characters, not bytes.
            writer.Write((ushort)value.Length);
            writer.Write(Encoding.Unicode.GetBytes(value));
        }
    }
}
