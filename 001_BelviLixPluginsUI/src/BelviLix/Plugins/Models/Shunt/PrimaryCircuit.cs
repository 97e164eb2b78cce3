namespace BelviLix.Plugins.Models.Shunt
{
  /// <summary>
  /// The primary (supplying) circuit of a shunt.
  /// </summary>
  public class PrimaryCircuit
  {
    public enum FlowFunct
    {
      Constant = 0,
      Variable
    }

    public int SystemID { get; set; }
    public FlowFunct FlowFunction { get; set; }
    public double TempSupply { get; set; }
    public double TempReturn { get; set; }
    public double Flow_ls { get; set; }
    public double DrivingPressure_Pa { get; set; }


    /// <summary>
    /// Sets the primary flow that carries the secondary circuit's heat: both circuits move the same heat, so the flows go inversely as their temperature differences.
    /// </summary>
    public void CalculateFlow(SecondaryCircuit secCircuit_)
    {
      Flow_ls = secCircuit_.Flow_ls * (secCircuit_.TempSupply - secCircuit_.TempReturn) / (TempSupply - TempReturn);
    }
  }
}
