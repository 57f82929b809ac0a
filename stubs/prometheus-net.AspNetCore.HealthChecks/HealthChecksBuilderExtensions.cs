// Stand-in for prometheus-net.AspNetCore.HealthChecks: ForwardToPrometheus publishes each health
// check's status (0 unhealthy, 0.5 degraded, 1 healthy) to the gauge aspnetcore_healthcheck_status.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;

namespace Prometheus;

public static class HealthChecksBuilderExtensions
{
    public static IHealthChecksBuilder ForwardToPrometheus(this IHealthChecksBuilder builder)
    {
        builder.Services.AddSingleton<IHealthCheckPublisher, PrometheusHealthCheckPublisher>();
        return builder;
    }
}

internal sealed class PrometheusHealthCheckPublisher : IHealthCheckPublisher
{
    private static readonly Gauge Status = Metrics.CreateGauge("aspnetcore_healthcheck_status",
        "ASP.NET Core health check status (0 unhealthy, 0.5 degraded, 1 healthy)", "name");

    public Task PublishAsync(HealthReport report, CancellationToken cancellationToken)
    {
        foreach (var (name, entry) in report.Entries)
            Status.WithLabels(name).Set(entry.Status switch { HealthStatus.Healthy => 1, HealthStatus.Degraded => 0.5, _ => 0 });
        return Task.CompletedTask;
    }
}
