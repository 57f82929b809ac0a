/*
 * A Blazor component that renders one header row per subject name and, below it, that subject's
 * medication block. The header shows the name, the doctor name when one is known, and an htmx
 * button posting the SSN and subject id to ShowElgaMedi when an SSN exists. The static Load runs a
 * MediQuery with the filter strings and, given a search text, prunes medication entries whose name
 * lacks it. It then runs an ArztNamenQuery for the remaining subjects and returns all three
 * results in a Data record whose members match the component's parameters by name and type.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Medi;
using Telbezo.Data.Medi.Cqrs;

namespace Telbezo.Medi.Components
{
    public class SubjectMedicationListComponent : ComponentBase
    {
        public record Data(
            Name[] Entries,
            SubjectMedication[] MediEntries,
            Dictionary<Uid, string> Arztnamen
        )
        {
            /// <summary>
            /// With no arguments, Data holds empty collections, so a component fed from it renders
            /// nothing.
            /// </summary>
            public Data() : this(Array.Empty<Name>(), Array.Empty<SubjectMedication>(), [])
            {
            }
        }

        /// <summary>
        /// Subjects missing from this map still get their doctor div, left empty.
        /// </summary>
        [Parameter]
        public Dictionary<Uid, string> Arztnamen { get; set; } = [];

        [Parameter]
        public SubjectMedication[] MediEntries { get; set; } = [];

        [Parameter]
        public Name[] Entries { get; set; } = [];

        /// <summary>
        /// Handed unchanged to every SubjectMedicationsComponents; it stays null unless the parent
        /// sets it.
        /// </summary>
        [Parameter]
        public RenderFragment<SubjectMedicationEntry> FirstCol { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers identify code positions, not loop passes, so every entry reuses the
            // same 0–27.
            foreach (var entry in Entries)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "flex flex-row justify-between w-full bg-orange-100");

                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "text-lg w-96");
                builder.AddContent(4, entry.Name1 + " " + entry.Name2);
                builder.CloseElement();
                builder.AddMarkupContent(5, "\r\n\r\n        ");

                builder.OpenElement(6, "div");
                if (Arztnamen.TryGetValue(entry.SubjectId, out string? arztname))
                {
                    builder.AddContent(7, arztname);
                }
                builder.CloseElement();
                builder.AddMarkupContent(8, "\r\n\r\n        ");

                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "w-40");
                // Without an SSN the w-40 div stays empty, which keeps the row's columns aligned.
                if (!string.IsNullOrEmpty(entry.Ssn))
                {
                    builder.OpenElement(11, "button");
                    builder.AddAttribute(12, "class", "btn btn-xs m-1");
                    builder.AddAttribute(13, "hx-post", "ShowElgaMedi");
                    // Adds the nearest preceding antiforgery token field to the POST.
                    builder.AddAttribute(14, "hx-include", "previous [name='__RequestVerificationToken']");
                    // The JSON is built by concatenation: SSN 123 gives {"ssn": "123",
                    // "id":"<guid>"}.
                    builder.AddAttribute(15, "hx-vals", "{\"ssn\": \"" + entry.Ssn + "\", \"id\":\"" + entry.SubjectId.ToGuidString() + "\"}");
                    builder.AddAttribute(16, "hx-target", "#modal-host");
                    builder.AddAttribute(17, "hx-swap", "innerHTML");
                    builder.AddAttribute(18, "hx-indicator", "#spinner");
                    builder.AddMarkupContent(19, "\r\n                    Elga abfragen\r\n                ");
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.CloseElement();

                // Only the first medication record with this SubjectId is shown; without one, the
                // subject gets just its header row.
                var medication = MediEntries.FirstOrDefault(x => x.SubjectId == entry.SubjectId);
                if (medication != null)
                {
                    string id = "sm" + medication.SubjectId.ToGuidString();

                    builder.OpenElement(20, "div");
                    builder.AddAttribute(21, "id", id);
                    // Descendant htmx requests default to replacing this wrapper, whose id is "sm"
                    // plus the subject guid.
                    builder.AddAttribute(22, "hx-target:inherited", "#" + id);
                    builder.OpenComponent<SubjectMedicationsComponents>(23);
                    builder.AddComponentParameter(24, "SubjectMedication", medication);
                    builder.AddComponentParameter(25, "ShowAsp", false);
                    builder.AddComponentParameter(26, "ShowBlister", false);
                    builder.AddComponentParameter(27, "FirstCol", FirstCol);
                    builder.CloseComponent();
                    builder.CloseElement();
                }
            }
        }

        public static async Task<Data> Load(ICmdQryEngine engine, int orderId, string? station, string? arzt, string? bezeichnung, string? klient)
        {
            // ---- Stammdaten
            Name[] entries = Array.Empty<Name>();
            SubjectMedication[] mediEntries = Array.Empty<SubjectMedication>();

            // Null filters become empty strings before the query is sent.
            var res = await engine.QueryAsync(new MediQuery()
            {
                OrderId = orderId,
                Station = station ?? string.Empty,
                Arzt = arzt ?? string.Empty,
                MediName = bezeichnung ?? string.Empty,
                Klient = klient ?? string.Empty
            });
            // A failed result or another result type leaves both arrays empty and logs a warning.
            if (res.IsSuccess && res is MediQueryResult mediQueryResult)
            {
                entries = [.. mediQueryResult.Names];
                mediEntries = [.. mediQueryResult.Medications];
                // The pruning changes the Entries lists of the query's own SubjectMedication
                // objects.
                if (!string.IsNullOrEmpty(bezeichnung))
                {
                    foreach (var medi in mediEntries)
                    {
                        // ToArray takes a snapshot first, since removing from the list while Where
                        // enumerates it would throw.
                        foreach (SubjectMedicationEntry e in medi.Entries.Where(x => !x.Name.Contains(bezeichnung, StringComparison.OrdinalIgnoreCase)).ToArray())
                        {
                            medi.Entries.Remove(e);
                        }
                    }
                    // Subjects left with no entries are dropped. Names is not filtered, so their
                    // header rows still render. With "para", Paracetamol stays and Ibuprofen goes.
                    mediEntries = [.. mediEntries.Where(x => x.Entries.Count > 0)];
                }
            }
            else
            {
                Log.Warning("MediQuery: {error}", res.ErrorMessage);
            }

            // ---- Diplomnamen
            Dictionary<Uid, string> arztnamen = [];

            ArztNamenQuery? query = new();
            // Doctor names are requested only for subjects that still hold medications; the query
            // runs even when the list is empty.
            query.SubjectIds.AddRange(mediEntries.Select(x => x.SubjectId));

            var resArztNamen = await engine.QueryAsync(query);
            if (resArztNamen.IsSuccess && resArztNamen is NamesQueryResult namesQueryResult)
            {
                foreach (var kvp in namesQueryResult.Names)
                {
                    // Keys that fail to parse are skipped, and TryAdd keeps the first name for a
                    // duplicate id.
                    if (Uid.TryParse(kvp.Key, out Uid uid))
                    {
                        arztnamen.TryAdd(uid, kvp.Value);
                    }
                }
            }
            else
            {
                Log.Warning("ArztNamenQuery: {error}", resArztNamen.ErrorMessage);
            }

            return new Data(entries, mediEntries, arztnamen);
        }

    }
}
