namespace BelviLix.Plugins.Models.Shunt
{
  /// <summary>
  /// The secondary (supplied) circuit of a shunt.
  /// </summary>
  public class SecondaryCircuit
  {
    public int SystemID { get; set; }
    public double TempSupply { get; set; }
    public double TempReturn { get; set; }
    public double Flow_ls { get; set; }
    public double PressureDrop_pa { get; set; }
  }
}
