/*
 * Serves clientes over HTTP: a paged list, save, soft delete and fetching one by id. When the
 * session user's Master is TipoUsuario.Empresa, list, get and remove only reach clientes whose
 * Empresa_Id equals that user's Id; other users see all. Saving fills in the password and company
 * from the stored row and then passes the entity to the injected ISalvadorDeCliente.
 */
using System.Linq;
using System.Web.Http;
using WeltaTra.Domain.Clientes;
using WeltaTra.Domain.Context;
using WeltaTra.Web.Models;
using IronBug.Mappers;
using IronBug.Pagination;
using WeltaTra.Domain.Models;
using IronBug.Security;
using System.Data.Entity;

namespace WeltaTra.Web.Api
{
    [RoutePrefix("api/Clientes/{id?}")]
    public class ClientesController : BaseApiController
    {
        private readonly IWeltaTraContext _context;
        private readonly ISalvadorDeCliente _salvador;

        public ClientesController(IWeltaTraContext context, ISalvadorDeCliente salvador)
        {
            _context = context;
            _salvador = salvador;
        }

        [HttpGet]
        [Route]
        public IHttpActionResult List([FromUri] QueryFilter filter)
        {
            // The query is untracked because it is only read; soft-deleted rows stay in the table
            // and are dropped here by Excluido.
            var qCliente = _context.Clientes.AsNoTracking().Where(q => !q.Excluido);
            if (!string.IsNullOrWhiteSpace(filter.Search))
            {
                qCliente = qCliente.Where(q => q.Nome.Contains(filter.Search));
            }
            if (_UsuarioSessao.Master == TipoUsuario.Empresa)
            {
                qCliente = qCliente.Where(q => q.Empresa_Id == _UsuarioSessao.Id);
            }

            // Paging and sorting by Nome come after every filter, so each page holds only matching
            // rows.
            var paginacao = qCliente.Paginate(filter);
            paginacao.AddSorterField<string>(q => q.Nome);
            return Page<ClienteViewModel>(paginacao, true);
        }

        [HttpPost]
        [Route]
        public IHttpActionResult Save([FromBody] ClienteViewModel viewModel)
        {
            var cliente = viewModel.Map().To<Cliente>();
            // The stored row is read untracked only to supply values; it is null when no cliente
            // has this Id, as for a new one.
            var cliAtual = _context.Clientes.AsNoTracking().FirstOrDefault(q => q.Id == viewModel.Id);
            // An empty password keeps the stored encrypted value; a new cliente sent without a
            // password gets null.
            cliente.Senha = !string.IsNullOrEmpty(viewModel.Senha) ? viewModel.Senha.Encrypt() : cliAtual?.Senha;
            // An existing cliente keeps its stored Empresa_Id, so a save cannot move it to another
            // company; a new one keeps the mapped value.
            if (cliAtual != null)
                cliente.Empresa_Id = cliAtual.Empresa_Id;
            _salvador.Salvar(cliente);
            return Success("Cliente salvo com sucesso", null);
        }

        [HttpDelete]
        [Route]
        public IHttpActionResult Remove(int id)
        {
            // Find gives a tracked entity, which SaveChanges needs in order to write the Excluido
            // flag.
            var cliente = _context.Clientes.Find(id);
            // && binds tighter than ||, so this is NotFound when the row is missing or a company
            // user asks for another company's cliente.
            if (cliente == null || _UsuarioSessao.Master == TipoUsuario.Empresa && cliente.Empresa_Id != _UsuarioSessao.Id)
                return NotFound();

            cliente.Excluido = true;
            _context.SaveChanges();
            return Success("Cliente removido com sucesso", null);
        }

        [HttpGet]
        [Route]
        public IHttpActionResult Get(int id)
        {
            var cliente = _context.Clientes.AsNoTracking().FirstOrDefault(x => x.Id == id);
            if (cliente == null || _UsuarioSessao.Master == TipoUsuario.Empresa && cliente.Empresa_Id != _UsuarioSessao.Id)
                return NotFound();
            // The password is cleared so it is not mapped into the response; the entity is
            // untracked, so the change is never saved.
            cliente.Senha = null;
            return Map<ClienteViewModel>(cliente);
        }        
    }
}
