/*
 * Installs a downloaded plugin file: a .zip is unpacked into a new temp folder and each .msi or
 * .exe at its top level is run in turn, while any other file is run directly as the only package.
 * Executables start on their own and everything else goes through msiexec /i. Each run gets up to
 * four minutes, and the exit codes are folded into one SettingsStorage.ErrorCodes result.
 * Packages, the unpack folder and the original file are deleted afterwards, so a call consumes its
 * input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Shell32;
using System.Runtime.InteropServices;
using System.Diagnostics;
using BelviLix.PluginManager.PluginManagerWPF.Models;

namespace BelviLix.PluginManager.PluginManagerWPF
{
    public abstract class PluginLoader
    {
        /// <summary>
        /// Each concrete loader decides what loading a plugin of a given status means.
        /// </summary>
        public abstract bool LoadPlugin(string pluginName, SettingsStorage.PluginStatus pluginStatus);

        /// <summary>
        /// Installs the plugin innpacket
        /// </summary>
        /// <param name="pluginPath">Path to plugin packet</param>
        public SettingsStorage.ErrorCodes InstallPlugin(string pluginPath)
        {
            SettingsStorage.ErrorCodes MCAPErrorCode = SettingsStorage.ErrorCodes.ERROR_SUCCESS;
            // Throws FileNotFoundException before anything runs if pluginPath does not exist.
            List<string> pluginPackets = ExtractZip(pluginPath);

            foreach (var pluginPacket in pluginPackets)
            {
                // A missing package throws out of the loop, so the packages after it are not run.
                if (!File.Exists(pluginPacket))
                {
                    throw new FileNotFoundException();
                }

                ProcessStartInfo info = new ProcessStartInfo();

                if (Path.GetExtension(pluginPacket).ToLower() == ".exe")
                {
                    info.FileName = pluginPacket;
                }
                else
                {
                    info.FileName = "msiexec.exe";
                    // The package path is quoted so that a path containing spaces stays a single
                    // argument.
                    info.Arguments = "/i \"" + pluginPacket + "\"";
                }

                // Creates process to installation
                using (Process process = Process.Start(info))
                {
                    process.WaitForExit(240000); // Give extra time (4 mins) to install plugin

                    // Example of folding: exit codes 0, 3010 and 1602 give ERROR_SUCCESS, then
                    // REBOOT_REQUIRED, then INSTALL_USEREXIT, because a reboot result can still be
                    // overwritten. A later code 5 then leaves USEREXIT in place, and any other
                    // first failure becomes ERROR_FAULT.
                    if (process.HasExited)
                    {
                        // Installation completed
                        // The first failure is kept: a later package's code does not overwrite it
                        if (process.ExitCode != 0 && (MCAPErrorCode == SettingsStorage.ErrorCodes.ERROR_SUCCESS || MCAPErrorCode == SettingsStorage.ErrorCodes.ERROR_SUCCESS_REBOOT_REQUIRED))
                        {
                            MCAPErrorCode = SettingsStorage.ErrorCodes.ERROR_FAULT;
                            // Test expected answer
                            if (process.ExitCode == (int)SettingsStorage.ErrorCodes.ERROR_INSTALL_USEREXIT)
                            {
                                MCAPErrorCode = SettingsStorage.ErrorCodes.ERROR_INSTALL_USEREXIT;
                            }
                            if (process.ExitCode == (int)SettingsStorage.ErrorCodes.ERROR_SUCCESS_REBOOT_REQUIRED)
                            {
                                MCAPErrorCode = SettingsStorage.ErrorCodes.ERROR_SUCCESS_REBOOT_REQUIRED;
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            // Kill can throw if the process ends in the meantime. The error is
                            // ignored, and the result becomes ERROR_FAULT whatever it was before.
                            process.Kill();
                        }
                        catch
                        {
                        }
                        finally
                        {
                            MCAPErrorCode = SettingsStorage.ErrorCodes.ERROR_FAULT;
                        }
                    }
                }
                // Clean up temp folder pluginPacket
                DeletePacket(pluginPacket);
            }
            // Clean up the folder that the zip was extracted to
            if (Path.GetExtension(pluginPath).ToLower() == ".zip" && pluginPackets.Count > 0)
            {
                try
                {
                    // All packets come from the same unpack folder, so the first packet's
                    // directory is that folder.
                    Directory.Delete(Path.GetDirectoryName(pluginPackets[0]), true);
                }
                catch
                {
                }
            }
            // For a non-zip input this path was already removed inside the loop, and the
            // File.Exists check makes this a no-op; for a zip it removes the archive itself.
            DeletePacket(pluginPath);
            return MCAPErrorCode;
        }

        /// <summary>
        /// Returns the installer paths to run. For a zip, these are the .msi and .exe files at the
        /// top level of a fresh GUID-named folder under the temp path, with extensions matched
        /// case-insensitively; otherwise it is a one-item list holding pluginPath.
        /// </summary>
        private List<string> ExtractZip(string pluginPath)
        {
            List<string> packagesPaths = new List<string>();

            if (!File.Exists(pluginPath))
            {
                throw new FileNotFoundException();
            }
            if (Path.GetExtension(pluginPath).ToLower() == ".zip")
            {
                string path = Path.GetTempPath() + Guid.NewGuid().ToString();
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // Creates a COM object from a fixed class id and casts it to Shell32.Shell;
                // NameSpace on the zip path exposes the archive's items so they can be copied out
                // like a folder's.
                Shell32.Shell shell = (Shell32.Shell)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("13709620-C279-11CE-A49E-444553540000")));
                Shell32.Folder destinationFolder = shell.NameSpace(path);
                Shell32.Folder sourceFile = shell.NameSpace(pluginPath);
                foreach (var file in sourceFile.Items())
                {
                    destinationFolder.CopyHere(file, 20);
                }

                DirectoryInfo dirInfo = new DirectoryInfo(path);
                FileInfo[] files = dirInfo.GetFiles();

                foreach (FileInfo file in files)
                {
                    // Spaces in extracted file names become underscores, so "My Tool.msi" is run
                    // as "My_Tool.msi"; only top-level files are renamed and considered.
                    File.Move(file.FullName, Path.Combine(file.DirectoryName, file.Name.Replace(" ", "_")));
                }
                packagesPaths = Directory.GetFiles(path).Where(x => Path.GetExtension(x).ToLower() == ".msi" || Path.GetExtension(x).ToLower() == ".exe").ToList();
                // With no installer in the zip, InstallPlugin has no package path to find this folder by
                if (packagesPaths.Count == 0)
                {
                    try
                    {
                        Directory.Delete(path, true);
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                packagesPaths.Add(pluginPath);
            }

            return packagesPaths;
        }

        /// <summary>
        /// Swallows any error and always returns true, so callers cannot tell whether the file is
        /// gone.
        /// </summary>
        private bool DeletePacket(string pluginPath)
        {
            try
            {
                if (File.Exists(pluginPath))
                {
                    File.Delete(pluginPath);
                }
            }
            catch
            {
            }
            return true;
        }
    }
}
