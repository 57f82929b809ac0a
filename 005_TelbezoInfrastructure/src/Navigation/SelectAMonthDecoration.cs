/*
 * A selection decoration holding a month as a LocalDate, bound two-way to the given path by the
 * base constructor; its default is LocalDate.Today as evaluated when the type is initialised.
 */
using System.Windows;
using Telbezo.Data;

namespace Telbezo.Infrastructure.Navigation
{
    public class SelectAMonthDecoration(object instance, string path, string decorationName) : SelectValueDecoration(instance, path, decorationName)
    {
        public static readonly DependencyProperty DateProperty =
            DependencyProperty.Register(nameof(Date), typeof(LocalDate), typeof(SelectAMonthDecoration), new FrameworkPropertyMetadata(LocalDate.Today, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public LocalDate Date
        {
            get { return (LocalDate)GetValue(DateProperty); }
            // Keeps year and month and sets the day to 1, so setting the 17th of a month stores
            // the 1st.
            set { SetValue(DateProperty, new LocalDate(value.Year, value.Month, 1)); }
        }

        protected override DependencyProperty GetValueProperty()
        {
            return DateProperty;
        }
    }
}
