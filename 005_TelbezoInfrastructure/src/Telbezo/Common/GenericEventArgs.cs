namespace Telbezo.Common;

/// <summary>
/// Event arguments carrying one value.
/// </summary>
public class GenericEventArgs<T>(T value) : EventArgs
{
    public T Value { get; } = value;
}
