using System;
using System.Data.Entity;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using EventManagementSystem.Models;

namespace EventManagementSystem.Controllers
{
    public class EventController : Controller
    {
        EventManagementDBEntities1 db = new EventManagementDBEntities1();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        // Browse Events with Search functionality
        public ActionResult Index(string searchTitle, string searchLocation, DateTime? dateFilter)
        {
            // Filters are combined with AND. A null or empty search string skips that filter.
            var events = db.Events.AsQueryable();

            // Search by title
            if (!string.IsNullOrEmpty(searchTitle))
            {
                events = events.Where(e => e.Title.Contains(searchTitle));
            }

            // Search by location
            if (!string.IsNullOrEmpty(searchLocation))
            {
                events = events.Where(e => e.Location.Contains(searchLocation));
            }

            // Filter by date
            if (dateFilter.HasValue)
            {
                // Only the date part is compared, so an event at any time of day matches a filter
                // for that day.
                events = events.Where(e => DbFunctions.TruncateTime(e.Date) == DbFunctions.TruncateTime(dateFilter.Value));
            }

            return View(events.ToList());
        }
        // GET: Event/Details/5
        public ActionResult Details(int id)
        {
            // Get the logged-in user's ID from the Session
            if (Session["UserId"] == null)
            {
                return RedirectToAction("Login", "Login"); // If no user is logged in, redirect to login
            }
 
            var eventDetails = db.Events.FirstOrDefault(e => e.EventId == id);
            if (eventDetails == null)
            {
                return HttpNotFound();
            }
            return View(eventDetails);
        }




        // GET: Register for an Event whick is shown for current users dashboard
        [HttpGet]
        public ActionResult Register(int id)
        {
            // Get the logged-in user's ID from the Session
            if (Session["UserId"] == null)
            {
                return RedirectToAction("Login", "Login"); // If no user is logged in, redirect to login
            }
            // The session stores the user id as an object, so it is converted back to an int here.
            int userId = Convert.ToInt32(Session["UserId"]);

            // Get the event details
            var eventDetails = db.Events.Find(id);
            if (eventDetails == null)
            {
                return HttpNotFound("Event not found.");
            }

            // Check if the user is already registered for the event
            var existingRegistration = db.Registrations.FirstOrDefault(r => r.EventId == id && r.UserId == userId);

            if (existingRegistration != null)
            {
                // If the user is already registered, display the populated form with the existing registration details
                var viewModelWithData = new EventRegistrationViewModel
                {
                    EventId = id,
                    Title = eventDetails.Title,
                    Description = eventDetails.Description,
                    Date = eventDetails.Date,
                    Location = eventDetails.Location,
                    AvailableSeats = eventDetails.AvailableSeats,
                    NumberOfSeats = existingRegistration.NumberOfSeats // Populate NumberOfSeats from the existing registration
                };

                return View(viewModelWithData); // Display populated form
            }
            else
            {
                // If the user is not registered yet, display the empty registration form
                var viewModel = new EventRegistrationViewModel
                {
                    EventId = id,
                    Title = eventDetails.Title,
                    Description = eventDetails.Description,
                    Date = eventDetails.Date,
                    Location = eventDetails.Location,
                    AvailableSeats = eventDetails.AvailableSeats
                };

                return View(viewModel); // Display empty form for new registration
            }
        }


        // POST: Register for an Event
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Register(int id, EventRegistrationViewModel model)
        {
            // Get the logged-in user's ID from the Session
            if (Session["UserId"] == null)
            {
                return RedirectToAction("Login", "Login"); // If no user is logged in, redirect to login
            }

            int userId = Convert.ToInt32(Session["UserId"]);

            // Get the event details
            var eventDetails = db.Events.Find(id);
            if (eventDetails == null)
            {
                return HttpNotFound("Event not found.");
            }

            // Check that the number of seats is from 1 to 5
            if (model.NumberOfSeats < 1 || model.NumberOfSeats > 5)
            {
                TempData["Message"] = "You can only book from 1 to a maximum of 5 seats.";
                return RedirectToAction("Register", new { id = id });  // Show error and re-render the form
            }

            // Check if the user is already registered for this event
            var existingRegistration = db.Registrations.FirstOrDefault(r => r.EventId == id && r.UserId == userId);

            if (existingRegistration != null)
            {
                // If the user is already registered, update the seats count
                // Increase the current number of seats by the new request
                int newTotalSeats = existingRegistration.NumberOfSeats + model.NumberOfSeats;
                if (newTotalSeats > 5)
                {
                    TempData["Message"] = "You can only book a maximum of 5 seats.";
                    return RedirectToAction("Register", new { id = id });
                }
                // Only the newly requested seats are checked against availability, because the
                // seats already held were deducted earlier.
                if (model.NumberOfSeats <= eventDetails.AvailableSeats)
                {
                    existingRegistration.NumberOfSeats = newTotalSeats;

                    // Deduct the number of seats from the available seats
                    eventDetails.AvailableSeats -= model.NumberOfSeats;

                    db.SaveChanges(); // Save changes to the database
                    TempData["Message"] = "Your registration has been updated successfully.";
                    return RedirectToAction("Index"); // Or redirect to another page
                }
                else
                {
                    TempData["Message"] = "Not enough available seats to add.";
                    return RedirectToAction("Index");
                }
            }
            else
            {
                // If the user is not registered, create a new registration
                if (model.NumberOfSeats <= eventDetails.AvailableSeats)
                {
                    var registration = new Registration
                    {
                        EventId = id,
                        UserId = userId,
                        NumberOfSeats = model.NumberOfSeats, // Use seats from the model
                        RegistrationDate = DateTime.Now // Set the current date
                    };

                    // Add the new registration
                    db.Registrations.Add(registration);

                    // Deduct the number of seats from the available seats
                    eventDetails.AvailableSeats -= model.NumberOfSeats;

                    db.SaveChanges();
                    TempData["Message"] = "Successfully registered for the event.";
                    return RedirectToAction("Index"); // Or redirect to another page
                }
                else
                {
                    TempData["Message"] = "Not enough available seats.";
                    return RedirectToAction("Index");
                }
            }
        }
    }
}
