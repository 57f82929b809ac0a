/*
 * Normalises a typed weight into a number followed by "kg" or "g" before storing it through
 * SetValue. The unit comes from the new input or from the stored value, and input that does not
 * parse as a number is stored exactly as typed.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.FluentUI.AspNetCore.Components;
using System.Text.RegularExpressions;
using Telbezo.Common;

namespace Telbezo.Server.Components.DataCollectors
{
    public partial class DCWeightComponent
    {
        protected string? Value { get => GetValue(); }

        private static readonly Regex _isKg = new Regex("kg");
        /// <summary>
        /// This pattern also matches inside "kg", so each check tests _isKg first.
        /// </summary>
        private static readonly Regex _isg = new Regex("g");

        protected void OnInput(string value)
        {
            string? newValue = value;

            string? val = GetValue();
            bool isGram = false;

            // A unit typed with the new value wins; otherwise the unit is taken from the earlier entry: an explicit "kg" wins, then "g", otherwise
            // a bare number above 400 counts as grams (e.g. 3500 becomes grams, 72 stays kg).
            if (string.IsNullOrEmpty(val) == false)
            {
                // Unit letters are stripped before parsing; a zero or unparsable stored value
                // gives no hint and leaves kilograms as the default.
                double? oldValue = DoubleToStringConverterHelper.String2Double(val.Replace("kg", "").Replace("g", ""));

                if (oldValue.HasValue && oldValue.Value != 0)
                {
                    if (_isKg.IsMatch(val))
                    {
                        isGram = false;
                    }
                    else if (_isg.IsMatch(val))
                    {
                        isGram = true;
                    }
                    else if ( oldValue.Value > 400)
                    {
                        isGram = true;
                    }
                }
            }

            if (string.IsNullOrEmpty(newValue) == false)
            {
                if (_isKg.IsMatch(value))
                {
                    isGram = false;
                }
                else if (_isg.IsMatch(value))
                {
                    isGram = true;
                }

                // With "72 kg" stored, the input "80" becomes "80 kg", while "500g" becomes "500
                // g" because its own unit wins.
                if (DoubleToStringConverterHelper.TryString2Double(value.Replace("kg", "").Replace("g", ""), out double d))
                {
                    newValue = isGram ? $"{d} g" : $"{d} kg";
                }
            }

            // An empty input is stored unchanged, which clears the value.
            SetValue(newValue);
        }



    }
}
