namespace BelviLix.Plugins.Models.Shunt
{
  /// <summary>
  /// The control valve of a shunt.
  /// </summary>
  public class ControlValve
  {
    /// <summary>
    /// Position code of the valve in the unit.
    /// </summary>
    public short Position { get; set; }
  }
}
