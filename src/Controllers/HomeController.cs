/*
 * Serves the default Index view, and only to signed-in users; anonymous requests fail the
 * Authorize check.
 */
using System.Web.Mvc;

namespace AlvoFen.Controllers
{
    [Authorize]
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
    }
}
