/*
 * Lists the Localizacoes of the Idoso that owns a given Pulseira id, optionally bounded by an
 * inclusive date range. The result is one page projected to the dates and coordinates, together
 * with the total count from the paginated query.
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
    [RoutePrefix("api/Localizacoes")]
    public class LocalizacoesController : BaseApiController
    {
        private readonly IWeltaTraContext _context;

        public LocalizacoesController(IWeltaTraContext context)
        {
            _context = context;
        }

        [HttpGet]
        [Route]
        public IHttpActionResult List([FromUri]PulseiraFilter filter)
        {
            // A location matches when its Idoso has any Pulseira with the requested id, so every
            // location of that Idoso qualifies, not only those tied to that Pulseira.
            var query = _context.Localizacoes.AsNoTracking().Where(q => q.Idoso.Pulseiras.Any(x => x.Id == filter.IdPulseira));

            if (filter.DataInicial.HasValue)
            {
                // Each bound is applied only when it is set, so a missing bound leaves that side
                // of the range open.
                query = query.Where(q => q.Data >= filter.DataInicial);
            }

            if (filter.DataFinal.HasValue)
            {
                query = query.Where(q => q.Data <= filter.DataFinal);
            }

            var paginacao = query.Paginate(filter).AddSorterField(q => q.Data);
            // The projection limits each row to these four fields, and Total comes from the same
            // paginated result.
            var lista = paginacao.Select(q => new { q.Data, q.Latitude, q.Longitude, q.DataAparelho });

            return Success(new { lista, paginacao.Total });
        }
    }
}
