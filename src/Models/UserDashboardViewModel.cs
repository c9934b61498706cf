/*
 * Pairs a user with their registrations for a dashboard view.
 */
using System.Collections.Generic;

namespace EventManagementSystem.Models
{
    public class UserDashboardViewModel
    {
        public User User { get; set; }
        public IEnumerable<Registration> Registrations { get; set; }
    }
}
