/*
 * Exposes the bound entry as text and normalises line endings on input.
 */
using System.Text.RegularExpressions;

namespace Telbezo.Server.Components.DataCollectors;

public abstract class DCTextBaseComponent : DCBaseComponent
{
    protected string Value => GetValue();
    
    protected void OnInput (string? value)
    {
        if (string.IsNullOrEmpty(value) == false)
        {
            // A lone \n becomes \r\n, and the lookbehind leaves existing \r\n pairs unchanged.
            value = Regex.Replace(value, "(?<!\r)\n", "\r\n");
        }
        SetValue(value);
    }
}
