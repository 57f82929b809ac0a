/*
 * Normalizes weight text to a number with a unit: "kg" and "g" are stripped, the rest is parsed,
 * and unparsable or zero input becomes empty text.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using Telbezo.Common;

namespace Telbezo.Module.Care;

public class DCWeight : DCBase
{
    static DCWeight() => DefaultStyleKeyProperty.OverrideMetadata(
            typeof(DCWeight),
            new FrameworkPropertyMetadata(typeof(DCWeight)));

    private Regex _isKg = new("kg");
    private Regex _isg = new("g");

    protected override string? CoerceValue(string? baseValue)
    {
        if (string.IsNullOrEmpty(baseValue))
        {
            return baseValue;
        }

        var d = DoubleToStringConverterHelper.String2Double(
            baseValue.Replace("kg", "").Replace("g", ""));

        if (d == null || d == 0)
        {
            return string.Empty;
        }

        // kg is checked first because the g pattern also matches inside kg; with no unit, values
        // above 400 are taken as grams, so "500" gives "500 g" and "72" gives "72 kg".
        var isg = _isKg.IsMatch(baseValue) ? false : _isg.IsMatch(baseValue) ? true : d > 400;

        return isg ? $"{d} g" : $"{d} kg";
    }
}
