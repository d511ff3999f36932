/*
 * Notification kinds with Portuguese display labels in Description; the Alerta_ names hold 1 to 4
 * and the Aviso_ names 5 to 7, and Notificacao stores the number, so renumbering changes saved
 * rows.
 */
using System.ComponentModel;

namespace WeltaTra.Domain.Enums
{
    public enum TipoDeNotificacao
    {
        [Description("Angústia")]
        Alerta_Angustia = 1,
        [Description("Batimento forte")]
        Alerta_Bateu_Forte = 2,
        [Description("Queda")]
        Alerta_Queda = 3,
        [Description("Sem movimento")]
        Alerta_Sem_Movimento = 4,
        [Description("Está longe")]
        Aviso_Estar_Longe = 5,
        [Description("Pulseira conectada")]
        Aviso_Loguei = 6,
        [Description("Saiu de muito perto")]
        Aviso_Sair_Muito_Perto = 7
    }
}
