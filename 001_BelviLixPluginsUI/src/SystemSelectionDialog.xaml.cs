/*
 * Asks which host system holds the primary circuit for a new shunt. Pressing OK with nothing
 * selected shows a reminder and keeps the dialog open. Otherwise the selected system's string ID
 * is parsed into PrimCircuitSystemID and the dialog closes with DialogResult true. Cancel closes
 * without setting DialogResult, so ShowDialog returns false.
 */
using System.Collections.Generic;
using System.Windows;

namespace BelviLix.Plugins.UI
{
  /// <summary>
  /// Interaction logic for SystemSelectionDialog.xaml
  /// </summary>
  public partial class SystemSelectionDialog : Window
  {
    private int primCircuitSystemID;
    public int PrimCircuitSystemID
    {
      get
      {
        return this.primCircuitSystemID;
      }

      private set
      {
        this.primCircuitSystemID = value;
      }
    }


    /// <summary>
    /// Constructor
    /// </summary>
    public SystemSelectionDialog(string applicationName_, List<BelviLixProjectSystem> heatingSystems_)
    {
      InitializeComponent();

      this.Title = applicationName_ + " - System selection";

      BelviLixHeatingSystemsCombo.ItemsSource = heatingSystems_;
    }


    /// <summary>
    /// Button's click event handler.
    /// </summary>
    private void BtnOKClick(object sender, RoutedEventArgs e)
    {
      if (this.BelviLixHeatingSystemsCombo.SelectedIndex >= 0)
      {
        var selectedSystem = this.BelviLixHeatingSystemsCombo.SelectedItem as BelviLixProjectSystem;
        // int.Parse throws if the ID text is not an integer.
        PrimCircuitSystemID = int.Parse(selectedSystem.ID);
        this.DialogResult = true;
        Close();
      }
      else
      {
        MessageBox.Show("Please the select BelviLix system first.", "System for primary circuit");
      }
    }


    /// <summary>
    /// Button's click event handler.
    /// </summary>
    private void BtnCancelClick(object sender, RoutedEventArgs e)
    {
      Close();
    }
  }
}
