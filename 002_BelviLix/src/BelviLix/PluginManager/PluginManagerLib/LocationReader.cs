using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace BelviLix.PluginManager.PluginManagerLib
{
    /// <summary>
    /// Reads the plugin servers of a program from Locations.xml beside this assembly.
    /// </summary>
    public class LocationReader
    {
        private List<Location> locations = new List<Location>();

        /// <summary>
        /// Program whose locations are read (mcaca, mcrev).
        /// </summary>
        public string Program { get; set; }

        /// <summary>
        /// Reads the locations listed for the program.
        /// </summary>
        public void ReadLocations()
        {
            string file = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Locations.xml");
            locations = XDocument.Load(file).Root.Elements("Location")
                .Where(e => (string)e.Attribute("program") == Program)
                .Select(e => new Location { Name = (string)e.Attribute("name"), Url = (string)e.Attribute("url") })
                .ToList();
        }

        /// <summary>
        /// The location of the given name, or null when it is not listed.
        /// </summary>
        public Location GetLocation(string name)
        {
            return locations.FirstOrDefault(l => name != null && l.Name == name);
        }

        /// <summary>
        /// The names of the locations read.
        /// </summary>
        public List<string> GetLocations()
        {
            return locations.Select(l => l.Name).ToList();
        }
    }
}
