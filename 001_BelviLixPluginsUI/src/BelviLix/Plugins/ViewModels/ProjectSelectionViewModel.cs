namespace BelviLix.Plugins.ViewModels
{
    /// <summary>
    /// The choice made in the project selection view.
    /// </summary>
    public class ProjectSelectionViewModel
    {
        /// <summary>
        /// Create or open; Cancel until a button is used
        /// </summary>
        public ProjectSelection ProjectStatus { get; set; } = ProjectSelection.Cancel;
    }
}
