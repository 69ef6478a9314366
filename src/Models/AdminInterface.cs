/*
 * Declares the admin login check and the product listing, saving and gallery operations.
 */
using System.Collections.Generic;

namespace brirelio.Models
{
    public interface AdminInterface
    {
        bool chklogin(admin a);
        List<product> showproducts();
        void savepro(product p);
        List<product> showgallery();
    }
}
