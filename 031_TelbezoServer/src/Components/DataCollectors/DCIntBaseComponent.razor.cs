/*
 * Exposes the bound entry as a nullable int: empty or unparsable text reads as null, and null
 * writes store an empty string.
 */
namespace Telbezo.Server.Components.DataCollectors;

public abstract class DCIntBaseComponent : DCBaseComponent
{
    protected int? Value 
    {
        get
        {
            var value = GetValue();
            return string.IsNullOrEmpty(value) 
                ? null
                : int.TryParse(value, out var result)
                    ? result
                    : null;
        }
    }
    
    protected void OnInput (int? value)
    {
        SetValue(value?.ToString());
    }
}
