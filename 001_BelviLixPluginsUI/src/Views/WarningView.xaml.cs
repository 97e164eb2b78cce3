/*
 * Warning dialog whose click handler closes it with DialogResult true, so a ShowDialog caller
 * reads true.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelviLix.Plugins.UI.Views
{
    /// <summary>
    /// Interaction logic for WarningView.xaml
    /// </summary>
    public partial class WarningView : Window
    {
        public WarningView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // WPF throws here unless the window was opened with ShowDialog.
            DialogResult = true ;
            Close();
        }
    }
}
