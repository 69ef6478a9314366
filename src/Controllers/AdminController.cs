/*
 * Serves the admin side: login, plus listing, adding, updating, deleting and searching products.
 * Login checks credentials through the injected AdminInterface and stores the admin's username and
 * AId in session under "email" and "userid". Most other actions show their view only when "email"
 * is set and fall back to the home page otherwise. Product reads and writes go either through
 * AdminInterface or through a new mydbEntities2 context created inside the action. Updating takes
 * two steps: Update loads a product into ViewBag for the form, and Update1 applies the posted
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data.Entity;

using System.IO;
using brirelio.Models;
namespace brirelio.Controllers
{
    public class AdminController : Controller
    {
        // GET: Admin

        AdminInterface adminint;
        public AdminController(AdminInterface a)
        {
            adminint = a;
        }
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult login()
        {
            return View();
        }

        public ActionResult loginn(admin a)
        {
            if (adminint.chklogin(a))
            {
                mydbEntities2 db = new mydbEntities2();
                var user = db.admins.First(x => x.username == a.username);

                 Session.Add("email", a.username);
                 Session.Add("userid", user.AId);
                 // Clearing the customer keys stops customer-only pages from treating this session
                 // as a logged-in customer; "cusid" keeps whatever value it had.
                 Session.Add("emailuser", null);
                 Session.Add("uid", null);

                 return RedirectToAction("index");
            }

                return RedirectToAction("login");

        }
        public ActionResult viewallproducts()
        {
            object a = Session["email"];

            if (a != null)
            {
                ViewBag.Products = adminint.showproducts();
                return View();
            }
            else
            {
                return View("~/Views/Home/index.cshtml");

            }

        }

        public ActionResult DelProducts()
        {
            object a = Session["email"];

            if (a != null)
            {
                mydbEntities2 db = new mydbEntities2();
                return View(db.products.ToList());
            }
            else
            {
                return View("~/Views/Home/index.cshtml");

            }

        }
        public ActionResult UPdateProducts()
        {
            object a = Session["email"];

            if (a != null)
            {
                mydbEntities2 db = new mydbEntities2();
                return View(db.products.ToList());
            }
            else
            {
                return View("~/Views/Home/index.cshtml");

            }

        }

        public ActionResult saveprod(HttpPostedFileBase file)
        {
            if (Session["email"] == null)
            {
                return View("~/Views/Home/index.cshtml");
            }
            mydbEntities2 db = new mydbEntities2();
            product p = new product();

            // All fields are taken from the form as raw strings, and quantity and price are
            // assigned as text without parsing.
            p.productname = Request["productname"];
            p.quantity = Request["quantity"];
            p.price = Request["price"];
            // imagepath starts from the "file" form value and is replaced by the uploaded file's
            // name only when a non-empty file arrives.
            p.imagepath = Request["file"];
            if (file != null && file.ContentLength > 0)
            {
                p.imagepath = file.FileName;

                var fileName = Path.GetFileName(file.FileName);
                // The extension check ignores case, so "Shoe.PNG" passes. "shoe.bmp", or a name
                // with no extension, is rejected: the Add_Product view is shown with ViewBag.Error
                // and nothing is saved.
                if (!new[] { ".jpg", ".jpeg", ".png", ".gif" }.Contains(Path.GetExtension(fileName).ToLowerInvariant()))
                {
                    ViewBag.Error = "The picture must be a .jpg, .jpeg, .png or .gif file.";
                    return View("Add_Product");
                }
                // The file is written under ~/Uploads/images using only the last segment of its
                // name, and this happens before savepro, so a failed write means the product is
                // not saved.
                var path = Path.Combine(Server.MapPath("~/Uploads/images"), fileName);
                file.SaveAs(path);
            }



            adminint.savepro(p);

            // Renders the index view directly instead of redirecting.
            return View("index");
        }
        public ActionResult Add_Product()
        {
            object a = Session["email"];

            if (a != null)
            {
                return View();
            }
            else
            {
                return View("~/Views/Home/index.cshtml");

            }
        }
       
        public ActionResult DeleteItem1()
        {
            object a = Session["email"];

            if (a != null)
            {
                // Convert.ToInt32 turns a missing id into 0, while non-numeric text throws.
                // SingleOrDefault gives null when nothing matches, which is answered with 404, and
                // throws if several products share the id.
                int d = Convert.ToInt32(Request["id"]);
                mydbEntities2 dd = new mydbEntities2();
                product pp = dd.products.Where(x => x.PId == d).SingleOrDefault();
                if (pp == null)
                {
                    return HttpNotFound();
                }
                dd.products.Remove(pp);
                dd.SaveChanges();

                return RedirectToAction("index");
            }
            else
            {
                return View("~/Views/Home/index.cshtml");

            }
        }
        
        public ActionResult Update()
        {
            object a = Session["email"];

            if (a != null)
            {
                mydbEntities2 dd = new mydbEntities2();
                // Unlike DeleteItem1, int.Parse throws when id is missing as well as when it is
                // not a number.
                int p = int.Parse(Request["id"]);
                product pd = dd.products.Where(x => x.PId == p).SingleOrDefault();
                if (pd == null)
                {
                    return HttpNotFound();
                }
                ViewBag.Product = pd;
                return View();
            }
            else {
                return View("~/Views/Home/index.cshtml");

            }
        }


        [HttpPost]
        public ActionResult Update1()
        {
             
            if (Session["email"] == null)
            {
                return View("~/Views/Home/index.cshtml");
            }
            int p =int.Parse( Request["id"]);
            string name = Request["productname"];
            string q = Request["quantity"];
            string price = Request["price"];
            mydbEntities2 db = new mydbEntities2();
            // The product comes from this context and is tracked, so assigning its fields and
            // calling SaveChanges writes an update without an explicit attach.
            product pd = db.products.Where(m => m.PId == p).SingleOrDefault();
            if (pd == null)
            {
                return HttpNotFound();
            }
            pd.productname = name;
            pd.price = price;
            pd.quantity = q;
            db.SaveChanges();
            return RedirectToAction("index");
        }
        public ActionResult search()
        {
            return View();
        }
        

        public  ActionResult Search_Product()
        {
            object a = Session["email"];

            if (a != null)
            {
                string searchitem = Request["search"];

                mydbEntities2 db = new mydbEntities2();

           


                List<product> aa = db.products.ToList();
                List<product> cc = new List<product>();
                foreach (product p in aa)
                {
                    // Matching is exact and case-sensitive over every product loaded into memory:
                    // searching "Lamp" finds "Lamp" but not "lamp" or "Desk Lamp".
                    if (p.productname.Equals(searchitem))


                    {
                        cc.Add(p);

                    }
                }
                ViewBag.Products = cc;

                // No match shows the NoSearch view; otherwise SearchAll lists the matches from
                // ViewBag.Products.
                if (cc.Count == 0)
                {
                    return View("NoSearch");
                }
                else
                    return View("SearchAll");
            }
            else
            {
                return View("~/Views/Home/index.cshtml");

            }



        }

        public ActionResult SearchAll()
        {
            return View();
        }

        public ActionResult Gallery()
        {
            object a = Session["email"];

            if (a!=null)
            {
                ViewBag.Products = adminint.showgallery();
                return View();
            }
            else
            {
                return View("~/Views/Home/index.cshtml");

            }


        }

        /// <summary>
        /// Reports false when a product with exactly this name exists and true otherwise; like
        /// CheckUserName, it needs no session.
        /// </summary>
        public JsonResult searchbyName()
        {

            mydbEntities2 db = new mydbEntities2();
            List<product> aa = db.products.ToList();
            string name = Request["productname"];

            foreach (product p in aa)
            {
                if (string.Equals(p.productname, name))
                {
                   

                    return Json(false, JsonRequestBehavior.AllowGet);
                }
            }
            return Json(true, JsonRequestBehavior.AllowGet);
        }
    }
}
