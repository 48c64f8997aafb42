namespace dalviZaService.Core
{
    public class Config
    {
        /// <summary>
        /// 大国工匠标题
        /// </summary>
        public static string Title = "大国工匠";
        public static string SecondTitle = "— 全国数字工品公共服务平台 —";
        /// <summary>
        /// 安装路径
        /// </summary>
        public static string InstallPath = "";
        /// <summary>
        /// 当前安装状态
        /// </summary>
        public static InstallState StateNow = InstallState.Choose;
        /// <summary>
        /// 当前安装版本
        /// </summary>
        public static InstallVer InstallVer = InstallVer.Designer;
        /// <summary>
        /// 程序安装根目录(MD)
        /// 存放dggj资源的根目录
        /// </summary>
        public static string ProgramDirName = "LansaTix";

        /// <summary>
        /// 程序注册表节点名称(MD)
        /// </summary>
        public static string RegistryNodeName = "LansaTix";

        /// <summary>
        /// 大国工匠设计师主程序名称(MD)
        /// </summary>
        public static string MainExeName = "LansaTix.exe";
        /// <summary>
        /// 启动程序名称(MD)
        /// </summary>
        public static string LauncherExeName = "LansaTix.exe";
        /// <summary>
        /// SW安装程序名称(MD)
        /// </summary>
        public static string SwInstallName = "Install.bat";
        /// <summary>
        /// 大国工匠右键菜单注册名称(MD)
        /// </summary>
        public static string WinMenuInstallName = "MdRegContextMenu.exe";
        /// <summary>
        /// 卸载程序名称(MD)
        /// </summary>
        public static string UninstallExeName = "卸载.exe";
        /// <summary>
        /// 程序快捷名称(MD)
        /// </summary>
        public static string ShortName = "大国工匠";
        /// <summary>
        /// 程序正式名称(MD)
        /// 用于生成开始菜单文件夹名称
        /// </summary>
        public static string ProductName = "大国工匠";

        /// <summary>
        /// 公司名称(MD)
        /// </summary>
        public static string CompName = "";

        /// <summary>
        /// 网页链接(MD)
        /// </summary>
        public static string UrlInfoAbout = ""; 

        /// <summary>
        /// 协议名称(MD)
        /// </summary>
        public static string UrlProtocolName = "md";
        /// <summary>
        /// 协议exe名称(MD)
        /// </summary>
        public static string UrlProtocolExeName = "urlprotocol.exe";
    }
}
