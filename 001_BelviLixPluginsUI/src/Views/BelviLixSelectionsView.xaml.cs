using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BelviLix.Plugins.UI.Views
{
    /// <summary>
    /// Interaction logic for BelviLixSelectionsView.xaml
    /// </summary>
    public partial class BelviLixSelectionsView : System.Windows.Controls.UserControl
    {
        public BelviLixSelectionsView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Copies the selected system to all disabled rows that offer it.
        /// </summary>
        private void MCSystemCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedRow = gridAhuSystems.SelectedItem as BelviLix.Plugins.ViewModels.SystemSelectionViewModel;
            var combobox = sender as ComboBox;
            var selectedItem = combobox.SelectedItem as BelviLixProjectSystem;

            // Rows flagged IsAhusSystem, and the case where the grid has no selected row, are left
            // alone; no copying happens.
            if (selectedRow == null || selectedRow.IsAhusSystem) return;

            foreach (var combo in Utils.FindVisualChildren<ComboBox>(gridAhuSystems)) // Get all combobox controls and set value that is valid.
            {
                var items = combo.Items.OfType<BelviLixProjectSystem>().ToList();
                // Only locked combos receive the value, and only when their own item list holds
                // the chosen system, so a combo is never given an item it cannot show.
                if (items.Contains(selectedItem) == false || combo.IsEnabled == true) continue;
                // Each assignment raises this handler again on the locked combo; the grid's
                // selected row is read afresh then, so the copy repeats from that row.
                combo.SelectedItem = selectedItem;
            }
        }
    }
}
