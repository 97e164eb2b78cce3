using System.Collections.Generic;

namespace BelviLix.Plugins.Models.Shunt
{
  /// <summary>
  /// A shunt station unit in the drawing.
  /// </summary>
  public class Shunt
  {
    public enum CalcStatusValue
    {
      NotCalculated = 0,
      Success,
      Warning,
      Error
    }

    /// <summary>
    /// Handle of the unit in the drawing; two shunts with the same handle are the same unit.
    /// </summary>
    public string Handle { get; set; }

    public string ProductID { get; set; }
    public string ProductCode { get; set; }
    public string UserCode { get; set; }
    public string Manufacturer { get; set; }
    public string DescriptionGBR { get; set; }
    public string DescriptionSWE { get; set; }
    public string MarketArea { get; set; }
    public string ProductURL { get; set; }

    /// <summary>
    /// QModel of the unit and its parameters, "name=value" pairs separated by ';', for example "D=25;Kvs=4".
    /// </summary>
    public string QModelID { get; set; }
    public string QModelParams { get; set; }

    public short SizingMode { get; set; }
    public ControlValve CValve { get; set; }
    public string QpdFileName { get; set; }

    public PrimaryCircuit PrimCircuit { get; set; }
    public SecondaryCircuit SecCircuit { get; set; }

    public CalcStatusValue CalcStatus { get; set; }
    public List<ProductInfoItem> ProductInfo { get; set; }


    public Dictionary<string, string> CreateQModelParamsDictionary()
    {
      Dictionary<string, string> parameters = new Dictionary<string, string>();
      foreach (string pair in (QModelParams ?? string.Empty).Split(';'))
      {
        string[] nameValue = pair.Split('=');
        if (nameValue.Length == 2)
        {
          parameters[nameValue[0].Trim()] = nameValue[1].Trim();
        }
      }
      return parameters;
    }


    /// <summary>
    /// True when the other shunt is the same product, so that a recalculation only updates the unit's data; false when the unit is replaced.
    /// </summary>
    public bool ProductDataComparison(Shunt other_)
    {
      return other_ != null && ProductCode == other_.ProductCode;
    }


    public override bool Equals(object obj)
    {
      Shunt other = obj as Shunt;
      return ReferenceEquals(this, other) || (other != null && Handle != null && Handle == other.Handle);
    }


    public override int GetHashCode()
    {
      return Handle == null ? 0 : Handle.GetHashCode();
    }
  }
}
