/*
 * Defines documentation messages that carry a signing schedule and a date. It also defines
 * initializer and cleaner hooks that act on one message for a principal, given the providers that
 * can list messages.
 */
using System.Threading.Tasks;
using Telbezo.Common.Session;

namespace Telbezo.Data.Care.Signing;

public interface IDocumentationMessage
{
    /// <summary>
    /// Zeitplanung
    /// </summary>
    SigningSchedule Schedule { get; }

    /// <summary>
    /// Datum
    /// </summary>
    LocalDate GetDate();
}

public interface IDocumentationMessageInitializer
{
    Task Initialize(ITelbezoPrincipal principal, IDocumentationMessage message,
        System.Collections.Generic.IEnumerable<IDocumentationMessageProvider> c);
}

public interface IDocumentationMessageCleaner
{
    Task Clean(ITelbezoPrincipal principal, IDocumentationMessage message,
        System.Collections.Generic.IEnumerable<IDocumentationMessageProvider> c);
}

/// <summary>
/// Supplies the messages that initializers and cleaners receive as their provider sequence.
/// </summary>
public interface IDocumentationMessageProvider
{
    System.Collections.Generic.IEnumerable<IDocumentationMessage> GetDocumentationMessages();
}
