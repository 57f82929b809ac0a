/*
 * Rejects null and empty strings with a required-input message; whitespace-only strings and
 * non-string values pass.
 */
using System.Globalization;
using System.Windows.Controls;

namespace Telbezo.Infrastructure.ValidationRules;

public class NotEmptyValidationRule : ValidationRule
{
	public NotEmptyValidationRule()
	{
		// Also validates when the target is updated from its source, so a field that loads empty
		// is flagged before the user types.
		ValidatesOnTargetUpdated = true;
	}
	
	public override ValidationResult Validate(object value, CultureInfo cultureInfo)
	{
		if (value == null || (value is string v && string.IsNullOrEmpty(v)))
			return new ValidationResult(false, "Eingabe erforderlich!");

		return new ValidationResult(true, null);
	}
}
