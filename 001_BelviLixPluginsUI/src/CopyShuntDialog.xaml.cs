/*
 * Lets the user pick a target secondary-circuit system and enter a user code for a copied shunt.
 * OK closes the dialog only when a system is selected and the code is not empty. It then parses
 * the selected system's string ID into an int and exposes it with the code through read-only
 * properties, which are meaningful only when DialogResult is true.
 */
using System.Collections.Generic;
using System.Windows;

namespace BelviLix.Plugins.UI
{
  /// <summary>
  /// Interaction logic for CopyShuntDialog.xaml
  /// </summary>
  public partial class CopyShuntDialog : Window
  {
    private int secCircuitSystemID;
    public int SelectedSecCircuitSystemID
    {
      get { return this.secCircuitSystemID; }
      private set { this.secCircuitSystemID = value; }
    }

    private string userCode;
    public string SelectedUserCode
    {
      get { return this.userCode; }
      private set { this.userCode = value; }
    }


    /// <summary>
    /// Constructor
    /// </summary>
    public CopyShuntDialog(string applicationName_, List<BelviLixProjectSystem> heatingSystems_)
    {
      InitializeComponent();

      this.Title = applicationName_ + " - Copy shunt";

      secSystemsComboBox.ItemsSource = heatingSystems_;
    }


    /// <summary>
    /// Button's click event handler.
    /// </summary>
    private void ButtonOKClick(object sender, RoutedEventArgs e)
    {
      // With no selection or an empty code the click does nothing and the dialog stays open.
      if (this.secSystemsComboBox.SelectedIndex >= 0 && !string.IsNullOrEmpty(userCodeTextBox.Text))
      {
        var selectedSystem = this.secSystemsComboBox.SelectedItem as BelviLixProjectSystem;
        // int.Parse throws if the system's ID text is not an integer.
        SelectedSecCircuitSystemID = int.Parse(selectedSystem.ID);
        SelectedUserCode = userCodeTextBox.Text;
        DialogResult = true;

        Close();
      }
    }


    private void ButtonCancelClick(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
      Close();
    }
  }
}
