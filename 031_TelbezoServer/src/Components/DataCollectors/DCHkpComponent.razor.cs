/*
 * Reads an optional "Span" setting from the first item of SetValueProperty, then defers to the
 * text base component.
 */
namespace Telbezo.Server.Components.DataCollectors;

public partial class DCHkpComponent :DCTextBaseComponent
{
    /// <summary>
    /// Spalten-Nummer
    /// </summary>
    private int Span { get; set; }

    protected override void OnParametersSet()
    {
        // If there are several Span entries they are summed, and an entry that does not parse
        // counts as 0.
        this.Span = SetValueProperty.Item1?.Where(x => x.Key == "Span").Select(x => int.TryParse(x.Value, out var i) ? i : 0).DefaultIfEmpty().Sum() ?? 0;
        base.OnParametersSet();
    }
}
