/*
 * Builds the plugin list shown to the user by asking an InstallPackCompare which packs are new,
 * updated or installed; the comparison is set up from registry settings and static platform
 * settings. A caller first names the program with SetProgramAndReadLocations, which fills the
 * shared LocationReader, and then calls CheckPluginUpdates. That call picks the source location,
 * sets the program version and disciplines, runs the comparison and flattens the three result
 * lists into AllPluginDisplayList. Each group is sorted newest first and tagged with a group label
 * and a PluginStatus, and only update entries carry the previous install GUID that later lookups
 * match on.
 */
using BelviLix.PluginManager.PluginManagerLib;
using System;
using System.Collections.Generic;

namespace BelviLix.PluginManager.PluginManagerWPF.Models
{
    public class PluginUpdates
    {
        /// <summary>
        /// Shared across calls: SetProgramAndReadLocations sets its Program and loads its
        /// locations, and CheckPluginUpdates and GetLocation read both.
        /// </summary>
        private LocationReader locationReader;
        /// <summary>
        /// Recreated on every CheckPluginUpdates call, so no comparison result carries over into
        /// the next check.
        /// </summary>
        private InstallPackCompare installPackComparePlugins;
        private SettingsStorage settingsStorage;
        private IList<InstallPack> pluginUpdateList;
        private IList<InstallPack> pluginAvailableList;
        private IList<InstallPack> pluginInstalledList;


        public PluginUpdates()
        {
            settingsStorage = new SettingsStorage();
            locationReader = new LocationReader();
        }

        /// <summary>
        /// Rebuilt by each successful CheckPluginUpdates. The order is new plugins, then updates,
        /// then installed ones, each newest first, so List.Find returns the newest match from the
        /// earliest group.
        /// </summary>
        public List<PluginLocalizDisplayModel> AllPluginDisplayList { get; set; }

        /// <summary>
        /// Must run before CheckPluginUpdates, which reads the program name set here and the
        /// locations loaded here.
        /// </summary>
        public void SetProgramAndReadLocations(string programName)
        {
            locationReader.Program = programName;
            locationReader.ReadLocations();
        }

        /// <summary>
        /// ignoreWinReg is passed unchanged to InstallPackCompare.CheckPlugins.
        /// </summary>
        public void CheckPluginUpdates(bool ignoreWinReg)
        {
            string server = settingsStorage.SourceServer;

            // Falls back to the first known location when the stored server is not found; see
            // GetLocation.
            Location location = GetLocation(server);

            installPackComparePlugins = new InstallPackCompare();
            installPackComparePlugins.Location = location;

            installPackComparePlugins.SelectedProgram = locationReader.Program;
            // Only "mcrev" takes its version from the static SettingsPluginMgr values; every other
            // program name, including "mcaca" and "exe", uses McAca.GetVersion.
            if (locationReader.Program == "mcrev")
            {
                string version = SettingsPluginMgr.BelviLixVersion;
                string pluginPackage = SettingsPluginMgr.PlatformVersion;
                // With an empty version, SelectedProgramVersion is left at whatever this freshly
                // created InstallPackCompare holds.
                if (!string.IsNullOrEmpty(version))
                {

                    installPackComparePlugins.SelectedProgramVersion = McRev.GetVersion(version, pluginPackage);
                }
            }
            else
            {
                installPackComparePlugins.SelectedProgramVersion = McAca.GetVersion();
            }
            // Disciplines come from the registry flags, and each flag counts as enabled when no
            // value is stored.
            installPackComparePlugins.Disciplines = settingsStorage.UsedDisciplines();
            try
            {
                installPackComparePlugins.CheckPlugins(ignoreWinReg);

                // Created only after CheckPlugins returns, so if CheckPlugins throws, the previous
                // list (or null) stays in place.
                AllPluginDisplayList = new List<PluginLocalizDisplayModel>();

                pluginAvailableList = installPackComparePlugins.AvailablePlugins;
                List<InstallPack> installsAvailable = new List<InstallPack>(pluginAvailableList);
                if (installsAvailable.Count > 0)
                {
                    // Comparing y to x sorts in descending order: a pack dated 5 March comes
                    // before one dated 1 January.
                    installsAvailable.Sort((x, y) => y.Date.CompareTo(x.Date));
                }
                pluginAvailableList = installsAvailable;
                foreach (InstallPack installPack in pluginAvailableList)
                {
                    PluginLocalizDisplayModel pluginLocalizDisplayModel = new PluginLocalizDisplayModel();
                    pluginLocalizDisplayModel.Name = installPack.PluginName;
                    pluginLocalizDisplayModel.Description = installPack.Description;
                    pluginLocalizDisplayModel.Date = installPack.Date.ToShortDateString();
                    pluginLocalizDisplayModel.CPU = installPack.CpuArchitecture;
                    pluginLocalizDisplayModel.Size = installPack.FileSize.ToString();
                    pluginLocalizDisplayModel.DocumentURL = installPack.DocumentURL.ToString();
                    pluginLocalizDisplayModel.PluginLocalizInstallPack = installPack;

                    // PluginType is the group label and PluginStatus drives what the updater does;
                    // new packs get Install.
                    pluginLocalizDisplayModel.PluginType = "New Plugins";
                    pluginLocalizDisplayModel.PluginStatus = SettingsStorage.PluginStatus.Install;
                    AllPluginDisplayList.Add(pluginLocalizDisplayModel);
                }

                pluginUpdateList = installPackComparePlugins.UpdatedPlugins;
                installsAvailable.Clear();
                installsAvailable = new List<InstallPack>(pluginUpdateList);
                if (installsAvailable.Count > 0)
                {
                    installsAvailable.Sort((x, y) => y.Date.CompareTo(x.Date));
                }
                pluginUpdateList = installsAvailable;
                foreach (InstallPack installPack in pluginUpdateList)
                {
                    PluginLocalizDisplayModel pluginLocalizDisplayModel = new PluginLocalizDisplayModel();
                    pluginLocalizDisplayModel.Name = installPack.PluginName;
                    pluginLocalizDisplayModel.Description = installPack.Description;
                    pluginLocalizDisplayModel.Date = installPack.Date.ToShortDateString();
                    pluginLocalizDisplayModel.CPU = installPack.CpuArchitecture;
                    pluginLocalizDisplayModel.Size = installPack.FileSize.ToString();
                    pluginLocalizDisplayModel.DocumentURL = installPack.DocumentURL.ToString();
                    pluginLocalizDisplayModel.PluginLocalizInstallPack = installPack;

                    pluginLocalizDisplayModel.PluginType = "Plugin Updates";
                    pluginLocalizDisplayModel.PluginStatus = SettingsStorage.PluginStatus.Update;
                    // Only update entries copy PreviousInstallGuid. PluginUpdater.Check matches
                    // the caller's GUID against it, so new and installed entries are never found
                    // that way.
                    pluginLocalizDisplayModel.PreviousInstallGuid = installPack.PreviousInstallGuid;
                    AllPluginDisplayList.Add(pluginLocalizDisplayModel);
                }

                pluginInstalledList = installPackComparePlugins.InstalledPlugins;
                installsAvailable.Clear();
                installsAvailable = new List<InstallPack>(pluginInstalledList);
                if (installsAvailable.Count > 0)
                {
                    installsAvailable.Sort((x, y) => y.Date.CompareTo(x.Date));
                }
                pluginInstalledList = installsAvailable;
                foreach (InstallPack installPack in pluginInstalledList)
                {
                    PluginLocalizDisplayModel pluginLocalizDisplayModel = new PluginLocalizDisplayModel();
                    pluginLocalizDisplayModel.Name = installPack.PluginName;
                    pluginLocalizDisplayModel.Description = installPack.Description;
                    pluginLocalizDisplayModel.Date = installPack.Date.ToShortDateString();
                    pluginLocalizDisplayModel.CPU = installPack.CpuArchitecture;
                    pluginLocalizDisplayModel.Size = installPack.FileSize.ToString();
                    pluginLocalizDisplayModel.DocumentURL = installPack.DocumentURL.ToString();
                    pluginLocalizDisplayModel.PluginLocalizInstallPack = installPack;

                    pluginLocalizDisplayModel.PluginType = "Installed Plugins";
                    pluginLocalizDisplayModel.PluginStatus = SettingsStorage.PluginStatus.Installed;
                    AllPluginDisplayList.Add(pluginLocalizDisplayModel);
                }
            }
            catch (System.Security.SecurityException ex)
            {
                // Writes the message and rethrows, so the caller still receives the
                // SecurityException; other exceptions propagate without passing through here.
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Returns the location registered for sourceServer. If none matches, the first listed
        /// location is used, and with no locations at all the result is null.
        /// </summary>
        private Location GetLocation(string sourceServer)
        {

            Location location = locationReader.GetLocation(sourceServer);

            if (location == null)
            {
                List<string> locations = locationReader.GetLocations();

                if (locations.Count > 0)
                {
                    // Get the first if user selected one not listed
                    location = locationReader.GetLocation(locations[0]);
                }
            }

            return location;
        }
    }
}
