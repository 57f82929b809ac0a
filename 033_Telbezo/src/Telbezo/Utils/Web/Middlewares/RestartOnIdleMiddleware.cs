/*
 * Asks a local worker endpoint to restart the program once it has been idle. A static timer ticks
 * every ten minutes and compares the shared static _restart deadline with the clock. Each request
 * moves that deadline to thirty minutes from now, so the restart fires at the first tick at least
 * thirty minutes after the last request. Until a request arrives the deadline is the next
 * midnight, and after each restart attempt it is set to the following midnight.
 */
using System.Net.Security;
using Microsoft.AspNetCore.Http;
using Serilog;

namespace Telbezo.Utils.Web.Middlewares;

public class RestartOnIdleMiddleware
{
    private readonly RequestDelegate _next;

    public RestartOnIdleMiddleware(RequestDelegate next)
    {
        _next = next;
    }

    private static readonly TimeSpan RestartAfter_IdleTime = TimeSpan.FromMinutes(30);

    private static readonly PeriodicTimer _timer = new PeriodicTimer(TimeSpan.FromMinutes(10));

    private static DateTime _restart = DateTime.Now.AddDays(1).Date;

    /// <summary>
    /// The static constructor starts the timer loop without awaiting it, so the loop runs from the
    /// first use of the type for as long as the process lives.
    /// </summary>
    static RestartOnIdleMiddleware()
    {
        Run();
    }

    private static async Task Run()
    {
        while (await _timer.WaitForNextTickAsync())
        {
            if (_restart < DateTime.Now)
            {
                await Restart();
                _restart = DateTime.Now.AddDays(1).Date;
            }
        }
    }

    public async Task InvokeAsync(HttpContext httpContext)
    {
        // Example: a request at 10:05 sets the deadline to 10:35; no request follows, so the tick
        // at 10:40 finds the deadline passed and calls Restart.
        _restart = DateTime.Now.Add(RestartAfter_IdleTime);
        await _next(httpContext);
    }

    private static async Task Restart()
    {
        var path = AppContext.BaseDirectory;
        Log.Logger.Information("Invoke Restart by Worker for: {path}", path);

        // The handler accepts a certificate that fails validation only when the request targets a
        // loopback address, which the localhost base address below always does.
        using var handler = new HttpClientHandler
        {
            ServerCertificateCustomValidationCallback =
                            (request, cert, chain, errors) =>
                                errors == SslPolicyErrors.None || request.RequestUri?.IsLoopback == true
        };
        using var client = new HttpClient(handler)
        {
            BaseAddress = new Uri("https://localhost"),
            Timeout = TimeSpan.FromSeconds(30)
        };

        // Failures are caught and logged here so that an exception cannot end the timer loop in
        // Run.
        try
        {
            var response = await client.PostAsync("/worker/restart",
                new FormUrlEncodedContent(new Dictionary<string, string> { { "path", path } }));
            if (!response.IsSuccessStatusCode)
            {
                Log.Logger.Warning("Error restarting worker (2) {status}", response.IsSuccessStatusCode);
                var body = response.Content.ReadAsStringAsync().Result;
                if (!string.IsNullOrEmpty(body))
                {
                    Log.Logger.Warning("Error restarting worker (3) {body}", body);
                }
            }
        }
        catch (Exception ex)
        {
            Log.Logger.Error(ex, "Error restarting worker (1)");
        }
    }
}
