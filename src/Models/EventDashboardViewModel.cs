/*
 * Holds one event's title, registration row count and remaining seats for the dashboard.
 */
namespace EventManagementSystem.Models
{
    public class EventDashboardViewModel
    {
        public string EventTitle { get; set; }
        public int RegistrationCount { get; set; }
        public int AvailableSeats { get; set; }
    }
}
