/*
 * Request body naming a user by document and email to recover access.
 */
namespace WeltaTra.Web.Models.Account
{
    public class ForgotPasswordViewModel
    {
        public string Documento { get; set; }
        public string Email { get; set; }
    }
}
