/*
 * Starts the Telbezo.Medi host as its Program configures it, using a temporary key folder and
 * tenant t1, claims set by a middleware and an endpoint that issues antiforgery tokens. A
 * requisition stored directly in the tenant store is given an amount and a note by form posts,
 * then turned into an order. After the order is marked as sent in the store, a further change is
 * refused.
 */
using System.Net;
using System.Security.Claims;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Telbezo.Medi.Persistence;
using Telbezo.Utils.Web;

namespace Telbezo.Tests;

public class MediOrdersTests
{
    [Fact]
    public async Task Requisition_goes_into_an_order_with_its_note_and_amount_and_a_sent_order_refuses_a_change()
    {
        // Telbezo.Medi's host as its Program builds it; the store of tenant t1 is migrated at start
        var keys = Directory.CreateTempSubdirectory().FullName;
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ApplicationName = "Telbezo.Medi" });
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        builder.Configuration.AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["PersistKeysToFileSystem"] = keys,
            ["Tenants:0:Database"] = "t1",
            ["Gdas:0:Name"] = "Dr. Maria Huber",
            ["Gdas:0:Oid"] = "1.2.40.0.34.99.2",
        });
        // Program is created by reflection from the assembly of AppDbContext; the true argument
        // allows a non-public constructor.
        var program = (ProgramBase)Activator.CreateInstance(typeof(AppDbContext).Assembly.GetType("Telbezo.Medi.Program")!, true)!;
        program.ConfigureServices(builder.Services, builder.Configuration);
        await using var app = builder.Build();
        // the claims Td45TokenHandler's sign-in puts into the cookie (that sign-in needs SQL Server)
        app.Use((ctx, next) => { ctx.User = new(new ClaimsIdentity([new Claim("db", "t1"), new Claim("pfleger_id", "7")], "Cookies")); return next(); });
        // GetAndStoreTokens also sets the antiforgery cookie, which the HttpClient's default
        // handler keeps and sends with every later post.
        app.MapGet("/token", (IAntiforgery antiforgery, HttpContext ctx) => antiforgery.GetAndStoreTokens(ctx).RequestToken);
        program.ConfigureApplication(app, builder.Configuration, app.Services);
        await app.StartAsync();

        // a requisition as AddRequisition stores it once SQL Server knows the medication
        AppDbContext Store() => new(TenantDbContextFactory.OptionsFor(TenantDbContextFactory.PathFor(Path.Combine(keys, "medi"), "t1")));
        var requisition = new MedicationRequisitions { SeniorMedikamentId = 42, PflegerId = 7, Date = DateTime.Now };
        await using (var db = Store()) { db.Requisitions.Add(requisition); await db.SaveChangesAsync(); }

        using var http = new HttpClient { BaseAddress = new Uri(app.Urls.First()) };
        var token = await http.GetStringAsync("/token");
        // Pairs the arguments as name and value, and appends the antiforgery token field.
        Task<HttpResponseMessage> Post(string path, params string[] form) => http.PostAsync(path, new FormUrlEncodedContent(
            form.Chunk(2).Select(x => KeyValuePair.Create(x[0], x[1])).Append(KeyValuePair.Create("__RequestVerificationToken", token!))));

        // The amount is sent with surrounding spaces and is read back trimmed as "OP 2".
        Assert.Equal(HttpStatusCode.OK, (await Post("/SetRequisitionAmount", "seniorMedikamentId", "42", "amount", " OP 2 ")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await Post("/SetRequisitionNote", "seniorMedikamentId", "42", "bemerkung", "vor dem Essen")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await Post("/CreateMediOrder", "gda", "1.2.40.0.34.99.2", "requisitionIds", $"{requisition.Id}")).StatusCode);
        int orderId;
        // SingleAsync also confirms that creating the order left exactly one order.
        await using (var db = Store()) orderId = (await db.Orders.SingleAsync()).Id;
        Assert.Equal(HttpStatusCode.OK, (await Post("/SetMediOrderNote", "seniorMedikamentId", "42", "orderId", $"{orderId}", "bemerkung", "dringend")).StatusCode);

        await using (var db = Store())
        {
            var order = await db.Orders.Include(x => x.Medications).SingleAsync();
            var entry = Assert.Single(order.Medications);
            // The entry holds the trimmed amount and the later order note "dringend", and the
            // order holds the chosen OID.
            Assert.Equal((42, "OP 2", "dringend", "1.2.40.0.34.99.2"), (entry.SeniorMedikamentId, entry.Amount, entry.Note, order.OidGda));
            order.SentAt = DateTime.Now; // as SendMediOrder marks it once the PDFs are written (they need SQL Server)
            await db.SaveChangesAsync();
        }
        var refused = await Post("/SetMediOrderAmount", "seniorMedikamentId", "42", "orderId", $"{orderId}", "amount", "OP 3");
        // Once SentAt is set, a change is answered with 400, and the reason arrives in the
        // HX-Trigger header.
        Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        Assert.Contains("bereits versendet", refused.Headers.GetValues("HX-Trigger").Single());
        await app.StopAsync();
    }
}
