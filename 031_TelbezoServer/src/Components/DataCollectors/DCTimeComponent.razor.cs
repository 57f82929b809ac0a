/*
 * Bridges the stored string value and a nullable DateTime: empty or unparsable text reads as null,
 * and edits are written back as hour:minute text.
 */
using Microsoft.FluentUI.AspNetCore.Components;

namespace Telbezo.Server.Components.DataCollectors
{
    public partial class DCTimeComponent
    {
        protected DateTime? Value
        {
            get
            {
                string? val = GetValue();

                if (string.IsNullOrEmpty(val)) { return null; }

                if (DateTime.TryParse(val, out DateTime v) == false) { return null; }

                return v;
            }
        }

        protected void OnInput(DateTime? value)
        {
            // Only hours and minutes are kept, e.g. 14:05; the date part is dropped.
            string? val = value.HasValue ? value.Value.ToString("HH\\:mm") : null;

            SetValue(val);
        }
    }
}
