/*
 * Collects a user code and a positive air flow value in a modal window. Each TextChanged handler
 * sets its own validity flag and then calls ButtonOKHandler, which enables OK only when both flags
 * are true. Clicking OK and pressing Return in either box both end in ExitDialogWithOK. That
 * method copies the texts into UserCode and AirFlow and closes the window with DialogResult true.
 */
namespace BelviLix.Plugins.UI
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for Insert dialog
    /// </summary>
    public partial class InsertDialog : Window
    {
        /// <summary>
        /// Validity flags kept by the two TextChanged handlers and read by ButtonOKHandler.
        /// </summary>
        bool userCodeOK = false;
        bool airFlowOK = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public InsertDialog(string applicationName_, float airFlow_)
        {
            InitializeComponent();

            this.AirFlow = airFlow_;
            this.Title = applicationName_;

            this.airFlowTextBox.Text = this.AirFlow.ToString();

            // Starts disabled because userCodeOK is false until a user code is typed.
            this.buttonOK.IsEnabled = false;
        }

        /// <summary>
        /// Selected product code
        /// </summary>
        public string UserCode { get; private set; }

        /// <summary>
        /// AirFlow value
        /// </summary>
        public float AirFlow { get; private set; }

        #region Private methods
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            this.ExitDialogWithOK();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // On cancel, UserCode stays null and AirFlow keeps the value given to the constructor.
            this.DialogResult = false;
            this.Close();
        }

        private void UserCodeTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.userCodeTextBox.Text.Length == 0)
            {
                this.userCodeOK = false;
            }
            else
            {
                this.userCodeOK = true;
            }

            this.ButtonOKHandler();
        }

        private void AirFlowTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.airFlowOK = false;

            // Check that input is a valid number
            float airFlow;
            // Parsing follows the current culture's number format.
            if (float.TryParse(this.airFlowTextBox.Text, out airFlow))
            {
                // Zero and negative numbers parse but are rejected. For example, "0" or "-5" leave
                // airFlowOK false, while "12" sets it true.
                if (airFlow > 0)
                {
                    this.airFlowOK = true;
                }
            }

            this.ButtonOKHandler();
        }

        private void userCodeTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            this.TextBoxKeyDownHandler(e);
        }

        private void airFlowTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            this.TextBoxKeyDownHandler(e);
        }

        private void ExitDialogWithOK()
        {
            this.UserCode = this.userCodeTextBox.Text;
            // Parse is expected to succeed here, because this method is reached only while OK is
            // enabled, and that needs a successful TryParse of this same text.
            this.AirFlow = float.Parse(this.airFlowTextBox.Text);

            this.DialogResult = true;
            this.Close();
        }

        private void ButtonOKHandler()
        {
            if (this.airFlowOK && this.userCodeOK)
            {
                this.buttonOK.IsEnabled = true;
                return;
            }

            this.buttonOK.IsEnabled = false;
        }

        private void TextBoxKeyDownHandler(KeyEventArgs e)
        {
            // Return submits only while OK is enabled, so the keyboard path applies the same
            // checks as the button.
            if (e.Key == Key.Return && this.buttonOK.IsEnabled)
            {
                this.ExitDialogWithOK();
            }
        }
        #endregion

    }
}
