namespace BelviLix.Plugins.UI.Views
{
    using BelviLix.Plugins.ViewModels;
    using System.Windows;
    using System.Windows.Input;

    public partial class LoginView : Window
    {
        /// <summary>
        /// Constructor of LoginView.
        /// </summary>
        public LoginView(LoginViewModel viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
            // Puts keyboard focus in the user name box when the window opens.
            FocusManager.SetFocusedElement(this, TxtBxUserName);
        }

        /// <summary>
        /// Button click handling method.
        /// </summary>
        /// <param name="sender">Object sending this event.</param>
        /// <param name="e">Event handling arguments.</param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            LoginViewModel vm = this.DataContext as LoginViewModel;
            if (vm != null)
            {
                // PasswordBox.Password is not a dependency property and cannot be bound, so it is
                // copied into the view model by hand.
                vm.Password = this.PasswrdBx.Password;
            }

            // The dialog always closes with true; the fields are not validated here.
            this.DialogResult = true;
            this.Close();
        }
    }
}
