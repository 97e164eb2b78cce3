using Microsoft.Win32;

namespace BelviLix.PluginManager.PluginManagerLib
{
    /// <summary>
    /// The program on the AutoCAD platform.
    /// </summary>
    public static class McAca
    {
        public const string SubKey = @"Software\Welvidor Oy\mcaca";

        /// <summary>
        /// Version of the installed program, or null when it is not installed.
        /// </summary>
        public static string GetVersion()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SubKey))
            {
                return key == null ? null : key.GetValue("Version") as string;
            }
        }
    }
}
