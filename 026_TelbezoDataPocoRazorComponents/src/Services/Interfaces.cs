/*
 * Contracts for component settings that are initialized and signal completion through a callback.
 */
using Microsoft.AspNetCore.Components;

namespace Telbezo.Data.Poco.RazorComponents.Services;

public interface ISettingsOfComponent
{
    Task Init();
    EventCallback OnDone { get; set; }
}

public interface ISettingsChangedEvent
{
    ISettingsOfComponent Instance { get; set; }
}
