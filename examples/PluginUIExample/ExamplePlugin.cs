/*
 * Runs the shunt and ventilation applications against a drawing held in memory. MemoryDrawing is
 * the shared state: its systems and system data feed the services' circuit reads, its Selection
 * queue stands in for picking units, and inserted shunts and air devices land in its lists. Each
 * application's constructor wires a memory service over the given drawing to an example connection
 * module. The modules size units with fixed rules and hand them back for the services to insert or
 * swap in.
 */
namespace PluginUIExample
{
    using BelviLix.Plugins;
    using BelviLix.Plugins.Models;
    using BelviLix.Plugins.Models.Shunt;
    using BelviLix.Plugins.Models.Ventilation;
    using BelviLix.Plugins.UI;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The host's drawing, kept in memory: its systems, shunt units and air devices, and the units the user selects next.
    /// </summary>
    public class MemoryDrawing
    {
        /// <summary>
        /// System IDs are strings here, while SystemData is keyed by the matching integers 1 and 2.
        /// </summary>
        public List<BelviLixProjectSystem> Systems { get; } = new List<BelviLixProjectSystem>
        {
            new BelviLixProjectSystem { ID = "1", Name = "Heating 70/40" },
            new BelviLixProjectSystem { ID = "2", Name = "Radiators 60/40" }
        };

        /// <summary>
        /// Only keys 1 and 2 exist, so any other system ID makes the circuit reads throw
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<int, double[]> SystemData { get; } = new Dictionary<int, double[]>
        {
            // supply and return temperature, flow l/s, pressure Pa
            { 1, new[] { 70.0, 40.0, 0.0, 30000.0 } },
            { 2, new[] { 60.0, 40.0, 0.3, 15000.0 } }
        };

        public List<Shunt> Shunts { get; } = new List<Shunt>();

        public List<AirDevice> AirDevices { get; } = new List<AirDevice>();

        /// <summary>
        /// Units queued here are handed out one per ShuntSelection call, first queued first.
        /// </summary>
        public Queue<Shunt> Selection { get; } = new Queue<Shunt>();
    }

    /// <summary>
    /// The shunt commands' drawing side over the memory drawing.
    /// </summary>
    public class MemoryShuntService : ShuntService
    {
        private readonly MemoryDrawing drawing;

        public MemoryShuntService(MemoryDrawing drawing)
        {
            this.drawing = drawing;
        }

        /// <summary>
        /// The prompt is ignored; an empty queue gives null in place of a unit.
        /// </summary>
        public override Shunt ShuntSelection(string prompt_)
        {
            return this.drawing.Selection.Count > 0 ? this.drawing.Selection.Dequeue() : null;
        }

        public override PrimaryCircuit ReadPrimaryCircuitDataFromSystem(List<BelviLixProjectSystem> systems_, int systemID_)
        {
            // Only supply, return and pressure are copied; the flow at index 2 is left out of the
            // primary circuit.
            double[] data = this.drawing.SystemData[systemID_];
            return new PrimaryCircuit { SystemID = systemID_, TempSupply = data[0], TempReturn = data[1], DrivingPressure_Pa = data[3] };
        }

        public override SecondaryCircuit ReadSecCircuitPipeData(List<BelviLixProjectSystem> systems_, PrimaryCircuit primCircuit_)
        {
            // Whatever the arguments, the secondary circuit is always built from system 2: supply
            // 60, return 40, flow 0.3 l/s, pressure drop 15000 Pa.
            double[] data = this.drawing.SystemData[2];
            return new SecondaryCircuit { SystemID = 2, TempSupply = data[0], TempReturn = data[1], Flow_ls = data[2], PressureDrop_pa = data[3] };
        }

        public override double? ReadPrimCircuitPressureRequirement(List<BelviLixProjectSystem> systems_)
        {
            // Gives system 1's pressure in kPa: 30000 Pa / 1000 = 30.
            return this.drawing.SystemData[1][3] / 1000;
        }

        /// <summary>
        /// The order is needed: the primary circuit is re-read first, using the SystemID already on
        /// the shunt (so PrimCircuit must not be null), then the secondary is read, then the
        /// primary's flow is calculated from it; reqHeadLoss_kpa_ is not used.
        /// </summary>
        public override void UpdateShuntData(ref Shunt shunt_, double? reqHeadLoss_kpa_, List<BelviLixProjectSystem> systems_)
        {
            shunt_.PrimCircuit = this.ReadPrimaryCircuitDataFromSystem(systems_, shunt_.PrimCircuit.SystemID);
            shunt_.SecCircuit = this.ReadSecCircuitPipeData(systems_, shunt_.PrimCircuit);
            shunt_.PrimCircuit.CalculateFlow(shunt_.SecCircuit);
        }

        public override bool InsertShunt(Shunt shunt_)
        {
            // Handles count up from the list size, so the first insert gets "S1" and the second
            // "S2".
            shunt_.Handle = "S" + (this.drawing.Shunts.Count + 1);
            this.drawing.Shunts.Add(shunt_);
            return true;
        }

        public override int UpdateSingleShunt(Shunt shunt_, Shunt recalcShunt_, ref string message_)
        {
            // The unit is located through List.IndexOf, which compares by Shunt's Equals; when
            // nothing matches, -1 is returned and the drawing is left unchanged.
            int index = this.drawing.Shunts.IndexOf(shunt_);
            if (index < 0)
            {
                message_ = "The unit is not in the drawing.";
                return -1;
            }

            this.drawing.Shunts[index] = recalcShunt_;
            message_ = "The unit was updated.";
            // The recalculated unit replaces the old one at the same index; the result is 3 when
            // ProductDataComparison with the old unit is true, otherwise 2.
            return recalcShunt_.ProductDataComparison(shunt_) ? 3 : 2;
        }

        public override List<int> UpdateMultipleShunts(List<Shunt> shunts_, List<Shunt> recalcShunts_)
        {
            string message = null;
            // Units are paired by index, so recalcShunts_ needs at least as many entries as
            // shunts_; an Error status gives -2 without touching the drawing, and the per-unit
            // messages are discarded.
            return shunts_.Select((shunt, i) => recalcShunts_[i].CalcStatus == Shunt.CalcStatusValue.Error ? -2 : this.UpdateSingleShunt(shunt, recalcShunts_[i], ref message)).ToList();
        }
    }

    /// <summary>
    /// Sizes shunt units from their circuits; a real module sends GenerateInputXML to the dimensioning software.
    /// </summary>
    public class ExampleShuntModule : ShuntDIMSwConnectionModule
    {
        /// <summary>
        /// Set by every insert and update, since updates go through StartInsertOperation;
        /// recalculation leaves it as it was.
        /// </summary>
        public string LastInput { get; private set; }

        public override Shunt StartInsertOperation(Version pluginVersion, string applicationName, PrimaryCircuit primCircuit, SecondaryCircuit secCircuit)
        {
            this.LastInput = this.GenerateInputXML(pluginVersion, primCircuit, secCircuit);
            // Every inserted unit gets the user code "SH1".
            return Size(new Shunt { PrimCircuit = primCircuit, SecCircuit = secCircuit, UserCode = "SH1" });
        }

        public override Shunt StartUpdateOperation(Version PluginVersion, string applicationName, Shunt shunt)
        {
            // The unit is sized afresh from its circuits; unlike recalculation, the result does
            // not carry the old unit's Handle.
            return this.StartInsertOperation(PluginVersion, applicationName, shunt.PrimCircuit, shunt.SecCircuit);
        }

        public override List<Shunt> StartRecalculateOperation(Version pluginVersion, string applicationName, List<Shunt> shunts)
        {
            // Each unit is sized anew but keeps its user code and Handle, and the results keep the
            // input order.
            return shunts.Select(s => { Shunt sized = Size(new Shunt { PrimCircuit = s.PrimCircuit, SecCircuit = s.SecCircuit, UserCode = s.UserCode }); sized.Handle = s.Handle; return sized; }).ToList();
        }

        private static Shunt Size(Shunt shunt)
        {
            // Secondary flow above 0.5 l/s gives DN32, anything up to and including 0.5 gives
            // DN25; system 2's 0.3 l/s thus yields "SHUNT-DN25" and "D=25".
            int dn = shunt.SecCircuit.Flow_ls > 0.5 ? 32 : 25;
            shunt.ProductCode = "SHUNT-DN" + dn;
            shunt.ProductID = shunt.ProductCode;
            shunt.QModelParams = "D=" + dn;
            shunt.CalcStatus = Shunt.CalcStatusValue.Success;
            shunt.CValve = new ControlValve { Position = 1 };
            // The primary flow is formatted with three decimals in the current culture, e.g. 0.3
            // becomes "0.300" or "0,300".
            shunt.ProductInfo = new List<ProductInfoItem> { new ProductInfoItem { Item = "Primary flow l/s", Value = shunt.PrimCircuit.Flow_ls.ToString("0.000") } };
            return shunt;
        }
    }

    /// <summary>
    /// The ventilation commands' drawing side over the memory drawing.
    /// </summary>
    public class MemoryVentilationService : VentilationService
    {
        private readonly MemoryDrawing drawing;

        public MemoryVentilationService(MemoryDrawing drawing)
        {
            this.drawing = drawing;
        }

        /// <summary>
        /// The device is added to the drawing and its returned code is "CAT-" plus its ID, e.g.
        /// "CAT-AD1".
        /// </summary>
        public override string InsertAirDevice(AirDevice airDevice_)
        {
            this.drawing.AirDevices.Add(airDevice_);
            return "CAT-" + airDevice_.ID;
        }
    }

    /// <summary>
    /// Selects an air device; a real module opens the dimensioning software.
    /// </summary>
    public class ExampleVentilationModule : VentilationDIMSwConnectionModule
    {
        public override AirDevice StartInsertOperation(Version pluginVersion, string applicationName)
        {
            // The arguments are ignored and each call builds the same device, AD1 with one product
            // code for all areas.
            return new AirDevice { ID = "AD1", ProductCodes = new List<ProductCode> { new ProductCode { Area = "ALL", Value = "SUPPLY-125" } } };
        }
    }

    /// <summary>
    /// The platform plugin's shunt application.
    /// </summary>
    public class ExampleShuntApplication : ShuntApplication
    {
        private readonly MemoryDrawing drawing;

        /// <summary>
        /// The constructor fills the service and module fields declared by the base class, so both
        /// are set as soon as the object exists.
        /// </summary>
        public ExampleShuntApplication(MemoryDrawing drawing, string loggingConfigurationFile)
            : base("Example shunts", loggingConfigurationFile)
        {
            this.drawing = drawing;
            this.shuntService = new MemoryShuntService(drawing);
            this.shuntConnModule = new ExampleShuntModule();
        }

        /// <summary>
        /// Returns the drawing's own list, not a copy, so changes made to it show up in the
        /// drawing.
        /// </summary>
        public override List<BelviLixProjectSystem> GetBelviLixPipingSystems()
        {
            return this.drawing.Systems;
        }

        public override string GetPlatformName()
        {
            return "Example CAD";
        }

        public override string GetPlatformVersion()
        {
            return "1.0";
        }
    }

    /// <summary>
    /// The platform plugin's ventilation application.
    /// </summary>
    public class ExampleVentilationApplication : VentilationApplication
    {
        public ExampleVentilationApplication(MemoryDrawing drawing, string loggingConfigurationFile)
            : base("Example ventilation", loggingConfigurationFile)
        {
            // Only the service keeps the drawing; this class stores no reference of its own.
            this.ventilationService = new MemoryVentilationService(drawing);
            this.ventilationConnModule = new ExampleVentilationModule();
        }

        public override string GetPlatformName()
        {
            return "Example CAD";
        }

        public override string GetPlatformVersion()
        {
            return "1.0";
        }
    }
}
