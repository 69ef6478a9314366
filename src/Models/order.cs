/*
 * Order row linking an order key to a customer key.
 */
using System.ComponentModel.DataAnnotations;

namespace brirelio.Models
{
    public class order
    {
        [Key]
        public int OId { get; set; }
        public int CId { get; set; }
    }
}
