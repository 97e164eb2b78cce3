namespace BelviLix.Plugins.Models.Ventilation
{
    using System.Collections.Generic;

    /// <summary>
    /// An air device family with its variants (sizes).
    /// </summary>
    public class AirDevice
    {
        /// <summary>
        /// Product ID of the family
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// QPD product class of the device, such as "dOutdoorType"
        /// </summary>
        public string Class { get; set; }

        /// <summary>
        /// Geometry model (QModel) of the family and its variants
        /// </summary>
        public string GeometryModelID { get; set; }

        public string Manufacturer { get; set; }

        /// <summary>
        /// Market areas the device is sold in
        /// </summary>
        public string MarketAreas { get; set; }

        /// <summary>
        /// Product codes by market area; one must be for "ALL"
        /// </summary>
        public List<ProductCode> ProductCodes { get; set; }

        public List<ProductDescription> Descriptions { get; set; }

        /// <summary>
        /// Web links by market area; one must be for "ALL"
        /// </summary>
        public List<MarketAreaWebLink> WebLinks { get; set; }

        /// <summary>
        /// Dimension data of the family, copied to variants without their own
        /// </summary>
        public AirDeviceDimData AirDeviceDimData { get; set; }

        public List<AirDeviceVariant> Variants { get; set; }

        /// <summary>
        /// QPD database file the device was written to
        /// </summary>
        public string QpdFileName { get; set; }
    }
}
