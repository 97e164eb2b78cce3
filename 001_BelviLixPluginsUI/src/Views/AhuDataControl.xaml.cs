namespace BelviLix.Plugins.UI.Views
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Navigation;

    /// <summary>
    /// Interaction logic for AhuDataControl.xaml
    /// </summary>
    public partial class AhuDataView
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AhuDataView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Event handling changing to webpage.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Opens the link in the system's default handler instead of navigating inside WPF.
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
                e.Handled = true;
            }
            catch (Exception)
            {
                // Handled stays false when starting the process fails.
                MessageBox.Show("Cannot open the link.");
            }
        }
    }
}
