/*
 * Holds one event's details, including its seat count. The class is partial, so other declarations
 * of Event may add members.
 */
namespace EventManagementSystem.Models
{
    using System;
    
    public partial class Event
    {
        public int EventId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public System.DateTime Date { get; set; }
        public string Location { get; set; }
        public int AvailableSeats { get; set; }
        public string ImageUrl { get; set; }
    }
}
