/*
 * Turns a history-by-id query parameter's comma-separated Ids text into Uid or Guid arrays,
 * returning an empty array when the parameter or its text is null or empty.
 */
using System;
using System.Linq;

namespace Telbezo.Data.Cqrs.DataObjects;

public static class DataObjectHistoryByIdQueryParameterExtensions
{
    public static Uid[] GetIdUids(this DataObjectHistoryByIdQueryParameter p)
    {
        // Entries go to the parser untrimmed and unfiltered, so "a,,b" hands it an empty entry.
        return string.IsNullOrEmpty(p?.Ids)
            ? Array.Empty<Uid>()
            : p.Ids.Split(',').Select(Uid.Parse).ToArray();
    }

    public static Guid[] GetIdGuids(this DataObjectHistoryByIdQueryParameter p)
    {
        return string.IsNullOrEmpty(p?.Ids)
            ? Array.Empty<Guid>()
            : p.Ids.Split(',').Select(Guid.Parse).ToArray();
    }
}
