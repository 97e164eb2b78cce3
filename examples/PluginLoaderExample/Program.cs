/*
 * Acts as both the installer and the CAD host for ACADPluginLoader, working in a temporary folder.
 * It first hands InstallPlugin a package file. It then builds the plugin's two modules, registers
 * them under the host's user Applications key, writes a main menu with two partial menus and
 * points MENUNAME at it. Only then is LoadPlugin called, and the last three printouts read back
 * what the host recorded afterwards.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using BelviLix.PluginManager.PluginManagerLoaderMcAcad;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Host = Autodesk.AutoCAD.ApplicationServices;

namespace PluginLoaderExample
{
    /// <summary>
    /// Plays the installer and the CAD host: installs a package, registers a plugin's modules and menus, loads the plugin.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            string folder = Path.Combine(Path.GetTempPath(), "PluginLoaderExample");
            Directory.CreateDirectory(folder);
            ACADPluginLoader loader = new ACADPluginLoader();

            // The package is a small text file written fresh on every run; the printout then shows
            // InstallPlugin's result and whether that file still exists after the call.
            string msi = Path.Combine(folder, "ExamplePlugin.msi");
            File.WriteAllText(msi, "exitcode=0\n");
            Console.WriteLine("InstallPlugin: " + loader.InstallPlugin(msi) + ", package left: " + File.Exists(msi));

            // The plugin's own modules: a small .dll and an .arx file.
            AssemblyBuilder module = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("ExamplePlugin"), AssemblyBuilderAccess.Save, folder);
            // CreateType finishes the single public type ExamplePlugin.Commands so that the
            // assembly saved next contains it; the later assembly check looks for exactly this
            // type.
            module.DefineDynamicModule("ExamplePlugin", "ExamplePlugin.dll").DefineType("ExamplePlugin.Commands", TypeAttributes.Public).CreateType();
            module.Save("ExamplePlugin.dll");
            string arx = Path.Combine(folder, "ExamplePluginUi.arx");
            File.WriteAllText(arx, "arx");
            // Both registrations sit under the host's user product root key, which Register opens
            // in HKEY_CURRENT_USER, e.g. ...\ACAD-4101:409\Applications\ExamplePlugin.
            string applications = HostApplicationServices.Current.UserRegistryProductRootKey + @"\Applications\";
            Register(applications + "ExamplePlugin", Path.Combine(folder, "ExamplePlugin.dll"));
            Register(applications + "ExamplePluginUi", arx);

            // The main menu and two partial menus; only the first holds the plugins tab.
            string plugins = Path.Combine(folder, "plugins.cuix");
            string other = Path.Combine(folder, "other.cuix");
            File.WriteAllText(plugins, "Tab ID_MAGIPLUGINS\n");
            File.WriteAllText(other, "Tab ID_OTHER\n");
            // The menu files use the plain line forms the host reads here: the main file names
            // each partial menu by full path on a "Partial" line, and each partial names its
            // ribbon tab on a "Tab" line.
            File.WriteAllText(Path.Combine(folder, "main.cuix"), "Partial " + plugins + "\nPartial " + other + "\n");
            // MENUNAME is given the main menu's path without its .cuix extension.
            Host.Core.Application.SetSystemVariable("MENUNAME", Path.Combine(folder, "main"));

            Console.WriteLine("LoadPlugin: " + loader.LoadPlugin("ExamplePlugin 1.0", SettingsStorage.PluginStatus.Install));
            // The AssemblyBuilder above also holds ExamplePlugin.Commands but is dynamic, so
            // leaving out dynamic assemblies makes only a copy loaded from the saved .dll count.
            Console.WriteLine("Assembly loaded: " + AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetType("ExamplePlugin.Commands") != null && !a.IsDynamic));
            Console.WriteLine("Modules loaded: " + string.Join(", ", SystemObjects.DynamicLinker.LoadedModules));
            Console.WriteLine("Menus reloaded: " + string.Join(", ", Host.Application.LoadedMenus));
        }

        /// <summary>
        /// Creates or reopens the key in HKEY_CURRENT_USER and overwrites its two string values;
        /// for ...\ExamplePluginUi.arx the description becomes "ExamplePluginUi module" and loader
        /// the full path.
        /// </summary>
        private static void Register(string key, string loaderPath)
        {
            using (RegistryKey application = Registry.CurrentUser.CreateSubKey(key))
            {
                application.SetValue("description", Path.GetFileNameWithoutExtension(loaderPath) + " module");
                application.SetValue("loader", loaderPath);
            }
        }
    }
}
