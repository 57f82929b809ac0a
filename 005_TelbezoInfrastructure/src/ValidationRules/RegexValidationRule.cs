/*
 * Base WPF rule that tests string input against RegexText using RegexOptions and reports
 * ErrorMessage on a mismatch.
 */
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace Telbezo.Infrastructure.ValidationRules;

public class RegexValidationRule : ValidationRule
{
	public string ErrorMessage { get; set; }
	public RegexOptions RegexOptions { get; set; }
	public string RegexText { get; set; }

	public RegexValidationRule()
	{
		
	}
	
	public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
	{
		ValidationResult result = ValidationResult.ValidResult;
		// Non-string values, empty strings and an empty pattern all count as valid, so "" passes;
		// pair this rule with NotEmptyValidationRule to make input required.
		if (value is string stringValue && !string.IsNullOrEmpty(stringValue) && !string.IsNullOrEmpty(this.RegexText) && !Regex.IsMatch(stringValue, this.RegexText, this.RegexOptions))
		{
			result = new ValidationResult(false, this.ErrorMessage);
		}
 
		return result;
	}
}
