/*
 * Hosts the install screen and exposes a bindable PreviewContent slot. Install first asks an
 * InstallViewModel data context to validate its system selections. If validation passes, it closes
 * the owning window with DialogResult true. Cancel closes the window without setting a result.
 */
namespace BelviLix.Plugins.UI.Views
{
    using BelviLix.Plugins.ViewModels;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for InstallView.xaml
    /// </summary>
    public partial class InstallView : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public InstallView()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Preview Content
        /// </summary>
        public object PreviewContent
        {
            get { return GetValue(PreviewContentProperty); }
            set { SetValue(PreviewContentProperty, value); }
        }

        /// <summary>
        /// Dependency property backing PreviewContent, with a default of null.
        /// </summary>
        public static readonly DependencyProperty PreviewContentProperty =
        DependencyProperty.Register("PreviewContent", typeof(object), typeof(InstallView), new PropertyMetadata(null));

        #region Private methods
        private void InstallB_Click(object sender, RoutedEventArgs e)
        {
            // If the data context is not an InstallViewModel, validation is skipped and the window
            // still closes.
            InstallViewModel vm = this.DataContext as InstallViewModel;
            if (vm != null)
            {
                if (!vm.ValidateConnectionSystems())
                {
                    MessageBox.Show("Please make sure that all system selections have been made for selected parts.", vm.CustomerData.GetApplicationNameVersion());
                    return;
                }
            }

            // The window is found from the keyboard-focused element. If focus is not on a Control,
            // nothing is closed.
            Window parentWindow = null;
            Control control = Keyboard.FocusedElement as Control;
            if (control != null)
            {
                parentWindow = Window.GetWindow(control);
            }

            if (parentWindow != null)
            {
                parentWindow.DialogResult = true;
                parentWindow.Close();
            }
        }

        private void CancelB_Click(object sender, RoutedEventArgs e)
        {
            // Cancel finds the window from this view itself rather than from focus.
            Window parentWindow = Window.GetWindow(this);
            if (parentWindow != null)
            {
                parentWindow.Close();
            }
        }
        #endregion
    }
}
