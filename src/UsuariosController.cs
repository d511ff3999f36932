/*
 * Web API endpoints for user records: paged listing with name search, create or update with
 * password handling, soft delete, reading one without its password, and an e-mail availability
 * check. Listing skips deleted users, Cliente instances and users whose Master is
 * TipoUsuario.Aplicativo.
 */
using System.Linq;
using System.Web.Http;

using WeltaTra.Domain.Context;
using WeltaTra.Domain.Enums;
using WeltaTra.Domain.Models;

using AutoMapper.QueryableExtensions;
using WeltaTra.Web.Models;
using static WeltaTra.Domain.Helpers.ExtendsMetods;
using System.Data.Entity.Migrations;
using IronBug.Mappers;
using IronBug.Pagination;
using System.Data.Entity;
using IronBug.Security;

namespace WeltaTra.Web.Api
{
    [RoutePrefix("api/Usuarios/{id?}")]
    public class UsuariosController : BaseApiController
    {
        private readonly IWeltaTraContext _context;

        public UsuariosController(IWeltaTraContext context)
        {
            _context = context;
        }

        [HttpGet, Route]
        public IHttpActionResult List([FromUri]QueryFilter filter)
        {
            var query = _context.Usuarios.AsNoTracking()
                .Where(q => !q.Excluido && !(q is Cliente) && q.Master != TipoUsuario.Aplicativo);

            // VerificaPermissao narrows the query with the session user before search and paging,
            // so page counts come from the narrowed query.
            query = query.VerificaPermissao(_UsuarioSessao);

            if (!string.IsNullOrWhiteSpace(filter.Search))
            {
                query = query.Where(q => q.Nome.Contains(filter.Search));
            }

            var pagedQuery = query.Paginate(filter);

            pagedQuery.AddSorterField<string>(q => q.Nome);
            return Page<UsuarioViewModel>(pagedQuery, false);
        }

        [HttpPost, Route]
        public IHttpActionResult Save([FromBody]UsuarioViewModel viewModel)
        {
            var entidade = AutoMapperHelper.Map<UsuarioViewModel>(viewModel)
                .To<Usuario>();

            // Loads the existing row so its stored password can be kept when the request sends
            // none.
            var usuario = _context.Usuarios.FirstOrDefault(q => q.Id == viewModel.Id);

            // A sent password is stored encrypted. An empty one keeps the existing Senha. A new
            // user with no password gets null, because usuario is null.
            entidade.Senha = !string.IsNullOrEmpty(viewModel.Senha)
                ? PasswordHelper.Encrypt(viewModel.Senha)
                : usuario?.Senha;

            _context.Usuarios.AddOrUpdate(entidade);
            _context.SaveChanges();

            return Success("Usuário salvo com sucesso");
        }

        [HttpDelete, Route]
        public IHttpActionResult Remove(int id)
        {
            var entidade = _context.Usuarios.Find(id);

            if (entidade == null)
                return NotFound();

            // Soft delete: the row stays, and the Excluido flag excludes it from List and from the
            // e-mail check.
            entidade.Excluido = true;

            _context.SaveChanges();

            return Success("Usuário removido com sucesso");
        }

        [HttpGet, Route]
        public IHttpActionResult Get(int id)
        {
            var usuario = _context.Usuarios
                .AsNoTracking()
                .FirstOrDefault(x => x.Id == id);
            
            // Blanked on an untracked copy, so the password is not returned and nothing is written
            // back.
            if (usuario != null)
                usuario.Senha = null;

            return Map<UsuarioViewModel>(usuario);
        }

        [HttpGet, Route("~/api/Usuarios/EmailDisponivel/{email}/{id?}")]
        public IHttpActionResult EmailDisponivel(string email, int id = 0)
        {
            // A blank e-mail is always reported as unavailable.
            if (string.IsNullOrWhiteSpace(email))
            {
                return Success(false);
            }

            // id defaults to 0 when absent, which normally matches no user and leads to the global
            // check.
            var usuario = _context.Usuarios
                .AsNoTracking()
                .FirstOrDefault(x => x.Id == id);

            // A user keeping their own current e-mail counts as available; for example, user 5
            // re-saving with the same address.
            if (usuario != null && usuario.Email == email)
                return Success(true);

            // Otherwise the e-mail is available only if no non-deleted user has it, so addresses
            // of deleted users can be reused.
            return Success(_context.Usuarios
                        .AsNoTracking()
                        .Where(q => !q.Excluido)
                        .All(q => q.Email != email));
        }
    }
}
