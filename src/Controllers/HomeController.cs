/*
 * Serves the home page by rendering the default view for Index.
 */
using System.Web.Mvc;

namespace brirelio.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
    }
}
