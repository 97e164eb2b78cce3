using System.Windows.Forms;

namespace BelviLix.Plugins.Updater.Forms
{
    /// <summary>
    /// Shows a running progress bar while a plugin is downloaded.
    /// </summary>
    public class ProgressBarForPlugin : Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="header">Window caption</param>
        /// <param name="title">Text above the progress bar</param>
        public ProgressBarForPlugin(string header, string title)
        {
            Text = header;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(320, 70);
            Controls.Add(new Label { Text = title, Left = 10, Top = 10, Width = 300 });
            Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Left = 10, Top = 35, Width = 300 });
        }
    }
}
