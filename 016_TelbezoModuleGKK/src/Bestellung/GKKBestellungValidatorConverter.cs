/*
 * Turns an order and its validator, passed as the first two values of a multi-binding, into a
 * display text of validation errors. Only orders without an order number are checked, and their
 * errors are joined one per line. Every other case yields an empty string.
 */
using System.Globalization;
using System.Windows.Data;
using FluentValidation.Results;
using Telbezo.Data.Gkk;

namespace Telbezo.Module.GKK.Bestellung;

public class GKKBestellungValidatorConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values.Length > 1)
        {
            if (values[0] is GKKBestellung gkkBestellung)
            {
                if (values[1] is GKKBestellungValidator validator)
                {
                    if (string.IsNullOrEmpty(gkkBestellung.Bestellnummer))
                    {
                        var result = validator.Validate(gkkBestellung);
                        if (!result.IsValid)
                        {
                            return
                                string.Join(Environment.NewLine,
                                    result.Errors.Select(x => x.ErrorMessage));
                        }
                        return string.Empty;
                    }
                }
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// One-way only: converting back throws.
    /// </summary>
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
