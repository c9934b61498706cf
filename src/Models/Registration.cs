/*
 * Entity for one user's booking of an event; the seat count is required, while the user, event and
 * booking date may be null.
 */
namespace EventManagementSystem.Models
{
    using System;
    
    public partial class Registration
    {
        public int RegistrationId { get; set; }
        public Nullable<int> UserId { get; set; }
        public Nullable<int> EventId { get; set; }
        public Nullable<System.DateTime> RegistrationDate { get; set; }
        public int NumberOfSeats { get; set; }
    
        public virtual Event Event { get; set; }
        public virtual User User { get; set; }
    }
}
