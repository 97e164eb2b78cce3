namespace BelviLix.Plugins
{
    /// <summary>
    /// A system (heating, ventilation...) of the project in the drawing.
    /// </summary>
    public class BelviLixProjectSystem
    {
        /// <summary>
        /// ID of the system in the drawing, a number
        /// </summary>
        public string ID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The combo boxes show a system by its name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
