/*
 * Loads a medication order through the query engine and groups its lines by Senior. Each group is
 * rendered as a QuestPDF medication order document, which then gets the order, serialized as
 * protobuf JSON, embedded as a source attachment, and an EDIFACT header placed in front via
 * EdifactPdfBuilder. Generate returns one PDF per Senior, each with a patient block in its header.
 * GenerateCombined merges all groups into one PDF whose attachment holds every entry and whose
 * header has no patient. Both run on a thread pool thread and share BuildRequests for loading and
 * grouping.
 */
using Google.Protobuf;
using Linca.Proposal.V1;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using System.Security.Claims;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Medi.Cqrs;
using Telbezo.Medi.Edifact;

namespace Telbezo.Medi.Pdf;

/// <summary>
/// Generates per-Klient PDF documents with the Medikamentenbestellung form.
/// </summary>
/// <param name="settings">
/// Application settings — provides GDA lookup by receiver OID and the owner GDA
/// used as the PDF sender.
/// </param>
/// <param name="user">
/// The current application user — their Name is rendered as the nurse's name.
/// </param>
/// <param name="cmdQryEngine">
/// Query engine used to load the medication order.
/// </param>
internal class PdfGenerator(TdSettings settings, ClaimsPrincipal? user, ICmdQryEngine cmdQryEngine)
{
    
    private TdSettings _settings = settings;
    private ClaimsPrincipal? _user = user;
    private ICmdQryEngine _cmdQryEngine = cmdQryEngine;

    /// <summary>
    /// Establishes the QuestPDF license once per process.
    /// </summary>
    static PdfGenerator() => QuestPDF.Settings.License = LicenseType.Professional;

        /// <summary>
        /// Builds one PDF per Klient on a thread pool thread.
        /// </summary>
        public Task<IReadOnlyList<KlientPdf>> Generate(int orderId, CancellationToken ct = default)
            => Task.Run<IReadOnlyList<KlientPdf>>(async () =>
            {
                var result = new List<KlientPdf>();

                // The order is loaded once, then cancellation is checked before each Senior's PDF,
                // so a cancel stops between renders.
                foreach (var r in await BuildRequests(orderId, ct))
                {
                    ct.ThrowIfCancellationRequested();
                    // SeniorId and SeniorName come from the first entry of that Senior's group.
                    result.Add(new KlientPdf(r.Senior.SeniorId, r.Senior.SeniorName,
                        await Render(orderId, r, ct)));
                }

                return result;
            }, ct);

        /// <summary>
        /// Builds a single PDF for all Klienten on a thread pool thread.
        /// </summary>
        public Task<byte[]> GenerateCombined(int orderId, CancellationToken ct = default)
            => Task.Run(async () =>
            {
                var requests = await BuildRequests(orderId, ct);
                
                // A failed query or an order with no lines yields an empty array rather than null.
                if (requests.Count == 0) return [];
                
                // header data is identical for all KlientRequests, so pick the first
                var order = requests[0].Order.Clone();
                // Clone gives a separate copy, so clearing its entries leaves requests[0].Order
                // intact for the merged rendering below.
                order.Entries.Clear();
                // Entries are concatenated in the same Senior-then-medication order as the merged
                // pages.
                order.Entries.AddRange(requests.SelectMany(r => r.Order.Entries));
                
                // The pages come from each per-Senior order, while the single attachment holds the
                // combined order; UseOriginalPageNumbers keeps each document's own page numbering.
                var bytesPdf = await AttachJson(order, (file) => 
                    Document.Merge(requests.Select(r => (IDocument)new MedicationOrderDocument(_settings, _user, r.Order)))
                        .UseOriginalPageNumbers()
                        .GeneratePdf(file), ct);

                // The control reference here is the order id alone, and no patient is passed
                // because the PDF spans several Seniors.
                return EdifactPdfBuilder.PrependHeader(EdifactOptions(requests[0], $"{orderId}"), bytesPdf, null);

            }, ct);

        private async Task<List<KlientRequest>> BuildRequests(int orderId, CancellationToken ct)
        {
            // The token is not passed to the query; cancellation is only checked once it returns.
            var result = await _cmdQryEngine.QueryAsync(new MediOrderQuery { Id = orderId });
            ct.ThrowIfCancellationRequested();

            // A failed query, a result of another type, or an order without lines all produce an
            // empty list.
            if (!result.IsSuccess || result is not MediOrderQueryResult r || r.Infos.Count == 0)
            {
                return [];
            }

            // When no configured GDA matches the doctor's OID, an empty Realm is used, so every
            // doctor field becomes an empty string.
            var receiver = _settings.Gdas.FirstOrDefault(x => x.Oid == r.ArztOid) ?? new Realm();
            var sender = _settings.GetGda(_user);

            // Groups are sorted by the name of their first entry; OrderBy is stable, so two
            // Seniors with the same name keep the order in which they first appear.
            return r.Infos.GroupBy(x => x.SeniorId)
                .OrderBy(g => g.First().SeniorName)
                .Select(g =>
                {
                    // Every group gets its own request with identical header fields; only Entries
                    // differ.
                    var order = new MedicationProposalRequest
                    {
                        Id = $"{orderId}",
                        Nurse = new Nurse { Name = _user?.Identity?.Name ?? string.Empty },
                        AuthoredOn = r.Date,
                        Doctor = new Actor
                        {
                            Name = receiver.Name ?? string.Empty,
                            Oid = receiver.Oid ?? string.Empty,
                            Street = receiver.Street ?? string.Empty,
                            City = receiver.City ?? string.Empty,
                        },
                        Sender = new Actor
                        {
                            Name = sender.Name ?? string.Empty,
                            Oid = sender.Oid ?? string.Empty,
                            Street = sender.Street ?? string.Empty,
                            City = sender.City ?? string.Empty,
                        },
                    };
                    // Within a Senior, medications are sorted by name.
                    order.Entries.AddRange(g.OrderBy(x => x.MediName).Select(x => new MedicationEntry
                    {
                        PatientName = x.SeniorName,
                        PatientSsn = x.SeniorSsn,
                        Name = x.MediName,
                        AspCode = x.AspCode,
                        Note = x.Bemerkung,
                        Amount = x.Amount,
                    }));

                    // The group's first entry supplies the Senior data later used for the PDF name
                    // and the EDIFACT patient block.
                    return new KlientRequest(g.First(), order, receiver, sender);
                })
            .ToList();
        }

        private async Task<byte[]> Render(int orderId, KlientRequest r, CancellationToken ct)
        {
            byte[] bytesPdf = await AttachJson(r.Order,
                (file) => new MedicationOrderDocument(_settings, _user, r.Order).GeneratePdf(file)
            , ct);
            
            // The order id combined with the Senior id serves as the EDIFACT control reference.
            var options = EdifactOptions(r, $"{orderId}{r.Senior.SeniorId}");

            // Only surname, first name, SSN and birth date are filled; the four fields between
            // them are passed empty, and a missing birth date stays null.
            var patient = new EdifactPdfBuilder.Patient(
                r.Senior.SeniorNachname, r.Senior.SeniorVorname, "", "", "", "", r.Senior.SeniorSsn, r.Senior.SeniorGeburtsdatum?.ToDateTime());
            return EdifactPdfBuilder.PrependHeader(options, bytesPdf, patient);
        }

        private static async Task<byte[]> AttachJson(MedicationProposalRequest order, Action<string> generatePdf, CancellationToken ct)
        {
            // Three temp files hold the raw PDF, the PDF with the attachment, and the JSON; the
            // finally block deletes all of them even on failure or cancellation.
            var tmp = Path.GetTempFileName();
            var tmp2 = Path.GetTempFileName();
            var tmpData = Path.GetTempFileName();
            try
            {
                // The callback writes the PDF to the path synchronously, and the file is then
                // reloaded to add the attachment.
                generatePdf(tmp);

                var json = JsonFormatter.Default.Format(order);
                await File.WriteAllTextAsync(tmpData, json, ct);

                DocumentOperation.LoadFile(tmp)
                    .AddAttachment(new()
                    {
                        Key = "MedicationProposalRequest",
                        FilePath = tmpData,
                        AttachmentName = "MedicationProposalRequest.json",
                        MimeType = "application/json",
                        Description = "Medikamentenbestellung",
                        Relationship = DocumentOperation.DocumentAttachmentRelationship.Source,
                        CreationDate = DateTime.UtcNow,
                        ModificationDate = DateTime.UtcNow,
                    })
                    .Save(tmp2);

                // The bytes are read into memory before the finally block deletes the file.
                return await File.ReadAllBytesAsync(tmp2, ct);
            }
            finally { File.Delete(tmp); File.Delete(tmp2); File.Delete(tmpData); }
        }

        /// <summary>
        /// The receiver's Gnv comes before the sender's; AuthoredOn, a protobuf Timestamp, converts
        /// to a UTC DateTime and is then shifted to local time.
        /// </summary>
        private static EdifactPdfBuilder.Options EdifactOptions(KlientRequest r, string kontrollReferenz)
            => new(r.Receiver.Gnv, r.Sender.Gnv, 999,
                   kontrollReferenz, r.Order.AuthoredOn.ToDateTime().ToLocalTime());

    /// <summary>
    /// Holds one Senior's group: its first entry, the built request, and the resolved receiver and
    /// sender.
    /// </summary>
    private record KlientRequest(MediOrderEntry Senior, MedicationProposalRequest Order, Realm Receiver, Realm Sender);
}
