namespace BelviLix.PluginManager.PluginManagerLib
{
    /// <summary>
    /// The program on the Revit platform.
    /// </summary>
    public static class McRev
    {
        /// <summary>
        /// Catalogue version of the program: its version followed by the platform version when one is given.
        /// </summary>
        public static string GetVersion(string version, string platformVersion)
        {
            return string.IsNullOrEmpty(platformVersion) ? version : version + "_" + platformVersion;
        }
    }
}
