using Microsoft.EntityFrameworkCore;

namespace Telbezo.Identity.Db;

/// <summary>
/// The central identity database (SQL Server, or PostgreSQL, see Use): users, their tenants,
/// roles and security keys, the tenants and deployments, and the changelog of administrative
/// changes.
/// </summary>
public class TdIdentityDbContext(DbContextOptions<TdIdentityDbContext> options) : DbContext(options)
{
    public DbSet<User> Users => Set<User>();
    public DbSet<Tenant> Tenants => Set<Tenant>();
    public DbSet<UserTenant> UserTenants => Set<UserTenant>();
    public DbSet<Role> Roles => Set<Role>();
    public DbSet<UserRole> UserRoles => Set<UserRole>();
    public DbSet<U2FDevice> U2FDevices => Set<U2FDevice>();
    public DbSet<Fido2Device> Fido2Devices => Set<Fido2Device>();
    public DbSet<Deployment> Deployments => Set<Deployment>();
    public DbSet<ChangelogEntry> Changelog => Set<ChangelogEntry>();
    public DbSet<UserIdentificationKey> UserIdentificationKeys => Set<UserIdentificationKey>();

    public static TdIdentityDbContext Create(string connectionString, bool postgres = false)
    {
        var builder = new DbContextOptionsBuilder<TdIdentityDbContext>();
        Use(builder, connectionString, postgres);
        return new TdIdentityDbContext(builder.Options);
    }

    /// <summary>
    /// SQL Server, or PostgreSQL where the setting IdentityDbProvider says "PostgreSQL". On
    /// PostgreSQL DateTime values are stored as "timestamp without time zone", as SQL Server keeps
    /// them (the code writes local times).
    /// </summary>
    public static void Use(DbContextOptionsBuilder builder, string? connectionString, bool postgres)
    {
        if (!postgres)
        {
            builder.UseSqlServer(connectionString);
            return;
        }
        AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        builder.UseNpgsql(connectionString);
    }

    public static bool IsPostgres(string? provider) => string.Equals(provider, "PostgreSQL", StringComparison.OrdinalIgnoreCase);

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<User>().Ignore(x => x.UserName_Lower);
        if (Database.IsNpgsql())
            modelBuilder.Entity<Tenant>().Property(x => x.Name_Lower).HasComputedColumnSql("LOWER(\"Name\")", stored: true);
        else
            modelBuilder.Entity<Tenant>().Property(x => x.Name_Lower).HasComputedColumnSql("LOWER([Name])");
        modelBuilder.Entity<UserTenant>().HasKey(x => new { x.UserId, x.TenantId });
        modelBuilder.Entity<UserRole>().HasKey(x => new { x.UserId, x.RoleId });
        modelBuilder.Entity<U2FDevice>().Ignore(x => x.DeviceId);
        modelBuilder.Entity<Fido2Device>().Ignore(x => x.DeviceId);
        modelBuilder.Entity<ChangelogEntry>().ToTable("Changelog");
    }
}
