/*
 * Busy dialog handle: disposable, carrying a message text callers may change.
 */
using System;

namespace Telbezo.Infrastructure.Busy
{
    public interface IIsBusyDialog : IDisposable
    {
        string Message { get; set; }
    }
}
