/*
 * Signs users in. The posted email and password must both match one Users row. On success the
 * user's id and role go into session state, then Admin-role users are redirected to the Admin
 * controller's Dashboard and everyone else to the User controller's Dashboard.
 */
using System.Linq;
using System.Web.Mvc;
using EventManagementSystem.Models;

namespace EventManagementSystem.Controllers
{
    public class LoginController : Controller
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

        public ActionResult Login()
        {
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Login(string email, string password)
        {
            var user = db.Users.FirstOrDefault(u => u.Email == email && u.Password == password);
            if (user == null)
            {
                ViewBag.Error = "Invalid email or password.";
                return View();
            }

            // UserController.Dashboard treats a missing UserId here as signed out.
            Session["UserId"] = user.UserId;
            Session["Role"] = user.Role;
            if (user.Role == "Admin")
            {
                return RedirectToAction("Dashboard", "Admin");
            }
            return RedirectToAction("Dashboard", "User");
        }
    }
}
