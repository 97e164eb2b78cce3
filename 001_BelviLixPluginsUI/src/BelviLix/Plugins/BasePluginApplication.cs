namespace BelviLix.Plugins
{
    using BelviLix.Plugins.Infrastructure;
    using log4net;
    using log4net.Config;
    using System.IO;

    /// <summary>
    /// Base of the plugin application classes: logging, customer data and usage statistics.
    /// </summary>
    public abstract class BasePluginApplication
    {
        /// <summary>
        /// Logger of the statistics records; the logging configuration decides where they go.
        /// </summary>
        private static readonly ILog statisticsLog = LogManager.GetLogger(typeof(BasePluginApplication).Assembly, "Statistics");

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pluginName_">Name of the plugin</param>
        /// <param name="loggingConfigurationFile_">log4net configuration file of the plugin</param>
        protected BasePluginApplication(string pluginName_, string loggingConfigurationFile_)
        {
            XmlConfigurator.Configure(LogManager.GetRepository(typeof(BasePluginApplication).Assembly), new FileInfo(loggingConfigurationFile_));
            this.PluginName = pluginName_;
            this.CustomerData = new CustomerData { ApplicationName = pluginName_, Version = this.GetType().Assembly.GetName().Version };
        }

        /// <summary>
        /// Name of the plugin
        /// </summary>
        public string PluginName { get; private set; }

        /// <summary>
        /// The OEM customer's application name and logo shown by the dialogs
        /// </summary>
        public CustomerData CustomerData { get; set; }

        /// <summary>
        /// Records a product action in the statistics log: plugin;action;product ID;product code;platform;platform version.
        /// </summary>
        protected void AddStatistics(BelviLixPluginStatistics.Action action_, string productID_, string productCode_, string platformName_, string platformVersion_)
        {
            statisticsLog.InfoFormat("{0};{1};{2};{3};{4};{5}", this.PluginName, action_, productID_, productCode_, platformName_, platformVersion_);
        }
    }
}
