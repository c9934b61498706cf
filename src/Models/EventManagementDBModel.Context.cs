/*
 * Entity Framework context over the Events, Registrations and Users tables, built from the named
 * connection string; throwing in OnModelCreating means the model must come from that string's
 * mapping metadata, not code first.
 */
namespace EventManagementSystem.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public partial class EventManagementDBEntities1 : DbContext
    {
        public EventManagementDBEntities1()
            : base("name=EventManagementDBEntities1")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<Event> Events { get; set; }
        public virtual DbSet<Registration> Registrations { get; set; }
        public virtual DbSet<User> Users { get; set; }
    }
}
