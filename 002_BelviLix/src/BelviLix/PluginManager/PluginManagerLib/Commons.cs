namespace BelviLix.PluginManager.PluginManagerLib
{
    /// <summary>
    /// Values shared by the requests to the plugin servers.
    /// </summary>
    public static class Commons
    {
        /// <summary>
        /// User-Agent of the requests.
        /// </summary>
        public static string UserAgent { get; private set; } = "PluginManager";

        public static void SetUserAgentValue(string name)
        {
            UserAgent = name;
        }
    }
}
