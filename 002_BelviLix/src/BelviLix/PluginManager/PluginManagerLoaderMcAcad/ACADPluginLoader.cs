/*
 * Loads AutoCAD plugin modules listed under AutoCAD's registry Applications keys, then refreshes
 * ribbon partial menus. The constructor sets the shared settings' platform and issue. LoadPlugin
 * gets loader paths from GetPlugins, which searches the current-user key first and the machine key
 * only when that finds nothing. SearchPlugins matches value text and returns distinct loader
 * paths. On install, .dll files load as managed assemblies and .arx files through the dynamic
 * linker, and ReloadPartialMenu then reloads matching partial CUIX files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using BelviLix.PluginManager.PluginManagerLib;
using Microsoft.Win32;
using BelviLix.PluginManager.PluginManagerWPF;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using SS = BelviLix.PluginManager.PluginManagerWPF.Models.SettingsStorage;
using Autodesk.AutoCAD.Customization;

namespace BelviLix.PluginManager.PluginManagerLoaderMcAcad
{
    public class ACADPluginLoader : PluginLoader
    {
        public ACADPluginLoader()
        {
            SettingsPluginMgr.Platform = SS.Platform.MCACA;
            SettingsPluginMgr.Issue = SS.Issue.Plugins;
        }

        public override bool LoadPlugin(string pluginName, SS.PluginStatus pluginStatus)
        {
            // Stays true when no plugins are found. On an exception it is set false, but the
            // exception is rethrown, so a failure reaches the caller as an exception.
            bool bReloadCui = true;
            try
            {
                List<string> plugins = GetPlugins(pluginName);
                if (plugins != null && plugins.Count > 0)
                {
                    foreach (string plugin in plugins)
                    {
                        // Statuses other than Install load nothing, but the menu reload below
                        // still runs whenever plugins were found.
                        if (pluginStatus == SS.PluginStatus.Install)
                        {
                            // The extension is lowered before comparing, so ".DLL" also matches.
                            // Files with any other extension are skipped.
                            if (Path.GetExtension(plugin).ToLower() == ".dll")
                            {
                                Assembly.LoadFrom(plugin);
                            }
                            else if (Path.GetExtension(plugin).ToLower() == ".arx")
                            {
                                SystemObjects.DynamicLinker.LoadModule(plugin, true, false);
                            }
                        }
                    }
                    // Runs once, after every module in the list has been handled.
                    ReloadPartialMenu();
                }
            }
            catch (Exception ex)
            {
                bReloadCui = false;
                throw ex;
            }

            return bReloadCui;
        }

        private void ReloadPartialMenu()
        {
            try
            {
                // The code appends ".cuix" to the MENUNAME value to build the main customization
                // file name. Its partial CUIX list is then read.
                string mainCui = (string)Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("MENUNAME") + ".cuix";
                CustomizationSection cs = new CustomizationSection(mainCui, false);

                PartialCuiFileCollection pcuis = cs.PartialCuiFiles;
                for (int i = 0; i < pcuis.Count; i++)
                {
                    string pcui = pcuis[i].ToString();
                    // Partial files listed in the main CUIX but missing on disk are skipped.
                    if (File.Exists(pcui))
                    {
                        CustomizationSection newCusSection = new CustomizationSection(pcui, false);
                        RibbonRoot ribbonRoot = newCusSection.MenuGroup.RibbonRoot;
                        RibbonTabSource mainTab = ribbonRoot.FindTabWithAlias("ID_MAGIPLUGINS");
                        // Only partial menus with a ribbon tab aliased ID_MAGIPLUGINS are touched.
                        // Unloading before loading makes AutoCAD read the file again.
                        if (mainTab != null)
                        {
                            Application.UnloadPartialMenu(pcui);
                            Application.LoadPartialMenu(pcui);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private List<string> GetPlugins(string pluginName)
        {
            // Only the text before the first space or underscore is searched, so "Foo_Bar 2"
            // searches for "Foo".
            string plugin = pluginName.Split(new char[] { ' ', '_' }).FirstOrDefault();
            string appsNode = HostApplicationServices.Current.UserRegistryProductRootKey + @"\Applications\";
            List<string> plugins = SearchPlugins(Registry.CurrentUser, appsNode, plugin);

            // Falls back to the machine key only when the user search returned an empty list.
            if (plugins == null || plugins.Count() == 0)
            {
                appsNode = HostApplicationServices.Current.MachineRegistryProductRootKey + @"\Applications\";
                plugins = SearchPlugins(Registry.LocalMachine, appsNode, plugin);
            }

            return plugins;
        }

        /// <summary>
        /// Find plugins on AUTOCAD registry
        /// </summary>
        /// <param name="key">Current user or local machine registry key</param>
        /// <param name="rootKey">Root key to search over</param>
        /// <param name="plugin">Plugin name to search</param>
        /// <returns>List of loader values of the keys whose Loader or Description value matches</returns>
        private List<string> SearchPlugins(RegistryKey key, string rootKey, string plugin)
        {
            RegistryKey keysToFilter = key.OpenSubKey(rootKey, false);
            List<RegistryKey> subKeys = WinRegistryKey.GetSubKeys(keysToFilter).ToList();
            // Pairs each application subkey with each of its value names. It keeps pairs whose
            // name contains "loader" or "description" and whose data contains the plugin text,
            // ignoring case. For each kept pair it reads that subkey's "loader" value. Distinct
            // drops the repeat when both the Loader and the Description of one key match, for
            // example Description "Foo Tools" and Loader "Foo.dll" for plugin "Foo".
            List<string> keyValues = (from k in subKeys
                                      from v in k.GetValueNames()
                                      select new { key = k, name = v } into entry
                                      select new { entry, value = entry.key.GetValue(entry.name).ToString() })
                               .Where(e => (e.entry.name.ToLower().Contains("loader") || e.entry.name.ToLower().Contains("description"))
                               && e.value.ToLower().Contains(plugin.ToLower()))
                               .Select(e => new { val = e.entry.key.GetValue("loader").ToString() })
                               .Distinct()
                               .Select(t => t.val).ToList<string>();

            // The opened keys are closed once their values are read
            subKeys.ForEach(k => k.Close());
            // The null check guards the close when the Applications subkey could not be opened.
            if (keysToFilter != null)
            {
                keysToFilter.Close();
            }
            return keyValues;
        }
    }
}
