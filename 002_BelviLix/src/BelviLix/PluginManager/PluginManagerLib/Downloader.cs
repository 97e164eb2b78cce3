using System.IO;
using System.Net;

namespace BelviLix.PluginManager.PluginManagerLib
{
    /// <summary>
    /// Downloads installation packages from the plugin server.
    /// </summary>
    public class Downloader
    {
        /// <summary>
        /// Downloads the package into the folder under its file name.
        /// </summary>
        /// <returns>True once the file stands in the folder.</returns>
        public bool Download(InstallPack pack, string folder, bool overwrite)
        {
            string file = Path.Combine(folder, pack.FileName);
            if (File.Exists(file) && !overwrite)
            {
                return true;
            }

            try
            {
                Directory.CreateDirectory(folder);
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.UserAgent] = Commons.UserAgent;
                    client.DownloadFile(pack.DownloadURL, file);
                }
            }
            catch (WebException)
            {
                return false;
            }

            return File.Exists(file);
        }
    }
}
