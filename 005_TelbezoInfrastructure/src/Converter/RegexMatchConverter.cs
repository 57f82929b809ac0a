/*
 * Tests a bound string against a regular expression set through Pattern and returns IsMatchResult
 * or IsNoMatchResult. These default to true and false but can be any objects. The pattern is
 * compiled once in the setter, so each conversion only runs the match, and ConvertBack is not
 * supported.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace Telbezo.Infrastructure.Converter
{
    public class RegexMatchConverter : IValueConverter
    {
        private Regex _regex;

        public RegexMatchConverter()
        {
            IsMatchResult = true;
            IsNoMatchResult = false;
        }

        public object IsMatchResult { get; set; }

        public object IsNoMatchResult { get; set; }

        public string Pattern
        {
            get
            {
                if (_regex == null)
                    return string.Empty;

                return _regex.ToString();
            }

            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    _regex = null;
                }
                else
                {
                    // An invalid pattern makes the Regex constructor throw here, when the property
                    // is assigned.
                    _regex = new Regex(value);
                }
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool match = false;

            string strvalue = value as string;
            // No pattern, a non-string value or an empty string always gives IsNoMatchResult.
            // IsMatch searches anywhere in the text, so \d matches "a1" unless the pattern is
            // anchored.
            if (_regex != null && !string.IsNullOrEmpty(strvalue))
            {
                match = _regex.IsMatch(strvalue);
            }

            if (!match)
            {
                return IsNoMatchResult;
            }

            return IsMatchResult;
        }

        [ExcludeFromCodeCoverage]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("ConvertBack");
        }
    }
}
