/*
 * Notification as returned to callers, mapped from Notificacao without its elderly-person link.
 */
using System;
using WeltaTra.Domain.Enums;

namespace WeltaTra.Domain.Dto
{
    public class NotificacaoDto
    {
        public int Id { get; set; }
        public TipoDeNotificacao Tipo { get; set; }
        public DateTime Data { get; set; }
        public string Texto { get; set; }
    }
}
