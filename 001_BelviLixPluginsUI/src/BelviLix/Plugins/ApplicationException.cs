namespace BelviLix.Plugins
{
    /// <summary>
    /// An error of a plugin application.
    /// </summary>
    public class ApplicationException : System.Exception
    {
        public ApplicationException(string message) : base(message)
        {
        }
    }
}
