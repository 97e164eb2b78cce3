/*
 * Shows a shunt's product information as a list beside the customer logo and can copy it to the
 * clipboard as tab-separated text. The list passed to the constructor is kept in ProductInfoList
 * and bound directly, so the copy holds the same items the view shows.
 */
using BelviLix.Plugins.Models.Shunt;
using Progman.WPFAPI.Converters;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelviLix.Plugins.UI
{
  /// <summary>
  /// Interaction logic for ViewDataDialog.xaml
  /// </summary>
  public partial class ViewDataDialog : Window
  {
    public ViewDataDialog(string applicationName_, System.Drawing.Image customerLogo_, List<ProductInfoItem> productInfoList_)
    {
      InitializeComponent();

      this.Title = applicationName_ + " - Shunt technical data";

      this.ProductInfoList = productInfoList_;
      listView.ItemsSource = this.ProductInfoList;

      ImageToImageSource converter = new ImageToImageSource();
      CustomerLogo.Source = converter.Convert(customerLogo_, null, null, null) as ImageSource;
    }


    /// <summary>
    /// List cointaning shunt product info items.
    /// </summary>
    public List<ProductInfoItem> ProductInfoList { get; private set; }


    private void CloseBtnClick(object sender, RoutedEventArgs e)
    {
      Close();
    }


    private void CopyToClipboardBtnClick(object sender, RoutedEventArgs e)
    {
      // Clipboard access can throw, for instance while another process holds the clipboard; the
      // error text is shown in a message box instead.
      try
      {
        // Each row is item, tab, value, CRLF, after a header row, so the text pastes into a
        // spreadsheet as two columns.
        string rowTemplate = "{0}\t{1}\r\n";

        StringBuilder sb = new StringBuilder();
        sb.AppendFormat(rowTemplate, "Item", "Value");

        foreach(ProductInfoItem row in this.ProductInfoList)
        {
          sb.AppendFormat(rowTemplate, row.Item, row.Value);
        }

        Clipboard.SetText(sb.ToString());
        MessageBox.Show("Data copied to clipboard.", "Copy to clipboard", MessageBoxButton.OK, MessageBoxImage.Information);
      }
      catch(Exception ex)
      {
        MessageBox.Show(ex.Message, "Copy to clipboard", MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }
  }
}
