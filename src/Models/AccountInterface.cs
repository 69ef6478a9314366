/*
 * Declares the customer login check and the saves for customer and admin sign-ups.
 */
namespace brirelio.Models
{
    public interface AccountInterface
    {
        bool logincheck(customer c);
        void savesignup(customer c);
        void saveadmin(admin a);
    }
}
