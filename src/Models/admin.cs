/*
 * Admin account row with a key and the credentials compared at admin login.
 */
using System.ComponentModel.DataAnnotations;

namespace brirelio.Models
{
    public class admin
    {
        [Key]
        public int AId { get; set; }
        public string username { get; set; }
        public string password { get; set; }
    }
}
