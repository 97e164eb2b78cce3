namespace BelviLix.Plugins.Models
{
    /// <summary>
    /// Product description in one language ("GBR", "SWE"...).
    /// </summary>
    public class ProductDescription
    {
        public string Language { get; set; }

        public string Description { get; set; }
    }
}
