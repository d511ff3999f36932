/*
 * Reads and saves a single configuration record over HTTP. Get returns the row whose IdIdoso is
 * null, or a new empty Configuracao when there is no such row, mapped to a view model. Save maps
 * the posted view model back to the entity and upserts it.
 */
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Models;
using WeltaTra.Web.Models;
using IronBug.Mappers;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Web.Http;

namespace WeltaTra.Web.Api
{
    [RoutePrefix("api/Configuracoes/{id?}")]
    public class ConfiguracoesController : BaseApiController
    {
        private readonly IWeltaTraContext _context;

        public ConfiguracoesController(IWeltaTraContext context)
        {
            _context = context;
        }

        [HttpGet]
        [Route]
        public IHttpActionResult Get(int id)
        {
            // Falling back to a default-constructed Configuracao means the mapper always gets a
            // non-null source.
            return Map<ConfiguracaoViewModel>(_context.Configuracoes.AsNoTracking().FirstOrDefault(q => q.IdIdoso == null) ?? new Configuracao());
        }

        [HttpPost]
        [Route]
        public IHttpActionResult Save([FromBody]ConfiguracaoViewModel viewModel)
        {
            var configuracao = AutoMapperHelper.Map(viewModel).To<Configuracao>();

            // AddOrUpdate matches on the entity key: it inserts when no row has the mapped Id and
            // updates the row otherwise.
            _context.Configuracoes.AddOrUpdate(configuracao);
            _context.SaveChanges();

            return Success("Configuração salva com sucesso");
        }
    }

}
