/*
 * Pairs an enum-constrained key with a settable text description.
 */
using System;

namespace Telbezo.Data.Forms;

public interface IKeyedDescription<T>
    where T : Enum
{
    T Key { get; set; }
    string Description { get; set; }
}
