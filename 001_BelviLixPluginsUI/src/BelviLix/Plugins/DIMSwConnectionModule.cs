namespace BelviLix.Plugins
{
    /// <summary>
    /// Base of the connection modules to the dimensioning software; a platform plugin derives them.
    /// </summary>
    public abstract class DIMSwConnectionModule
    {
    }
}
