namespace BelviLix.Plugins.ViewModels
{
    /// <summary>
    /// Credentials given in the login view.
    /// </summary>
    public class LoginViewModel
    {
        /// <summary>
        /// User name, bound to the view's user name box
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Password, copied from the view's password box on OK
        /// </summary>
        public string Password { get; set; }
    }
}
