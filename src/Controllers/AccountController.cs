/*
 * Handles customer sign-up and login, admin creation, and logout. Login checks credentials through
 * the injected AccountInterface, stores the customer's username and CId in session, and clears the
 * admin keys. Other actions here and in CartController test the "emailuser" key to decide between
 * their own view and the home page. The JSON action reports whether an email is still free, and
 * logout deletes the customer's orders before clearing every session key.
 */
using brirelio.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

using System.Web;
using System.Web.Mvc;

namespace brirelio.Controllers
{
    public class AccountController : Controller
    {
       // GET: Account


        AccountInterface accint;
        public  AccountController(AccountInterface a)
        {
            accint = a;
        }
        public ActionResult login()
        {
            return View();
        }
        public ActionResult loginn(customer c)
        {
            if(accint.logincheck(c))
            {
                mydbEntities2 db = new mydbEntities2();
               // The row is looked up again only to get its CId; First throws if no customer has
               // that username.
               var user= db.customers.First(x => x.username == c.username);

                Session.Add("emailuser",  c.username);
                Session.Add("uid",  user.CId);
                // Nulling the admin keys "email" and "userid" makes admin actions fail their
                // session check after a customer logs in.
                Session.Add("email",  null);
                Session.Add("userid",null);
                Session.Add("cusid",user.CId);
                return RedirectToAction("GoHome");
            }
            else
            {
                
                return RedirectToAction("login");
                
                
            }

        }


        public ActionResult GoHome()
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

        public JsonResult CheckUserName()
        {
            
            mydbEntities2 db = new mydbEntities2();
            string email = Request["email"];
            List<customer> aa = db.customers.ToList();
            foreach (customer c in aa)
            {
                // Returns false as soon as any customer has the same email (exact, case-sensitive
                // match), so true means the address is unused; every customer row is loaded to
                // check.
                if (string.Equals(c.email, email))
                {


                    return Json(false, JsonRequestBehavior.AllowGet);
                }
            }
            return Json(true, JsonRequestBehavior.AllowGet);

        }

        public ActionResult signupcheck(customer c)
        {
            accint.savesignup(c);

            return RedirectToAction("login");

        }
        public ActionResult signup()
        {
            return View();
        }

        // Only a logged-in admin adds admins; the very first admin is added while there is none.
        bool MayAddAdmin()
        {
            // A fresh context is made per call, and because of short-circuiting the admins table
            // is queried only when no admin is logged in.
            return Session["email"] != null || !new mydbEntities2().admins.Any();
        }

        public ActionResult adminsignUp(admin a)
        {
            if (!MayAddAdmin())
            {
                return View("~/Views/Home/index.cshtml");
            }
            accint.saveadmin(a);
            return RedirectToAction("index", "Home");

        }

        public ActionResult Addadmin()
        {
            if (!MayAddAdmin())
            {
                return View("~/Views/Home/index.cshtml");
            }
            return View();
        }

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult logout()
        {
            mydbEntities2 db = new mydbEntities2();
            int? cusid = (int?)Session["cusid"];
            // Marks every order whose CId equals the session's customer id for deletion; the
            // single SaveChanges that follows removes them together.
            foreach(order o in db.orders.Where(x => x.CId == cusid))
            {
                db.orders.Remove(o);
            }
            db.SaveChanges();


            System.Web.Security.FormsAuthentication.SignOut();

            Session["emailuser"] = null;
            Session["uid"] = null;
            Session["email"] = null;
            Session["userid"] = null;
            Session["cusid"] = null;
            

            return View("~/Views/Home/index.cshtml");
        }

    }
}
