/*
 * Chooses how a list item is displayed: a DocumentProperty whose Type is "pdf" in any letter case
 * gets DocumentTemplate, any other DocumentProperty gets HyperlinkTemplate, and everything else
 * gets PropertyTemplate.
 */
using BelviLix.Plugins.Models.AHU;
using System.Windows;
using System.Windows.Controls;

namespace BelviLix.Plugins.UI
{
  public class TypeSelector : DataTemplateSelector
  {
    public DataTemplate HyperlinkTemplate { get; set; }
    public DataTemplate PropertyTemplate { get; set; }
    public DataTemplate DocumentTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item is DocumentProperty)
      {
        if ((item as DocumentProperty).Type.ToLower() == "pdf")
          return DocumentTemplate;
        else
          return HyperlinkTemplate;
      }
        
      return PropertyTemplate;
    }
  }
}
