/*
 * Helpers for WPF visual trees and XAML serialization: recoloring shapes, dumping a control's
 * template as XAML text, cloning objects by a XAML round trip, and listing ancestors or
 * descendants. GetVisualChildren walks the visual children and also the Content of content
 * presenters and content controls and the generated containers of items controls.
 * ReplaceFillOfPath builds on that walk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Telbezo.Infrastructure
{
    public static class XAMLHelper
    {
        public static readonly SolidColorBrush IconRefBackground = Brushes.WhiteSmoke;
        public static readonly SolidColorBrush IconRefForeground = Brushes.Black;

        public static void ReplaceFillOfPath(DependencyObject start, SolidColorBrush fromBrush, Brush toBrush)
        {
            // Brushes are matched by Color, not by instance, so any solid fill or stroke with that
            // color is replaced. Fill and stroke are handled in two separate walks.
            foreach (var path in GetVisualChildren<Shape>(start, p => (p.GetValue(Shape.FillProperty) as SolidColorBrush)?.Color == fromBrush.Color))
            {
                path.Fill = toBrush;
            }
            foreach (var path in GetVisualChildren<Shape>(start, p => (p.GetValue(Shape.StrokeProperty) as SolidColorBrush)?.Color == fromBrush.Color))
            {
                path.Stroke = toBrush;
            }
        }

        public static string GetTemplate<T>() where T : FrameworkElement
        {
            // The new instance gets a new Window as its parent before its Template property is
            // read by reflection and serialized with XamlWriter.
            var instance = Activator.CreateInstance(typeof(T));
            ((IAddChild)new Window()).AddChild(instance);

            var brush = instance.GetType().GetProperty("Template").GetValue(instance, null);
            StringWriter stringWriter = new StringWriter();
            XamlWriter.Save(brush, stringWriter);
            return stringWriter.ToString();
        }

        /// <summary>
        /// Builds the Label template and discards the string.
        /// </summary>
        public static void GetTemplate() => GetTemplate<Label>();

        public static T XamlClone<T>(T original) where T : class
        {
            if (original == null) return null;

            object clone;

            using (var stream = new MemoryStream())
            {
                // Saving and reloading yields a new object graph. The result is null when the
                // input is null or the loaded object is not a T.
                XamlWriter.Save(original, stream);
                stream.Seek(0, SeekOrigin.Begin);
                clone = XamlReader.Load(stream);
            }

            if (clone is T)
                return (T)clone;

            return null;
        }

        public static IEnumerable<T> GetVisualParents<T>(DependencyObject start, Predicate<T> predicate = null) where T : DependencyObject
        {
            // Yields matching ancestors nearest first, up to the root of the visual tree.
            var parent = VisualTreeHelper.GetParent(start);
            if (parent != null)
            {
                var p = parent as T;
                if (p != null)
                    if (predicate == null || predicate(p)) yield return p;
                foreach (var c in GetVisualParents(parent, predicate)) yield return c;
            }
        }

        public static IEnumerable<T> GetVisualChildren<T>(this DependencyObject start, Predicate<T> predicate = null) where T : DependencyObject
        {
            if (start == null) yield break;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(start); i++)
            {
                var child = VisualTreeHelper.GetChild(start, i);
                var c = child as T;
                if (c != null)
                    if (predicate == null || predicate(c)) yield return c;

                {
                    // Every child is searched further, whether it matched or not. For a
                    // ContentPresenter or ContentControl only its Content is searched, not the
                    // visual children of its template.
                    var p = child as ContentPresenter;
                    if (p != null)
                        foreach (var x in GetVisualChildren<T>(p.Content as DependencyObject, predicate))
                            yield return x;
                    else
                    {
                        var pp = child as ContentControl;
                        if (pp != null)
                            foreach (var x in GetVisualChildren<T>(pp.Content as DependencyObject, predicate))
                                yield return x;
                        else
                        {
                            // Containers not yet generated come back null and are skipped by the
                            // null check at the top of the method.
                            var ic = child as ItemsControl;
                            if (ic != null)
                                foreach (var item in ic.Items)
                                    foreach (var x in GetVisualChildren<T>(ic.ItemContainerGenerator.ContainerFromItem(item), predicate))
                                        yield return x;
                            else
                                foreach (var x in GetVisualChildren(child, predicate))
                                    yield return x;
                        }
                    }
                }
            }
        }
    }

}
