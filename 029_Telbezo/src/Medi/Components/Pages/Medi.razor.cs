/*
 * Loads medication data for an authorized page. On first initialization it sends a MediQuery with
 * UseHostId set through the command/query engine. When the result succeeds and is a
 * MediQueryResult, it copies the names and medications into arrays the page renders.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Medi;
using Telbezo.Data.Medi.Cqrs;
using Telbezo.Utils.Web;

namespace Telbezo.Medi.Components.Pages;

[Authorize(Policy = "cookieblazorauth")]
public partial class Medi : ComponentBase
{
    /// <summary>
    /// Set before the first await, so a repeated call of OnInitializedAsync on the same instance
    /// skips the query.
    /// </summary>
    private bool isInitialized;
    
    [Inject] private IHttpContextAccessor contextAccessor { get; set; } = default!;
    
#pragma warning disable ASP0019
    [Inject] private IAntiforgery antiforgery { get; set; } = default!;
#pragma warning restore ASP0019
    
    [Inject] private ICmdQryEngine cmdQryEngine { get; set; } = default!;

    /// <summary>
    /// Starts empty so the page can render before the query finishes. It stays empty if the query
    /// fails or returns another result type.
    /// </summary>
    private Name[] Entries { get; set; } = Array.Empty<Name>();

    private SubjectMedication[] MediEntries { get; set; } = Array.Empty<SubjectMedication>();

    protected override async Task OnInitializedAsync()
    {
        if (!isInitialized)
        {
            isInitialized = true;

            var r = await cmdQryEngine.QueryAsync(new MediQuery()
            {
                UseHostId = true
            });
            if (r.IsSuccess)
            {
                if (r is MediQueryResult q)
                {
                    // ToArray copies the result sequences into arrays that the page holds.
                    Entries = q.Names.ToArray();
                    MediEntries = q.Medications.ToArray();
                }
            }
        }
    }
}
