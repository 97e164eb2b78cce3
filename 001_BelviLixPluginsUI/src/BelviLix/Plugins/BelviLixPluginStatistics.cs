namespace BelviLix.Plugins
{
    /// <summary>
    /// Usage statistics of the plugins.
    /// </summary>
    public static class BelviLixPluginStatistics
    {
        /// <summary>
        /// Product actions; the shunt service's update codes 2 and 3 are Replace and Update.
        /// </summary>
        public enum Action
        {
            insert = 0,
            Create = 1,
            Replace = 2,
            Update = 3
        }
    }
}
