/*
 * Smallest user record kept per session: id and role.
 */
using WeltaTra.Domain.Models;

namespace WeltaTra.Web.Models
{
    public class UsuarioDaSessao
    {
        public int Id { get; set; }
        public TipoUsuario Master { get; set; }
    }
}
