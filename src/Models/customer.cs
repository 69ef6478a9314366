/*
 * Customer account row: the key CId, plus the username, email and password used at sign-up and
 * login.
 */
using System.ComponentModel.DataAnnotations;

namespace brirelio.Models
{
    public class customer
    {
        [Key]
        public int CId { get; set; }
        public string username { get; set; }
        public string email { get; set; }
        public string password { get; set; }
    }
}
