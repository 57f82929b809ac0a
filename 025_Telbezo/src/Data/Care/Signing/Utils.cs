/*
 * Two interfaces extend IDocumentationMessage, one with a settable LocalDate DoneAt and one with a
 * settable Note string.
 */
using Telbezo.Utils;

namespace Telbezo.Data.Care.Signing;

public interface IDocumentationMessageWithDoneAt : IDocumentationMessage
{
    LocalDate DoneAt { get; set; }
}

public interface IDocumentationMessageWithNote : IDocumentationMessage
{
    string Note { get; set; }
}
