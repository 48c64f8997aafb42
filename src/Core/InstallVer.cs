namespace dalviZaService.Core
{
    /// <summary>
    /// 安装版本
    /// </summary>
    public enum InstallVer
    {
        Designer,
        Transform
    }
}
