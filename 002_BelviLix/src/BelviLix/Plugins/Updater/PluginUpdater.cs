/*
 * Checks whether a newer version of the calling plugin exists and, depending on the mode, hands it
 * to ExeUpdater or asks the user and downloads it. The constructor records the caller's details
 * and writes the platform into the static SettingsPluginMgr state that PluginUpdates and
 * SettingsStorage depend on. Check reads the locations, builds the plugin list and looks up the
 * caller's GUID in it. DownloadPlugin lets the user pick a folder for updates, downloads on a
 * BackgroundWorker behind a modal progress form, and offers to show the saved file. Check returns
 * 1 only when an update was downloaded and confirmed, and 0 otherwise.
 */
using System;
using System.Windows.Forms;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using BelviLix.PluginManager.PluginManagerLib;
using BelviLix.PluginManager.PluginManagerWPF;
using BelviLix.Plugins.Updater.Forms;

namespace BelviLix.Plugins.Updater
{
    public class PluginUpdater
    {
        private string platform;
        private string pluginName;
        private string pluginGuid;
        private string installationPath;

        PluginUpdates pluginUpdates;

        private bool ignoreGuidFromWinReg;

        public PluginUpdater(string platform, string pluginName, string pluginGuid, string installationPath, string ignoreGuidFromWinReg="")
        {
            this.platform = platform;
            this.pluginName = pluginName;
            // Upper-cased because the later GUID comparisons are ordinal and case-sensitive.
            this.pluginGuid = pluginGuid.ToUpper();
            this.installationPath = installationPath;

            // Only the exact lower-case text "yes" enables this mode; "" or "Yes" leave it off.
            this.ignoreGuidFromWinReg = ignoreGuidFromWinReg == "yes";

            Commons.SetUserAgentValue(pluginName);

            // An unrecognised platform leaves the static settings as they were; Issue is set to
            // Plugins in every case.
            switch (platform)
            {
                case "mcaca":
                    SettingsPluginMgr.Platform = SettingsStorage.Platform.MCACA;
                    SettingsPluginMgr.Issue = SettingsStorage.Issue.Plugins;
                    break;
                case "mcrev":
                    SettingsPluginMgr.Platform = SettingsStorage.Platform.MCREV;
                    SettingsPluginMgr.Issue = SettingsStorage.Issue.Plugins;
                    break;
                case "exe":
                    SettingsPluginMgr.Platform = SettingsStorage.Platform.EXE;
                    SettingsPluginMgr.Issue = SettingsStorage.Issue.Plugins;
                    break;
            }

            pluginUpdates = new PluginUpdates();
            SettingsStorage = new SettingsStorage();
        }

        public SettingsStorage SettingsStorage { get; set; }

        public int Check(bool isExe)
        {
            // Executable mode still reads the "mcaca" locations, so it takes the McAca version
            // path in PluginUpdates.
            pluginUpdates.SetProgramAndReadLocations(isExe? "mcaca":platform);
            pluginUpdates.CheckPluginUpdates(ignoreGuidFromWinReg);

            PluginLocalizDisplayModel model = null;

            if (!ignoreGuidFromWinReg)
            {
                // Only update entries have PreviousInstallGuid set, so this finds an update whose
                // previous install matches the caller; Find returns the first match in list order.
                model = pluginUpdates.AllPluginDisplayList.Find(p => p.PreviousInstallGuid != null && p.PreviousInstallGuid.Equals(this.pluginGuid));
            }
            else
            {
                // Any entry (new, update or installed) whose install pack lists the caller's GUID
                // in Replaces matches here. Its status is then forced to Update, so DownloadPlugin
                // shows the save dialog.
                model = pluginUpdates.AllPluginDisplayList.Find(p => p.PluginLocalizInstallPack.Replaces.Contains(this.pluginGuid));
                if (model != null)
                {
                    model.PluginStatus = SettingsStorage.PluginStatus.Update;
                }
            }
            
            if (model != null)
            {
                if (isExe)
                {
                    // In executable mode the update is handed on, and Check still returns 0.
                    ExeUpdater exeUpdater = new ExeUpdater(installationPath);

                    exeUpdater.UpdateExe(model,this.pluginGuid);
                    // Nothing to return
                }
                else
                {
                    if (MessageBox.Show("A new version of this plugin is available. Do you want to download it?", this.pluginName + " - Updater", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        return DownloadPlugin(model);
                    }
                }
            }

            return 0;
        }

        private int DownloadPlugin(PluginLocalizDisplayModel model)
        {
            // Only updates let the user choose a folder; other statuses download into the current
            // PluginInstallPath. A cancelled dialog returns 0 without downloading.
            if (model.PluginStatus == SettingsStorage.PluginStatus.Update)
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                saveFileDialog.FileName = model.PluginLocalizInstallPack.FileName;
                saveFileDialog.Filter = "Setup (*.msi)|*.msi|Zip-file (*.zip)|*.zip|Setup (*.exe)|*.exe";
                DialogResult result = saveFileDialog.ShowDialog();
                if (result == DialogResult.OK || result == DialogResult.Yes)
                {
                    SettingsStorage.PluginInstallPath = System.IO.Path.GetDirectoryName(saveFileDialog.FileName);
                }
                else
                {
                    return 0;
                }
            }

            string header = this.pluginName + " - Updater";
            string title = Properties.Resources.DownloadingPlugin;
            ProgressBarForPlugin progressBar = new ProgressBarForPlugin(header, title);
            System.ComponentModel.BackgroundWorker backgroundWorker = new System.ComponentModel.BackgroundWorker();

            Downloader downloader = new Downloader();
            bool success = false;
            // Runs on a worker thread; if Download throws, the worker captures the exception and
            // success stays false.
            backgroundWorker.DoWork += (s, ea) =>
            {
                success = downloader.Download(model.PluginLocalizInstallPack, SettingsStorage.PluginInstallPath, true);
            };
            backgroundWorker.RunWorkerCompleted += (sender, e) =>
            {
                if (progressBar != null && progressBar.Visible)
                    progressBar.Close();
            };
            backgroundWorker.RunWorkerAsync();
            // ShowDialog blocks until the completed handler closes the form, so success is read
            // only after the worker has finished.
            progressBar.ShowDialog();
            if (success)
            {

                DownloadedDialog dialog = new DownloadedDialog(this.platform, this.pluginName);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    if (model.PluginStatus == SettingsStorage.PluginStatus.Update)
                    {
                        // Explorer is opened with the file selected only when the file exists, but
                        // 1 is returned either way once the dialog is confirmed.
                        string selectedPath = string.Format("{0}\\{1}", SettingsStorage.PluginInstallPath, model.PluginLocalizInstallPack.FileName);
                        if (System.IO.File.Exists(selectedPath))
                            System.Diagnostics.Process.Start("explorer.exe", "/select," + selectedPath);
                        return 1;
                    }
                    
                }
            }

            return 0;
        }
    }
}
