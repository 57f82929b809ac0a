/*
 * Reports healthy on every call without checking any dependency, so it only shows the process
 * answers.
 */
using System.Threading.Tasks;
using System.Threading;
using Microsoft.Extensions.Diagnostics.HealthChecks;

namespace Telbezo.Server;

public sealed class HealthCheck : IHealthCheck
{
    public Task<HealthCheckResult> CheckHealthAsync(
        HealthCheckContext context, CancellationToken cancellationToken = default)
    {
        return Task.FromResult(HealthCheckResult.Healthy());
    }
}
