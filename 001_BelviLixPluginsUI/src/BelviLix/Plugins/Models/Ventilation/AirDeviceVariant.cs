namespace BelviLix.Plugins.Models.Ventilation
{
    using System.Collections.Generic;

    /// <summary>
    /// One size of an air device family.
    /// </summary>
    public class AirDeviceVariant
    {
        public string ID { get; set; }

        /// <summary>
        /// Parameters of the family's geometry model for this size
        /// </summary>
        public string GeometryModelParams { get; set; }

        public List<ProductCode> ProductCodes { get; set; }

        /// <summary>
        /// Dimension data of this size; null when the family's applies
        /// </summary>
        public AirDeviceDimData AirDeviceDimData { get; set; }

        public DpCurve DpCurve { get; set; }

        /// <summary>
        /// Sound data; optional
        /// </summary>
        public List<QvDpLwPoint> SoundGeneration { get; set; }
    }
}
