/*
 * Searches a visual tree depth-first for the first descendant of type T, optionally matching its
 * Name.
 */
using System.Windows;
using System.Windows.Media;

namespace Telbezo.Infrastructure
{
    public static class UIHelper
    {
        public static T FindChild<T>(DependencyObject parent, string childName)
            where T : DependencyObject
        {
            if (parent == null) return null;
            T foundChild = null;
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // The search goes further only into children that are not of type T, so a T whose
                // name differs is skipped without looking inside it. With a null or empty
                // childName the first T found is returned, and null is returned when nothing
                // matches.
                if (child as T == null)
                {
                    foundChild = FindChild<T>(child, childName);
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        foundChild = (T)child;
                        break;
                    }
                }
                else
                {
                    foundChild = (T)child;
                    break;
                }
            }
            return foundChild;
        }
    }
}
