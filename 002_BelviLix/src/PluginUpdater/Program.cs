/*
 * Command-line entry point for the updater. It checks the positional arguments, sets the UI
 * culture, validates platform, name and GUID, and returns PluginUpdater.Check's result as the exit
 * code. Rejected input returns a negative code from -10 to -13; any exception returns -99 after
 * its message is shown in a box.
 */
using BelviLix.PluginManager.PluginManagerLib;
using BelviLix.PluginManager.PluginManagerWPF;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using System;
using System.Linq;
using System.Windows.Forms;

namespace PluginUpdater
{
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // The STAThread attribute is needed for the WinForms dialogs and the Shell32 COM calls
            // made further down.
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                if (args.Count() < 3)
                {
                    MessageBox.Show("Please add missing arguments:\n'pluginupdater.exe mcaca 'my plugin' {123}' \nor\n'pluginupdater.exe 'my executable' {123} 'installation path like c:\\Temp'\n\nyou passed:\n" + String.Join(" ", args));
                    return -10;
                }
                
                // Lower-cased, so "MCREV" is accepted. The arguments are platform, name and GUID,
                // then an optional culture, installation path and the "yes" flag, for example: exe
                // MyTool {GUID} "" C:\Tools yes.
                string platform = args[0].ToLower();
                string pluginName = args[1];
                string pluginGuid = args[2];

                string installationPath = string.Empty;
                string ignoreGuidFromWinReg = string.Empty;
                bool isExe = false;

                if (args.Count() > 3)
                {
                    string lang = args[3];
                    // An empty culture argument is skipped, which lets callers pass "" just to
                    // reach the later positions; an unknown culture name throws and ends as -99.
                    if (!string.IsNullOrEmpty(lang))
                    {
                        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(lang);
                    }
                }


                if (args.Count() > 4)
                    installationPath = args[4];
                
                if (args.Count() > 5)
                    ignoreGuidFromWinReg = args[5];

                if (platform == "exe")
                {
                    isExe = true;
                }

                // This check runs after the culture is set, so an invalid culture fails before the
                // platform is validated.
                if (!platform.Equals("mcaca") && !platform.Equals("mcrev") && !platform.Equals("exe"))
                {
                    MessageBox.Show("Only AutoCAD/Revit platform or separate executable are currently supported");
                    return -11;
                }

                if (string.IsNullOrEmpty(pluginName))
                {
                    MessageBox.Show("Caller plugin name is required");
                    return -12;
                }

                if (string.IsNullOrEmpty(pluginGuid))
                {
                    MessageBox.Show("Caller plugin GUID is required");
                    return -13;
                }

                BelviLix.Plugins.Updater.PluginUpdater pluginUpdater = new BelviLix.Plugins.Updater.PluginUpdater(platform, pluginName, pluginGuid, installationPath, ignoreGuidFromWinReg);
                return pluginUpdater.Check(isExe);
            }
            catch (Exception ex)
            {
                // Unhandled exception
                if (ex.InnerException != null)
                {
                    // When an inner exception exists, its message is shown as the text and the
                    // outer message as the caption.
                    MessageBox.Show(ex.InnerException.Message, ex.Message);
                }
                else
                    MessageBox.Show(ex.Message);
                return -99;
            }
        }
    }
}
