/*
 * Entity Framework context over the admins, customers, products and orders tables.
 */
using System.Data.Entity;

namespace brirelio.Models
{
    public class mydbEntities2 : DbContext
    {
        /// <summary>
        /// Reads its connection settings from the configuration entry named mydbEntities2.
        /// </summary>
        public mydbEntities2() : base("name=mydbEntities2")
        {
        }

        public DbSet<admin> admins { get; set; }
        public DbSet<customer> customers { get; set; }
        public DbSet<product> products { get; set; }
        public DbSet<order> orders { get; set; }
    }
}
