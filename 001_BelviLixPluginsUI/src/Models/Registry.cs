namespace BelviLix.Plugins.UI.Models
{
    using System;
    using System.Windows;
    using Microsoft.Win32;

    /// <summary>
    /// This class deals with reading and writing Windows registry.
    /// </summary>
    public static class Registry
    {
        /// <summary>
        /// This method reads string from Windows registry.
        /// </summary>
        /// <param name="keyName">Registry location</param>
        /// <param name="valueName">Value</param>
        /// <param name="value">String in location "Location.Value"</param>
        /// <returns>True (success) or false (existing value not found).</returns>
        public static bool ReadString(String keyName, string valueName, ref string value)
        {
            // Retrieve the requested registry setting.
            try
            {
                string tmp = null;
                // GetValue returns null when the key or value is missing; a non-string value makes
                // the cast throw, which the catch handles.
                tmp = (string)Microsoft.Win32.Registry.GetValue(keyName, valueName, null);
                if (tmp != null)
                {
                    // The ref argument is changed only on success; on false it keeps the caller's
                    // value.
                    value = String.Copy(tmp);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Errors are shown over the main window and reported as false, so callers cannot
                // tell a missing value from a failure.
                MessageBox.Show(Application.Current.MainWindow, ex.Message, "Windows registry handling error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// This method writes string in Windows registry.
        /// </summary>
        /// <param name="keyName">Registry location</param>
        /// <param name="valueName">Value</param>
        /// <param name="value">String in location "Location.Value"</param>
        /// <returns>True (success) or false (error).</returns>
        public static bool WriteString(string keyName, string valueName, string value)
        {
            try
            {
                // SetValue creates the key when it is absent.
                Microsoft.Win32.Registry.SetValue(keyName,valueName,value);
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user and reported as false rather than thrown.
                MessageBox.Show(Application.Current.MainWindow, ex.Message, "Windows registry handling error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }
    }
}
