/*
 * Maps the medication workflow's HTTP endpoints: setting AspCodes and the blister flag on subject
 * medications, marking medications as requisitions, editing notes and amounts, building orders
 * from requisitions, writing orders out as PDF files, recording receipt checks, and passing
 * requests on to the "elga" HTTP client. Most handlers do one of two things. Some build an engine
 * through HttpContextCmdQryEngineFactory and run commands and queries on it. Others open a
 * short-lived AppDbContext from the factory and edit entities directly. Handlers answer with a
 * Razor component fragment or an empty 200, and every failure goes through Fail, which logs with
 * the request path, can set an htmx showMessage toast and returns a bare status code. Handlers
 * that edit an order call RejectIfSent first, so an order with SentAt set is locked, while
 * CheckMediOrder accepts only sent orders.
 */
using System.Text.Json;
using System.Net.Http.Json;
using System.IO.Compression;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Serilog;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Medi;
using Telbezo.Data.Medi.Cqrs;
using Telbezo.Medi.Components;
using Telbezo.Medi.Helpers;
using Telbezo.Medi.Persistence;
using Telbezo.Medi.Pdf;
using MedicationOrderEntry = Telbezo.Medi.Persistence.MedicationOrderEntry;

namespace Telbezo.Medi;

internal static class MediEndpoints
{
    /// <summary>
    /// Registers each handler on the route builder and returns the builder for chaining. Every
    /// route except /searchaspcode requires an authenticated user; that one instead has antiforgery
    /// validation turned off.
    /// </summary>
    public static IEndpointRouteBuilder MapEndpoints(this IEndpointRouteBuilder app)
    {
        app.MapPost("/SubjectMedicationsSetAspCode", SubjectMedicationsSetAspCode)
            .RequireAuthorization();
        app.MapPost("/SubjectMedicationsSearchAspCode", SubjectMedicationsSearchAspCode)
            .RequireAuthorization();
        app.MapPost("/setblister", SetBlister)
            .RequireAuthorization();
        app.MapPost("/SetMediOrderNote", SetMediOrderNote)
            .RequireAuthorization();
        app.MapPost("/SetMediOrderAmount", SetMediOrderAmount)
            .RequireAuthorization();
        app.MapPost("/SetRequisitionNote", SetRequisitionNote)
            .RequireAuthorization();
        app.MapPost("/SetRequisitionAmount", SetRequisitionAmount)
            .RequireAuthorization();
        app.MapPost("/AddRequisition", AddRequisition)
            .RequireAuthorization();
        app.MapPost("/RemoveRequisition", RemoveRequisition)
            .RequireAuthorization();
        app.MapPost("/SetRequisition", SetRequisition)
            .RequireAuthorization();
        app.MapPost("/ApplyRequisitions", ApplyRequisitions)
            .RequireAuthorization();
        app.MapPost("/CreateMediOrder", CreateMediOrder)
            .RequireAuthorization();
        app.MapPost("/AddToMediOrder", AddToMediOrder)
            .RequireAuthorization();
        app.MapPost("/SendMediOrder", SendMediOrder)
            .RequireAuthorization();
        app.MapPost("/CheckMediOrder", CheckMediOrder)
            .RequireAuthorization();
        app.MapPost("/searchaspcode", SearchAspCode)
            .DisableAntiforgery();
        app.MapPost("/ShowElgaMedi", ShowElgaMedi)
            .RequireAuthorization();
        app.MapPost("/KbsDelegate", KbsDelegate)
            .RequireAuthorization();
        app.MapGet("/orders/{id:int}/pdf", GeneratePdfFileResult)
            .RequireAuthorization();
        app.MapGet("/orders/{id:int}/zip", GenerateZipFileResult)
            .RequireAuthorization();
        app.MapPost("/GetRequisitionsForGda", GetRequisitionsForGda)
            .RequireAuthorization();
        return app;
    }

    /// <summary>
    /// Shown when no pfleger_id claim parses to a nonzero value, or when ClaimsHelper.GetUserId
    /// returns 0.
    /// </summary>
    private const string SessionMessage = "Ihre Sitzung ist ungültig. Bitte starten Sie die Anwendung neu.";
    /// <summary>
    /// Toast text used by RejectIfSent when the order already has SentAt set.
    /// </summary>
    private const string SentMessage = "Die Rezeptanforderung wurde bereits versendet!";
    /// <summary>
    /// Writes an HX-Trigger header holding one event, showMessage, with the message and level, e.g.
    /// {"showMessage":{"message":"...","level":"error"}}, which htmx raises on the client.
    /// Assigning through the header indexer replaces any earlier value, so only the last Notify of
    /// a request reaches the client.
    /// </summary>
    private static void Notify(HttpContext context, string message, string level = "error") =>
        context.Response.Headers["HX-Trigger"] = JsonSerializer.Serialize(
            new Dictionary<string, object> { ["showMessage"] = new { message, level } });

    /// <summary>
    /// Shared failure path: it logs, optionally shows a toast, and returns a result that carries
    /// only a status code, 400 unless status says otherwise.
    /// </summary>
    private static IResult Fail(HttpContext context, string log, Exception? ex = null, string? message = null, int status = StatusCodes.Status400BadRequest,
        Serilog.Events.LogEventLevel? level = null)
    {
        // Without an explicit level, a call with no exception logs at Information and a call with
        // an exception logs at Error. For example, a missing entry logs at Information and a
        // thrown SaveChanges logs at Error.
        Log.Write(level ?? (ex is null ? Serilog.Events.LogEventLevel.Information : Serilog.Events.LogEventLevel.Error), ex,
            "{path}: {log}", context.Request.Path.Value, log);
        // When message is null the client gets no toast, only the status code.
        if (message is not null) Notify(context, message);
        return Results.StatusCode(status);
    }

    /// <summary>
    /// Returns null when the order may still be edited, so callers write `is { } blocked` and
    /// return early only on a result. An order id that does not exist also yields null, which
    /// leaves the not-found answer to the caller. It uses its own context, separate from the one
    /// the caller opens afterwards.
    /// </summary>
    private static async Task<IResult?> RejectIfSent(IDbContextFactory<AppDbContext> dbContextFactory, HttpContext context, int orderId)
    {
        await using var dbContext = await dbContextFactory.CreateDbContextAsync();
        if (!await dbContext.Orders.AnyAsync(x => x.Id == orderId && x.SentAt != null))
            return null;
        return Fail(context, $"Bestellung {orderId} ist bereits versendet", message: SentMessage);
    }

    /// <summary>
    /// Form binding record for the two AspCode endpoints. The defaults let binding succeed with
    /// missing fields, but an empty Subjectid is still handed to Uid.Parse.
    /// </summary>
    private record SetAspCodeCommandParameter(string Code = "", string Subjectid = "", int SubjectMedicationId = 0);

    /// <summary>
    /// Serves one combined PDF for the order. An empty byte array counts as a generation failure
    /// and is answered with 500, logged as a warning, with no toast.
    /// </summary>
    private static async Task<IResult> GeneratePdfFileResult(int id, HttpContext context, TdSettings tdSettings, IDbContextFactory<AppDbContext> dbContextFactory, IMemoryCache memoryCache, CancellationToken ct)
    {
        var pdfGenerator = await CreatePdfGenerator(context, tdSettings, dbContextFactory, memoryCache);

        var combined = await pdfGenerator.GenerateCombined(id, ct);
        if (combined.Length == 0)
            return Fail(context, $"PDF für Bestellung {id} ist leer", status: StatusCodes.Status500InternalServerError, level: Serilog.Events.LogEventLevel.Warning);

        var fileName = $"bestellung-{id}.pdf";
        // An inline disposition lets the browser display the PDF while still offering
        // bestellung-{id}.pdf as the name when it is saved.
        context.Response.Headers.ContentDisposition = $"inline; filename=\"{fileName}\"";
        return Results.File(combined, "application/pdf");
    }

    /// <summary>
    /// Builds a ZIP in memory with one entry per KlientPdf. For example, order 7 with two clients
    /// yields two files named Bestellung7_{SeniorId}_{name}.pdf that differ in SeniorId and name.
    /// </summary>
    private static async Task<IResult> GenerateZipFileResult(int id, HttpContext context,
        TdSettings tdSettings, IDbContextFactory<AppDbContext> dbContextFactory, IMemoryCache memoryCache,
        CancellationToken ct)
    {
        var pdfs = await GeneratePdfData(id, context, tdSettings, dbContextFactory, memoryCache, ct);
        if (pdfs.Count == 0)
            return Fail(context, $"PDFs für Bestellung {id} sind leer", status: StatusCodes.Status500InternalServerError, level: Serilog.Events.LogEventLevel.Warning);

        using var ms = new MemoryStream();
        // leaveOpen is true so the MemoryStream survives the archive's disposal. Disposing the
        // archive at the end of this block writes the ZIP's central directory, so ms.ToArray has
        // to run after the block.
        using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
        {
            var invalid = Path.GetInvalidFileNameChars();
            foreach (var pdf in pdfs)
            {
                // Every character the host OS forbids in file names becomes '_', e.g. a '/' or '?'
                // in the name is replaced by '_'. The forbidden set differs between Windows and
                // Unix.
                var safeName = new string(pdf.SeniorName.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
                var entry = zip.CreateEntry($"Bestellung{id}_{pdf.SeniorId}_{safeName}.pdf");
                await using var entryStream = await entry.OpenAsync(ct);
                await entryStream.WriteAsync(pdf.Data, ct);
            }
        }
        // Supplying a file name makes the response an attachment download rather than an inline
        // view.
        return Results.File(ms.ToArray(), "application/zip", $"bestellung-{id}.zip");
    }

    /// <summary>
    /// Both PDF routes build the generator from the current user and an engine created for this
    /// request, so the output depends on who is signed in.
    /// </summary>
    private static async Task<PdfGenerator> CreatePdfGenerator(
        HttpContext context, TdSettings tdSettings, IDbContextFactory<AppDbContext> dbContextFactory, IMemoryCache memoryCache)
    {
        var factory = new HttpContextCmdQryEngineFactory(tdSettings, context, memoryCache, dbContextFactory);
        return new PdfGenerator(tdSettings, context.User, await factory.Create());
    }

    /// <summary>
    /// Returns one KlientPdf per client of the order. The ZIP route and SendMediOrder both use it,
    /// while the inline route uses GenerateCombined instead.
    /// </summary>
    private static async Task<IReadOnlyList<KlientPdf>> GeneratePdfData(int id, HttpContext context, TdSettings tdSettings,
        IDbContextFactory<AppDbContext> dbContextFactory, IMemoryCache memoryCache,
        CancellationToken ct)
    {
        var pdfGenerator = await CreatePdfGenerator(context, tdSettings, dbContextFactory, memoryCache);
        return await pdfGenerator.Generate(id, ct);
    }

    /// <summary>
    /// Runs SetAspCodeCommand for one medication entry of a subject. It then queries that subject's
    /// medications again and re-renders the partial from the fresh data, along with a success
    /// toast.
    /// </summary>
    private static async Task<IResult> SubjectMedicationsSetAspCode(HttpContext context,
        [FromForm] SetAspCodeCommandParameter x,
        TdSettings tdSettings,
        IMemoryCache memoryCache, IDbContextFactory<AppDbContext> dbContextFactory)
    {
        // Nothing in this handler catches an exception from Uid.Parse or from the engine factory.
        var subjectId = Uid.Parse(x.Subjectid);
        var factory = new HttpContextCmdQryEngineFactory(tdSettings, context, memoryCache, dbContextFactory);
        var engine = await factory.Create();
        var cmd = new SetAspCodeCommand
        {
            SubjectId = subjectId,
            SubjectMedicationEntryId = x.SubjectMedicationId,
            AspCode = x.Code
        };
        var setAspCodeCommandResult = await engine.ExecuteAsync(cmd);
        if (!setAspCodeCommandResult.IsSuccess)
            return Fail(context, "SetAspCodeCommand: " + setAspCodeCommandResult.ErrorMessage);

        var mediQuery = new MediQuery();
        mediQuery.SubjectIds.Add(subjectId);
        var query = await engine.QueryAsync(mediQuery);
        // Any result of another type counts as a failed query: its ErrorMessage is logged at Error
        // and the client gets 400 with no toast.
        if (query is not MediQueryResult mediResult)
            return Fail(context, "MediQuery lieferte kein MediQueryResult: " + query.ErrorMessage, level: Serilog.Events.LogEventLevel.Error);
        Notify(context, "Der AspCode wurde zugeordnet!", "success");
        // Only the first record of the query result is passed to the partial, or null when the
        // result has none.
        return new RazorComponentResult<SubjectMedicationsPartial>(new
        {
            SubjectMedication = mediResult.Medications.FirstOrDefault()
        });
    }

    /// <summary>
    /// Read-only counterpart of SubjectMedicationsSetAspCode. It renders the search partial with
    /// the posted medication entry id and the subject's first medication record, and changes
    /// nothing.
    /// </summary>
    private static async Task<IResult> SubjectMedicationsSearchAspCode([FromForm] SetAspCodeCommandParameter x, HttpContext context,
        TdSettings tdSettings,
        IDbContextFactory<AppDbContext> dbContextFactory, IMemoryCache memoryCache)
    {
        var subjectId = Uid.Parse(x.Subjectid);
        var factory = new HttpContextCmdQryEngineFactory(tdSettings, context, memoryCache, dbContextFactory);
        var engine = await factory.Create();
        var mediQuery = new MediQuery();
        mediQuery.SubjectIds.Add(subjectId);
        var query = await engine.QueryAsync(mediQuery);
        if (query is not MediQueryResult mediResult)
            return Fail(context, "MediQuery lieferte kein MediQueryResult: " + query.ErrorMessage, level: Serilog.Events.LogEventLevel.Error);
        return new RazorComponentResult<SubjectMedicationsSearchPartial>(new
        {
            SubjectMedicationId = x.SubjectMedicationId,
            SubjectMedication = mediResult.Medications.FirstOrDefault()
        });
    }

    /// <summary>
    /// Sets the note of one order entry, found by the pair of order id and SeniorMedikamentId,
    /// after RejectIfSent has confirmed the order is unsent.
    /// </summary>
    private static async Task<IResult> SetMediOrderNote([FromForm] int seniorMedikamentId, [FromForm] int orderId,
        [FromForm] string bemerkung, IDbContextFactory<AppDbContext> dbContextFactory, HttpContext context)
    {
        Log.Debug("SetMediOrderNote");
        if (await RejectIfSent(dbContextFactory, context, orderId) is { } blocked) return blocked;
        await using var dbContext = await dbContextFactory.CreateDbContextAsync();
        var bestellungBemerkung = await dbContext.OrderEntries
            .Where(x => x.MedicationOrderId == orderId && x.SeniorMedikamentId == seniorMedikamentId)
            .FirstOrDefaultAsync();
        if (bestellungBemerkung is null)
            return Fail(context, $"OrderEntry {orderId}/{seniorMedikamentId} nicht gefunden");
        // A null note is stored as an empty string, whereas a blank amount is stored as null by
        // NormalizeAmount.
        bestellungBemerkung.Note = bemerkung ?? string.Empty;
        // TouchOrderAsync runs before SaveChangesAsync, so any change it makes to the order is
        // saved in the same call as the note.
        await dbContext.TouchOrderAsync(orderId);
        try
        {
            await dbContext.SaveChangesAsync();
        }
        catch (Exception ex)
        {
            return Fail(context, "SaveChanges", ex);
        }
        return Results.Ok();
    }

    // Leere oder blanke Eingaben ergeben null.
    private static string? NormalizeAmount(string? amount)
    {
        // Trims the input and keeps at most 50 characters. For example, "  2 x 20 " becomes "2 x
        // 20", and a 60-character value keeps its first 50.
        var v = amount?.Trim();
        return string.IsNullOrWhiteSpace(v) ? null : v[..Math.Min(v.Length, 50)];
    }

    /// <summary>
    /// Same flow as SetMediOrderNote, but for Amount: the value passes through NormalizeAmount, so
    /// a blank input clears the amount to null.
    /// </summary>
    private static async Task<IResult> SetMediOrderAmount([FromForm] int seniorMedikamentId, [FromForm] int orderId,
        [FromForm] string? amount, IDbContextFactory<AppDbContext> dbContextFactory, HttpContext context)
    {
        if (await RejectIfSent(dbContextFactory, context, orderId) is { } blocked) return blocked;
        await using var dbContext = await dbContextFactory.CreateDbContextAsync();
        var entry = await dbContext.OrderEntries
            .Where(x => x.MedicationOrderId == orderId && x.SeniorMedikamentId == seniorMedikamentId)
            .FirstOrDefaultAsync();
        if (entry is null)
            return Fail(context, $"OrderEntry {orderId}/{seniorMedikamentId} nicht gefunden");
        entry.Amount = NormalizeAmount(amount);
        await dbContext.TouchOrderAsync(orderId);
        try
        {
            await dbContext.SaveChangesAsync();
        }
        catch (Exception ex)
        {
            return Fail(context, "SaveChanges", ex);
        }
        return Results.Ok();
    }

    /// <summary>
    /// Updates the amount on a medication's requisition and stamps it with the current time and the
    /// acting user's pfleger_id. The requisition is found by SeniorMedikamentId alone, and no sent
    /// check applies.
    /// </summary>
    private static async Task<IResult> SetRequisitionAmount([FromForm] int seniorMedikamentId,
        [FromForm] string? amount, IDbContextFactory<AppDbContext> dbContextFactory, HttpContext context)
    {
        // Uses the first pfleger_id claim. A missing claim and an unparsable value both give 0,
        // which is answered with 401 and the session toast.
        var pflegerId = context.User.Claims.Where(x => x.Type == "pfleger_id")
            .Select(x => int.TryParse(x.Value, out var parsed) ? parsed : 0).FirstOrDefault();
        if (pflegerId == 0)
            return Fail(context, "pflegerId == 0", message: SessionMessage, status: StatusCodes.Status401Unauthorized);
        await using var dbContext = await dbContextFactory.CreateDbContextAsync();
        var requisition = await dbContext.Requisitions
            .Where(x => x.SeniorMedikamentId == seniorMedikamentId)
            .FirstOrDefaultAsync();
        if (requisition is null)
            return Fail(context, $"Requisition {seniorMedikamentId} nicht gefunden");
        requisition.Amount = NormalizeAmount(amount);
        // DateTime.Now is the server's local time. RequisitionsListResult and
        // GetRequisitionsForGda sort ascending by this Date, so each edit moves the requisition to
        // the end of those lists.
        requisition.Date = DateTime.Now;
        requisition.PflegerId = pflegerId;
        try
        {
            await dbContext.SaveChangesAsync();
        }
        catch (Exception ex)
        {
            return Fail(context, "SaveChanges", ex);
        }
        return Results.Ok();
    }

    /// <summary>
    /// Note counterpart of SetRequisitionAmount, with the same claim check and the same stamping. A
    /// null note is stored as an empty string.
    /// </summary>
    private static async Task<IResult> SetRequisitionNote([FromForm] int seniorMedikamentId, [FromForm] string bemerkung,
        IDbContextFactory<AppDbContext> dbContextFactory, HttpContext context)
    {
        Log.Debug("SetRequisitionNote");
        var user = context.User;
        var pflegerId = user.Claims.Where(x => x.Type == "pfleger_id")
            .Select(x => int.TryParse(x.Value, out var parsed) ? parsed : 0).FirstOrDefault();
        if (pflegerId == 0)
            return Fail(context, "pflegerId == 0", message: SessionMessage, status: StatusCodes.Status401Unauthorized);
        await using var dbContext = await dbContextFactory.CreateDbContextAsync();
        var mediRequ = await dbContext.Requisitions
            .Where(x => x.SeniorMedikamentId == seniorMedikamentId)
            .FirstOrDefaultAsync();
        if (mediRequ is null)
            return Fail(context, $"Requisition {seniorMedikamentId} nicht gefunden");
        mediRequ.Note = bemerkung ?? string.Empty;
        mediRequ.Date = DateTime.Now;
        mediRequ.PflegerId = pflegerId;
        try
        {
            await dbContext.SaveChangesAsync();
        }
        catch (Exception ex)
        {
            return Fail(context, "SaveChanges", ex);
        }
        return Results.Ok();
    }

    /// <summary>
    /// Creates the requisition through AddRequisitionCommand, then re-renders just that row from a
    /// fresh RequisitionQuery.
    /// </summary>
    private static async Task<IResult> AddRequisition([FromForm] int seniorMedikamentId, HttpContext context,
        TdSettings tdSettings, IMemoryCache memoryCache, IDbContextFactory<AppDbContext> dbContextFactory)
    {
        Log.Debug("AddRequisition");
        var factory = new HttpContextCmdQryEngineFactory(tdSettings, context, memoryCache, dbContextFactory);
        var engine = await factory.Create();
        var cmdResult = await engine.ExecuteAsync(new AddRequisitionCommand { SeniorMedikamentId = seniorMedikamentId });
        if (!cmdResult.IsSuccess)
            return Fail(context, $"AddRequisitionCommand: {cmdResult.ErrorMessage}");
        return await RequisitionPartialResult(engine, seniorMedikamentId, context);
    }

    // Nimmt die Markierung als vorgemerkt ganz zurück (löscht die MedicationRequisitions-Zeile).
    private static async Task<IResult> RemoveRequisition([FromForm] int seniorMedikamentId, HttpContext context,
        TdSettings tdSettings, IMemoryCache memoryCache, IDbContextFactory<AppDbContext> dbContextFactory)
    {
        Log.Debug("RemoveRequisition");
        // A missing requisition counts as removed, so a second click still succeeds and re-renders
        // the row. Only a save that throws returns 400.
        var removed = await RemoveRequisitionEntry(seniorMedikamentId, dbContextFactory);
        if (!removed)
            return Fail(context, $"RemoveRequisitionEntry {seniorMedikamentId}");
        var factory = new HttpContextCmdQryEngineFactory(tdSettings, context, memoryCache, dbContextFactory);
        var engine = await factory.Create();
        return await RequisitionPartialResult(engine, seniorMedikamentId, context);
    }

    /// <summary>
    /// Deletes the first requisition found for the medication. It returns false only when saving
    /// throws, and it logs the exception itself because callers see only the bool.
    /// </summary>
    private static async Task<bool> RemoveRequisitionEntry(int seniorMedikamentId, IDbContextFactory<AppDbContext> dbContextFactory)
    {
        await using var dbContext = await dbContextFactory.CreateDbContextAsync();
        var requisition = await dbContext.Requisitions
            .Where(x => x.SeniorMedikamentId == seniorMedikamentId)
            .FirstOrDefaultAsync();
        if (requisition is null)
            return true; // nichts zu tun
        dbContext.Remove(requisition);
        try
        {
            await dbContext.SaveChangesAsync();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "RemoveRequisition");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Adds or removes a medication's requisition according to vorgemerkt. It then re-renders the
    /// whole requisition list, filtered by vormerkKlient, instead of a single row.
    /// </summary>
    private static async Task<IResult> SetRequisition([FromForm] int seniorMedikamentId, [FromForm] bool vorgemerkt,
        [FromForm] string? vormerkKlient, HttpContext context, TdSettings tdSettings,
        IMemoryCache memoryCache, IDbContextFactory<AppDbContext> dbContextFactory)
    {
        Log.Debug("SetRequisition");
        var factory = new HttpContextCmdQryEngineFactory(tdSettings, context, memoryCache, dbContextFactory);
        var engine = await factory.Create();
        if (vorgemerkt)
        {
            var cmdResult = await engine.ExecuteAsync(new AddRequisitionCommand { SeniorMedikamentId = seniorMedikamentId });
            if (!cmdResult.IsSuccess)
                return Fail(context, $"AddRequisitionCommand: {cmdResult.ErrorMessage}");
        }
        else
        {
            // Removal writes through RemoveRequisitionEntry's own context, not the engine. The
            // engine created above is still used for the list query that follows.
            var removed = await RemoveRequisitionEntry(seniorMedikamentId, dbContextFactory);
            if (!removed)
                return Fail(context, $"RemoveRequisitionEntry {seniorMedikamentId}");
        }
        var query = await engine.QueryAsync(new RequisitionsQuery());
        if (query is not RequisitionsResult requisitionsResult)
            return Fail(context, "RequisitionsQuery lieferte kein RequisitionsResult: " + query.ErrorMessage, level: Serilog.Events.LogEventLevel.Error);

        return RequisitionsListResult(requisitionsResult, vormerkKlient);
    }

    /// <summary>
    /// Sorts by Date ascending and lets RequisitionEntriesComponent.Filter narrow the list to the
    /// given client. The client-specific empty message is passed only when a client is set;
    /// otherwise an empty string goes in.
    /// </summary>
    private static IResult RequisitionsListResult(RequisitionsResult requisitionsResult, string? klient)
    {
        var entries = RequisitionEntriesComponent.Filter(requisitionsResult.Requisitions.OrderBy(x => x.Date), klient);
        return new RazorComponentResult<RequisitionEntriesComponent>(new
        {
            Entries = entries,
            CustomNoEntriesMessage = string.IsNullOrWhiteSpace(klient) ? string.Empty : "Keine Bestellungen für diesen Klienten."
        });
    }

    /// <summary>
    /// Shared by AddRequisition and RemoveRequisition. After a removal, r.Requisition is passed to
    /// the partial exactly as the query returns it.
    /// </summary>
    private static async Task<IResult> RequisitionPartialResult(ICmdQryEngine engine, int seniorMedikamentId, HttpContext context)
    {
        var query = await engine.QueryAsync(new RequisitionQuery { SeniorMedikamentId = seniorMedikamentId });
        if (query is not RequisitionResult r)
            return Fail(context, "RequisitionQuery lieferte kein RequisitionResult: " + query.ErrorMessage, level: Serilog.Events.LogEventLevel.Error);
        var entry = r.Requisition;
        return new RazorComponentResult<RequisitionPartial>(new { Entry = entry });
    }

    /// <summary>
    /// Passes the order id and the optional station, arzt and bezeichnung values to
    /// ApplyRequisitionsCommand, turning null values into empty strings. RejectIfSent blocks sent
    /// orders first.
    /// </summary>
    private static async Task<IResult> ApplyRequisitions([FromForm] int orderId, [FromForm] string? station, [FromForm] string? arzt,
        [FromForm] string? bezeichnung, HttpContext context, TdSettings tdSettings, IMemoryCache memoryCache, IDbContextFactory<AppDbContext> dbContextFactory)
    {
        Log.Debug("ApplyRequisitions");
        if (await RejectIfSent(dbContextFactory, context, orderId) is { } blocked) return blocked;
        var factory = new HttpContextCmdQryEngineFactory(tdSettings, context, memoryCache, dbContextFactory);
        var engine = await factory.Create();
        var cmd = new ApplyRequisitionsCommand
        {
            OrderId = orderId,
            Station = station ?? string.Empty,
            Arzt = arzt ?? string.Empty,
            MediName = bezeichnung ?? string.Empty
        };
        var cmdResult = await engine.ExecuteAsync(cmd);
        if (!cmdResult.IsSuccess)
            return Fail(context, "ApplyRequisitionsCommand: " + cmdResult.ErrorMessage, message: "Übernahme fehlgeschlagen!");
        // HX-Refresh makes htmx reload the whole page, so the order view shows the state the
        // command left behind.
        context.Response.Headers["HX-Refresh"] = "true";
        return Results.Ok();
    }

    /// <summary>
    /// Sends an unsent order by writing one PDF per client into outbox_fx under the Gnv base path,
    /// then marks it sent and deletes the requisitions of its medications. The steps run in a fixed
    /// order: Date is saved, the PDFs are generated and written, and SentAt is saved only after
    /// every file is written. As a result, an order whose file writing fails stays unsent and can
    /// be sent again.
    /// </summary>
    private static async Task<IResult> SendMediOrder([FromForm] int orderId, HttpContext context,
        TdSettings tdSettings, IDbContextFactory<AppDbContext> dbContextFactory, IMemoryCache memoryCache, CancellationToken ct)
    {
        Log.Debug("SendMediOrder");
        if (await RejectIfSent(dbContextFactory, context, orderId) is { } blocked) return blocked;
        var gda = tdSettings.GetGda(context.User);
        var gnv = tdSettings.GetGnv(context.User);
        var path = gnv.BasePath;
        // The Gnv base path must be set and must exist as a directory; otherwise the user sees a
        // toast and gets 400.
        if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            return Fail(context, $"Gnv-Pfad '{path}' nicht vorhanden", message: "Der Gnv-Pfad ist nicht definiert!", level: Serilog.Events.LogEventLevel.Warning);

        await using var dbContext = await dbContextFactory.CreateDbContextAsync(ct);
        var bestellung = await dbContext.Orders
            .Include(x => x.Medications)
            .Where(x => x.Id == orderId).FirstOrDefaultAsync(ct);
        if (bestellung is null)
            return Fail(context, $"Bestellung {orderId} nicht gefunden", message: "Rezeptanforderung konnte nicht gefunden werden!");
        // This check runs on the tracked entity that is updated below, unlike RejectIfSent, which
        // read through a separate context.
        if (bestellung.SentAt is not null)
            return Fail(context, $"Bestellung {orderId} wurde bereits gesendet", message: "Rezeptanforderung wurde bereits versendet!");

        var sendezeit = DateTime.Now;
        try
        {
            // The order's Date is saved as the send time before generation starts, and the same
            // sendezeit value is later stored as SentAt, so the two fields match.
            bestellung.Date = sendezeit;
            await dbContext.SaveChangesAsync(ct);
        }
        catch (Exception ex)
        {
            return Fail(context, "SaveChanges", ex);
        }

        var pdfs = await GeneratePdfData(orderId, context, tdSettings, dbContextFactory, memoryCache, ct);
        // Cancellation is checked after generation and again before writing, so an aborted request
        // stops before any file is touched, although Date has already been saved.
        ct.ThrowIfCancellationRequested();
        if (pdfs.Count == 0)
            return Fail(context, $"PDF für Bestellung {orderId} ist leer", message: "Rezeptanforderung konnte nicht generiert werden!", level: Serilog.Events.LogEventLevel.Warning);
        ct.ThrowIfCancellationRequested();

        try
        {
            foreach (var pdf in pdfs)
            {
                // One file per client: for example, order 12 and SeniorId 34 give
                // outbox_fx/MedikamentenBestellung12_34.pdf. An existing file with that name is
                // deleted and written anew.
                var itemsPath = Path.Combine(path, "outbox_fx", $"MedikamentenBestellung{orderId}_{pdf.SeniorId}.pdf");
                if (File.Exists(itemsPath)) File.Delete(itemsPath);
                await File.WriteAllBytesAsync(itemsPath, pdf.Data, ct);
            }
        }
        catch (Exception ex)
        {
            // If a later file fails, the files already written stay in place while SentAt remains
            // unset.
            return Fail(context, "File.Write", ex);
        }
        try
        {
            // RejectIfSent and CheckMediOrder both test SentAt, so from here on the order is
            // locked for editing and open for checking.
            bestellung.SentAt = sendezeit;
            await dbContext.SaveChangesAsync(ct);

            // Deletes the requisitions whose SeniorMedikamentId appears in the order, in a second
            // save. If that save throws, SentAt is already stored and the client still gets 400.
            var removed = dbContext.Requisitions
                .Where(x => bestellung.Medications.Select(y => y.SeniorMedikamentId).Contains(x.SeniorMedikamentId))
                .ToList();
            dbContext.Requisitions.RemoveRange(removed);
            await dbContext.SaveChangesAsync(ct);
        }
        catch (Exception ex)
        {
            return Fail(context, "SaveChanges", ex);
        }
        // HX-Redirect sends the browser to the orders list with gesendet=1.
        context.Response.Headers["HX-Redirect"] = "./orders?gesendet=1";
        return Results.Ok();
    }

    /// <summary>
    /// Records a receipt check for a sent order. The ids still outstanding are those missing in the
    /// latest check, or every medication of the order when no check exists yet. The ids posted as
    /// received are then subtracted from that set.
    /// </summary>
    private static async Task<IResult> CheckMediOrder([FromForm] int orderId, [FromForm] int[]? received, HttpContext context,
        IDbContextFactory<AppDbContext> dbContextFactory, CancellationToken ct)
    {
        Log.Debug("CheckMediOrder");
        // Takes the user id from ClaimsHelper.GetUserId instead of parsing pfleger_id, and answers
        // 0 with the default 400 rather than 401.
        var pflegerId = ClaimsHelper.GetUserId(context.User);
        if (pflegerId == 0)
            return Fail(context, "Kein Pfleger angemeldet", message: SessionMessage);
        await using var dbContext = await dbContextFactory.CreateDbContextAsync(ct);
        var bestellung = await dbContext.Orders
            .Include(x => x.Medications)
            .Where(x => x.Id == orderId).FirstOrDefaultAsync(ct);
        if (bestellung is null)
            return Fail(context, $"Bestellung {orderId} nicht gefunden", message: "Rezeptanforderung konnte nicht gefunden werden!");
        if (bestellung.SentAt is null)
            return Fail(context, $"Bestellung {orderId} ist nicht versendet", message: "Die Rezeptanforderung wurde noch nicht versendet!");

        var letzte = await dbContext.OrderChecks
            .Include(x => x.Missing)
            .Where(x => x.MedicationOrderId == orderId)
            .OrderByDescending(x => x.Date)
            .FirstOrDefaultAsync(ct);
        // For example, an order with medications 5, 7 and 9 and no earlier check gives [5,7,9]; if
        // 5 and 9 are posted as received, the stored check misses only 7, and the next check
        // starts from [7]. A check that stores no missing ids makes this array empty, which ends
        // further checks.
        var missingIds = letzte?.Missing.Select(x => x.SeniorMedikamentId).ToArray()
                         ?? [.. bestellung.Medications.Select(x => x.SeniorMedikamentId).Distinct()];
        if (missingIds.Length == 0)
            return Fail(context, $"Bestellung {orderId} ist bereits vollständig", message: "Die Rezeptanforderung ist bereits vollständig eingegangen!");

        // The form is read again to pick up per-id notes named note-{id}, which are not bound as
        // parameters.
        var form = await context.Request.ReadFormAsync(ct);
        // Each id still missing gets a row, with its note cut to 1000 characters or null when
        // blank. Except ignores received ids that were never missing.
        dbContext.OrderChecks.Add(new MedicationOrderChecks
        {
            MedicationOrderId = orderId,
            PflegerId = pflegerId,
            Date = DateTime.Now,
            Missing = missingIds.Except(received ?? []).Select(id => new MedicationOrderCheckMissing
            {
                SeniorMedikamentId = id,
                Note = form[$"note-{id}"].ToString() is { Length: > 0 } note ? note[..Math.Min(note.Length, 1000)] : null
            }).ToList()
        });
        try
        {
            await dbContext.SaveChangesAsync(ct);
        }
        catch (Exception ex)
        {
            return Fail(context, "SaveChanges", ex);
        }
        // Redirects to the order's check page with geprueft=1.
        context.Response.Headers["HX-Redirect"] = $"./orders/{orderId}/check?geprueft=1";
        return Results.Ok();
    }

    /// <summary>
    /// Form binding record for SetBlister; a missing Blister field binds to false.
    /// </summary>
    private record SetBlisterCommandParameter(bool Blister = false, string Subjectid = "", int SubjectMedicationId = 0);

    /// <summary>
    /// Same shape as SubjectMedicationsSetAspCode: it runs SetBlisterListCommand and re-renders the
    /// subject's medication partial, but shows no success toast.
    /// </summary>
    private static async Task<IResult> SetBlister([FromForm] SetBlisterCommandParameter x, HttpContext context, TdSettings tdSettings, IMemoryCache memoryCache, IDbContextFactory<AppDbContext> dbContextFactory)
    {
        Log.Debug("SetBlister");
        var subjectId = Uid.Parse(x.Subjectid);
        var factory = new HttpContextCmdQryEngineFactory(tdSettings, context, memoryCache, dbContextFactory);
        var engine = await factory.Create();
        var cmd = new SetBlisterListCommand
        {
            SubjectId = subjectId,
            SubjectMedicationEntryId = x.SubjectMedicationId,
            Blister = x.Blister
        };
        var setBlisterCommandResult = await engine.ExecuteAsync(cmd);
        if (!setBlisterCommandResult.IsSuccess)
            return Fail(context, "SetBlisterListCommand: " + setBlisterCommandResult.ErrorMessage);

        var mediQuery = new MediQuery();
        mediQuery.SubjectIds.Add(subjectId);
        var query = await engine.QueryAsync(mediQuery);
        if (query is not MediQueryResult mediResult)
            return Fail(context, "MediQuery lieferte kein MediQueryResult: " + query.ErrorMessage, level: Serilog.Events.LogEventLevel.Error);
        return new RazorComponentResult<SubjectMedicationsPartial>(new
        {
            SubjectMedication = mediResult.Medications.FirstOrDefault()
        });
    }

    /// <summary>
    /// Creates a new order for the chosen gda and copies the note and amount of each selected
    /// requisition into new order entries. The gda must equal the Oid of a configured entry. The
    /// requisitions themselves stay in place until SendMediOrder removes them.
    /// </summary>
    private static async Task<IResult> CreateMediOrder([FromForm] string gda,
        [FromForm] int[]? requisitionIds, HttpContext context,
        TdSettings tdSettings, IDbContextFactory<AppDbContext> dbContextFactory)
    {
        Log.Debug("CreateMediOrder");
        var user = context.User;
        var pflegerId = user.Claims.Where(x => x.Type == "pfleger_id")
            .Select(x => int.TryParse(x.Value, out var parsed) ? parsed : 0).FirstOrDefault();
        if (pflegerId == 0)
            return Fail(context, "pflegerId == 0", message: SessionMessage, status: StatusCodes.Status401Unauthorized);
        var gdaEntry = tdSettings.Gdas.FirstOrDefault(x => x.Oid == gda);
        if (gdaEntry is null)
            return Fail(context, $"unbekannter gda '{gda}'", message: "Unbekannter Empfänger.", level: Serilog.Events.LogEventLevel.Warning);
        var gdaOid = gdaEntry.Oid;
        await using var dbContext = await dbContextFactory.CreateDbContextAsync();
        var order = new MedicationOrders { Date = DateTime.Now, PflegerId = pflegerId, OidGda = gdaOid };
        if (requisitionIds is not null)
        {
            // Ids that match no requisition are skipped. When none match, the order is still
            // created with no entries.
            var requisitions = dbContext.Requisitions
                .Where(x => requisitionIds.Contains(x.Id)).ToList();
            if (requisitions.Count > 0)
                order.Medications.AddRange(requisitions.Select(x => new MedicationOrderEntry
                {
                    SeniorMedikamentId = x.SeniorMedikamentId,
                    PflegerId = pflegerId,
                    Note = x.Note,
                    Amount = x.Amount
                }));
        }
        dbContext.Orders.Add(order);
        try
        {
            // Saving assigns the generated order.Id, which the redirect below needs.
            await dbContext.SaveChangesAsync();
        }
        catch (Exception ex)
        {
            return Fail(context, "CreateMediOrder", ex);
        }
        // Uses the second part of NameHelper.Split, the part GetRequisitionsForGda treats as the
        // last name, as the URL-escaped Arzt value. When that part is empty, the query string is
        // left off.
        var arzt = NameHelper.Split(gdaEntry.Name).Item2;
        context.Response.Headers["HX-Redirect"] = string.IsNullOrEmpty(arzt)
            ? $"./orders/{order.Id}"
            : $"./orders/{order.Id}?Arzt={Uri.EscapeDataString(arzt)}";
        return Results.Ok();
    }

    /// <summary>
    /// Adds or removes one medication entry on an unsent order depending on bestellt, then renders
    /// the refreshed entry list. Adding an entry that already exists, or removing one that is
    /// absent, saves nothing but still re-renders.
    /// </summary>
    private static async Task<IResult> AddToMediOrder([FromForm] int orderId,
        [FromForm] int subjectmedicationid, [FromForm] bool bestellt,
        HttpContext context, TdSettings tdSettings, IMemoryCache memoryCache, IDbContextFactory<AppDbContext> dbContextFactory)
    {
        Log.Debug("AddToMediOrder");
        if (await RejectIfSent(dbContextFactory, context, orderId) is { } blocked) return blocked;
        var user = context.User;
        var pflegerId = user.Claims.Where(x => x.Type == "pfleger_id")
            .Select(x => int.TryParse(x.Value, out var parsed) ? parsed : 0).FirstOrDefault();
        if (pflegerId == 0)
            return Fail(context, "pflegerId == 0", message: SessionMessage, status: StatusCodes.Status401Unauthorized);
        await using var dbContext = await dbContextFactory.CreateDbContextAsync();
        var existing = await dbContext.Orders.Include(medicationOrders => medicationOrders.Medications)
            .FirstOrDefaultAsync(x => x.Id == orderId);
        if (existing is null)
            return Fail(context, $"Bestellung {orderId} nicht gefunden");
        var medications = existing.Medications.ToList();
        var already = medications.FirstOrDefault(x => x.SeniorMedikamentId == subjectmedicationid);
        if (bestellt)
        {
            if (already is null)
            {
                var requisition = await dbContext.Requisitions
                    .Where(x => x.SeniorMedikamentId == subjectmedicationid)
                    .FirstOrDefaultAsync();
                // A new entry copies the note and amount from the medication's requisition if one
                // exists; otherwise both stay null.
                dbContext.OrderEntries.Add(new MedicationOrderEntry
                {
                    MedicationOrderId = orderId,
                    SeniorMedikamentId = subjectmedicationid,
                    PflegerId = pflegerId,
                    Note = requisition?.Note,
                    Amount = requisition?.Amount
                });
                await dbContext.TouchOrderAsync(orderId);
                try
                {
                    await dbContext.SaveChangesAsync();
                }
                catch (Exception ex)
                {
                    return Fail(context, "SaveChanges", ex);
                }
            }
        }
        else
        {
            if (already is not null)
            {
                dbContext.Remove(already);
                await dbContext.TouchOrderAsync(orderId);
                try
                {
                    await dbContext.SaveChangesAsync();
                }
                catch (Exception ex)
                {
                    return Fail(context, "SaveChanges", ex);
                }
            }
        }
        var query = new MediOrderQuery
        {
            Id = orderId
        };
        try
        {
            // This engine is built directly from the user and the AspListe service rather than
            // through HttpContextCmdQryEngineFactory. The hard cast throws on any other result
            // type, and the catch turns that into 400.
            var engine = new CmdQueryEngine(tdSettings, user, memoryCache, dbContextFactory, context.RequestServices.GetRequiredService<AspListe>());
            var result = (MediOrderQueryResult)await engine.QueryAsync(query);
            var parameters = new
            {
                MediOrderEntries = result.Infos.ToArray()
            };
            return new RazorComponentResult<MediOrderEntriesComponent>(parameters);
        }
        catch (Exception ex)
        {
            return Fail(context, "MediOrderQuery", ex);
        }
    }

    /// <summary>
    /// Forwards id, ssn and the resolved gda name and Oid as JSON to api/medications/kbsdelegate on
    /// the "elga" client. The posted gda may be either the name or the Oid of a configured entry,
    /// and the first match wins.
    /// </summary>
    private static async Task<IResult> KbsDelegate([FromForm] string ssn, [FromForm] string id,
        [FromForm] string gda, TdSettings tdSettings,
        IHttpClientFactory httpClientFactory, HttpContext context)
    {
        Log.Debug("KbsDelegate");
        var httpClient = httpClientFactory.CreateClient("elga");
        var gdaRealm = tdSettings.Gdas.Where(x => x.Name.Equals(gda) || x.Oid.Equals(gda)).FirstOrDefault();
        if (gdaRealm is null)
            return Fail(context, $"unbekannter gda '{gda}'", message: "Die Übermittlung ist fehlgeschlagen.", level: Serilog.Events.LogEventLevel.Warning);
        var response = await httpClient.PostAsJsonAsync("api/medications/kbsdelegate", new { id, ssn, gda = gdaRealm.Name, gdaOid = gdaRealm.Oid });
        if (response.IsSuccessStatusCode)
        {
            Log.Debug("KbsDelegate successful");
            return Results.Ok();
        }
        // For a failed response, only its status code is logged; the body is not read.
        return Fail(context, $"KbsDelegate: {response.StatusCode}", message: "Die Übermittlung ist fehlgeschlagen.", level: Serilog.Events.LogEventLevel.Warning);
    }

    /// <summary>
    /// Posts id and ssn to api/medications and passes the raw response text unchanged as Content to
    /// ElgaMediComponent.
    /// </summary>
    private static async Task<IResult> ShowElgaMedi([FromForm] string ssn, [FromForm] string id,
        IHttpClientFactory httpClientFactory, HttpContext context)
    {
        Log.Debug("ShowElgaMedi");
        var httpClient = httpClientFactory.CreateClient("elga");
        var response = await httpClient.PostAsJsonAsync("api/medications", new { id, ssn });
        if (!response.IsSuccessStatusCode)
            return Fail(context, $"ShowElgaMedi: {response.StatusCode}", message: "Die ELGA-Abfrage ist fehlgeschlagen.", level: Serilog.Events.LogEventLevel.Warning);
        var content = await response.Content.ReadAsStringAsync();
        Log.Debug("ShowElgaMedi successful, return ElgaMediComponent with {len} Bytes", content.Length);
        var parameters = new Dictionary<string, object?>()
        {
            { "Content", content }
        };
        return new RazorComponentResult<ElgaMediComponent>(parameters);
    }

    // ASP-Code Suche.
    private static async Task<IResult> SearchAspCode([FromForm] string search, AspListe liste)
    {
        Log.Debug("SearchAspCode");
        var codes = Array.Empty<string>();
        // Matches the start of Bezeichnung ignoring case, so "ibu" matches any name beginning
        // "Ibu". An empty search returns no codes rather than the whole list.
        if (!string.IsNullOrEmpty(search))
            codes = liste.Entries.Where(x => x.Bezeichnung.StartsWith(search,
                StringComparison.OrdinalIgnoreCase)).Select(x => x.Code).ToArray();
        return new RazorComponentResult<AspEntriesCardsComponent>(new
        {
            AspCodes = codes
        });
    }

    /// <summary>
    /// Groups all open requisitions by configured gda. For each gda, ordered by the second and then
    /// the first name part, MediIdsArztQuery returns SeniorMedikamentIds for those name parts, and
    /// the matching requisitions are collected. The posted gda only chooses SelectedGda, since
    /// every gda is queried. A requisition can appear under several gdas, and one failing query
    /// aborts the whole response.
    /// </summary>
    private static async Task<IResult> GetRequisitionsForGda([FromForm] string gda, HttpContext context,
        TdSettings tdSettings, IDbContextFactory<AppDbContext> dbContextFactory, IMemoryCache memoryCache)
    {
        var user = context.User;
        var gdaRealmForm = tdSettings.Gdas.FirstOrDefault(x => x.Oid.Equals(gda));
        if (gdaRealmForm is null)
            return Fail(context, "gdaRealmForm == null", message: "Kein Gda gewählt");
        var cmdQryEngine = new CmdQueryEngine(tdSettings, user, memoryCache, dbContextFactory, context.RequestServices.GetRequiredService<AspListe>());
        var query = await cmdQryEngine.QueryAsync(new RequisitionsQuery());
        // Unlike most handlers, this one shows the query's ErrorMessage to the user as the toast
        // text.
        if (query is not RequisitionsResult { IsSuccess: true } requisitionsResult)
            return Fail(context, "RequisitionsQuery", message: query.ErrorMessage);
        var infos = requisitionsResult.Requisitions.OrderBy(x => x.Date).ToArray();

        var matches = new List<(Realm Gda, RequisitionEntry Item)>();
        foreach (var gdaRealm in tdSettings.Gdas.OrderBy(x => NameHelper.Split(x.Name).Item2).ThenBy(x => NameHelper.Split(x.Name).Item1))
        {
            var (realmGdaFirstname, realmGdaLastname) = NameHelper.Split(gdaRealm.Name);
            var docQuery = new MediIdsArztQuery { DocLastname = realmGdaLastname, DocFirstname = realmGdaFirstname };
            var docLastnameResult = await cmdQryEngine.QueryAsync(docQuery);
            if (docLastnameResult is not MediIdsArztResult { IsSuccess: true } arztResult)
                return Fail(context, $"MediIdsArztQuery {gdaRealm.Name}", message: docLastnameResult.ErrorMessage);
            matches.AddRange(infos.Where(x => arztResult.SeniorMedikamentIds.Contains(x.SeniorMedikamentId))
                .Select(x => (gdaRealm, x)));
        }

        // GroupBy keeps groups in order of first occurrence, so the groups follow the loop's gda
        // order, and a gda without matches gets no group.
        return new RazorComponentResult<DocsRequisitionsComponent>(new
        {
            Groups = matches.GroupBy(x => x.Gda, x => x.Item).ToArray(),
            SelectedGda = gdaRealmForm
        });
    }
}
