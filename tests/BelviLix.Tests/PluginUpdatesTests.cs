/*
 * Runs PluginUpdates against a catalog served by PluginServer and against registry entries written
 * by the constructor, and checks which install packs are listed and with what status. The
 * constructor selects the MCACA platform and writes Locations.xml beside the LocationReader
 * assembly, with one location pointing at the server. It serves mcaca.xml with five packs, marks
 * two product GUIDs as installed under the uninstall key, records host version 2024 and turns
 * Ventilation off. Check reads the locations and compares the catalog with the registry, and
 * Dispose removes what the constructor wrote.
 */
using BelviLix.PluginManager.PluginManagerLib;
using BelviLix.PluginManager.PluginManagerWPF;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelviLix.Tests
{
    public class PluginUpdatesTests : IDisposable
    {
        private const string Installed = "{11111111-1111-1111-1111-111111111111}";
        private const string Replaced = "{22222222-2222-2222-2222-222222222222}";
        private readonly PluginServer server = new PluginServer();
        private readonly SettingsStorage settings = new SettingsStorage();

        public PluginUpdatesTests()
        {
            SettingsPluginMgr.Platform = SettingsStorage.Platform.MCACA;
            WriteLocations("Europe", server.Url);
            File.WriteAllText(Path.Combine(server.Folder, "mcaca.xml"),
                "<InstallPacks>" +
                Pack(Installed, "Installed", "HeatingAndPiping", "") +
                Pack("{33333333-3333-3333-3333-333333333333}", "Update", "HeatingAndPiping", "", "<Replaces>" + Replaced.ToLower() + "</Replaces>") +
                Pack("{44444444-4444-4444-4444-444444444444}", "New", "HeatingAndPiping", "2024") +
                Pack("{55555555-5555-5555-5555-555555555555}", "OtherVersion", "HeatingAndPiping", "2020") +
                Pack("{66666666-6666-6666-6666-666666666666}", "Vent", "Ventilation", "") +
                "</InstallPacks>");
            // Only Update.msi exists on the server; each pack's file attribute is its name plus
            // .msi.
            File.WriteAllText(Path.Combine(server.Folder, "Update.msi"), "package");
            using (RegistryKey uninstall = Registry.CurrentUser.CreateSubKey(InstallPackCompare.UninstallSubKey))
            {
                // GUIDs are stored in lower case here and in the Replaces element, while the
                // assertions use the upper-case constants, so the comparison is expected to ignore
                // case.
                uninstall.CreateSubKey(Installed.ToLower()).Close();
                uninstall.CreateSubKey(Replaced.ToLower()).Close();
            }
            Registry.CurrentUser.CreateSubKey(McAca.SubKey).SetValue("Version", "2024");
            settings.Ventilation = false;
        }

        private static string Pack(string guid, string name, string discipline, string version, string inner = "")
        {
            return string.Format("<InstallPack guid=\"{0}\" name=\"{1}\" description=\"d\" date=\"2026-12-01\" cpu=\"x64\" size=\"7\" document=\"doc.html\" file=\"{1}.msi\" version=\"{3}\" discipline=\"{2}\">{4}</InstallPack>", guid, name, discipline, version, inner);
        }

        private static void WriteLocations(string name, string url)
        {
            string folder = Path.GetDirectoryName(typeof(LocationReader).Assembly.Location);
            File.WriteAllText(Path.Combine(folder, "Locations.xml"), string.Format("<Locations><Location name=\"{0}\" program=\"mcaca\" url=\"{1}\" /></Locations>", name, url));
        }

        public void Dispose()
        {
            // Only the two product keys are removed, which leaves any other entries under the
            // shared uninstall key in place.
            Registry.CurrentUser.DeleteSubKey(InstallPackCompare.UninstallSubKey + "\\" + Installed.ToLower(), false);
            Registry.CurrentUser.DeleteSubKey(InstallPackCompare.UninstallSubKey + "\\" + Replaced.ToLower(), false);
            Registry.CurrentUser.DeleteSubKeyTree(McAca.SubKey, false);
            Registry.CurrentUser.DeleteSubKeyTree(SettingsStorage.SubKeyRoot, false);
            server.Dispose();
        }

        private PluginUpdates Check(bool ignoreRegistry)
        {
            PluginUpdates updates = new PluginUpdates();
            updates.SetProgramAndReadLocations("mcaca");
            updates.CheckPluginUpdates(ignoreRegistry);
            return updates;
        }

        [Fact]
        public void SortsPacksByTheInstalledProductsAndFilters()
        {
            var list = Check(false).AllPluginDisplayList;

            // The expected order is new packs first, then updates, then installed ones.
            Assert.Equal(new[] { "New", "Update", "Installed" }, list.Select(p => p.Name));
            Assert.Equal(new[] { SettingsStorage.PluginStatus.Install, SettingsStorage.PluginStatus.Update, SettingsStorage.PluginStatus.Installed }, list.Select(p => p.PluginStatus).ToArray());
            Assert.Equal(Replaced, list[1].PreviousInstallGuid);
        }

        [Fact]
        public void IgnoringTheRegistryListsEveryPackAsNewAndKeepsItsReplaces()
        {
            var list = Check(true).AllPluginDisplayList;

            // With ignoreRegistry true no pack is treated as installed, yet the Replaces list is
            // still read from the catalog.
            Assert.All(list, p => Assert.Equal(SettingsStorage.PluginStatus.Install, p.PluginStatus));
            Assert.Equal("Update", list.Single(p => p.PluginLocalizInstallPack.Replaces.Contains(Replaced)).Name);
        }

        [Fact]
        public void AnUnlistedSourceServerFallsBackToTheFirstLocation()
        {
            // Asia is not in Locations.xml, so the first location, Europe, is used and the same
            // three packs appear.
            settings.SourceServer = "Asia";

            Assert.Equal(3, Check(false).AllPluginDisplayList.Count);
        }

        [Fact]
        public void DownloadPutsThePackageInTheFolder()
        {
            var update = Check(false).AllPluginDisplayList.Single(p => p.PluginStatus == SettingsStorage.PluginStatus.Update);
            // The download folder does not exist yet and lies inside the server folder, so Dispose
            // removes it too.
            string folder = Path.Combine(server.Folder, "download");

            Assert.True(new Downloader().Download(update.PluginLocalizInstallPack, folder, true));
            Assert.Equal("package", File.ReadAllText(Path.Combine(folder, "Update.msi")));
        }
    }
}
