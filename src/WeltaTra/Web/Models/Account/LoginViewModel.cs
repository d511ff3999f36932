/*
 * Login request body with email and password.
 */
namespace WeltaTra.Web.Models.Account
{
    public class LoginViewModel
    {
        public string Email { get; set; }
        public string Senha { get; set; }
    }
}
