/*
 * Shows the checkout and shopping cart pages only to a logged-in customer, detected by the
 * "emailuser" session key that AccountController sets at login; otherwise the home page is shown,
 * while Index has no check.
 */
using brirelio.Models;
using System;
using System.Data.Entity;

using System.Web;
using System.Web.Mvc;

namespace brirelio.Controllers
{
    public class CartController : Controller
    {
        // GET: Cart
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult checkout()
        {
            object a = Session["emailuser"];
            if (a != null)
            {
                return View();
            }
            else
            {
                return View("~/Views/Home/index.cshtml");
            }
        }
        
        public ActionResult shoppingcart()
        {
            object a = Session["emailuser"];
            if (a != null)
            {
                return View();
            }
            else
            {
                return View("~/Views/Home/index.cshtml");
            }
        }
    }
}
