/*
 * A data-collector control built on DCValue1Value2 that only gets its own default style key and is
 * kept out of the tab order.
 */
using System.Windows;
using Telbezo.Module.Care;

namespace Telbezo.Module.Fensavio
{
    public class DCBeratung : DCValue1Value2
    {
        static DCBeratung()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DCBeratung), new FrameworkPropertyMetadata(typeof(DCBeratung)));
        }

        public DCBeratung()
        {
            IsTabStop = false;
        }
    }
}
