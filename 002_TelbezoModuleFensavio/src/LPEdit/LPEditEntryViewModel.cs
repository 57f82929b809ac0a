/*
 * Caliburn.Micro screen that only carries what its constructor receives: a message text, a list of
 * JournalEntryEntry items and an IDataCollectorFactory, all exposed as read-only properties.
 */
using System.Collections.Generic;
using Telbezo.Data.Care;
using Telbezo.Infrastructure.Care.Documentation;

namespace Telbezo.Module.Fensavio.LPEdit;

public class LPEditEntryViewModel : Caliburn.Micro.Screen
{
    public LPEditEntryViewModel(List<JournalEntryEntry> entry, string message, IDataCollectorFactory dataCollectorFactory)
    {
        Message = message;
        Entries = entry;
        DataCollectorFactory = dataCollectorFactory;
    }

    public string Message { get; }
    public List<JournalEntryEntry> Entries { get; }
    public IDataCollectorFactory DataCollectorFactory { get; }
}
