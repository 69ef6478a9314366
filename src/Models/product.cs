/*
 * Product row. Quantity and price are stored as strings, and imagepath is the field the gallery
 * filters on.
 */
using System.ComponentModel.DataAnnotations;

namespace brirelio.Models
{
    public class product
    {
        [Key]
        public int PId { get; set; }
        public string productname { get; set; }
        public string quantity { get; set; }
        public string price { get; set; }
        public string imagepath { get; set; }
    }
}
