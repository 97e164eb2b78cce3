namespace BelviLix.Plugins.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// A web application opened in the web application view with a form post.
    /// </summary>
    public class WebApplicationViewModel
    {
        public string Address { get; set; }

        /// <summary>
        /// Address posted to when the view closes; none when empty
        /// </summary>
        public string LogOutAddress { get; set; }

        /// <summary>
        /// Form fields posted to the addresses
        /// </summary>
        public Dictionary<string, string> PostData { get; } = new Dictionary<string, string>();

        /// <summary>
        /// The form fields, form-encoded (application/x-www-form-urlencoded).
        /// </summary>
        public byte[] GetPostData()
        {
            return FormEncode(this.PostData);
        }

        internal static byte[] FormEncode(IEnumerable<KeyValuePair<string, string>> fields)
        {
            return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? string.Empty))));
        }
    }
}
