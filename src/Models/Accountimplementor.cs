/*
 * Implements the account operations against the database, with each call opening its own context.
 * Login is an exact username and password match.
 */
using System.Linq;

namespace brirelio.Models
{
    public class Accountimplementor : AccountInterface
    {
        public bool logincheck(customer c)
        {
            mydbEntities2 db = new mydbEntities2();
            // Returns true when any customer row matches both fields, so duplicate rows still give
            // true.
            return db.customers.Any(x => x.username == c.username && x.password == c.password);
        }

        public void savesignup(customer c)
        {
            mydbEntities2 db = new mydbEntities2();
            db.customers.Add(c);
            db.SaveChanges();
        }

        public void saveadmin(admin a)
        {
            mydbEntities2 db = new mydbEntities2();
            db.admins.Add(a);
            db.SaveChanges();
        }
    }
}
