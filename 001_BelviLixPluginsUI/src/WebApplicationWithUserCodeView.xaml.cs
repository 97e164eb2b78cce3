/*
 * Shows a web page in a hosted Windows Forms browser that opens by posting the view model's form
 * data. Continue succeeds only once the DeviceWebApplicationViewModel holds a non-empty UserCode.
 * A timer asks WPF every two seconds to re-evaluate command states. However the window is closed,
 * Window_Closing first navigates to the logout address and then stops the timer and drops the
 * browser reference. Only the first completed navigation is checked for a login page, which sets
 * ResetPassword for the caller.
 */
namespace BelviLix.Plugins.UI
{
    using BelviLix.Plugins.ViewModels;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Forms;
    using Forms = System.Windows.Forms;

    /// <summary>
    /// Interaction logic for WebApplicationWithUserCodeView.xaml
    /// </summary>
    public partial class WebApplicationWithUserCodeView : Window
    {
        private Timer timer;
        private WebBrowser webBrowser;

        /// <summary>
        /// Becomes true after the first Navigated event, so later pages never change ResetPassword.
        /// </summary>
        private bool navigatedToOpenPage;

        // Constructor 
        public WebApplicationWithUserCodeView(object webApplicationWithUserCodeViewModel)
        {
            // Set before InitializeComponent so bindings created by the markup resolve against the
            // view model from the start.
            this.DataContext = webApplicationWithUserCodeViewModel;
            InitializeComponent();
            this.timer = new Forms.Timer();

            //// Initiate the timer
            this.timer.Interval = 2000; // 1000 = 1 seconds
            // Every 2000 ms, CanExecute checks are re-run even when no WPF input has occurred.
            this.timer.Tick += new System.EventHandler(TimerEvent);
            this.timer.Enabled = true;

            try
            {
                this.webBrowser = new WebBrowser();
                // Keeps script errors in the page from raising error dialogs.
                this.webBrowser.ScriptErrorsSuppressed = true;
                this.FormHost.Child = this.webBrowser;
                this.webBrowser.Navigated += new WebBrowserNavigatedEventHandler(this.WebBrowser_Navigated);

                var viewModel = webApplicationWithUserCodeViewModel as DeviceWebApplicationViewModel;
                // Posts the view model's data as a form body, with an empty target frame name.
                this.webBrowser.Navigate(new Uri(viewModel.Address), string.Empty, viewModel.GetPostData(), "Content-Type: application/x-www-form-urlencoded");
            }
            catch (Exception ex)
            {
                // Any failure while creating or navigating is rethrown as ApplicationException
                // carrying only the message. This includes a data context that is not a
                // DeviceWebApplicationViewModel.
                throw new BelviLix.Plugins.ApplicationException(ex.Message);
            }
        }

        #region Properties

        public bool ResetPassword { get; set; }
        #endregion

        protected void WebBrowser_Navigated(object sender, Forms.WebBrowserNavigatedEventArgs e)
        {
            if (!this.navigatedToOpenPage)
            {
                this.navigatedToOpenPage = true;

                // If user forget password. The web page will be navigated so we have to turn False first_time_activation
                if (e.Url.AbsolutePath.Contains("Login.aspx"))
                {
                    // Set when the first loaded page's path contains "Login.aspx".
                    this.ResetPassword = true;
                }
            }
        }

        protected void Continue_Click(object sender, RoutedEventArgs e)
        {
            DeviceWebApplicationViewModel viewModel = this.DataContext as DeviceWebApplicationViewModel;
            // Closing with DialogResult true needs a non-empty UserCode; otherwise the window
            // stays open and shows a prompt.
            if (viewModel != null && !string.IsNullOrEmpty(viewModel.UserCode))
            {
                DialogResult = true;
                this.Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Please give first user code.");
            }
        }

        protected void CancelB_Click(object sender, RoutedEventArgs e)
        {
            // Closes without a DialogResult, but Window_Closing still runs the logout.
            this.Close();
        }

        protected void Window_Closing(object sender, CancelEventArgs e)
        {
            // Logout runs before the browser reference is cleared, because it navigates with that
            // browser.
            this.LogOut();

            if (this.timer != null)
            {
                this.timer.Enabled = false;
                this.timer = null;
            }

            if (this.webBrowser != null)
            {
                this.webBrowser = null;
            }
        }

        private static void TimerEvent(object source, System.EventArgs e)
        {
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        private void LogOut()
        {
            // Logout happens only when LogOutAddress is set, and it posts the same data as the
            // opening request.
            DeviceWebApplicationViewModel web = this.DataContext as DeviceWebApplicationViewModel;
            if (web != null && !string.IsNullOrEmpty(web.LogOutAddress))
            {
                this.webBrowser.Navigate(new Uri(web.LogOutAddress), string.Empty, web.GetPostData(), "Content-Type: application/x-www-form-urlencoded");
            }
        }
    }
}
