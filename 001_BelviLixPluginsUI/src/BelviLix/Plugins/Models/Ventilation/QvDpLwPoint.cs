namespace BelviLix.Plugins.Models.Ventilation
{
    /// <summary>
    /// Sound power levels by octave band at one flow and pressure drop.
    /// </summary>
    public class QvDpLwPoint
    {
        public float Flow { get; set; }

        public float Dp { get; set; }

        public float Lw63 { get; set; }

        public float Lw125 { get; set; }

        public float Lw250 { get; set; }

        public float Lw500 { get; set; }

        public float Lw1000 { get; set; }

        public float Lw2000 { get; set; }

        public float Lw4000 { get; set; }

        public float Lw8000 { get; set; }
    }
}
