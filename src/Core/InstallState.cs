/*
 * Pages of the installer; FrmMain.ShowState builds one page per value.
 */
namespace dalviZaService.Core
{
    /// <summary>
    /// 安装状态
    /// </summary>
    public enum InstallState
    {
        Choose,
        Installing,
        Success,
        Error
    }
}
