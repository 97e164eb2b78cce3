using BelviLix.PluginManager.PluginManagerLib;

namespace BelviLix.PluginManager.PluginManagerWPF.Models
{
    /// <summary>
    /// One plugin as the plugin lists show it.
    /// </summary>
    public class PluginLocalizDisplayModel
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string Date { get; set; }

        public string CPU { get; set; }

        public string Size { get; set; }

        public string DocumentURL { get; set; }

        /// <summary>
        /// "New Plugins", "Plugin Updates" or "Installed Plugins".
        /// </summary>
        public string PluginType { get; set; }

        public SettingsStorage.PluginStatus PluginStatus { get; set; }

        /// <summary>
        /// Product code of the installed version an update replaces.
        /// </summary>
        public string PreviousInstallGuid { get; set; }

        public InstallPack PluginLocalizInstallPack { get; set; }
    }
}
