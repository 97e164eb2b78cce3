namespace BelviLix.Plugins.UI
{
    using BelviLix.Plugins.ViewModels;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Forms;
    using Forms = System.Windows.Forms;

    /// <summary>
    /// Interaction logic for WebApplicationView.xaml
    /// </summary>
    public partial class WebApplicationView : Window
    {
        private Timer timer;
        private WebBrowser webBrowser;

        private bool navigatedToOpenPage;

        #region Constructor
        public WebApplicationView(object webApplicationViewModel)
        {
            this.DataContext = webApplicationViewModel;
            InitializeComponent();
            this.timer = new Forms.Timer();

            //// Initiate the timer
            this.timer.Interval = 2000; // 1000 = 1 seconds
            this.timer.Tick += new System.EventHandler(TimerEvent);
            this.timer.Enabled = true;

            try
            {
                this.webBrowser = new WebBrowser();
                this.webBrowser.ScriptErrorsSuppressed = true;
                this.FormHost.Child = this.webBrowser;
                this.webBrowser.Navigated += new WebBrowserNavigatedEventHandler(this.WebBrowser_Navigated);

                // Only the two known view model types trigger navigation; any other type leaves
                // the browser blank.
                if (webApplicationViewModel is WebApplicationViewModel)
                {
                    var viewModel = webApplicationViewModel as WebApplicationViewModel;
                    this.webBrowser.Navigate(new Uri(viewModel.Address), string.Empty, viewModel.GetPostData(), "Content-Type: application/x-www-form-urlencoded");
                }
                else if(webApplicationViewModel is DeviceWebApplicationViewModel)
                {
                    var viewModel = webApplicationViewModel as DeviceWebApplicationViewModel;
                    this.webBrowser.Navigate(new Uri(viewModel.Address), string.Empty, viewModel.GetPostData(), "Content-Type: application/x-www-form-urlencoded");
                }
            }
            catch (Exception ex)
            {
                throw new BelviLix.Plugins.ApplicationException(ex.Message);
            }
        }
        #endregion

        #region Properties
        public bool ResetPassword { get; set; }
        #endregion

        #region Protected Methods
        /// <summary>
        /// WebBrowser_Navigated event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void WebBrowser_Navigated(object sender, Forms.WebBrowserNavigatedEventArgs e)
        {
            // Only the first completed navigation is inspected; a first page path containing
            // "Login.aspx" sets ResetPassword.
            if (!this.navigatedToOpenPage)
            {
                this.navigatedToOpenPage = true;

                // If user forget password. The web page will be navigated so we have to turn False first_time_activation
                if (e.Url.AbsolutePath.Contains("Login.aspx"))
                {
                    this.ResetPassword = true;
                }
            }
        }

        /// <summary>
        /// Continue button Click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Continue_Click(object sender, RoutedEventArgs e)
        {
            // Continue always closes with success; this view checks no user code.
            DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Cancel button Click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void CancelB_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Window_Closing event. User close this window (Windows X, Esc key or Cancel button).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Window_Closing(object sender, CancelEventArgs e)
        {
            // Log out before the browser reference is dropped, since LogOut navigates with it.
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
        #endregion

        #region Private Methods
        /// <summary>
        /// Requests re-evaluation of the command states.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private static void TimerEvent(object source, System.EventArgs e)
        {
            // Runs every 2000 ms so command-bound controls re-evaluate CanExecute.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Invokes Logout from this API.
        /// </summary>
        private void LogOut()
        {
            // Only a WebApplicationViewModel is logged out here; a DeviceWebApplicationViewModel
            // with a logout address gets no logout request.
            WebApplicationViewModel web = this.DataContext as WebApplicationViewModel;
            if (web != null && !string.IsNullOrEmpty(web.LogOutAddress))
            {
                this.webBrowser.Navigate(new Uri(web.LogOutAddress), string.Empty, web.GetPostData(), "Content-Type: application/x-www-form-urlencoded");
            }
        }
        #endregion
    }
}
