using BelviLix.Plugins.Models.Shunt;
using System.Collections.Generic;

namespace BelviLix.Plugins
{
  /// <summary>
  /// The drawing side of the shunt commands, handed in by the platform plugin.
  /// </summary>
  public abstract class ShuntService
  {
    /// <summary>
    /// Lets the user select a shunt unit; null when nothing is selected.
    /// </summary>
    public abstract Shunt ShuntSelection(string prompt_);

    public abstract PrimaryCircuit ReadPrimaryCircuitDataFromSystem(List<BelviLixProjectSystem> systems_, int systemID_);

    public abstract SecondaryCircuit ReadSecCircuitPipeData(List<BelviLixProjectSystem> systems_, PrimaryCircuit primCircuit_);

    /// <summary>
    /// Required head loss of a variable flow primary circuit in kPa; null when it cannot be read.
    /// </summary>
    public abstract double? ReadPrimCircuitPressureRequirement(List<BelviLixProjectSystem> systems_);

    /// <summary>
    /// Refreshes the shunt's circuit data from the drawing.
    /// </summary>
    public abstract void UpdateShuntData(ref Shunt shunt_, double? reqHeadLoss_kpa_, List<BelviLixProjectSystem> systems_);

    public abstract bool InsertShunt(Shunt shunt_);

    /// <summary>
    /// Puts the recalculated shunt in place of the old one.
    /// </summary>
    /// <returns>-1 failed, 2 replaced, 3 updated</returns>
    public abstract int UpdateSingleShunt(Shunt shunt_, Shunt recalcShunt_, ref string message_);

    /// <summary>
    /// Puts each recalculated shunt in place of the old one at the same index.
    /// </summary>
    /// <returns>A code for each: -2 no status, -1 failed, 2 replaced, 3 updated</returns>
    public abstract List<int> UpdateMultipleShunts(List<Shunt> shunts_, List<Shunt> recalcShunts_);
  }
}
