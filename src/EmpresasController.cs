/*
 * Serves empresas over HTTP with a paged list, save, soft delete and fetching one by id. A session
 * user whose Master is TipoUsuario.Empresa is matched by Id against the empresa rows: the list
 * narrows to the row with that Id, and get and remove answer NotFound for any other id. Save gives
 * every saved empresa Master = TipoUsuario.Empresa and passes it to the injected
 * ISalvadorDeEmpresa.
 */
using System.Linq;
using System.Web.Http;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Empresas;
using WeltaTra.Web.Models;
using IronBug.Mappers;
using IronBug.Pagination;
using WeltaTra.Domain.Models;
using IronBug.Security;
using System.Data.Entity;

namespace WeltaTra.Web.Api
{
    [RoutePrefix("api/Empresas/{id?}")]
    public class EmpresasController : BaseApiController
    {
        private readonly IWeltaTraContext _context;
        private readonly ISalvadorDeEmpresa _salvador;
        public EmpresasController(IWeltaTraContext context, ISalvadorDeEmpresa salvador)
        {
            _context = context;
            _salvador = salvador;
        }

        [HttpGet]
        [Route]
        public IHttpActionResult List([FromUri] QueryFilter filter)
        {
            // Untracked read; Excluido marks soft-deleted rows, which are skipped.
            var qEmpresas = _context.Empresas.AsNoTracking().Where(q => !q.Excluido);
            if(_UsuarioSessao.Master == TipoUsuario.Empresa)
            {
                // A company user sees only the row whose Id equals its own session Id.
                qEmpresas = qEmpresas.Where(q => q.Id == _UsuarioSessao.Id);
            }
            
            if (!string.IsNullOrWhiteSpace(filter.Search))
            {
                qEmpresas = qEmpresas.Where(q => q.Nome.Contains(filter.Search));
            }
            var paginacao = qEmpresas.Paginate(filter);
            paginacao.AddSorterField<string>(q => q.Nome);
            return Page<EmpresaViewModel>(paginacao, true);
        }

        [HttpPost]
        [Route]
        public IHttpActionResult Save([FromBody] EmpresaViewModel viewModel)
        {
            var empresa = viewModel.Map().To<Empresa>();
            var empAtual = _context.Empresas.AsNoTracking().FirstOrDefault(q => q.Id == viewModel.Id);            
            // An empty password keeps the stored encrypted value; a new empresa without one gets
            // null.
            empresa.Senha = !string.IsNullOrEmpty(viewModel.Senha) ? viewModel.Senha.Encrypt() : empAtual?.Senha;            
            // Every empresa saved here gets Master = TipoUsuario.Empresa, the value the session
            // checks in this API compare against.
            empresa.Master = TipoUsuario.Empresa;
            _salvador.Salvar(empresa);
            return Success("Empresa salvo com sucesso", null);
        }

        [HttpDelete]
        [Route]
        public IHttpActionResult Remove(int id)
        {
            var empresa = _context.Empresas.Find(id);
            // The requested id is compared with the session Id itself, so a company user can
            // remove only its own row.
            if (empresa == null || _UsuarioSessao.Master == TipoUsuario.Empresa && id != _UsuarioSessao.Id)
                return NotFound();

            // Soft delete: the row is flagged, and List stops returning it.
            empresa.Excluido = true;
            _context.SaveChanges();
            return Success("Empresa removido com sucesso", null);
        }


        [HttpGet]
        [Route]
        public IHttpActionResult Get(int id)
        {
            var empresa = _context.Empresas.AsNoTracking().FirstOrDefault(x => x.Id == id);
            if (empresa == null || _UsuarioSessao.Master == TipoUsuario.Empresa && id != _UsuarioSessao.Id)
                return NotFound();
            // Passwords are cleared on the empresa and on each of its clientes, so none goes into
            // the mapped response; the entity is untracked, so nothing is saved.
            empresa.Senha = null;
            foreach (var item in empresa.Clientes)
            {                
                item.Senha = null;
            }

            return Map<EmpresaViewModel>(empresa);
        }
    }
}
