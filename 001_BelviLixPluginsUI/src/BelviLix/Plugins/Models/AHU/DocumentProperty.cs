namespace BelviLix.Plugins.Models.AHU
{
    /// <summary>
    /// A document of an air handling unit.
    /// </summary>
    public class DocumentProperty
    {
        /// <summary>
        /// Document type, such as "pdf"
        /// </summary>
        public string Type { get; set; }
    }
}
