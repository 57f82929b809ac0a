namespace Telbezo.Data.Forms;

/// <summary>
/// The items of a list of keyed descriptions, looked up per key; changes go to the list it was made
/// from.
/// </summary>
public class KeyedDescriptionList<T, E>(IList<T> items) where T : IKeyedDescription<E>, new() where E : Enum
{
    public IList<T> Items { get; } = items;

    public IEnumerable<T> this[E key] => Items.Where(x => x.Key.Equals(key));

    public T Add(E key, string description)
    {
        var item = new T { Key = key, Description = description };
        Items.Add(item);
        return item;
    }
}
