/*
 * Serves notificações for idosos in three ways: a filtered, paged list with display fields, a
 * paged history of one notification type for one idoso, and an idoso's name with the phone and
 * IMEI of its first pulseira. The list starts from a permission predicate built from the session
 * user. Each optional filter field then adds a Where clause only when it is set. The alert types
 * are spelled out twice, once to filter by group and once to label results, so both lists must
 * hold the same members.
 */
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Enums;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web.Http;
using WeltaTra.Domain.Helpers;
using WeltaTra.Domain.Models;
using WeltaTra.Web.Models;
using WeltaTra.Web.Models.Filter;
using IronBug.Helpers;
using IronBug.Pagination;

namespace WeltaTra.Web.Api
{
    [RoutePrefix("api/Notificacoes/{id?}")]
    public class NotificacoesController : BaseApiController
    {   
        private readonly IWeltaTraContext _context;     

        public NotificacoesController(IWeltaTraContext context)
        {
            _context = context;           

        }

        [HttpGet]
        [Route]
        public IHttpActionResult List([FromUri] NotificacaoFilter filter)
        {
            #region Consulta

            // The session user's VerificaPermissaoNotificacao supplies the base predicate, and
            // every later filter narrows it.
            var qNotificacoes = _context.Notificacoes.AsNoTracking().Where(_UsuarioSessao.VerificaPermissaoNotificacao());            

            #endregion

            #region Filtros

            if (filter.GrupoNotificacao.HasValue)
            {
                // Alerta selects the four Alerta_ types; any other group value selects the three
                // Aviso_ types. Contains over this in-memory list is turned into an IN test in the
                // query.
                var tipoDeNotificacao = filter.GrupoNotificacao == GrupoNotificacao.Alerta ?
                     new List<TipoDeNotificacao>() { TipoDeNotificacao.Alerta_Angustia, TipoDeNotificacao.Alerta_Bateu_Forte, TipoDeNotificacao.Alerta_Queda, TipoDeNotificacao.Alerta_Sem_Movimento } :                     new List<TipoDeNotificacao>() { TipoDeNotificacao.Aviso_Estar_Longe, TipoDeNotificacao.Aviso_Loguei, TipoDeNotificacao.Aviso_Sair_Muito_Perto };

                qNotificacoes = qNotificacoes.Where(x => tipoDeNotificacao.Contains(x.Tipo));
            }
            if (filter.IdosoId.HasValue)
            {
                qNotificacoes = qNotificacoes.Where(x => x.IdIdoso == filter.IdosoId);
            }
            if (filter.TipoDeNotificacao.HasValue)
            {
                qNotificacoes = qNotificacoes.Where(x => x.Tipo == filter.TipoDeNotificacao);
            }
            if (!string.IsNullOrEmpty(filter.EmpresaNome))
            {
                // The name filters follow Idoso, then Cliente, then Empresa, and match any
                // substring.
                qNotificacoes = qNotificacoes.Where(x => x.Idoso.Cliente.Empresa.Nome.Contains(filter.EmpresaNome));
            }
            if (!string.IsNullOrEmpty(filter.ClienteNome))
            {
                qNotificacoes = qNotificacoes.Where(x => x.Idoso.Cliente.Nome.Contains(filter.ClienteNome));
            }
            if (!string.IsNullOrEmpty(filter.IdosoNome))
            {
                qNotificacoes = qNotificacoes.Where(x => x.Idoso.Nome.Contains(filter.IdosoNome));
            }

            if (filter.Data.HasValue)
            {
                // A time other than midnight matches to the minute, and a bare date matches the
                // whole day; a time with only seconds, such as 00:00:30, still counts as a bare
                // date.
                if (filter.Data.Value.Hour > 0 || filter.Data.Value.Minute > 0)
                {
                    // A difference of zero minutes already means zero hours, so rows in the same
                    // minute as the filter match, whatever their seconds.
                    qNotificacoes = qNotificacoes.Where(x => DbFunctions.DiffHours(x.Data, filter.Data) == 0 && DbFunctions.DiffMinutes(x.Data, filter.Data) == 0);
                }
                else
                {
                    // TruncateTime drops each row's time, so every row on the filter's day matches
                    // the midnight value.
                    qNotificacoes = qNotificacoes.Where(x => DbFunctions.TruncateTime(x.Data) == filter.Data);
                }
            }
            

            #endregion

            var paginacao = qNotificacoes.Paginate(filter);
            paginacao.AddSorterField<DateTime>(q => q.Data);
            // Names are flattened from the navigation chain; ToList loads the page into memory so
            // the next step can run plain C#.
            var notificacoes = paginacao.Select(src => new NotificacaoViewModel()
            {                
                Tipo = src.Tipo,
                NomeIdoso = src.Idoso.Nome,
                Cliente = src.Idoso.Cliente.Nome,
                Empresa = src.Idoso.Cliente.Empresa.Nome,
                Data = src.Data,
                IdosoId = src.IdIdoso,
                Texto = src.Texto
                
            }).ToList();
            // This must list the same four types as the group filter above, or labels and
            // filtering would disagree.
            List<TipoDeNotificacao> alerta = new List<TipoDeNotificacao>() { TipoDeNotificacao.Alerta_Angustia, TipoDeNotificacao.Alerta_Bateu_Forte, TipoDeNotificacao.Alerta_Queda, TipoDeNotificacao.Alerta_Sem_Movimento };
            notificacoes.ForEach(x =>
            {
                // Runs in memory, after loading, on each view model.
                x.TipoDescricao = x.Tipo.ToDescriptionString();
                // Any type not in the alert list is labelled Avisos.
                x.GrupoNotificacao = alerta.Contains(x.Tipo) ? GrupoNotificacao.Alerta : GrupoNotificacao.Avisos;
            });

            return Success(new { list = notificacoes, total = paginacao.Total });
        }

            [HttpGet]
            [Route("~/api/Notificacoes/ListarHistorico")]
            public IHttpActionResult ListarHistorico([FromUri] NotificacaoFilter filter)
            {
            // The history page size is always 12, whatever the request asks for.
            filter.ItemsPerPage = 12;
            #region Consulta

            // The history covers one idoso and one notification type, both taken from the filter.
            var qNotificacoes = _context.Notificacoes.AsNoTracking().Where(x => x.IdIdoso == filter.IdosoId && x.Tipo == filter.TipoDeNotificacao);
                // Search does double duty: text that parses as a date matches rows on that day,
                // and any other text is matched as a substring of Texto.
                var data = filter.Search.ToDateTimeOrNull();

                if (!String.IsNullOrEmpty(filter.Search) && data.HasValue)
                    qNotificacoes = qNotificacoes.Where(x => DbFunctions.TruncateTime(x.Data) == data);

                if (!String.IsNullOrEmpty(filter.Search) && !data.HasValue)
                    qNotificacoes = qNotificacoes.Where(x => x.Texto.Contains(filter.Search));

                #endregion
                var paginacao = qNotificacoes.Paginate(filter);
            paginacao.AddSorterField<DateTime>(q => q.Data);
            return Page<NotificacaoDto>(paginacao, false);
            }


        [HttpGet]
        [Route("~/api/Notificacoes/Idoso")]
        public IHttpActionResult GetIdoso([FromUri] NotificacaoFilter filter)
        {
            // Telefone and Imei come from the idoso's first pulseira; the model is null when no
            // idoso has the given id.
            var pulseira = _context.Idosos.AsNoTracking().Where(x => x.Id == filter.IdosoId)
                .Select(q=> new IdosoPulseiraViewModel()
            {
                Nome = q.Nome,
                Telefone = q.Pulseiras.FirstOrDefault().Telefone,
                Imei = q.Pulseiras.FirstOrDefault().Imei
            }).FirstOrDefault();
            

            return Success(new { model = pulseira});
        }
    }
}
