namespace BelviLix.Plugins.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A device's web application; the device is inserted under the user code it gets.
    /// </summary>
    public class DeviceWebApplicationViewModel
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
        /// User code of the device; the view continues only once it is given
        /// </summary>
        public string UserCode { get; set; }

        /// <summary>
        /// The form fields and the user code, when there is one, form-encoded.
        /// </summary>
        public byte[] GetPostData()
        {
            IEnumerable<KeyValuePair<string, string>> fields = this.PostData;
            if (!string.IsNullOrEmpty(this.UserCode))
            {
                fields = fields.Concat(new[] { new KeyValuePair<string, string>("usercode", this.UserCode) });
            }

            return WebApplicationViewModel.FormEncode(fields);
        }
    }
}
