/*
 * User data mapped both ways with Usuario; Senha is declared here but the mapper never copies it.
 */
using WeltaTra.Domain.Models;

namespace WeltaTra.Web.Models
{
    public class UsuarioViewModel
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public string Email { get; set; }
        public string Senha { get; set; }
        public string Documento { get; set; }
        public TipoUsuario Master { get; set; }
    }
}
