/*
 * Paged notification query filter built on QueryFilter; each criterion is nullable or a string,
 * covering group, kind, elderly person id, company, client and person names, and a date.
 */
using System;
using IronBug.Pagination;
using WeltaTra.Domain.Enums;

namespace WeltaTra.Web.Models.Filter
{
    public class NotificacaoFilter : QueryFilter
    {
        public GrupoNotificacao? GrupoNotificacao { get; set; }
        public TipoDeNotificacao? TipoDeNotificacao { get; set; }
        public int? IdosoId { get; set; }
        public string EmpresaNome { get; set; }
        public string ClienteNome { get; set; }
        public string IdosoNome { get; set; }
        public DateTime? Data { get; set; }
    }
}
