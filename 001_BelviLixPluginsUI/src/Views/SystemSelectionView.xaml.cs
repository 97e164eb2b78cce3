namespace BelviLix.Plugins.UI.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SystemSelectionView.xaml
    /// </summary>
    public partial class SystemSelectionView : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SystemSelectionView()
        {
            // All content of this view is defined in XAML.
            InitializeComponent();
        }
    }
}
