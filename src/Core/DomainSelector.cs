namespace dalviZaService.Core
{
    public static class DomainSelector
    {
        public static string ReplaceDomain(string url)
        {
            return url;
        }
    }
}
