/*
 * Implements admin login, the product list, product saving and the gallery query. Each call opens
 * its own database context and returns materialized lists.
 */
using System.Collections.Generic;
using System.Linq;

namespace brirelio.Models
{
    public class AdminImpelmentor : AdminInterface
    {
        public bool chklogin(admin a)
        {
            mydbEntities2 db = new mydbEntities2();
            return db.admins.Any(x => x.username == a.username && x.password == a.password);
        }

        public List<product> showproducts()
        {
            mydbEntities2 db = new mydbEntities2();
            return db.products.ToList();
        }

        public void savepro(product p)
        {
            mydbEntities2 db = new mydbEntities2();
            db.products.Add(p);
            db.SaveChanges();
        }

        public List<product> showgallery()
        {
            mydbEntities2 db = new mydbEntities2();
            // Keeps only products whose image path is neither null nor empty, so products saved
            // without a picture never reach the gallery.
            return db.products.Where(x => x.imagepath != null && x.imagepath != "").ToList();
        }
    }
}
