using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.BatchEditBase
{
    /// <summary>
    /// Picks a processor's argument editor by its <see cref="IProcessor.DataTemplateKey"/> from the resources
    /// around the element that shows it; null where there is none, so a template by type still applies.
    /// </summary>
    public class DataTemplateKeySelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var processor = item as IProcessor;
            var element = container as FrameworkElement;
            if (processor == null || element == null)
                return null;
            return element.TryFindResource(processor.DataTemplateKey) as DataTemplate;
        }
    }
}
