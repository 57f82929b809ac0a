/*
 * Shows a single badge described by one string: LabelHelper.GetBadgeValues turns Badge into a
 * colour string and a text. The colour becomes the read-only Brush and a half-transparent
 * Background of the same colour, and the text goes to the read-only Text. All three are recomputed
 * on every Badge change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Infrastructure.Controls
{
    public class BadgeControl : Control
    {
        public static readonly DependencyProperty BadgeProperty = DependencyProperty.Register(
            "Badge", typeof(string), typeof(BadgeControl), new PropertyMetadata(string.Empty, OnBadgeChanged));

        /// <summary>
        /// Brush and Text are read-only outside the class, and only OnBadgeChanged sets them
        /// through their keys.
        /// </summary>
        private static readonly DependencyPropertyKey BrushPropertyKey = DependencyProperty.RegisterReadOnly(
            "Brush", typeof(Brush), typeof(BadgeControl), new PropertyMetadata(Brushes.Transparent));

        public static readonly DependencyProperty BrushProperty = BrushPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey TextPropertyKey = DependencyProperty.RegisterReadOnly(
            "Text", typeof(string), typeof(BadgeControl), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty TextProperty = TextPropertyKey.DependencyProperty;

        static BadgeControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BadgeControl), new FrameworkPropertyMetadata(typeof(BadgeControl)));
        }

        public string Badge
        {
            get { return (string)GetValue(BadgeProperty); }
            set { SetValue(BadgeProperty, value); }
        }

        public Brush Brush
        {
            get { return (Brush)GetValue(BrushProperty); }
            private set { SetValue(BrushPropertyKey, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            private set { SetValue(TextPropertyKey, value); }
        }

        /// <summary>
        /// A blank colour leaves both brushes transparent. Otherwise BrushConverter converts the
        /// string, accepting names such as "Red" or hex such as "#FF0000". The result is cast to
        /// SolidColorBrush so its Color can seed the 50% opacity background.
        /// </summary>
        private void OnBadgeChanged()
        {
            SolidColorBrush foreground = Brushes.Transparent;
            Brush background = Brushes.Transparent;

            (var value, var text) = LabelHelper.GetBadgeValues(Badge);

            if (!string.IsNullOrWhiteSpace(value))
            {
                foreground = (SolidColorBrush)new BrushConverter().ConvertFromString(value);
                background = new SolidColorBrush(foreground.Color) { Opacity = 0.5 };
            }

            Brush = foreground;
            Background = background;
            Text = text;
        }

        /// <summary>
        /// Static change callback that forwards to the instance overload of the same name.
        /// </summary>
        private static void OnBadgeChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            BadgeControl ctrl = d as BadgeControl;
            ctrl?.OnBadgeChanged();
        }
    }
}
