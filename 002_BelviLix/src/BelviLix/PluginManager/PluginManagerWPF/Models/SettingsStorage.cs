/*
 * Holds the plugin manager's user settings: the status and error enums shared with the installer
 * and updater, the source server, ten discipline flags kept in the current user's registry hive,
 * and a download folder held only in memory. Registry paths are built from SubKeyRoot. The
 * discipline subkey also embeds the platform name taken from the static
 * SettingsPluginMgr.Platform, so that value must be set before any discipline is read or written.
 * Reads go through ReadRegistryObject and writes through WriteRegistryObject, and UsedDisciplines
 * turns the enabled flags into the list of names passed to the plugin comparison.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace BelviLix.PluginManager.PluginManagerWPF.Models
{
    public class SettingsStorage
    {
        /// <summary>
        /// InstallPlugin compares raw installer exit codes against these values; ERROR_FAULT is its
        /// catch-all for any other non-zero code or for a killed installer.
        /// </summary>
        public enum ErrorCodes
        {
            ERROR_SUCCESS = 0,
            ERROR_INSTALL_USEREXIT = 1602,
            ERROR_SUCCESS_REBOOT_REQUIRED = 3010,
            ERROR_FAULT = -1
        }
        /// <summary>
        /// EXE has no explicit value, so it is 3.
        /// </summary>
        public enum Platform
        {
            MCACA = 1,
            MCREV = 2,
            EXE
        }

        public enum Issue
        {
            Plugins = 1,
        }

        /// <summary>
        /// Installed is 0, Update is 1 and Install is 2; PluginUpdater offers a save dialog only
        /// for Update.
        /// </summary>
        public enum PluginStatus
        {
            Installed = 0,
            Update,
            Install
        }

        public const string Europe = "Europe";
        public const string UrlNewsRssEng = "http://www.vendor.example/en/news-eng.xml";
        public const string UrlNewsRssChn = "http://www.vendor.example/en/news-chn.xml";
        public const string UrlNewsEng = "http://www.vendor.example/en/news";
        public const string UrlNewsChn = "http://www.vendor.example/cn/news-cn";
        public const string DateFormat = "dd.MM.yyyy  HH:mm:ss";
        public const string AllIssues = "all_issues";
        public const string StartOfCultureInfo = "CI:";
        public const string StartOfRevitVersion = "RV:";
        /// <summary>
        /// Every registry path in this class starts with this root under the current user's hive.
        /// </summary>
        public const string SubKeyRoot = @"Software\Welvidor Oy\Plugin Manager";
        private const string KeyLocalizationsA = @"LocalizationsA";
        private const string KeyLocalizationsDownloadPathA = @"LocalizationsDownloadPathA";
        private const string KeyPluginsR = @"PluginsR";
        private const string KeySourceServer = "SourceServer";
        private const string KeyListOnlyUpdatesForPlugins = "ListOnlyUpdatesForPlugins";

        /// <summary>
        /// All reads and writes go to the current user's hive, so each Windows user has separate
        /// settings.
        /// </summary>
        private Microsoft.Win32.RegistryKey baseRegistryKey = Registry.CurrentUser;

        /// <summary>
        /// Resolves to the local application data folder plus "\temp\", with a trailing separator.
        /// PluginUpdater replaces it with the folder picked in its save dialog, and that change is
        /// never written to the registry.
        /// </summary>
        private string pluginInstallPath = string.Format("{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"\temp\");

        public string PluginInstallPath
        {
            get
            {
                return pluginInstallPath;
            }
            set
            {
                this.pluginInstallPath = value;
            }
        }

        /// <summary>
        /// The static Platform defaults to 0, which matches none of the three branches, so this
        /// throws until SettingsPluginMgr.Platform has been set.
        /// </summary>
        public string PlatformType
        {
            get
            {
                if (SettingsPluginMgr.Platform == Platform.MCACA)
                    return "mcaca";
                else if (SettingsPluginMgr.Platform == Platform.MCREV)
                    return "mcrev";
                else if(SettingsPluginMgr.Platform == Platform.EXE)
                    return "exe";

                throw new NotSupportedException("Selected platfrom type not supported");
            }
        }

        public bool Ventilation
        {
            get
            {
                // A missing subkey, a missing value or a non-string value gives null, which is
                // treated as enabled. A setter's bool is stored by SetValue as the text "True" or
                // "False", which Convert.ToBoolean reads back.
                string yes = ReadRegistryObject(SubKeyDisciplines, "Ventilation");
                if (yes == null)
                    yes = "true";
                return Convert.ToBoolean(yes);
            }
            set
            {
                WriteRegistryObject(SubKeyDisciplines, "Ventilation", value);
            }
        }
        public bool HeatingAndPiping
        {
            get
            {
                string yes = ReadRegistryObject(SubKeyDisciplines, "HeatingAndPiping");
                if (yes == null)
                    yes = "true";
                return Convert.ToBoolean(yes);
            }
            set
            {
                WriteRegistryObject(SubKeyDisciplines, "HeatingAndPiping", value);
            }
        }
        public bool Sprinklers
        {
            get
            {
                string yes = ReadRegistryObject(SubKeyDisciplines, "Sprinklers");
                if (yes == null)
                    yes = "true";
                return Convert.ToBoolean(yes);
            }
            set
            {
                WriteRegistryObject(SubKeyDisciplines, "Sprinklers", value);
            }
        }
        public bool Sewerage
        {
            get
            {
                string yes = ReadRegistryObject(SubKeyDisciplines, "Sewerage");
                if (yes == null)
                    yes = "true";
                return Convert.ToBoolean(yes);
            }
            set
            {
                WriteRegistryObject(SubKeyDisciplines, "Sewerage", value);
            }
        }
        public bool Electrical
        {
            get
            {
                string yes = ReadRegistryObject(SubKeyDisciplines, "Electrical");
                if (yes == null)
                    yes = "true";
                return Convert.ToBoolean(yes);
            }
            set
            {
                WriteRegistryObject(SubKeyDisciplines, "Electrical", value);
            }
        }
        public bool TeleData
        {
            get
            {
                string yes = ReadRegistryObject(SubKeyDisciplines, "TeleData");
                if (yes == null)
                    yes = "true";
                return Convert.ToBoolean(yes);
            }
            set
            {
                WriteRegistryObject(SubKeyDisciplines, "TeleData", value);
            }
        }
        public bool BuildingAutomation
        {
            get
            {
                string yes = ReadRegistryObject(SubKeyDisciplines, "BuildingAutomation");
                if (yes == null)
                    yes = "true";
                return Convert.ToBoolean(yes);
            }
            set
            {
                WriteRegistryObject(SubKeyDisciplines, "BuildingAutomation", value);
            }
        }
        public bool Room
        {
            get
            {
                string yes = ReadRegistryObject(SubKeyDisciplines, "Room");
                if (yes == null)
                    yes = "true";
                return Convert.ToBoolean(yes);
            }
            set
            {
                WriteRegistryObject(SubKeyDisciplines, "Room", value);
            }
        }
        public bool SystemDesigner
        {
            get
            {
                string yes = ReadRegistryObject(SubKeyDisciplines, "SystemDesigner");
                if (yes == null)
                    yes = "true";
                return Convert.ToBoolean(yes);
            }
            set
            {
                WriteRegistryObject(SubKeyDisciplines, "SystemDesigner", value);
            }
        }

        public bool CircuitDesigner
        {
            get
            {
                string yes = ReadRegistryObject(SubKeyDisciplines, "CircuitDesigner");
                if (yes == null)
                    yes = "true";
                return Convert.ToBoolean(yes);
            }
            set
            {
                WriteRegistryObject(SubKeyDisciplines, "CircuitDesigner", value);
            }
        }

        /// <summary>
        /// Null when nothing is stored; PluginUpdates then falls back to the first known location.
        /// </summary>
        public string SourceServer
        {
            get
            {
                return ReadRegistryObject(SubKeyRoot, KeySourceServer);
            }
            set
            {
                WriteRegistryObject(SubKeyRoot, KeySourceServer, value);
            }
        }

        /// <summary>
        /// With the MCREV platform this is SubKeyRoot followed by "\mcrev\Diciplines". The spelling
        /// is part of the stored key path, so changing it would stop existing flags from being
        /// found.
        /// </summary>
        private string SubKeyDisciplines
        {
            get
            {
                return string.Format("{0}{1}{2}", SubKeyRoot + "\\", PlatformType, "\\Diciplines");
            }
        }

        /// <summary>
        /// Opens the key read-only and always closes it in finally. Returns null when the subkey is
        /// absent, the value is absent, or the value is not a string, because the failed cast is
        /// caught.
        /// </summary>
        public string ReadRegistryObject(string subKey, string keyName)
        {
            RegistryKey rk = baseRegistryKey.OpenSubKey(subKey);
            if (rk == null) return null;
            try
            {
                return (string)rk.GetValue(keyName);
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                rk.Close();
            }
        }

        /// <summary>
        /// CreateSubKey opens the key for writing, or creates it along with its parents. Any
        /// exception yields false, and the discipline and server setters ignore that result.
        /// </summary>
        public bool WriteRegistryObject(string subKey, string keyName, object value)
        {
            try
            {
                using (RegistryKey rk = baseRegistryKey.CreateSubKey(subKey))
                {
                    rk.SetValue(keyName, value);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Each flag costs one registry read, and names are added in a fixed order. When nothing is
        /// stored, all ten flags read as true, so all ten names are returned.
        /// </summary>
        public IList<string> UsedDisciplines()
        {
            List<string> disciplines = new List<string>();
            if (Ventilation)
            {
                disciplines.Add("Ventilation");
            }
            if (HeatingAndPiping)
            {
                disciplines.Add("HeatingAndPiping");
            }
            if (Sprinklers)
            {
                disciplines.Add("Sprinklers");
            }
            if (Sewerage)
            {
                disciplines.Add("Sewerage");
            }
            if (Electrical)
            {
                disciplines.Add("Electrical");
            }
            if (TeleData)
            {
                disciplines.Add("TeleData");
            }
            if (BuildingAutomation)
            {
                disciplines.Add("BuildingAutomation");
            }
            if (Room)
            {
                disciplines.Add("Room");
            }
            if (SystemDesigner)
            {
                disciplines.Add("SystemDesigner");
            }
            if (CircuitDesigner)
            {
                disciplines.Add("CircuitDesigner");
            }

            return disciplines;
        }
    }
}
