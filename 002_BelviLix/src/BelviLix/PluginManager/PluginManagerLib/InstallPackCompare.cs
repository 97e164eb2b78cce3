/*
 * Sorts the packages in a program's catalogue on the plugin server into three lists on each
 * CheckPlugins call: installed, replacing an installed product, or simply available. Location and
 * SelectedProgram must be set before the call, because ReadCatalogue builds the catalogue address
 * from them; the version and discipline filters are optional. Installed products come from the
 * subkey names under the Uninstall key, compared upper case with the catalogue's product codes.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace BelviLix.PluginManager.PluginManagerLib
{
    /// <summary>
    /// Sorts the catalogue's packages of a program into available, updated and installed plugins.
    /// </summary>
    public class InstallPackCompare
    {
        /// <summary>
        /// InstalledProducts treats each subkey name under this key as an installed product code.
        /// </summary>
        public const string UninstallSubKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// The three lists are created once; CheckPlugins clears and refills the same instances.
        /// </summary>
        public InstallPackCompare()
        {
            AvailablePlugins = new List<InstallPack>();
            UpdatedPlugins = new List<InstallPack>();
            InstalledPlugins = new List<InstallPack>();
        }

        public Location Location { get; set; }

        public string SelectedProgram { get; set; }

        /// <summary>
        /// Program version whose packages are kept; all versions when empty.
        /// </summary>
        public string SelectedProgramVersion { get; set; }

        /// <summary>
        /// Disciplines whose packages are kept.
        /// </summary>
        public IList<string> Disciplines { get; set; }

        public IList<InstallPack> AvailablePlugins { get; private set; }

        public IList<InstallPack> UpdatedPlugins { get; private set; }

        public IList<InstallPack> InstalledPlugins { get; private set; }

        /// <summary>
        /// Reads the catalogue and sorts its packages by the products installed.
        /// </summary>
        /// <param name="ignoreWinReg">When true the registry is not read and every package is available.</param>
        public void CheckPlugins(bool ignoreWinReg)
        {
            // Clearing first keeps an earlier call's results out of this one.
            AvailablePlugins.Clear();
            UpdatedPlugins.Clear();
            InstalledPlugins.Clear();

            // With an empty set no pack counts as installed or as an update, so every pack that
            // passes the filters goes to AvailablePlugins.
            HashSet<string> installed = ignoreWinReg ? new HashSet<string>() : InstalledProducts();

            foreach (InstallPack pack in ReadCatalogue())
            {
                // A pack is skipped only when both versions are non-empty and differ; with "2021"
                // selected, a pack with no version is kept and one for "2020" is skipped.
                if (!string.IsNullOrEmpty(SelectedProgramVersion) && !string.IsNullOrEmpty(pack.ProgramVersion) && pack.ProgramVersion != SelectedProgramVersion)
                    continue;
                // Null Disciplines keeps every pack; an empty list keeps none.
                if (Disciplines != null && !Disciplines.Contains(pack.Discipline))
                    continue;

                // Both sides are upper case, so the product codes match regardless of case.
                if (installed.Contains(pack.Guid))
                {
                    InstalledPlugins.Add(pack);
                    continue;
                }

                // The first replaced code found among the installed products becomes the previous
                // install; when none is installed FirstOrDefault gives null and the pack is only
                // available.
                pack.PreviousInstallGuid = pack.Replaces.FirstOrDefault(installed.Contains);
                if (pack.PreviousInstallGuid != null)
                    UpdatedPlugins.Add(pack);
                else
                    AvailablePlugins.Add(pack);
            }
        }

        /// <summary>
        /// Reads the catalogue of the selected program, {location}/{program}.xml; package files lie beside it.
        /// </summary>
        private List<InstallPack> ReadCatalogue()
        {
            Uri baseUri = new Uri(Location.Url.TrimEnd('/') + "/");
            string catalogueUrl = new Uri(baseUri, SelectedProgram + ".xml").ToString();
            string xml;
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.UserAgent] = Commons.UserAgent;
                client.Encoding = System.Text.Encoding.UTF8;
                xml = client.DownloadString(catalogueUrl);
            }

            // Each InstallPack element under the root becomes one pack; a missing guid or date
            // attribute throws here, a missing size becomes 0, and a missing document resolves to
            // the base folder itself.
            return XDocument.Parse(xml).Root.Elements("InstallPack")
                .Select(e => new InstallPack
                {
                    Guid = ((string)e.Attribute("guid")).ToUpperInvariant(),
                    PluginName = (string)e.Attribute("name"),
                    Description = (string)e.Attribute("description"),
                    Date = DateTime.Parse((string)e.Attribute("date"), CultureInfo.InvariantCulture),
                    CpuArchitecture = (string)e.Attribute("cpu"),
                    FileSize = (long?)e.Attribute("size") ?? 0,
                    DocumentURL = new Uri(baseUri, (string)e.Attribute("document") ?? string.Empty),
                    FileName = (string)e.Attribute("file"),
                    DownloadURL = new Uri(baseUri, (string)e.Attribute("file")).ToString(),
                    ProgramVersion = (string)e.Attribute("version"),
                    Discipline = (string)e.Attribute("discipline"),
                    Replaces = e.Elements("Replaces").Select(r => r.Value.Trim().ToUpperInvariant()).ToList()
                })
                .ToList();
        }

        /// <summary>
        /// Product codes, upper case, of the products in the Uninstall keys of the user and the machine.
        /// </summary>
        private static HashSet<string> InstalledProducts()
        {
            HashSet<string> products = new HashSet<string>();
            // Products installed for the current user and for the whole machine are merged into
            // one set.
            foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (RegistryKey key = root.OpenSubKey(UninstallSubKey))
                {
                    // A hive without the Uninstall key is skipped.
                    if (key != null)
                        products.UnionWith(key.GetSubKeyNames().Select(n => n.ToUpperInvariant()));
                }
            }
            return products;
        }
    }
}
