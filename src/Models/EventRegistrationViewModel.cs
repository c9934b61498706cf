/*
 * Pairs an event's displayed details with a requested NumberOfSeats. Nothing here checks that
 * number against AvailableSeats.
 */
using System;

namespace EventManagementSystem.Models
{
    public class EventRegistrationViewModel
    {
        public int EventId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime Date { get; set; }
        public string Location { get; set; }
        public int AvailableSeats { get; set; }
        public int NumberOfSeats { get; set; }
    }
}
