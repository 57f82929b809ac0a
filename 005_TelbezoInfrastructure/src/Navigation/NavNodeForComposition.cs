/*
 * Node whose children are built anew on each enumeration. It asks the composition provider for
 * every instance of T under the contract name and maps each through create.
 */
using Telbezo.Common.Composition;
using Telbezo.Common.Configuration;

namespace Telbezo.Infrastructure.Navigation;

public class NavNodeForComposition<T>(NavUri uri, string contractName, Func<T, INavNode> create) : INavNode
    where T : class
{
    public NavUri Uri { get; } = uri;

    public bool IsHighlighted { get; set; }

    public string Label => Uri.GetLabel();

    public IEnumerable<INavNode> Children
    {
        get
        {
            // Runs lazily inside the iterator, so the provider is queried each time Children is
            // enumerated, not once.
            foreach (T module in TdAppContext.Instance.Get<ICompositionProvider>().GetInstances(typeof(T), contractName))
            {
                yield return create(module);
            }
        }
    }
}
