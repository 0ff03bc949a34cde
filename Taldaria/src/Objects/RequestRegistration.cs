/*
 * Holds a person's registration details as strings. None is initialized, so each stays null until
 * set.
 */
namespace Taldaria.Objects
{
    public class RequestRegistration
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string MobileNo { get; set; }
        public string Password { get; set; }
        public RequestRegistration()
        {

        }
    }
}
