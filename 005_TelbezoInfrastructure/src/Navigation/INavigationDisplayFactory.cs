/*
 * Pairs an integer identifier with a Resolve method that returns an untyped sequence.
 */
using System.Collections;

namespace Telbezo.Infrastructure.Navigation;

public interface INavigationDisplayFactory
{
    int ID { get; }
    IEnumerable Resolve();
}
