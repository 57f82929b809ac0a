/*
 * Describes one node of a navigation tree, which recurses through its child nodes.
 */
using System.Collections.Generic;

namespace Telbezo.Infrastructure.Navigation
{
    public interface INavNode
    {
        NavUri Uri { get; }
        string Label { get; }
        bool IsHighlighted { get; set; }
        IEnumerable<INavNode> Children { get; }
    }
}
