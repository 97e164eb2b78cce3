namespace BelviLix.Plugins.ViewModels
{
    using System.Collections.Generic;

    /// <summary>
    /// The drawing system chosen for one connection of a unit part.
    /// </summary>
    public class SystemSelectionViewModel
    {
        /// <summary>
        /// Name of the connection
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Systems the connection can be joined to
        /// </summary>
        public List<BelviLixProjectSystem> Systems { get; set; } = new List<BelviLixProjectSystem>();

        public BelviLixProjectSystem SelectedSystem { get; set; }

        /// <summary>
        /// False for a locked selection, which follows the one the user makes
        /// </summary>
        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// True for the unit's own system, which is never copied to other rows
        /// </summary>
        public bool IsAhusSystem { get; set; }
    }
}
