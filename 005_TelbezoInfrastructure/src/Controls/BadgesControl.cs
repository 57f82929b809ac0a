/*
 * Splits the bindable BadgeText string at each '&' into the read-only Badges array, which is
 * recomputed whenever BadgeText changes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Infrastructure.Controls
{
    public class BadgesControl : Control
    {
        public static readonly DependencyProperty BadgeTextProperty = DependencyProperty.Register(
            "BadgeText", typeof(string), typeof(BadgesControl), new PropertyMetadata(string.Empty, OnBadgeTextChanged));

        /// <summary>
        /// Starts as an empty array and is only replaced by OnBadgeTextChanged. A null or empty
        /// BadgeText resets it to empty.
        /// </summary>
        private static readonly DependencyPropertyKey BadgesPropertyKey = DependencyProperty.RegisterReadOnly(
            "Badges", typeof(string[]), typeof(BadgesControl), new PropertyMetadata(System.Array.Empty<string>()));

        public static readonly DependencyProperty BadgesProperty = BadgesPropertyKey.DependencyProperty;

        static BadgesControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BadgesControl), new FrameworkPropertyMetadata(typeof(BadgesControl)));
        }

        public string BadgeText
        {
            get { return (string)GetValue(BadgeTextProperty); }
            set { SetValue(BadgeTextProperty, value); }
        }

        public string[] Badges
        {
            get { return (string[])GetValue(BadgesProperty); }
            private set { SetValue(BadgesPropertyKey, value); }
        }

        private void OnBadgeTextChanged()
        {
            if (string.IsNullOrEmpty(BadgeText))
            {
                Badges = System.Array.Empty<string>();
                return;
            }

            // StringSplitOptions.None keeps empty entries, so "a&&b" yields the three items "a",
            // "" and "b". A trailing '&' adds an empty last item.
            Badges = BadgeText.Split('&', StringSplitOptions.None).ToArray();
        }

        private static void OnBadgeTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BadgesControl ctrl = d as BadgesControl;
            ctrl?.OnBadgeTextChanged();
        }
    }
}
