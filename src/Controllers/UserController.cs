/*
 * Shows the signed-in user's dashboard: the id that LoginController put in session selects the
 * User row and that user's registrations. Without a session id, the request is sent back to Login.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using EventManagementSystem.Models;

namespace EventManagementSystem.Controllers
{
    public class UserController : Controller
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

        // Current user's dashboard of registrations
        public ActionResult Dashboard()
        {
            if (Session["UserId"] == null)
            {
                return RedirectToAction("Login", "Login");
            }
            int userId = Convert.ToInt32(Session["UserId"]);

            // Include loads each registration's Event in the same query, so the view can read it.
            // Find gives null if the user row no longer exists.
            var model = new UserDashboardViewModel
            {
                User = db.Users.Find(userId),
                Registrations = db.Registrations.Include("Event").Where(r => r.UserId == userId).ToList()
            };
            return View(model);
        }
    }
}
