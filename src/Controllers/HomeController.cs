/*
 * Shows the home page with up to six upcoming events, soonest first, passed to the view through
 * ViewBag rather than as its model.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace EventManagementSystem.Controllers
{
    public class HomeController : Controller
    {
        Models.EventManagementDBEntities1 db = new Models.EventManagementDBEntities1();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }
        public ActionResult Index()
        {
            // Compares the full date and time with DateTime.Now, so an event at 09:00 today drops
            // out once it is 14:00; Take(6) after OrderBy keeps the six soonest.
            var upcomingEvents = db.Events
        .Where(e => e.Date >= DateTime.Now) // Ensure date is compared correctly
        .OrderBy(e => e.Date) // Order by Date
        .Take(6) // Limit the result set
        .ToList(); // Materialize the result

            ViewBag.UpcomingEvents = upcomingEvents;
            return View();
        }
    }
}
