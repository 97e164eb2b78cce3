using BelviLix.PluginManager.PluginManagerLib;
using BelviLix.PluginManager.PluginManagerWPF.Models;

namespace BelviLix.Plugins.Updater.Forms
{
    /// <summary>
    /// Updates a separate executable in its installation folder.
    /// </summary>
    public class ExeUpdater
    {
        private string installationPath;

        public ExeUpdater(string installationPath)
        {
            this.installationPath = installationPath;
        }

        /// <summary>
        /// Downloads the new version over the executable in the installation path.
        /// </summary>
        /// <param name="model">The update found</param>
        /// <param name="guid">Product code of the running version</param>
        /// <returns>True once the new file stands in the installation path.</returns>
        public bool UpdateExe(PluginLocalizDisplayModel model, string guid)
        {
            return new Downloader().Download(model.PluginLocalizInstallPack, installationPath, true);
        }
    }
}
