/*
 * Wraps a lazily created provider with its name, its sort order and a selection flag.
 */
using System;

namespace Telbezo.Infrastructure.XReport
{
    public interface IXReportProviderContainer<T>
    {
        bool IsSelected { get; }
        Lazy<T> Provider { get; }
        string Name { get; }
        int Sort { get; }
    }
}
