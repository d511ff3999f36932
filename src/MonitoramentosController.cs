/*
 * Serves Monitoramentos readings for the Idoso that owns a Pulseira id. List pages them within an
 * optional inclusive date range. Graficos returns the whole range unpaged, ordered by Data, and
 * caps the range at 30 days. It sends the readings together with the Configuracao for the filter's
 * IdIdoso, falling back to the row with a null IdIdoso and then to an empty default.
 */
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Models;
using WeltaTra.Web.Models.Filter;
using IronBug.Pagination;
using System.Data.Entity;
using System.Linq;
using System.Web.Http;

namespace WeltaTra.Web.Api
{
    [RoutePrefix("api/Monitoramentos")]
    public class MonitoramentosController : BaseApiController
    {
        private readonly IWeltaTraContext _context;

        public MonitoramentosController(IWeltaTraContext context)
        {
            _context = context;
        }

        [HttpGet]
        [Route]
        public IHttpActionResult List([FromUri]PulseiraFilter filter)
        {
            var query = _context.Monitoramentos.AsNoTracking().Where(q => q.Idoso.Pulseiras.Any(x => x.Id == filter.IdPulseira));

            if (filter.DataInicial.HasValue)
            {
                query = query.Where(q => q.Data >= filter.DataInicial);
            }

            if (filter.DataFinal.HasValue)
            {
                query = query.Where(q => q.Data <= filter.DataFinal);
            }

            var paginacao = query.Paginate(filter).AddSorterField(q => q.Data);
            // Only the date and the four reading fields are sent for each row of the page.
            var lista = paginacao.Select(q => new { q.Data, q.FrequenciaCardiaca, q.Sistolica, q.Diastolica, q.Saturacao });

            return Success(new { lista, paginacao.Total });
        }

        [HttpGet]
        [Route("~/api/Monitoramentos/chats")]
        public IHttpActionResult Graficos([FromUri]PulseiraFilter filter)
        {
            // The cap is compared with fractional days: 30.5 days is rejected, while exactly 30
            // days passes.
            var periodoMaximo = 30;

            // Intervalo returns 0 when either date is missing, so an open-ended range passes this
            // check.
            if (Intervalo(filter) > periodoMaximo)
            {
                return BadRequest($"O periodo informado não poderá ser maior que {periodoMaximo} dias. Informe datas no intervalo de até  {periodoMaximo} dias.");
            }

            var query = _context.Monitoramentos.AsNoTracking().Where(q => q.Idoso.Pulseiras.Any(x => x.Id == filter.IdPulseira));

            if (filter.DataInicial.HasValue)
            {
                query = query.Where(q => q.Data >= filter.DataInicial);
            }

            if (filter.DataFinal.HasValue)
            {
                query = query.Where(q => q.Data <= filter.DataFinal);
            }

            // ToList runs the query first, so the ordering by Data happens in memory on the
            // projected rows.
            var lista = query.Select(q => new { q.Data, q.FrequenciaCardiaca, q.Sistolica, q.Diastolica, q.Saturacao }).ToList().OrderBy(x => x.Data);

            // The configuration is looked up by filter.IdIdoso, which is independent of the
            // IdPulseira used for the readings.
            var configuracao = _context.Configuracoes.AsNoTracking().FirstOrDefault(q => q.IdIdoso == filter.IdIdoso);
            // A missing row, or one with Id 0, falls back to the row with a null IdIdoso and then
            // to a new Configuracao, so configuracao is never null in the reply.
            if (configuracao == null || configuracao.Id == 0)
            {
                configuracao = _context.Configuracoes.AsNoTracking().FirstOrDefault(q => q.IdIdoso == null) ?? new Configuracao();
            }

            return Success(new
            {
                chartData = lista,
                configuracao
            });
        }

        private double Intervalo(PulseiraFilter filter)
        {
            // Subtracting nullable dates yields null when either date is null, and ?? turns that
            // into 0. For example, day 1 to day 11 gives 10, and a DataFinal before DataInicial
            // gives a negative value.
            return (filter.DataFinal - filter.DataInicial)?.TotalDays ?? 0;
        }
    }
}
