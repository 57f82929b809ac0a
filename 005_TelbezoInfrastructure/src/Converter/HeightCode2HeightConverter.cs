namespace Telbezo.Infrastructure.Converter;

/// <summary>
/// The height code of a stack of panels: one flag per item, true where the item is selected
/// (expanded, so it takes a share of the height), false where it only takes its own height.
/// </summary>
public static class HeightCode2HeightConverter
{
    public static bool[] HeightCode<T>(IEnumerable<T> items, Func<T, bool> isSelected) =>
        items?.Select(isSelected).ToArray() ?? [];
}
