using System.Data.Entity.Migrations;
using EventManagementSystem.Models;

namespace EventManagementSystem.Migrations
{
    internal sealed class Configuration : DbMigrationsConfiguration<EventManagementSystem.Models.EventManagementDBEntities1>
    {
        public Configuration()
        {
            // Schema changes must be applied through explicit migrations and are never inferred
            // automatically.
            AutomaticMigrationsEnabled = false;
        }

        /// <summary>
        /// Seed runs after every migration to the latest version, so anything added here needs
        /// AddOrUpdate to avoid duplicates.
        /// </summary>
        protected override void Seed(EventManagementSystem.Models.EventManagementDBEntities1 context)
        {
//  This method will be called after migrating to the latest version.

//  You can use the DbSet<T>.AddOrUpdate() helper extension method 
//  to avoid creating duplicate seed data.
        }
    }

}
