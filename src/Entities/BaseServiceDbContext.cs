/*
 * EF Core context holding the contact table. Each list of small value objects on a contact is
 * mapped as an owned collection and stored as JSON inside the contact's own row, not in a separate
 * table.
 */
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.BaseService.Entities
{
    public class BaseServiceDbContext : DbContext
    {
        public BaseServiceDbContext(DbContextOptions<BaseServiceDbContext> options) : base(options)
        {
        }

        public DbSet<ResContact> ResContacts { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ResContact>(b =>
            {
                // Owned JSON items have no key of their own, so they are read and written only
                // together with their contact.
                b.OwnsMany(x => x.EventsObject, o => o.ToJson());
                b.OwnsMany(x => x.OrganizationsObject, o => o.ToJson());
                b.OwnsMany(x => x.AddressesObject, o => o.ToJson());
                b.OwnsMany(x => x.TelephonesObject, o => o.ToJson());
                b.OwnsMany(x => x.EmailObject, o => o.ToJson());
                b.OwnsMany(x => x.WebsiteObject, o => o.ToJson());
                b.OwnsMany(x => x.LabelsObjs, o => o.ToJson());
                b.OwnsMany(x => x.MetadataContentObjs, o => o.ToJson());
            });
        }
    }
}
