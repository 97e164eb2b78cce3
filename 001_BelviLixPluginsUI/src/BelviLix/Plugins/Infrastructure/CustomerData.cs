namespace BelviLix.Plugins.Infrastructure
{
    using System;
    using System.Drawing;

    /// <summary>
    /// The OEM customer's application shown by the plugin's dialogs.
    /// </summary>
    public class CustomerData
    {
        public string ApplicationName { get; set; }

        public Image Logo { get; set; }

        public Version Version { get; set; }

        /// <summary>
        /// Application name and version, such as "Shunts 1.2.0.0"
        /// </summary>
        public string GetApplicationNameVersion()
        {
            return this.ApplicationName + " " + this.Version;
        }
    }
}
