/*
 * Starts a slim in-process web host with the medication endpoints and the medication list loaded
 * from the embedded zip. It then posts a search form over loopback HTTP and checks the returned
 * HTML for a matching card.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Telbezo.Data.Cqrs.Care;

namespace Telbezo.Tests;

public class DataViewsMedicationTests
{
    [Fact]
    public async Task Asp_search_shows_a_card_for_each_shipped_entry_whose_name_starts_with_the_text()
    {
        var builder = WebApplication.CreateSlimBuilder();
        // Port 0 lets the system pick a free port; the address actually chosen is read back from
        // app.Urls once the app has started.
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        builder.Services.AddRazorComponents();
        builder.Services.AddAntiforgery();
        builder.Services.AddMemoryCache();
        // as Telbezo.Data.Views' Program loads it at start
        builder.Services.AddSingleton(AspListe.Load(typeof(AspListe).Assembly.GetManifestResourceStream("Telbezo.Data.AspListe.asp.zip")!));
        await using var app = builder.Build();
        app.UseAntiforgery();
        app.MapMedicationEndpoints();
        await app.StartAsync();

        using var http = new HttpClient { BaseAddress = new Uri(app.Urls.First()) };
        var response = await http.PostAsync("/medication/searchaspcode", new FormUrlEncodedContent(new Dictionary<string, string> { ["search"] = "para" }));
        var html = await response.Content.ReadAsStringAsync();

        Assert.Contains("<h2 class=\"card-title\">Paracetamol 500 mg Tabletten</h2>", html);
        // Pantoprazol shares the leading "Pa" with the search text, so its absence shows that the
        // match covers the whole text, not just its first letters.
        Assert.DoesNotContain("Pantoprazol", html);
    }
}
