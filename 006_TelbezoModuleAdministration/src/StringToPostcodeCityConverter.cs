/*
 * Joins a postcode and a city into one display string for a multi-binding, and splits edited text
 * back into the two parts. Convert needs exactly two values and treats null, empty or non-string
 * values as empty. ConvertBack decides which part is the postcode from a leading digit and the
 * first space.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace Telbezo.Module.Administration
{
	[ValueConversion(typeof(string[]), typeof(string))]
	public class StringToPostcodeCityConverter : IMultiValueConverter
	{
		#region IMultiValueConverter Members

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Any other count of values, or a null array, yields null instead of a partial string.
			if (values != null && values.Length == 2)
			{
				var plz = values[0] as string;
				var ort = values[1] as string;
				if (string.IsNullOrEmpty(plz))
				{
					plz = "";
				}

				if (string.IsNullOrEmpty(ort))
				{
					ort = "";
				}

				// Trim removes the separator when one side is empty: ("12345", null) gives
				// "12345".
				return string.Format("{0} {1}", plz, ort).Trim();
			}

			return null;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			//look, if nummeric -> plz, if not -> ort, if empty -> set both empty
			var plz = string.Empty;
			var ort = string.Empty;
			var x = value as string;
			if (!string.IsNullOrEmpty(x))
			{
				x = x.Trim();
				if (Regex.Match(x, "^[0-9]").Success) //if start with number
				{
					// Only the first space splits: "12345 Some Town" gives postcode "12345" and
					// city "Some Town".
					if (x.IndexOf(" ") > 0)
					{
						plz = x.Substring(0, x.IndexOf(" ")).Trim();
						ort = x.Substring(x.IndexOf(" ") + 1).Trim();
					}
					else
					{
						// Without a space, a letter makes the whole text a city: "12a" goes to
						// ort, while "12345" goes to plz.
						if (Regex.Match(x, "[a-zA-Z]").Success) //contains even character 
						{
							ort = x.Trim();
						}
						else
						{
							plz = x.Trim();
						}
					}
				}
				else
				{
					ort = x.Trim();
				}
			}

			return new[] { plz, ort };
		}

		#endregion
	}
}
