/*
 * Navigation item that offers one or more views, each under its own address with a factory that
 * creates the view object.
 */
namespace Telbezo.Infrastructure.Navigation;

public class NavItemForDisplays : NavItemForIcon
{
    public Dictionary<NavUri, Factory> Factories { get; } = [];

    public NavItemForDisplays(NavUri uri, Func<object> factory, int sort = 0)
        : this([(uri, factory)], sort)
    {
    }

    /// <summary>
    /// Needs at least one entry: the first entry's address becomes the item's own address and
    /// Current, and an empty array throws. A repeated address throws from Dictionary.Add.
    /// </summary>
    public NavItemForDisplays((NavUri uri, Func<object> factory)[] entries, int sort = 0) : base(
        entries.Select(x => x.uri).First(), sort)
    {
        Current = entries[0].uri;

        foreach (var (uri, factory) in entries)
        {
            Factories.Add(uri, new Factory(factory));
        }
    }

    public NavUri Current { get; }

    public class Factory(Func<object> factory)
    {
        /// <summary>
        /// Shared counter, so each Factory gets the next number in creation order: the first one
        /// built gets Id 0, the next gets 1.
        /// </summary>
        static int id;
        int        _id = id++;
        public int Id  => _id;

        public object Create() { return factory(); }
    }
}
