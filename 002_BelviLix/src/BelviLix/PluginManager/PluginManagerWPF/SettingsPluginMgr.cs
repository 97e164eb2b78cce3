/*
 * Process-wide static settings: PluginUpdater's constructor sets Platform and Issue, and
 * SettingsStorage and PluginUpdates read these values later.
 */
using BelviLix.PluginManager.PluginManagerWPF.Models;

namespace BelviLix.PluginManager.PluginManagerWPF
{
    public class SettingsPluginMgr
    {
        public static SettingsStorage.Platform Platform { get; set; }
        public static SettingsStorage.Issue Issue { get; set; }
        public static string PlatformVersion { get; set; }
        public static string BelviLixVersion { get; set; }
    }
}
