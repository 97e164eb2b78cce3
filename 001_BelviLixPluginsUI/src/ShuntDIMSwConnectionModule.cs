/*
 * Base for the link to the external shunt calculation. Subclasses implement the insert, update and
 * recalculate operations, each returning the calculated shunt or shunts, or null. GenerateInputXML
 * is a helper that writes the plugin version, both circuits' temperatures and flows, and the
 * secondary pressure drop into a flat input_params XML document.
 */
using BelviLix.Plugins.Models.Shunt;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace BelviLix.Plugins.UI
{
  public abstract class ShuntDIMSwConnectionModule : DIMSwConnectionModule
  {
    public abstract Shunt StartInsertOperation(Version pluginVersion, string applicationName, PrimaryCircuit primCircuit, SecondaryCircuit secCircuit);


    public abstract Shunt StartUpdateOperation(Version PluginVersion, string applicationName, Shunt shunt);


    public abstract List<Shunt> StartRecalculateOperation(Version pluginVersion, string applicationName, List<Shunt> shunts);


    public virtual string GenerateInputXML(Version pluginVersion_, PrimaryCircuit primCircuit_, SecondaryCircuit secCircuit_)
    {
      // Minor and build are zero-padded to two digits, so version 3.4.12 becomes "30412"; PadLeft
      // never truncates, so a value above 99 makes the string longer.
      string pluginVersion = string.Format("{0}{1}{2}", pluginVersion_.Major, pluginVersion_.Minor.ToString().PadLeft(2, '0'), pluginVersion_.Build.ToString().PadLeft(2, '0'));

      StringBuilder sb = new StringBuilder();
      // Default settings emit an XML declaration, and because the output goes to a StringBuilder
      // that declaration names UTF-16.
      XmlWriter xw = XmlWriter.Create(sb);

      // XML root element
      xw.WriteStartElement("input_params");

      // plugin version
      xw.WriteElementString("plugin_ver", pluginVersion);

      // primary circuit data
      xw.WriteElementString("prim_temp_sup_c", primCircuit_.TempSupply.ToString(CultureInfo.InvariantCulture));
      // Numbers use the invariant culture so decimals are always written with a dot, e.g. 12.5
      // rather than 12,5 under a comma locale.
      xw.WriteElementString("prim_temp_ret_c", primCircuit_.TempReturn.ToString(CultureInfo.InvariantCulture));
      xw.WriteElementString("prim_flow_ls", primCircuit_.Flow_ls.ToString(CultureInfo.InvariantCulture));

      // secondary circuit data
      xw.WriteElementString("sec_temp_sup_c", secCircuit_.TempSupply.ToString(CultureInfo.InvariantCulture));
      xw.WriteElementString("sec_temp_ret_c", secCircuit_.TempReturn.ToString(CultureInfo.InvariantCulture));
      xw.WriteElementString("sec_flow_ls", secCircuit_.Flow_ls.ToString(CultureInfo.InvariantCulture));
      xw.WriteElementString("sec_dp_pa", secCircuit_.PressureDrop_pa.ToString(CultureInfo.InvariantCulture));

      // root closing
      xw.WriteEndElement();

      // close
      xw.Flush();
      // Flushing and closing before reading sb makes sure no buffered content is missing from the
      // returned string.
      xw.Close();

      return sb.ToString();
    }
  }
}
