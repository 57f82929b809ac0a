/*
 * A data-collector control whose text Value is normalised by LVCodeCleaner against the LV_LPList
 * entries each time it loses keyboard focus.
 */
using System.Windows;
using System.Windows.Input;
using Telbezo.Data.LVCode.HKP;
using Telbezo.Module.Care;

namespace Telbezo.Module.Fensavio
{
    public class DCHKPDefinition : DCBase
    {
        static DCHKPDefinition()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DCHKPDefinition), new FrameworkPropertyMetadata(typeof(DCHKPDefinition)));
        }

        public DCHKPDefinition()
        {
            IsTabStop = false;
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // Null or empty values are left untouched; otherwise a new cleaner is built per focus
            // loss and its result replaces Value before the base handler runs.
            if (!string.IsNullOrEmpty(Value))
            {
                var cleaner = new LVCodeCleaner(LV_LPList.Instance);
                Value = cleaner.Clean(Value);
            }

            base.OnLostKeyboardFocus(e);
        }
    }
}
