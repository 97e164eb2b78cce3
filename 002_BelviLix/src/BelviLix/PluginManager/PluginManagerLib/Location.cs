namespace BelviLix.PluginManager.PluginManagerLib
{
    /// <summary>
    /// A named plugin server of one program.
    /// </summary>
    public class Location
    {
        /// <summary>
        /// Name of the location, such as "Europe".
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Address of the server folder that holds the program's catalogue and packages.
        /// </summary>
        public string Url { get; set; }
    }
}
