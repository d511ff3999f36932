/*
 * Web API endpoints for Pulseira records: create or update, soft delete, read one, list
 * non-deleted ones with search and paging, and send configuration or reset commands to an external
 * service. The service's base address comes from the UrlApi app setting. Both command endpoints
 * call that service first and change the database only after it answers with a success status. If
 * the call fails, the stored record is left as it was.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;

using WeltaTra.Domain.Context;
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Enums;

using AutoMapper.QueryableExtensions;
using Newtonsoft.Json;
using System.Data.Entity.Migrations;
using System.Data.Entity;
using IronBug.Mappers;
using IronBug.Pagination;
using WeltaTra.Domain.Models;

using static WeltaTra.Domain.Helpers.ExtendsMetods;
using static WeltaTra.Web.Services.SessionFactory;
using WeltaTra.Web.Models;

namespace WeltaTra.Web.Api
{
    [RoutePrefix("api/Pulseiras/{id?}")]
    public class PulseirasController : BaseApiController
    {
        private readonly IWeltaTraContext _context;
        /// <summary>
        /// Read once for each controller instance. The command endpoints append their paths to it,
        /// so a missing key leaves only the relative path.
        /// </summary>
        private readonly string _urlApi = ConfigurationManager.AppSettings["UrlApi"];

        public PulseirasController(IWeltaTraContext context)
        {
            _context = context;
        }

        [HttpPost, Route]
        public IHttpActionResult Save([FromBody]PulseiraDto viewModel)
        {

            // The mapped Id decides what AddOrUpdate does: a key that matches an existing row
            // updates it, and any other key inserts a new row.
            var entidade = AutoMapperHelper.Map<PulseiraDto>(viewModel)
                .To<Pulseira>();

            // For a new row with a generated key, SaveChanges fills entidade.Id, which is then
            // returned to the caller.
            _context.Pulseiras.AddOrUpdate(entidade);
            _context.SaveChanges();

            return Success("Pulseira salva com sucesso", entidade.Id);
        }

        [HttpDelete, Route]
        public IHttpActionResult Remove(int id)
        {
            var entidade = _context.Pulseiras.Find(id);

            if (entidade == null)
                return NotFound();

            // Soft delete: the row stays in the database, and the Excluido flag hides it from
            // ListarDisponiveis.
            entidade.Excluido = true;

            // Clears the linked Idoso's IdPulseira so it no longer points at the deleted record.
            // Both changes are written by the single SaveChanges below.
            if (entidade.IdIdoso != null)
                entidade.Idoso.IdPulseira = null;

            _context.SaveChanges();

            return Success("Pulseira removida com sucesso");
        }


        [HttpGet, Route]
        public IHttpActionResult Get(int id)
        {
            // Read-only lookup; if no row has this id, null is passed on to Map.
            var pulseira = _context.Pulseiras
                .AsNoTracking()
                .FirstOrDefault(x => x.Id == id);

            return Map<PulseiraDto>(pulseira);
        }

        [HttpGet, Route("~/api/Pulseiras/ListarDisponiveis")]
        public IHttpActionResult ListarDisponiveis([FromUri]QueryFilter filter)
        {
            var query = _context.Pulseiras
                .AsNoTracking()
                .Where(q => !q.Excluido);

            // Blank searches skip filtering. Otherwise a row matches when either Telefone or Imei
            // contains the text, so "123" finds either field.
            if (!string.IsNullOrWhiteSpace(filter.Search))
            {
                query = query.Where(q => q.Telefone.Contains(filter.Search) ||
                                    q.Imei.Contains(filter.Search));
            }

            var pagedQuery = query.Paginate(filter);

            // Paging is set up first, then Telefone is registered as the sort field.
            pagedQuery.AddSorterField<string>(q => q.Telefone);
            return Page<PulseiraDto>(pagedQuery, false);
        }

        [HttpPost, Route("~/api/Pulseiras/SalvarConfiguracao")]
        public async Task<IHttpActionResult> SalvarConfiguracao([FromBody] PulseiraDto viewModel)
        {
            // Loaded with tracking, because the fields changed below must be saved through this
            // same context.
            var pulseira = await _context.Pulseiras.FirstOrDefaultAsync(q => q.Id == viewModel.Id);

            if (pulseira == null)
                return NotFound();

            using (var client = new HttpClient())
            {
                var endPoint = _urlApi + "/Pulseiras/DefinirConfiguracao";

                // The JSON body has the keys imei, Intervalo and ModoDeTrabalho. Only imei comes
                // from the stored record; the other two come from the request.
                String json = JsonConvert.SerializeObject(new
                {
                    imei = pulseira.Imei,
                    Intervalo = viewModel.IntervaloDeMonitoramento,
                    ModoDeTrabalho = viewModel.ModoDeTrabalho
                });

                var contentPost = new StringContent(json, Encoding.UTF8, "application/json");

                var resposta = await client.PostAsync(endPoint, contentPost);

                // Returns before any local change, so the database never records a configuration
                // the service rejected.
                if (!resposta.IsSuccessStatusCode)
                {
                    return Error("Não foi enviada mensagem ao servidor");
                }
            }

            // Stored locally only after the remote call succeeded.
            pulseira.ModoDeTrabalho = viewModel.ModoDeTrabalho;
            pulseira.IntervaloDeMonitoramento = viewModel.IntervaloDeMonitoramento;

            await _context.SaveChangesAsync();

            return Success("Configuração da pulseira " + pulseira.Imei + " salva com sucesso");
        }

        [HttpPost, Route("~/api/Pulseiras/Resetar")]
        public async Task<IHttpActionResult> Resetar([FromBody] PulseiraDto viewModel)
        {
            var pulseira = await _context.Pulseiras.FirstOrDefaultAsync(q => q.Id == viewModel.Id);

            if (pulseira == null)
                return NotFound();

            using (var client = new HttpClient())
            {
                // The Imei goes into the URL path, and the POST has no body.
                var endPoint = _urlApi + "/Pulseiras/Resetar/" + pulseira.Imei;

                var resposta = await client.PostAsync(endPoint, null);

                if (!resposta.IsSuccessStatusCode)
                {
                    return Error("Não foi enviada mensagem ao servidor");
                }
            }

            // On a successful reset both settings become null, so the record holds no
            // configuration.
            pulseira.ModoDeTrabalho = null;
            pulseira.IntervaloDeMonitoramento = null;

            await _context.SaveChangesAsync();

            return Success("Pulseira " + pulseira.Imei + " resetada com sucesso");
        }
    }
}
