/*
 * Lays out one MedicationProposalRequest as a QuestPDF document. Compose defines one A4 page whose
 * content is a single column of text items: header fields first, then one block for each element
 * of order.Entries, then the application name in small print. Address formats both the sender and
 * the doctor.
 */
using System.Security.Claims;
using Linca.Proposal.V1;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace Telbezo.Medi.Pdf;

/// <summary>
/// The Medikamentenbestellung form of one MedicationProposalRequest: sender, doctor, date and
/// nurse, then one block per medication with patient, amount and note.
/// </summary>
internal class MedicationOrderDocument(TdSettings settings, ClaimsPrincipal? user, MedicationProposalRequest order) : IDocument
{
    public void Compose(IDocumentContainer container)
    {
        container.Page(page =>
        {
            page.Size(PageSizes.A4);
            page.Margin(2, Unit.Centimetre);
            page.Content().Column(column =>
            {
                column.Item().Text("Rezeptanforderung").FontSize(18).Bold();
                // AuthoredOn is converted to a DateTime and then to local time. When AuthoredOn is
                // null, the line reads only "Datum: ".
                column.Item().PaddingTop(8).Text($"Datum: {order.AuthoredOn?.ToDateTime().ToLocalTime():dd.MM.yyyy HH:mm}");
                column.Item().Text($"Nummer: {order.Id}");
                column.Item().PaddingTop(8).Text("Absender").Bold();
                column.Item().Text(Address(order.Sender));
                column.Item().PaddingTop(8).Text("Empfänger").Bold();
                column.Item().Text(Address(order.Doctor));
                // The nurse's name is used when it is non-empty. Otherwise the user's name from
                // GetUserName is used, and nothing appears when user is null.
                column.Item().PaddingTop(8).Text($"Pflegeperson: {(order.Nurse?.Name is { Length: > 0 } n ? n : user?.GetUserName())}");

                foreach (var entry in order.Entries)
                {
                    column.Item().PaddingTop(12).Text($"{entry.PatientName} (SVNR {entry.PatientSsn})").Bold();
                    // The ASP code in brackets is appended only when it is non-empty.
                    column.Item().Text($"{entry.Name}{(entry.AspCode.Length > 0 ? $" (ASP {entry.AspCode})" : string.Empty)}");
                    column.Item().Text($"Menge: {entry.Amount}");
                    if (entry.Note.Length > 0) column.Item().Text($"Bemerkung: {entry.Note}");
                }

                column.Item().PaddingTop(16).Text(settings.Application.Name).FontSize(8);
            });
        });
    }

    /// <summary>
    /// Joins name, street and city with line breaks and skips empty parts, so an actor without a
    /// street gives two lines. A null actor gives an empty string.
    /// </summary>
    private static string Address(Actor? actor) =>
        actor is null ? string.Empty : string.Join("\n", new[] { actor.Name, actor.Street, actor.City }.Where(x => x.Length > 0));
}
