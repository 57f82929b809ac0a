/*
 * Control without its own logic that only carries an IsBusy flag and a BusyContent object for its
 * default style to present.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Infrastructure.Controls
{
    public class BusyIndicator : Control
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(
            "IsBusy", typeof(bool), typeof(BusyIndicator), new PropertyMetadata(false));

        public static readonly DependencyProperty BusyContentProperty = DependencyProperty.Register(
            "BusyContent", typeof(object), typeof(BusyIndicator), new PropertyMetadata(null));

        static BusyIndicator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BusyIndicator),
                new FrameworkPropertyMetadata(typeof(BusyIndicator)));
        }

        /// <summary>
        /// Kept out of the tab order and not focusable, so the indicator itself never receives
        /// keyboard focus.
        /// </summary>
        public BusyIndicator()
        {
            IsTabStop = false;
            Focusable = false;
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public object BusyContent
        {
            get { return GetValue(BusyContentProperty); }
            set { SetValue(BusyContentProperty, value); }
        }
    }
}
