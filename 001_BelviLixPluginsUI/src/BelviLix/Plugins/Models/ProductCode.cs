namespace BelviLix.Plugins.Models
{
    /// <summary>
    /// Product code of a market area ("ALL" for the global code).
    /// </summary>
    public class ProductCode
    {
        public string Area { get; set; }

        public string Value { get; set; }
    }
}
