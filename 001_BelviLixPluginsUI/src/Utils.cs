/*
 * Walks a WPF visual tree lazily and yields every descendant of the requested type, depth first,
 * each parent before its children.
 */
namespace BelviLix.Plugins.UI
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// WPF helpers.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// All visual descendants of the given type, depth first.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            // A null root gives an empty sequence instead of an exception.
            if (parent == null)
            {
                yield break;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T)
                {
                    yield return (T)child;
                }

                // The walk goes into every child, matching or not, so matches nested under
                // elements of other types are still found; each level adds a nested iterator.
                foreach (T descendant in FindVisualChildren<T>(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
