/*
 * Builds an immutable render snapshot for one order's medication assignment. The static Load runs
 * three awaited queries in sequence through the engine: the subject medication list, the order by
 * id, then the requisitions. Failed order or requisition queries are logged and become null or
 * empty arrays instead of exceptions. The resulting snapshot is what the Model parameter holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Serilog;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Medi;
using Telbezo.Data.Medi.Cqrs;

namespace Telbezo.Medi.Components;

/// <summary>
/// Medikamentenzuordnung für eine MediOrder. Eigenständige Component mit Load.
/// </summary>
public partial class MediOrderMedicationsComponent : ComponentBase
{
    /// <summary>Render-Snapshot: SubjectMedicationList + Bestellung/Requisitions</summary>
    public record Data
    {
        public Name[] Entries { get; init; } = [];
        public SubjectMedication[] MediEntries { get; init; } = [];
        public Dictionary<Uid, string> Arztnamen { get; init; } = new();
        public MediOrderEntry[] MediOrderEntries { get; init; } = [];
        public RequisitionEntry[] RequisitionEntries { get; init; } = [];
        /// <summary>
        /// Null when the order query failed or returned a result of another type.
        /// </summary>
        public MediOrderQueryResult? Order { get; init; }
        /// <summary>
        /// Copied from the query result even on success, falling back to an empty string when there
        /// is no message.
        /// </summary>
        public string OrderError { get; init; } = string.Empty;
        /// <summary>
        /// Tells a failed requisitions query apart from an empty list, since both leave
        /// RequisitionEntries empty.
        /// </summary>
        public bool RequisitionsFailed { get; init; }
    }

    /// <summary>
    /// Für Component test
    /// </summary>
    [Parameter] public Data Model { get; set; } = new();

    public static async Task<Data> Load(
        ICmdQryEngine engine,
        int orderId,
        string station,
        string arzt,
        string bezeichnung,
        string klient
    )
    {
        SubjectMedicationListComponent.Data medData =
            await SubjectMedicationListComponent.Load(engine, orderId, station, arzt, bezeichnung, klient);

        IQueryResult qr =
            await engine.QueryAsync(new MediOrderQuery { Id = orderId });

        // The as cast also yields null for a successful result of an unexpected type, which is
        // then logged like a failure.
        MediOrderQueryResult? order = qr.IsSuccess ? qr as MediOrderQueryResult : null;
        if (order is null)
        {
            Log.Information("MediOrderQuery {id}: {error}", orderId, qr.ErrorMessage);
        }

        // The query carries no order id, so its requisitions are not filtered by this order.
        IQueryResult reqQr =
            await engine.QueryAsync(
                new RequisitionsQuery()
            );
        RequisitionsResult? reqResult = reqQr.IsSuccess ? reqQr as RequisitionsResult : null;
        if (reqResult is null)
        {
            Log.Warning("RequisitionsQuery: {error}", reqQr.ErrorMessage);
        }

        Data data = new()
        {
            Entries = medData.Entries,
            MediEntries = medData.MediEntries,
            Arztnamen = medData.Arztnamen,
            Order = order,
            OrderError = qr.ErrorMessage ?? string.Empty,
            MediOrderEntries = order?.Infos.ToArray() ?? [],
            RequisitionEntries = reqResult?.Requisitions.ToArray() ?? [],
            RequisitionsFailed = reqResult is null
        };
        return data;
    }
}
