/*
 * Shows recalculation results in a modal window. The caller passes a report list and a callback.
 * The list is shown as given, and the Update Drawing button calls the callback to fetch the
 * updated list and show it again. After that click the button is disabled and the close button's
 * label changes to OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;

using Progman.WPFAPI.Converters;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelviLix.Plugins.UI
{
  /// <summary>
  /// Interaction logic for CalculationReportDialog.xaml
  /// </summary>
  public partial class CalculationReportDialog : Window
  {
    private ShuntApplication.DrawingUpdater drawingUpdater;

    /// <summary>
    /// Constructor.
    /// </summary>
    public CalculationReportDialog(string applicationName_, System.Drawing.Image customerLogo_, List<CalculationReportItem> calcReportList_, ShuntApplication.DrawingUpdater drawingUpdater_)
    {
      InitializeComponent();

      this.Title = applicationName_ + " - Calculation report";

      listView.ItemsSource = calcReportList_;
      drawingUpdater = drawingUpdater_;

      ImageToImageSource converter = new ImageToImageSource();
      CustomerLogo.Source = converter.Convert(customerLogo_, null, null, null) as ImageSource;
    }


    /// <summary>
    /// Update Drawing button's click event handler.
    /// </summary>
    private void UpdateDrawingBtnClick(object sender, RoutedEventArgs e)
    {
      // The callback can return the same list instance already bound, with rows changed in place,
      // so assigning ItemsSource alone would not redraw; Refresh forces the view to re-read every
      // row.
      listView.ItemsSource = drawingUpdater();
      listView.Items.Refresh();
      this.UpdateDrawingBtn.IsEnabled = false;
      this.OKCancelBtn.Content = "OK";
    }


    /// <summary>
    /// Button's click event handler.
    /// </summary>
    private void OKCancelBtnClick(object sender, RoutedEventArgs e)
    {
      Close();
    }
  }
}
