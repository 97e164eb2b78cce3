using System.Windows.Forms;

namespace BelviLix.Plugins.Updater.Forms
{
    /// <summary>
    /// Tells that the plugin was downloaded; OK shows the file.
    /// </summary>
    public class DownloadedDialog : Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="platform">Platform of the plugin</param>
        /// <param name="pluginName">Name of the plugin</param>
        public DownloadedDialog(string platform, string pluginName)
        {
            Text = pluginName + " - Updater";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(360, 100);
            Controls.Add(new Label { Text = "The new version of " + pluginName + " (" + platform + ") was downloaded.\nClose the program and run the setup. OK shows the file.", Left = 10, Top = 10, Width = 340, Height = 45 });
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 190, Top = 65 };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 275, Top = 65 };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
