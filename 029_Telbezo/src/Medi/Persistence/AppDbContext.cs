/*
 * EF Core context for orders, their entries, requisitions and delivery checks, plus a helper that
 * refreshes an unsent order's date. OnModelCreating sets keys, required columns and text length
 * limits for each entity and wires the relationships. Entries and missing items hang off their
 * parent by foreign key, checks reference an order without a navigation, and requisitions allow
 * one row per medication.
 */
using Microsoft.EntityFrameworkCore;

namespace Telbezo.Medi.Persistence;

public class AppDbContext : DbContext
{
    public AppDbContext(DbContextOptions<AppDbContext> options) : base(options) { }

    public DbSet<MedicationOrderEntry> OrderEntries { get; set; }

    public DbSet<MedicationOrders> Orders { get; set; }

    public DbSet<MedicationRequisitions> Requisitions { get; set; }

    public DbSet<MedicationOrderChecks> OrderChecks { get; set; }

    /// <summary>
    /// Finds the order by key, checking the change tracker first and then the database. It sets
    /// Date to local now only when the order exists and SentAt is null; sent or missing orders stay
    /// untouched. Nothing is saved here, so the caller must call SaveChanges afterwards.
    /// </summary>
    public async Task TouchOrderAsync(int orderId, CancellationToken ct = default)
    {
        var order = await Orders.FindAsync([orderId], ct);
        if (order is { SentAt: null })
            order.Date = DateTime.Now;
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);

        // MedicationOrderEntry
        modelBuilder.Entity<MedicationOrderEntry>(entity =>
        {
            entity.HasKey(e => e.Id);
            entity.Property(e => e.MedicationOrderId).IsRequired();
            entity.Property(e => e.PflegerId).IsRequired();
            entity.Property(e => e.SeniorMedikamentId).IsRequired();
            entity.Property(e => e.Note).HasMaxLength(1000);
            entity.Property(e => e.Amount).HasMaxLength(50);
        });

        // MedicationOrders (Header) + Cascade-Delete der Entries
        modelBuilder.Entity<MedicationOrders>(entity =>
        {
            entity.HasKey(e => e.Id);
            entity.Property(e => e.Date).IsRequired();
            entity.Property(e => e.PflegerId).IsRequired();
            entity.Property(e => e.OidGda).IsRequired().HasMaxLength(200);
            entity.Property(e => e.SentAt);
            entity.Property(e => e.Note).HasMaxLength(1000);

            // No navigation points back to the header. Because MedicationOrderId is a non-nullable
            // int, EF treats the relationship as required.
            entity.HasMany(e => e.Medications)
                  .WithOne()
                  .HasForeignKey(e => e.MedicationOrderId);
        });

        // Vormerk-Anforderungen
        modelBuilder.Entity<MedicationRequisitions>(entity =>
        {
            entity.HasKey(e => e.Id);
            entity.Property(e => e.PflegerId).IsRequired();
            entity.Property(e => e.Date).IsRequired();
            entity.Property(e => e.SeniorMedikamentId).IsRequired();
            // A second requisition with the same SeniorMedikamentId fails at SaveChanges with a
            // database error instead of creating a duplicate.
            entity.HasIndex(e => e.SeniorMedikamentId).IsUnique();
            entity.Property(e => e.Note).HasMaxLength(1000);
            entity.Property(e => e.Amount).HasMaxLength(50);
        });

        // Abzeichnung einer Rezeptanforderung
        modelBuilder.Entity<MedicationOrderChecks>(entity =>
        {
            entity.HasKey(e => e.Id);
            entity.Property(e => e.PflegerId).IsRequired();
            entity.Property(e => e.Date).IsRequired();

            // Checks reference an order only through MedicationOrderId; MedicationOrders has no
            // collection of its checks.
            entity.HasOne<MedicationOrders>()
                  .WithMany()
                  .HasForeignKey(e => e.MedicationOrderId);

            entity.HasMany(e => e.Missing)
                  .WithOne()
                  .HasForeignKey(e => e.MedicationOrderCheckId);
        });

        modelBuilder.Entity<MedicationOrderCheckMissing>(entity =>
        {
            entity.HasKey(e => e.Id);
            entity.Property(e => e.SeniorMedikamentId).IsRequired();
            entity.Property(e => e.Note).HasMaxLength(1000);
        });
    }
}
