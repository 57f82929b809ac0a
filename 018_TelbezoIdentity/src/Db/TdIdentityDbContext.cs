using Microsoft.EntityFrameworkCore;

namespace Telbezo.Identity.Db;

/// <summary>
/// The central identity database (SQL Server): users, their tenants, roles and security keys, the
/// tenants and deployments, and the changelog of administrative changes.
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

    public static TdIdentityDbContext Create(string connectionString)
    {
        var options = new DbContextOptionsBuilder<TdIdentityDbContext>().UseSqlServer(connectionString).Options;
        return new TdIdentityDbContext(options);
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<User>().Ignore(x => x.UserName_Lower);
        modelBuilder.Entity<Tenant>().Property(x => x.Name_Lower).HasComputedColumnSql("LOWER([Name])");
        modelBuilder.Entity<UserTenant>().HasKey(x => new { x.UserId, x.TenantId });
        modelBuilder.Entity<UserRole>().HasKey(x => new { x.UserId, x.RoleId });
        modelBuilder.Entity<U2FDevice>().Ignore(x => x.DeviceId);
        modelBuilder.Entity<Fido2Device>().Ignore(x => x.DeviceId);
        modelBuilder.Entity<ChangelogEntry>().ToTable("Changelog");
    }
}
