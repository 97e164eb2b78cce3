// Stand-in for the CAD host's managed API (Autodesk.AutoCAD.*), which is not rebuilt: only the
// members ACADPluginLoader calls. It keeps what was loaded in LoadedModules and LoadedMenus, and
// reads menu files as plain text: a main file lists its partial menus ("Partial <path>"), a
// partial menu lists its ribbon tab aliases ("Tab <alias>").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        /// <summary>Partial menus loaded, in order.</summary>
        public static readonly List<string> LoadedMenus = new List<string>();

        public static void LoadPartialMenu(string cuiFile)
        {
            LoadedMenus.Add(cuiFile);
        }

        public static void UnloadPartialMenu(string cuiFile)
        {
            LoadedMenus.Remove(cuiFile);
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        /// <summary>
        /// Any name is stored and read back, with an unknown name giving null; AutoCAD knows only
        /// its own system variables and throws on any other name.
        /// </summary>
        private static readonly Dictionary<string, object> variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public static object GetSystemVariable(string name)
        {
            object value;
            return variables.TryGetValue(name, out value) ? value : null;
        }

        public static void SetSystemVariable(string name, object value)
        {
            variables[name] = value;
        }
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class HostApplicationServices
    {
        public static HostApplicationServices Current { get; } = new HostApplicationServices();

        /// <summary>
        /// A fixed, settable path in this stub; in AutoCAD this is a read-only property reporting
        /// the running product's key.
        /// </summary>
        public string UserRegistryProductRootKey { get; set; } = @"Software\Autodesk\AutoCAD\R24.0\ACAD-4101:409";

        public string MachineRegistryProductRootKey { get; set; } = @"Software\Autodesk\AutoCAD\R24.0\ACAD-4101:409";
    }
}

namespace Autodesk.AutoCAD.Runtime
{
    public class SystemObjects
    {
        public static DynamicLinker DynamicLinker { get; } = new DynamicLinker();
    }

    public class DynamicLinker
    {
        /// <summary>Modules loaded, in order.</summary>
        public readonly List<string> LoadedModules = new List<string>();

        /// <summary>
        /// Only checks that the file exists and records its path; unlike AutoCAD, nothing is
        /// actually loaded.
        /// </summary>
        public bool LoadModule(string fileName, bool printErrors, bool loadAsSystemModule)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException(fileName);
            LoadedModules.Add(fileName);
            return true;
        }
    }
}

namespace Autodesk.AutoCAD.Customization
{
    public class CustomizationSection
    {
        public CustomizationSection(string fileName, bool readOnly)
        {
            string[] lines = File.ReadAllLines(fileName);
            PartialCuiFiles = new PartialCuiFileCollection(Values(lines, "Partial "));
            MenuGroup = new MenuGroup { RibbonRoot = new RibbonRoot(Values(lines, "Tab ")) };
        }

        public PartialCuiFileCollection PartialCuiFiles { get; private set; }

        public MenuGroup MenuGroup { get; private set; }

        private static List<string> Values(string[] lines, string prefix)
        {
            return lines.Where(l => l.StartsWith(prefix)).Select(l => l.Substring(prefix.Length).Trim()).ToList();
        }
    }

    public class PartialCuiFileCollection : List<string>
    {
        public PartialCuiFileCollection(IEnumerable<string> files) : base(files)
        {
        }
    }

    public class MenuGroup
    {
        public RibbonRoot RibbonRoot { get; set; }
    }

    public class RibbonRoot
    {
        private readonly List<string> aliases;

        public RibbonRoot(List<string> aliases)
        {
            this.aliases = aliases;
        }

        public RibbonTabSource FindTabWithAlias(string alias)
        {
            return aliases.Contains(alias) ? new RibbonTabSource { Alias = alias } : null;
        }
    }

    public class RibbonTabSource
    {
        public string Alias { get; set; }
    }
}
