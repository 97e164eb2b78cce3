namespace BelviLix.Plugins.UI.Views
{
    using BelviLix.Plugins.ViewModels;
    using System.Windows;

    /// <summary>
    /// Interaction logic for ProjectSelection.xaml
    /// </summary>
    public partial class ProjectSelectionView : Window
    {
        /// <summary>
        /// Constructor of ProjectSelection.
        /// </summary>
        /// <param name="viewmodel">Datacontext of the view</param>
        public ProjectSelectionView(ProjectSelectionViewModel viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel; 
        }

        /// <summary>
        /// This is event handler for creating a project.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event handling arguments.</param>
        private void CreateProject_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ProjectSelectionViewModel).ProjectStatus = ProjectSelection.Create;
            // The choice is stored on the view model before closing so the caller reads it after
            // ShowDialog returns true.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// This is event handler for opening a project.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event handling arguments.</param>
        private void OpenProject_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ProjectSelectionViewModel).ProjectStatus = ProjectSelection.Open;
            // Same as Create; a true dialog result means the caller reads ProjectStatus to see
            // which button was used.
            this.DialogResult = true;
            this.Close();
        }
    }
}
