namespace BelviLix.Plugins.Models.Ventilation
{
    /// <summary>
    /// Pressure drop curve of an air device, given by its reference point.
    /// </summary>
    public class DpCurve
    {
        public float FlowRef { get; set; }

        public float DpRef { get; set; }
    }
}
