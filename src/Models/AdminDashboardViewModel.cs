/*
 * Carries the admin dashboard's user total and one statistics row per event.
 */
using System.Collections.Generic;

namespace EventManagementSystem.Models
{
    public class AdminDashboardViewModel
    {
        public int TotalUsers { get; set; }
        public List<EventDashboardViewModel> EventDetails { get; set; }
    }
}
