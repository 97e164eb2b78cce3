namespace BelviLix.Plugins.UI
{
    using BelviLix.Plugins;
    using BelviLix.Plugins.Models.Ventilation;
    using System;

    /// <summary>
    /// Specialized connection module for Ventilation application
    /// </summary>
    public abstract class VentilationDIMSwConnectionModule : DIMSwConnectionModule
    {
        /// <summary>
        /// Handles actions after insert has been pressed in the plugin
        /// </summary>
        /// <param name="pluginVersion">Version of the plugin</param>
        /// <param name="applicationName">Name of the OEM application</param>
        /// <returns>AirDevice</returns>
        public abstract AirDevice StartInsertOperation(Version pluginVersion, string applicationName);
    }
}
