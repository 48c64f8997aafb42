/*
 * Lets the DALVIZA_DOMAIN environment variable redirect any built-in URL to another scheme, host
 * and port while keeping its path, query and fragment.
 */
namespace dalviZaService.Core
{
    public static class DomainSelector
    {
        public static string ReplaceDomain(string url)
        {
            // DALVIZA_DOMAIN (例如 http://127.0.0.1:8765) 替换协议、主机与端口，其余部分保留
            string domain = System.Environment.GetEnvironmentVariable("DALVIZA_DOMAIN");
            if (string.IsNullOrEmpty(domain))
            {
                return url;
            }
            int hostStart = url.IndexOf("://") + 3;
            int rest = url.IndexOfAny(new[] { '/', '?', '#' }, hostStart);
            // A URL with no path, query or fragment gives rest = -1, and the result is the bare
            // domain without its trailing slash.
            return domain.TrimEnd('/') + (rest < 0 ? "" : url.Substring(rest));
        }
    }
}
