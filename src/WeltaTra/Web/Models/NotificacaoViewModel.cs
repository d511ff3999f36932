using System;
using WeltaTra.Domain.Enums;

namespace WeltaTra.Web.Models
{
    /// <summary>
    /// Notification row for display, flattened with its group, label, person, client and company
    /// names; no map in WebApiConfig targets it.
    /// </summary>
    public class NotificacaoViewModel
    {
        public TipoDeNotificacao Tipo { get; set; }
        public string TipoDescricao { get; set; }
        public GrupoNotificacao GrupoNotificacao { get; set; }
        public string NomeIdoso { get; set; }
        public string Cliente { get; set; }
        public string Empresa { get; set; }
        public DateTime Data { get; set; }
        public int? IdosoId { get; set; }
        public string Texto { get; set; }
    }
}
