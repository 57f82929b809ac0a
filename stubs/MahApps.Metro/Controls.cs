// Stand-in for MahApps.Metro: the controls the client uses, as plain WPF controls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>A window; UseNoneWindowStyle hides the title bar (WindowStyle None).</summary>
    public class MetroWindow : Window
    {
        /// <summary>
        /// Apart from this property, MetroWindow is a plain WPF Window in this stub. It keeps the
        /// system title bar and frame, while MahApps draws its own window chrome.
        /// </summary>
        public static readonly DependencyProperty UseNoneWindowStyleProperty = DependencyProperty.Register(
            nameof(UseNoneWindowStyle), typeof(bool), typeof(MetroWindow),
            new PropertyMetadata(false, (d, e) => { if ((bool)e.NewValue) ((Window)d).WindowStyle = WindowStyle.None; }));

        public bool UseNoneWindowStyle
        {
            get => (bool)GetValue(UseNoneWindowStyleProperty);
            set => SetValue(UseNoneWindowStyleProperty, value);
        }
    }

    /// <summary>A content control; content changes without a transition.</summary>
    public class TransitioningContentControl : ContentControl
    {
    }

    /// <summary>A busy indicator: an indeterminate progress bar, shown while IsActive.</summary>
    public class ProgressRing : ProgressBar
    {
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
            nameof(IsActive), typeof(bool), typeof(ProgressRing), new PropertyMetadata(true, OnIsActiveChanged));

        public ProgressRing()
        {
            IsIndeterminate = true;
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        static void OnIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ring = (ProgressRing)d;
            ring.IsIndeterminate = (bool)e.NewValue;
            ring.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    /// <summary>TextBoxHelper.Watermark: grey hint text shown while the text box is empty.</summary>
    public static class TextBoxHelper
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.RegisterAttached(
            "Watermark", typeof(string), typeof(TextBoxHelper), new PropertyMetadata(null, OnWatermarkChanged));

        public static string GetWatermark(DependencyObject d) => (string)d.GetValue(WatermarkProperty);
        public static void SetWatermark(DependencyObject d, string value) => d.SetValue(WatermarkProperty, value);

        static void OnWatermarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a TextBox gets a watermark in this stub. MahApps also shows
            // TextBoxHelper.Watermark on other controls, such as PasswordBox and ComboBox, through
            // their styles.
            if (d is not TextBox textBox || e.OldValue != null) return;
            textBox.Loaded += (_, _) => AddAdorner(textBox);
            if (textBox.IsLoaded) AddAdorner(textBox);
        }

        static void AddAdorner(TextBox textBox)
        {
            var layer = AdornerLayer.GetAdornerLayer(textBox);
            if (layer == null || layer.GetAdorners(textBox)?.OfType<WatermarkAdorner>().Any() == true) return;
            var adorner = new WatermarkAdorner(textBox);
            textBox.TextChanged += (_, _) => adorner.InvalidateVisual();
            layer.Add(adorner);
        }

        sealed class WatermarkAdorner(TextBox textBox) : Adorner(textBox)
        {
            protected override void OnRender(DrawingContext drawingContext)
            {
                if (textBox.Text.Length > 0 || GetWatermark(textBox) is not { Length: > 0 } watermark) return;
                var text = new FormattedText(watermark, System.Globalization.CultureInfo.CurrentUICulture, textBox.FlowDirection,
                    new Typeface(textBox.FontFamily, FontStyles.Italic, textBox.FontWeight, textBox.FontStretch),
                    textBox.FontSize, Brushes.Gray, VisualTreeHelper.GetDpi(textBox).PixelsPerDip);
                drawingContext.DrawText(text, new Point(textBox.Padding.Left + textBox.BorderThickness.Left + 2, textBox.Padding.Top + textBox.BorderThickness.Top + 1));
            }
        }
    }
}

namespace MahApps.Metro.IconPacks
{
    /// <summary>Material icon names (stand-in: only None, the default the client uses).</summary>
    public enum PackIconMaterialKind
    {
        None = 0,
    }
}
