/*
 * Maps the POST endpoints that edit a stored Medication's entries and answer with rendered Razor
 * components. The edit, delete, set and add handlers load the Medication by the form's
 * medicationid and answer 400 when it is missing. A new entry starts in addaspcode, which builds
 * it from an ASP catalogue query with Id -1 and keeps it in IMemoryCache for five minutes. With id
 * -1, edit reads that cached entry, and set takes it out of the cache, gives it the next entry id
 * and adds it to the Medication. Other ids are looked up in Medication.Entries.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Caching.Memory;
using Google.Protobuf;
using Telbezo.Data;
using Telbezo.Data.Cqrs.Care;
using Telbezo.Data.Cqrs;
using Microsoft.AspNetCore.Http.HttpResults;
using Telbezo.Data.Poco.RazorComponents.Medi;
using Telbezo.Data.Care;
using Telbezo.Common;

namespace Microsoft.AspNetCore.Builder;

public static class MedicationEndpointRouteBuilderExtensions
{
    public static IEndpointRouteBuilder MapMedicationEndpoints(this IEndpointRouteBuilder app)
    {
        // Renders the edit form for one entry; id -1 means the pending new entry from the cache.
        app.MapPost("/medication/edit", [ValidateAntiForgeryToken] async (
            [FromForm] Guid medicationid,
            [FromForm] int id,
            [FromServices] IMemoryCache cache,
            [FromServices] ICmdQryEngine engine
            ) =>
        {

            var medication = await engine.QueryDataOnebyId<Medication>(medicationid.ToUidEx());

            if (medication is null)
                return Results.BadRequest("medication is null");

            MedicationEntry? entry;
            if (id == -1)
            {
                // Passing false leaves the entry cached so the following set call can still find
                // it.
                entry = GetCachedEntry(cache, medicationid, id, false);
            }
            else
            {
                entry = medication.Entries.Where(x => x.Id == id).FirstOrDefault();
            }


            if (entry is null)
                return Results.BadRequest("entry is null");

            var comp = new
            {
                Entry = entry,
                MedicationId = medication.Id
            };

            return new RazorComponentResult<EditMedicationEntryComponent>(comp);
        });

        // Deletes a stored entry only; a pending cached entry with id -1 is not in Entries, so it
        // gets 400 here.
        app.MapPost("/medication/delete", [ValidateAntiForgeryToken] async (
            [FromForm] Guid medicationid,
            [FromForm] int id,
            [FromServices] ICmdQryEngine engine
            ) =>
        {

            var medication = await engine.QueryDataOnebyId<Medication>(medicationid.ToUidEx());

            if (medication is null)
                return Results.BadRequest("medication is null");

            var entry = medication.Entries.Where(x => x.Id == id).FirstOrDefault();

            if (entry is null)
                return Results.BadRequest("entry is null");

            medication.Entries.Remove(entry);
            await engine.UpdateData(medication);
            return Results.Ok();
        });

        // Applies the edit form to an entry and saves it; every dosage and text field is
        // overwritten, so an omitted field becomes null rather than keeping its old value.
        app.MapPost("/medication/set", [ValidateAntiForgeryToken] async (
        [FromForm] Guid medicationid,
        [FromForm] int id,
        [FromForm] string? mo,
        [FromForm] string? mi,
        [FromForm] string? ab,
        [FromForm] string? na,
        [FromForm] string? interval,
        [FromForm] string? instruction,
        [FromForm] string? from,
        [FromForm] string? to,
        [FromServices] IMemoryCache cache,
        [FromServices] ICmdQryEngine engine
        ) =>
        {
            var medication = await engine.QueryDataOnebyId<Medication>(medicationid.ToUidEx());

            if (medication is null)
                return Results.BadRequest("medication is null");

            MedicationEntry? entry;
            if (id == -1)
            {
                // Passing true removes the pending entry from the cache, since after this call it
                // lives in Medication.Entries with a real id.
                entry = GetCachedEntry(cache, medicationid, id, true);
            }
            else
            {
                entry = medication.Entries.Where(x => x.Id == id).FirstOrDefault();
            }

            if (entry is null)
                return Results.BadRequest("entry is null");

            // Taken before the new id and form values are applied, then compared with the hash
            // below to decide whether a write is needed.
            var oldHash = entry.GetSHA256();

            // Only a cached new entry still has Id -1 here; GetNextEntryId assigns its id before
            // it is added, so -1 is never stored in Entries.
            if (entry.Id == -1)
            {
                entry.Id = medication.GetNextEntryId();
                medication.Entries.Add(entry);
            }

            entry.I2.Mo = mo;
            entry.I2.Mi = mi;
            entry.I2.Ab = ab;
            entry.I2.Na = na;

            entry.I2.Interval = interval;
            entry.I2.Instruction = instruction;
            // Only an exact yyyy-MM-dd value is accepted; empty or differently formatted input
            // sets the date to null instead of keeping the old one, and .Date drops any time part.
            entry.From = !string.IsNullOrEmpty(from) && DateTime.TryParseExact(from, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var pFrom)
                ? pFrom.Date.ToLocalDateEx() : null;
            entry.To = !string.IsNullOrEmpty(to) && DateTime.TryParseExact(to, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var pTo)
                ? pTo.Date.ToLocalDateEx() : null;

            var newHash = entry.GetSHA256();

            // UpdateData is skipped when both hashes have the same bytes, so resubmitting
            // unchanged values causes no write; the component is rendered either way.
            if (!oldHash.AsSpan().SequenceEqual(newHash.AsSpan()))
            {
                await engine.UpdateData(medication);
            }

            // AddChangeFlag is set on every successful set, whether or not anything was saved.
            var comp = new { Entry = entry,  MedicationId = medication.Id, AddChangeFlag = true} ;

            return new RazorComponentResult<MedicationEntryComponent>(comp);
        });

        // Renders the form for adding an entry to an existing Medication; nothing is created or
        // cached yet.
        app.MapPost("/medication/add", [ValidateAntiForgeryToken] async (
        [FromForm] Guid medicationid,
        [FromServices] ICmdQryEngine engine
        ) =>
        {

            var medication = await engine.QueryDataOnebyId<Medication>(medicationid.ToUidEx());

            if (medication is null)
                return Results.BadRequest("medication is null");

            var comp = new { MedicationId = medication.Id };

            return new RazorComponentResult<AddMedicationEntryComponent>(comp);

        });

        // Builds a pending entry from the ASP catalogue row, copying its name and form fields and
        // starting with an empty DosageInstruction2. The Medication itself is not loaded here.
        app.MapPost("/medication/addaspcode", [ValidateAntiForgeryToken] async Task<RazorComponentResult> (
        [FromForm] Guid medicationid,
        [FromForm] string code,
        [FromServices] IMemoryCache cache,
        [FromServices] ICmdQryEngine engine
        ) =>
        {
            var asp = await engine.QueryOneEx(new GetAspEntryQuery { Code = code });

            // A null result or a code that differs from the posted one falls to the else branch,
            // which renders MedicationEntryComponent with a null Entry.
            if (asp?.Code.Equals(code) == true)
            {
                var entry = new MedicationEntry
                {
                    Id = -1,
                    AspCode = code,
                    Name = asp.Bezeichnung,
                    ArtAnwendung = asp.MedikationArtAnwendung,
                    Darreichungsform = asp.MedikationDarreichungsform,
                    Mengenart = asp.MedikationMengenart,
                    I2 = new DosageInstruction2()
                };

                var comp = new Dictionary<string, object?>
                {
                    ["Entry"] = entry,
                    ["MedicationId"] = medicationid.ToUidEx()
                };

                // The key always ends in -1, for example addmed_{guid}_-1, so there is one pending
                // entry per Medication; a second addaspcode within five minutes replaces the
                // first.
                cache.Set(EntryCacheKey(medicationid, entry.Id), entry, TimeSpan.FromMinutes(5));
                return new RazorComponentResult<EditMedicationEntryComponent>(comp);
            }
            else
            {
                var comp = new Dictionary<string, object?>
                {
                    ["Entry"] = null,
                    ["MedicationId"] = medicationid.ToUidEx()
                };

                return new RazorComponentResult<MedicationEntryComponent>(comp);
            }
        });

        // Returns ASP codes whose Bezeichnung starts with the search text, ignoring case, so 'ib'
        // matches a name beginning 'IB'; an empty search yields no codes.
        app.MapPost("medication/searchaspcode", ([FromForm] string search, [FromServices] AspListe liste) =>
        {
            string[] aspes = Array.Empty<string>();
            if (!string.IsNullOrEmpty(search))
                aspes = liste.Entries.Where(x => x.Bezeichnung.StartsWith(search, StringComparison.OrdinalIgnoreCase)).Select(x => x.Code).ToArray();

            var comp = new { HideNotFound = true, AspCodes = aspes };
            return new RazorComponentResult<AspCodeCardsComponent>(comp);
        }).DisableAntiforgery();

        return app;
    }

    /// <summary>
    /// Returns null when the entry is absent or expired, and removes a found entry only when
    /// removeFromCache is true.
    /// </summary>
    private static MedicationEntry? GetCachedEntry(IMemoryCache cache, Guid medicationId, int entryId, bool removeFromCache)
    {
        var key = EntryCacheKey(medicationId, entryId);

        if (cache.TryGetValue<MedicationEntry>(key, out var entry))
        {
            if (removeFromCache)
                cache.Remove(key);

            return entry;
        }

        return null;
    }


    /// <summary>
    /// Combines the Medication Guid and entry id, so pending entries of different Medications never
    /// share a key.
    /// </summary>
    private static string EntryCacheKey(Guid medicationId, int entryId) => $"addmed_{medicationId}_{entryId}";
}
