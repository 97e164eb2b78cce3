namespace BelviLix.Plugins.Models
{
    /// <summary>
    /// Product web page of a market area ("ALL" for the global page).
    /// </summary>
    public class MarketAreaWebLink
    {
        public string MarketArea { get; set; }

        public string WebLink { get; set; }
    }
}
