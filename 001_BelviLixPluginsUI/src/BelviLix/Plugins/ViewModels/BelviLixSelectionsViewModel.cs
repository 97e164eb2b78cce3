namespace BelviLix.Plugins.ViewModels
{
    /// <summary>
    /// Window access and use mode.
    /// </summary>
    public enum InstallViewMode
    {
        /// <summary>
        /// Insert only
        /// </summary>
        InsertCommand = 1,
        /// <summary>
        /// Update only
        /// </summary>
        UpdateCommand = 2,
        /// <summary>
        /// View data
        /// </summary>
        ViewDataCommand = 3
    }

    /// <summary>
    /// Project dialog interaction.
    /// </summary>
    public enum ProjectSelection
    {
        /// <summary>
        /// Creates new file.
        /// </summary>
        Create = 0,
        /// <summary>
        /// Opens a file.
        /// </summary>
        Open = 1,
        /// <summary>
        /// Operation was cancelled by user.
        /// </summary>
        Cancel = 2
    }

    /// <summary>
    /// Plugin connection mode.
    /// </summary>
    public enum ConnectionMode
    {
        /// <summary>
        /// Insert.
        /// </summary>
        Insert = 0,
        /// <summary>
        /// Update.
        /// </summary>
        Update = 1,
    }

    /// <summary>
    /// Runtime platform for the plugin.
    /// </summary>
    public enum PluginPlatform
    {
        /// <summary>
        /// Zero means no platform has been chosen yet, and it is the value a new field of this type
        /// holds.
        /// </summary>
        NotDefined = 0,
        Revit = 1,
        AutoCAD = 2
    }
}
