using System;
using System.Collections.Generic;

namespace BelviLix.PluginManager.PluginManagerLib
{
    /// <summary>
    /// One installation package of the catalogue.
    /// </summary>
    public class InstallPack
    {
        /// <summary>
        /// Product code of the package, upper case.
        /// </summary>
        public string Guid { get; set; }

        public string PluginName { get; set; }

        public string Description { get; set; }

        public DateTime Date { get; set; }

        public string CpuArchitecture { get; set; }

        public long FileSize { get; set; }

        public Uri DocumentURL { get; set; }

        /// <summary>
        /// File name of the package on the server and once downloaded.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Address the package is downloaded from.
        /// </summary>
        public string DownloadURL { get; set; }

        /// <summary>
        /// Program version the package is for; empty for every version.
        /// </summary>
        public string ProgramVersion { get; set; }

        public string Discipline { get; set; }

        /// <summary>
        /// Product codes of the versions this package replaces, upper case.
        /// </summary>
        public List<string> Replaces { get; set; }

        /// <summary>
        /// Product code of the installed version this package updates.
        /// </summary>
        public string PreviousInstallGuid { get; set; }
    }
}
