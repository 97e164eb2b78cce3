namespace BelviLix.Plugins.ViewModels
{
    using BelviLix.Plugins.Infrastructure;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The parts of a unit to install and their system selections.
    /// </summary>
    public class InstallViewModel
    {
        public CustomerData CustomerData { get; set; }

        public List<AhuPartViewModel> Parts { get; set; } = new List<AhuPartViewModel>();

        /// <summary>
        /// System selections of the selected parts, the rows of the selections grid
        /// </summary>
        public List<SystemSelectionViewModel> SystemSelections
        {
            get { return this.Parts.Where(p => p.IsSelected).SelectMany(p => p.SystemSelections).ToList(); }
        }

        /// <summary>
        /// True when every connection of the selected parts has a system chosen.
        /// </summary>
        public bool ValidateConnectionSystems()
        {
            return this.SystemSelections.All(s => s.SelectedSystem != null);
        }
    }
}
