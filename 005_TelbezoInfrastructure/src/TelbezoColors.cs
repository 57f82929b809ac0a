/*
 * Exposes theme brushes as static properties for code that needs colors outside XAML. The static
 * constructor reads them once from the current application's resources by their MahApps and
 * CandyBrush keys. LoadFromResource can be called again to pick up changed resources. Without a
 * running application, only four properties get fallback brushes and the others stay null.
 */
using System.Windows;
using System.Windows.Media;

namespace Telbezo.Infrastructure
{
    public static class TelbezoColors
    {
        static TelbezoColors()
        {
            LoadFromResource();
        }

        public static void LoadFromResource()
        {
            if (Application.Current != null)
            {
                var b = Application.Current.TryFindResource("MahApps.Brushes.Accent") as SolidColorBrush;
                // A key that is missing or not a SolidColorBrush leaves the property at its
                // previous value, which is null on the first load.
                if (b != null)
                    AccentColorBrush = b;

                b = Application.Current.TryFindResource("MahApps.Brushes.Gray6") as SolidColorBrush;
                if (b != null) GrayBrush6 = b;

                b = Application.Current.TryFindResource("MahApps.Brushes.Gray2") as SolidColorBrush;
                if (b != null) GrayBrush2 = b;

                b = Application.Current.TryFindResource("MahApps.Brushes.Gray1") as SolidColorBrush;
                if (b != null) GrayBrush1 = b;

                b = Application.Current.TryFindResource("MahApps.Brushes.ThemeBackground") as SolidColorBrush;
                if (b != null) WhiteBrush = b;

                b = Application.Current.TryFindResource("MahApps.Brushes.ThemeForeground") as SolidColorBrush;
                if (b != null) BlackBrush = b;

                b = Application.Current.TryFindResource("MahApps.Brushes.Control.Validation") as SolidColorBrush;
                if (b != null) ControlsValidationBrush = b;

                // CandyBrush is looked up by an application key, not a MahApps one.
                b = Application.Current.TryFindResource("CandyBrush") as SolidColorBrush;
                if (b != null)
                    CandyBrush = b;
            }
            else
            {
                // GrayBrush2, GrayBrush1, BlackBrush and CandyBrush get no fallback here.
                AccentColorBrush = Brushes.Orange;
                GrayBrush6 = Brushes.Gray;
                WhiteBrush = Brushes.White;
                ControlsValidationBrush = Brushes.Red;
            }
        }

        /// <summary>
        /// Set only by LoadFromResource, so readers must allow for null.
        /// </summary>
        public static SolidColorBrush AccentColorBrush { get; private set; }

        public static SolidColorBrush GrayBrush6 { get; private set; }

        public static SolidColorBrush GrayBrush2 { get; private set; }

        public static SolidColorBrush GrayBrush1 { get; private set; }

        public static SolidColorBrush WhiteBrush { get; private set; }

        public static SolidColorBrush BlackBrush { get; private set; }

        public static SolidColorBrush ControlsValidationBrush { get; private set; }

        public static SolidColorBrush CandyBrush { get; private set; }
    }
}
