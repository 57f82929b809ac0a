/*
 * Extends ICurrent with a settable multiselect flag and a selection-changed event.
 */
using System;

namespace Telbezo.Infrastructure
{
    public interface IWithIsMultiselect : ICurrent
    {
        bool IsMultiselect { get; set; }

        event EventHandler<EventArgs> SelectedItemsChanged;
    }
}
