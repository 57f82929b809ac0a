using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Telbezo.Identity.Db;

namespace Telbezo.Identity.Migrations;

/// <summary>
/// Permette a <c>dotnet ef migrations …</c> di costruire il DbContext
/// senza dover avviare l'host: usa una stringa di connessione fissa
/// di sviluppo e crea un <see cref="TdIdentityDbContext"/>.
/// </summary>
internal class DesignTimeDbContextFactory : IDesignTimeDbContextFactory<TdIdentityDbContext>
{
    /// <summary>
    /// args are ignored, so tooling always targets this same database.
    /// </summary>
    public TdIdentityDbContext CreateDbContext(string[] args)
    {
        var optionsBuilder = new DbContextOptionsBuilder<TdIdentityDbContext>();

        // Migrations are written to and read from the Telbezo.Identity assembly, not the
        // context's own. TrustServerCertificate lets a local self-signed certificate be accepted.
        optionsBuilder.UseSqlServer("server=localhost;database=wellatia__identity;user=tdDev;password=xxx;TrustServerCertificate=True", b => b.MigrationsAssembly("Telbezo.Identity"));

        return new TdIdentityDbContext(optionsBuilder.Options);
    }
}
