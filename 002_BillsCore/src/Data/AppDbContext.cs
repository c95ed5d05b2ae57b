/*
 * Entity Framework Core context over a SQLite file at DatabasePath, with sets for companies,
 * customers, invoices, items, taxes, payment terms and settings. The model keeps invoices when
 * their customer is deleted and indexes lookups by company. SaveChanges stamps the update date on
 * added or modified companies, customers, invoices and items before writing.
 */
using Bills.Core.Models;
using Microsoft.EntityFrameworkCore;

namespace Bills.Core.Data;

public class AppDbContext : DbContext
{
    public string DatabasePath { get; }

    public DbSet<Company> Companies => Set<Company>();
    public DbSet<Customer> Customers => Set<Customer>();
    public DbSet<Invoice> Invoices => Set<Invoice>();
    public DbSet<Item> Items => Set<Item>();
    public DbSet<Tax> Taxes => Set<Tax>();
    public DbSet<PaymentTerm> PaymentTerms => Set<PaymentTerm>();
    public DbSet<Setting> Settings => Set<Setting>();

    public AppDbContext(string databasePath) => DatabasePath = databasePath;

    protected override void OnConfiguring(DbContextOptionsBuilder options)
    {
        if (!options.IsConfigured)
            options.UseSqlite($"Data Source={DatabasePath}");
    }

    protected override void OnModelCreating(ModelBuilder b)
    {
        // Deleting a customer sets CustomerId on its invoices to null instead of deleting the
        // invoices.
        b.Entity<Invoice>()
            .HasOne(i => i.Customer)
            .WithMany(c => c.Invoices)
            .HasForeignKey(i => i.CustomerId)
            .OnDelete(DeleteBehavior.SetNull);

        b.Entity<Invoice>().HasIndex(i => i.CompanyId);
        // Composite index for finding an InvoiceId within one company.
        b.Entity<Invoice>().HasIndex(i => new { i.CompanyId, i.InvoiceId });
        b.Entity<Customer>().HasIndex(c => c.CompanyId);
        b.Entity<Item>().HasIndex(i => i.CompanyId);

        b.Entity<Tax>().Property(t => t.Rate).HasConversion<double>();
        b.Entity<Item>().Property(i => i.TaxRate).HasConversion<double>();
    }

    public override int SaveChanges()
    {
        // One timestamp is taken before the loop, so all entities saved together get the same
        // local time; Tax, PaymentTerm and Setting entries are not stamped.
        var now = DateTime.Now;
        foreach (var entry in ChangeTracker.Entries().Where(e => e.State is EntityState.Added or EntityState.Modified))
        {
            switch (entry.Entity)
            {
                case Company c: c.UpdatedDate = now; break;
                case Customer c: c.UpdatedDate = now; break;
                case Invoice i: i.UpdatedDate = now; break;
                case Item i: i.UpdatedDate = now; break;
            }
        }
        return base.SaveChanges();
    }
}
