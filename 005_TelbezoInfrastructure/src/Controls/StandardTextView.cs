/*
 * Extends the Markdown viewer with a bubbling StandardTextSelected routed event that carries
 * heading names and an item, and keeps a mouse-down handler attached to whichever flow document
 * the viewer builds. FindNameFromResource maps a heading style object back to its key name, using
 * a lookup that is built once from the application's MDView.xaml merged dictionary and shared by
 * all instances.
 */
using Markdig;
using Markdig.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace Telbezo.Infrastructure.Controls
{
    public partial class StandardTextView : MarkdownViewer
    {
        public static readonly RoutedEvent StandardTextSelectedEvent =
                EventManager.RegisterRoutedEvent("StandardTextSelected", RoutingStrategy.Bubble,
                    typeof(RoutedEventHandler), typeof(StandardTextView));

        public event RoutedEventHandler StandardTextSelected
        {
            add => AddHandler(StandardTextSelectedEvent, value);
            remove => RemoveHandler(StandardTextSelectedEvent, value);
        }

        void RaiseStandardTextSelectedEvent(IDictionary<string, string> headings, string item)
        {
            // Headings are copied into a new dictionary, and null becomes an empty one, so
            // listeners never get null or the caller's own instance.
            StandardTextSelectedRoutedEventArgs args =
                            new StandardTextSelectedRoutedEventArgs(StandardTextSelectedEvent)
                            {
                                Headings = new Dictionary<string, string>(headings ?? new Dictionary<string, string>()),
                                Item = item
                            };
            RaiseEvent(args);
        }

        protected override void RefreshDocument()
        {
            if (Document != null)
            {
                // The handler is detached from the old document before the base rebuilds it, so
                // the old document no longer calls back and the handler is never attached twice.
                Document.MouseDown -= Document_MouseDown;
            }

            base.RefreshDocument();

            if (Document != null)
            {
                Document.MouseDown += Document_MouseDown;
            }
        }

        /// <summary>
        /// Static cache mapping each heading style key's ResourceId to its style object; it is
        /// filled on the first call with a non-null argument.
        /// </summary>
        private static Dictionary<string, object>? _styles;

        public static string? FindNameFromResource(object? resourceItem)
        {
            if (resourceItem == null)
            {
                // Null input gives an empty string, while a value that matches no heading style
                // gives null.
                return string.Empty;
            }

            if (_styles == null)
            {
                var keys = new ComponentResourceKey[]
                {
                Styles.Heading1StyleKey,
                Styles.Heading2StyleKey,
                Styles.Heading3StyleKey,
                Styles.Heading4StyleKey,
                Styles.Heading5StyleKey,
                Styles.Heading6StyleKey
                };

                // The styles come from the first merged dictionary whose source path ends in
                // MDView.xaml, matched without regard to case.
                var dict = Application.Current.Resources.MergedDictionaries.Where(x => x.Source.LocalPath.EndsWith("MDView.xaml", StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

                // Six entries are built, one for each of Heading1 to Heading6, keyed by the
                // ResourceId cast to string.
                _styles = keys.ToDictionary(x => (string)x.ResourceId, x => (object)dict[x]);
            }

            if (_styles != null)
            {
                var res = _styles.Where(x => x.Value.Equals(resourceItem)).Select(x => x.Key).FirstOrDefault();
                // The matched id loses its "StyleKey" text, so an id such as "Heading2StyleKey" is
                // returned as "Heading2".
                return res?.Replace("StyleKey", "");
            }

            return null;
        }
    }
}
