namespace BelviLix.Plugins.ViewModels
{
    using System.Collections.Generic;

    /// <summary>
    /// A part of the unit in the install view's parts list.
    /// </summary>
    public class AhuPartViewModel
    {
        public string Name { get; set; }

        /// <summary>
        /// True when the part is installed
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// System selections of the part's connections
        /// </summary>
        public List<SystemSelectionViewModel> SystemSelections { get; set; } = new List<SystemSelectionViewModel>();
    }
}
