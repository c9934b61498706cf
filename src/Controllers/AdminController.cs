/*
 * Admin-only web actions for managing events, users and registrations, all gated by
 * OnActionExecuting, which checks the session role before any action runs. Every action shares one
 * database context field, created with the controller and disposed with it. Event create and edit
 * posts pass the upload through CheckImage first, so a bad file fails model validation. Accepted
 * images are then saved under ~/Content/Image with a Guid name, and that site path is stored on
 * the event. Deleting a user or a single registration adds the booked seats back to the event
 * before removing rows, and successful posts end in a redirect carrying a TempData message.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using EventManagementSystem.Models;

namespace EventManagementSystem.Controllers
{
    public class AdminController : Controller
    {
        /// <summary>
        /// One context per controller instance, so all queries and changes in a request share its
        /// change tracking until SaveChanges.
        /// </summary>
        EventManagementDBEntities1 db = new EventManagementDBEntities1();
        /// <summary>
        /// Entries are lowercase because CheckImage lowercases the extension first; for example
        /// "Photo.JPG" gives ".jpg" and passes.
        /// </summary>
        static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".gif" };

        // Admin access check for every admin page and action
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // The role must be exactly "Admin", compared case-sensitively, and a session with no
            // role at all is turned away too.
            if (Session["Role"] == null || Session["Role"].ToString() != "Admin")
            {
                TempData["ErrorMessage"] = "You are not authorized to access the admin pages.";
                // Setting Result here stops MVC from running the requested action, so the user
                // only sees the redirect and the TempData message.
                filterContext.Result = RedirectToAction("Index", "Home");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        // Only image files go into the web-served image folder
        void CheckImage(HttpPostedFileBase file)
        {
            // A null file is skipped, so the image stays optional, but a name with no extension
            // gives "" and is rejected. The error is keyed "ImageUrl", so ModelState.IsValid
            // becomes false in the calling post.
            if (file != null && !ImageExtensions.Contains(Path.GetExtension(file.FileName).ToLowerInvariant()))
            {
                ModelState.AddModelError("ImageUrl", "Only image files can be uploaded.");
            }
        }

        // Admin Dashboard
        public ActionResult Dashboard()
        {
            // TotalUsers counts only accounts whose role is "User". RegistrationCount counts
            // registration rows, not seats, so two bookings of 3 seats each show as 2.
            var model = new AdminDashboardViewModel
            {
                TotalUsers = db.Users.Count(u => u.Role == "User"),
                EventDetails = db.Events.Select(e => new EventDashboardViewModel
                {
                    EventTitle = e.Title,
                    RegistrationCount = db.Registrations.Count(r => r.EventId == e.EventId),
                    AvailableSeats = e.AvailableSeats
                }).ToList()
            };

            return View(model);
        }


        // Manage Events
        public ActionResult ManageEvents()
        {
            var events = db.Events.ToList();
            return View(events);
        }

        public ActionResult CreateEvent()
        {
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult CreateEvent(Event eventModel, HttpPostedFileBase ImageUrl)
        {
            CheckImage(ImageUrl);
            if (ModelState.IsValid)
            {
                // Handle image upload
                if (ImageUrl != null && ImageUrl.ContentLength > 0)
                {
                    // Save the uploaded image to a specific folder
                    string filename = Guid.NewGuid() + Path.GetExtension(ImageUrl.FileName);
                    // The Guid name discards the client's file name so uploads cannot overwrite
                    // each other. It keeps the extension's original casing, so "Photo.JPG" is
                    // saved as a Guid name ending in ".JPG".
                    string path = Path.Combine(Server.MapPath("~/Content/Image/"), filename);
                    ImageUrl.SaveAs(path);
                    eventModel.ImageUrl = "/Content/Image/" + filename;
                }

                // Save the event details to the database
                db.Events.Add(eventModel);
                db.SaveChanges();
                TempData["EventCreated"] = "Event created successfully!";
                return RedirectToAction("ManageEvents", "Admin");
            }

            // The form is redisplayed with the posted values and validation errors; in this case
            // no file has been written.
            return View(eventModel);
        }

        // Edit Event
        public ActionResult EditEvent(int id)
        {
            var eventDetails = db.Events.Find(id);
            if (eventDetails == null)
            {
                return HttpNotFound();
            }
            return View(eventDetails);
        }





        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditEvent(Event updatedEvent, HttpPostedFileBase ImageUrl)
        {
            CheckImage(ImageUrl);
            if (ModelState.IsValid)
            {
                // Posted values are copied onto the tracked entity, so only the listed fields
                // change, and ImageUrl keeps its old value unless a new file is uploaded.
                var eventDetails = db.Events.Find(updatedEvent.EventId);

                if (eventDetails == null)
                {
                    return HttpNotFound();
                }

                // Update event details
                eventDetails.Title = updatedEvent.Title;
                eventDetails.Description = updatedEvent.Description;
                eventDetails.Date = updatedEvent.Date;
                eventDetails.Location = updatedEvent.Location;
                eventDetails.AvailableSeats = updatedEvent.AvailableSeats;

                // Handle image upload (if provided)
                if (ImageUrl != null && ImageUrl.ContentLength > 0)
                {
                    var fileName = Guid.NewGuid() + Path.GetExtension(ImageUrl.FileName);
                    var path = Server.MapPath("~/Content/Image/");

                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    var filePath = Path.Combine(path, fileName);
                    ImageUrl.SaveAs(filePath);

                    // Set image URL
                    eventDetails.ImageUrl = "/Content/Image/" + fileName;
                }

                // Save changes to the database
                db.SaveChanges();
                TempData["EventUpdated"] = "Event updated successfully!";
                return RedirectToAction("ManageEvents", "Admin");
            }

            return View(updatedEvent);
        }

        // Delete Event
        public ActionResult DeleteEvent(int id)
        {
            var eventDetails = db.Events.Find(id);
            if (eventDetails == null)
            {
                return HttpNotFound();
            }
            return View(eventDetails);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteEventConfirmed(int id)
        {
            try
            {
                var eventDetails = db.Events.Find(id);
                if (eventDetails == null)
                {
                    return HttpNotFound();
                }

                // Remove related rows from the Registrations table
                var registrations = db.Registrations.Where(r => r.EventId == id).ToList();
                db.Registrations.RemoveRange(registrations);

                // Remove the event
                db.Events.Remove(eventDetails);
                db.SaveChanges();

                TempData["SuccessMessage"] = "Event deleted successfully!";
            }
            catch (Exception ex)
            {
                // Any exception, including one from SaveChanges, becomes a TempData message and
                // the action still redirects to the event list.
                TempData["ErrorMessage"] = "Error deleting the event: " + ex.Message;
            }

            return RedirectToAction("ManageEvents");
        }
        public ActionResult EventDetails(int id)
        {
            var eventDetails = db.Events.Find(id);
            if (eventDetails == null)
            {
                return HttpNotFound();
            }
            return View(eventDetails);
        }

        // Manage Users
        public ActionResult ManageUsers()
        {
            var users = db.Users.Where(u => u.Role == "User").ToList();
            return View(users);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteUser(int id)
        {
            var user = db.Users.Find(id);
            if (user != null)
            {
                // Give the user's seats back to their events
                foreach (var registration in db.Registrations.Include("Event").Where(r => r.UserId == id).ToList())
                {
                    registration.Event.AvailableSeats += registration.NumberOfSeats;
                    db.Registrations.Remove(registration);
                }
                db.Users.Remove(user);
                // One SaveChanges commits the seat increases, the registration removals and the
                // user removal together.
                db.SaveChanges();
                TempData["UserDeleted"] = "User deleted successfully!";
            }
            return RedirectToAction("ManageUsers");
        }


        // View Registered Events' page
        public ActionResult ViewRegisteredEvents()
        {
            // Loads each registration with its User and Event in the same query, so the view can
            // show names and titles without fetching them row by row.
            var registrations = db.Registrations
                .Include("User")  // Include User details
                .Include("Event") // Include Event details
                .ToList();
            return View(registrations);
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteRegistration(int id)
        {
            var registration = db.Registrations.Find(id);
            if (registration != null)
            {
                // Seats go back before the row is removed; for example, a 4-seat booking on an
                // event with 20 available leaves 24.
                registration.Event.AvailableSeats += registration.NumberOfSeats;
                db.Registrations.Remove(registration);
                db.SaveChanges();
                TempData["Message"] = "Registration deleted successfully.";
            }
            else
            {
                TempData["Error"] = "Registration not found.";
            }

            return RedirectToAction("ViewRegisteredEvents");
        }
    }
}
