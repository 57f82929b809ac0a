/*
 * Converts a sequence of form view models, an RNoteViewModel or an int count into a
 * ScrollBarVisibility. The result is Auto when at least one form exists, and Disabled for zero,
 * null or any other value. It works one way only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telbezo.Data.Forms;

namespace Telbezo.Module.Care.RNotes
{
    internal class RNoteHasFormsToScrollbarVisibiltyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is IEnumerable<IFormVM> enumerableVM)
                return enumerableVM.Any()
                    ? ScrollBarVisibility.Auto
                    : ScrollBarVisibility.Disabled;
            // The checks run in order, so a value matching an earlier case never reaches this one.
            // Here the count of the model's FormVMs decides.
            if (value is RNoteViewModel rVM)
                return rVM.FormVMs.Count > 0
                    ? ScrollBarVisibility.Auto
                    : ScrollBarVisibility.Disabled;
            if (value is int cnt)
                return cnt > 0
                    ? ScrollBarVisibility.Auto
                    : ScrollBarVisibility.Disabled;
            return ScrollBarVisibility.Disabled;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Throws on any call, so bindings using this converter must be one-way.
            throw new NotSupportedException();
        }
    }
}
