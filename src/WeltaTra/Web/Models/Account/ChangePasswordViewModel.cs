/*
 * Request body for changing a password: the current one and the new one.
 */
namespace WeltaTra.Web.Models.Account
{
    public class ChangePasswordViewModel
    {
        public string SenhaAtual { get; set; }
        public string NovaSenha { get; set; }
    }
}
