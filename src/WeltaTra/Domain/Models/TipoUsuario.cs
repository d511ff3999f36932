/*
 * User roles; without explicit values Aplicativo is 0, Empresa 1 and Administrador 2.
 */
namespace WeltaTra.Domain.Models
{
    public enum TipoUsuario
    {
        Aplicativo,
        Empresa,
        Administrador
    }
}
