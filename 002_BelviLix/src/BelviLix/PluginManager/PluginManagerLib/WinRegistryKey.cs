using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;

namespace BelviLix.PluginManager.PluginManagerLib
{
    /// <summary>
    /// Helpers over Windows registry keys.
    /// </summary>
    public static class WinRegistryKey
    {
        /// <summary>
        /// The subkeys of a key, opened for reading; none for a null key.
        /// </summary>
        public static IEnumerable<RegistryKey> GetSubKeys(RegistryKey key)
        {
            if (key == null)
            {
                return Enumerable.Empty<RegistryKey>();
            }

            return key.GetSubKeyNames().Select(name => key.OpenSubKey(name, false)).Where(subKey => subKey != null);
        }
    }
}
