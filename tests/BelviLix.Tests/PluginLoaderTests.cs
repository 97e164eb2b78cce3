/*
 * Exercises ACADPluginLoader inside a per-test temporary folder and per-test registry roots.
 * InstallPlugin runs an installer package and maps its result to SettingsStorage.ErrorCodes.
 * LoadPlugin reads module paths from the Applications keys under the user or machine product root
 * and reloads menus named from MENUNAME. The constructor points HostApplicationServices and the
 * MSIEXEC_LOG variable into that sandbox and empties the loaded module and menu lists, and Dispose
 * removes the registry tree and the folder, so each test starts from nothing.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using BelviLix.PluginManager.PluginManagerLoaderMcAcad;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using Microsoft.Win32;
using System;
using System.IO;
using Xunit;
using Host = Autodesk.AutoCAD.ApplicationServices;

namespace BelviLix.Tests
{
    public class PluginLoaderTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        /// <summary>
        /// A fresh GUID per instance keeps each test's user and machine keys apart from those of
        /// earlier runs.
        /// </summary>
        private readonly string root = @"Software\BelviLixTests\" + Guid.NewGuid().ToString("N");
        private readonly ACADPluginLoader loader = new ACADPluginLoader();

        public PluginLoaderTests()
        {
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("MSIEXEC_LOG", Path.Combine(folder, "msiexec.log"));
            HostApplicationServices.Current.UserRegistryProductRootKey = root + @"\User";
            HostApplicationServices.Current.MachineRegistryProductRootKey = root + @"\Machine";
            // These lists are reached through static members, so they would keep entries from
            // previous tests unless cleared here.
            SystemObjects.DynamicLinker.LoadedModules.Clear();
            Host.Application.LoadedMenus.Clear();
        }

        public void Dispose()
        {
            // Deleting the common parent removes every test root at once; false makes a missing
            // key not throw.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\BelviLixTests", false);
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\BelviLixTests", false);
            Directory.Delete(folder, true);
        }

        private string Write(string name, string text)
        {
            string file = Path.Combine(folder, name);
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void InstallsAnMsiThroughMsiexecAndDeletesIt()
        {
            string msi = Write("plugin.msi", "exitcode=0\n");

            Assert.Equal(SettingsStorage.ErrorCodes.ERROR_SUCCESS, loader.InstallPlugin(msi));
            Assert.False(File.Exists(msi));
            // The test expects the package to be gone after a successful install and the package
            // path to be the only text in the log file named by MSIEXEC_LOG.
            Assert.Equal(msi, File.ReadAllText(Path.Combine(folder, "msiexec.log")).Trim());
        }

        [Fact]
        public void AFailedInstallerMapsToFaultAndAnExeRunsItself()
        {
            // An exit code of 5 in the package text is expected to come back as ERROR_FAULT rather
            // than as a raw code.
            Assert.Equal(SettingsStorage.ErrorCodes.ERROR_FAULT, loader.InstallPlugin(Write("plugin.msi", "exitcode=5\n")));

            string exe = Write("setup.exe", "#!/bin/sh\necho ran > \"$(dirname \"$0\")/exe.ran\"\n");
            // The script needs the executable bit to be started directly; it writes exe.ran beside
            // itself, which shows that InstallPlugin ran the .exe itself rather than passing it to
            // msiexec.
            System.Diagnostics.Process.Start("chmod", "+x " + exe).WaitForExit();
            Assert.Equal(SettingsStorage.ErrorCodes.ERROR_SUCCESS, loader.InstallPlugin(exe));
            Assert.True(File.Exists(Path.Combine(folder, "exe.ran")));
        }

        [Fact]
        public void AMissingPackageThrows()
        {
            Assert.Throws<FileNotFoundException>(() => loader.InstallPlugin(Path.Combine(folder, "none.msi")));
        }

        private void Register(RegistryKey hive, string productRoot, string name, string module)
        {
            using (RegistryKey key = hive.CreateSubKey(productRoot + @"\Applications\" + name))
            {
                key.SetValue("description", name + " module");
                key.SetValue("loader", Write(module, "module"));
            }
        }

        private void WriteMenus()
        {
            string plugins = Write("plugins.cuix", "Tab ID_MAGIPLUGINS\n");
            string other = Write("other.cuix", "Tab ID_OTHER\n");
            // The main menu lists three partial menus, one of which does not exist, so the loader
            // has to skip a missing file without failing.
            Write("main.cuix", "Partial " + plugins + "\nPartial " + other + "\nPartial " + Path.Combine(folder, "missing.cuix") + "\n");
            Host.Core.Application.SetSystemVariable("MENUNAME", Path.Combine(folder, "main"));
        }

        [Fact]
        public void LoadsTheUsersModulesAndReloadsOnlyThePluginsMenu()
        {
            // The same application name is registered in both hives with different modules, to
            // show which hive wins.
            Register(Registry.CurrentUser, HostApplicationServices.Current.UserRegistryProductRootKey, "Shunt", "user.arx");
            Register(Registry.LocalMachine, HostApplicationServices.Current.MachineRegistryProductRootKey, "Shunt", "machine.arx");
            WriteMenus();

            // The expected results show that "Shunt_2024 plugin" resolves to the Applications
            // entry "Shunt", that the user key is preferred over the machine key, and that of the
            // partials only plugins.cuix is reloaded.
            Assert.True(loader.LoadPlugin("Shunt_2024 plugin", SettingsStorage.PluginStatus.Install));

            Assert.Equal(new[] { Path.Combine(folder, "user.arx") }, SystemObjects.DynamicLinker.LoadedModules);
            Assert.Equal(new[] { Path.Combine(folder, "plugins.cuix") }, Host.Application.LoadedMenus);
        }

        [Fact]
        public void ReadsTheMachineKeyWhenTheUserHasNoneAndLoadsNothingButForInstall()
        {
            Register(Registry.LocalMachine, HostApplicationServices.Current.MachineRegistryProductRootKey, "Shunt", "machine.arx");
            WriteMenus();

            // With Update status no module is loaded, yet the plugins menu is still reloaded once.
            loader.LoadPlugin("Shunt", SettingsStorage.PluginStatus.Update);
            Assert.Empty(SystemObjects.DynamicLinker.LoadedModules);
            Assert.Single(Host.Application.LoadedMenus);

            // With no user entry, Install falls back to the module registered under the machine
            // key.
            loader.LoadPlugin("Shunt", SettingsStorage.PluginStatus.Install);
            Assert.Equal(new[] { Path.Combine(folder, "machine.arx") }, SystemObjects.DynamicLinker.LoadedModules);
        }
    }
}
