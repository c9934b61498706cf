/*
 * Holds one user account. Login matches Email and Password and reads Role to choose a dashboard.
 */
namespace EventManagementSystem.Models
{
    using System;
    
    public partial class User
    {
        public int UserId { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string Role { get; set; }
    }
}
