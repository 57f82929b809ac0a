/*
 * Loads the data for the orders page. For a user whose name parses as an integer it fetches the
 * OutOrderQuery result (an order and its entries), then the station list and the first filtered
 * medication list. A failed order query sets PageErrorMessage and stops before anything else
 * loads. A failed station query sets only ErrorMessage and leaves Stationen and List at their
 * empty defaults.
 */
using System.Security.Claims;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Http;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Medi;
using Telbezo.Data.Medi.Cqrs;
using Telbezo.Medi.Components.Layout;
using Telbezo.Medi.Controller;
using Telbezo.Medi.Helpers;
using Telbezo.Utils;
using static Telbezo.Medi.Components.SubjectMedicationListComponent;

namespace Telbezo.Medi.Components.Pages;

public partial class OrdersPage
{
    const string OpenTab = "open";
    const string SentTab = "sent";
    const string MedisTab = "medis";

    const string GenericError = "Es ist ein Fehler aufgetreten. Bitte versuchen Sie es erneut.";

    bool isInitialized = false;

    [Inject]
    IHttpContextAccessor contextAccessor { get; set; } = null!;

    [Inject]
    IAntiforgery antiforgery { get; set; } = null!;

    [Inject]
    ICmdQryEngine cmdQryEngine { get; set; } = null!;

    [SupplyParameterFromQuery]
    string Tab { get; set; } = string.Empty;

    [SupplyParameterFromQuery]
    string Station { get; set; } = string.Empty;

    [SupplyParameterFromQuery]
    string Arzt { get; set; } = string.Empty;

    [SupplyParameterFromQuery]
    string Bezeichnung { get; set; } = string.Empty;

    [SupplyParameterFromQuery]
    string Klient { get; set; } = string.Empty;

    [SupplyParameterFromQuery]
    string VormerkKlient { get; set; } = string.Empty;

    MedicationOrder Order { get; set; } = new();

    IMessage? Content { get; set; }

    string ErrorMessage { get; set; } = string.Empty;

    string PageErrorMessage { get; set; } = string.Empty;

    OrderEntry[] Entries { get; set; } = [];

    string[] Stationen { get; set; } = [];

    Data List { get; set; } = new();

    protected override async Task OnInitializedAsync()
    {
        // Makes the body run at most once per component instance, so the queries are not repeated.
        if (isInitialized) return;
        isInitialized = true;

        var userName = contextAccessor.HttpContext!.User.GetUserName();

        // A user name that is not an integer skips the order query. Order and Entries keep their
        // empty defaults, while stations and the list still load.
        if (int.TryParse(userName, out var userId))
        {
            var result = await cmdQryEngine.QueryAsync(new OutOrderQuery(userId));
            if (result is not OutOrderResult r || !result.IsSuccess)
            {
                Serilog.Log.Warning("OutOrderQuery: {error}", result.ErrorMessage);
                PageErrorMessage = GenericError;
                return;
            }

            // A null order keeps the default new MedicationOrder, so Order itself is never null.
            if (r.Order is not null)
                Order = r.Order;
            Entries = r.Entries.ToArray();
        }

        var stationsResult = await cmdQryEngine.QueryAsync(new StationsQuery());
        if(stationsResult is not StationsQueryResult stations || !stationsResult.IsSuccess)
        {
            Serilog.Log.Warning("StationsQuery: {error}", stationsResult.ErrorMessage);
            ErrorMessage = GenericError;
            return;
        }

        Stationen = stations.Stations.ToArray();
        // Reached only after stations loaded. The filter values come straight from the query
        // string and are empty when absent.
        List = await Load(cmdQryEngine, 0, Station, Arzt, Bezeichnung, Klient);
    }
}
