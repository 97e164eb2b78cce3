namespace BelviLix.Plugins.UI
{
    using log4net;
    using BelviLix.Plugins;
    using BelviLix.Plugins.Infrastructure;
    using BelviLix.Plugins.Models.Ventilation;
    using System;

    /// <summary>
    /// Plugin application class for Ventilation application
    /// </summary>
    public abstract class VentilationApplication : BasePluginApplication
    {
        /// <summary>
        /// Service layer
        /// </summary>
        protected VentilationService ventilationService;

        /// <summary>
        ///  Ventilation specific connection module
        /// </summary>
        protected VentilationDIMSwConnectionModule ventilationConnModule;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pluginName_">Name of the plugin</param>
        /// <param name="loggingConfigurationFile_">Name of the logging configuration file</param>
        public VentilationApplication(string pluginName_, string loggingConfigurationFile_) : base(pluginName_, loggingConfigurationFile_)
        {
        }

        /// <summary>
        /// Get platform (building technology software) name
        /// </summary>
        /// <returns>Name of the platform (building technology software)</returns>
        public abstract string GetPlatformName();
        /// <summary>
        /// Get platform (building technology software) version
        /// </summary>
        /// <returns>Version of the platform (building technology software)</returns>
        public abstract string GetPlatformVersion();

        /// <summary>
        /// Command code that is called when "Insert" button is pressed in the plugin
        /// </summary>
        /// <param name="pluginVersion_">Version of the plugin</param>
        public virtual void CommandInsert(Version pluginVersion_)
        {
            // A null device means the insert was not completed, and nothing is inserted or
            // recorded.
            AirDevice insertedAD = ventilationConnModule.StartInsertOperation(pluginVersion_, this.CustomerData.ApplicationName);
            if (insertedAD != null)
            {
                // A null catalog code means the service did not insert the device, so no
                // statistics are recorded.
                string catalogCode = ventilationService.InsertAirDevice(insertedAD);
                if (catalogCode != null)
                {
                    this.AddStatistics(BelviLixPluginStatistics.Action.Create, this.GetAirDeviceProductCode(insertedAD), catalogCode, this.GetPlatformName(), this.GetPlatformVersion());
                }
            }
        }

        /// <summary>
        /// Returns the product code whose Area is "ALL".
        /// </summary>
        private string GetAirDeviceProductCode(AirDevice airDevice_)
        {
            // FindIndex returns -1 when no code has Area "ALL", and the indexer then throws; the
            // device must carry such a code.
            int index = airDevice_.ProductCodes.FindIndex(prodCode => prodCode.Area == "ALL");
            return airDevice_.ProductCodes[index].Value;
        }
    }
}
