namespace BelviLix.Plugins.Models.Ventilation
{
    /// <summary>
    /// Connection dimensions and operating range of an air device.
    /// </summary>
    public class AirDeviceDimData
    {
        public AirDeviceDimData()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="other_">Data to copy</param>
        public AirDeviceDimData(AirDeviceDimData other_)
        {
            this.Function = other_.Function;
            this.D1 = other_.D1;
            this.D2 = other_.D2;
            this.FlowMin = other_.FlowMin;
            this.FlowMax = other_.FlowMax;
            this.DpMin = other_.DpMin;
            this.DpMax = other_.DpMax;
        }

        /// <summary>
        /// Function code of the device (supply, exhaust...)
        /// </summary>
        public int Function { get; set; }

        public float D1 { get; set; }

        public float D2 { get; set; }

        public float FlowMin { get; set; }

        public float FlowMax { get; set; }

        public float DpMin { get; set; }

        public float DpMax { get; set; }
    }
}
