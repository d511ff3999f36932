/*
 * Groups notification kinds into alerts and notices, numbered from 1.
 */
namespace WeltaTra.Domain.Enums
{
    public enum GrupoNotificacao
    {
        Alerta = 1,
        Avisos = 2
    }
}
