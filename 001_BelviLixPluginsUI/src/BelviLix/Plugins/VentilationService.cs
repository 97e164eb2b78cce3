namespace BelviLix.Plugins
{
    using BelviLix.Plugins.Models.Ventilation;

    /// <summary>
    /// The drawing side of the ventilation commands, handed in by the platform plugin.
    /// </summary>
    public abstract class VentilationService
    {
        /// <summary>
        /// Inserts the air device into the drawing.
        /// </summary>
        /// <returns>The catalogue code of the inserted device, or null when it was not inserted</returns>
        public abstract string InsertAirDevice(AirDevice airDevice_);
    }
}
