/*
 * Handles account actions. Login checks an email and a password hash against Usuarios and loads
 * the mapped user into the session service. ChangePassword checks the session user's current
 * password before storing a new hash. ForgotPassword generates a six-character pronounceable
 * password for a matching user or, failing that, a matching client. Replies go through the base
 * controller's Success and Error helpers.
 */
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Helpers;
using WeltaTra.Domain.Models;
using WeltaTra.Web.Models.Account;
using WeltaTra.Web.Services;
using IronBug.Mappers;
using IronBug.Security;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Web.Http;

namespace WeltaTra.Web.Api
{
    [RoutePrefix("api/Contas/{id?}")]
    public class ContasController : BaseApiController
    {
        private readonly IWeltaTraContext _context;
        private readonly ISessionService _sessionService;

        public ContasController(IWeltaTraContext context, ISessionService sessionService)
        {
            _context = context;
            _sessionService = sessionService;
        }

        [HttpPost]
        [AllowAnonymous]
        [Route("~/api/Contas/Login")]
        public IHttpActionResult Login([FromBody]LoginViewModel model)
        {
            // Blank or whitespace-only fields are rejected before any database query runs.
            if (string.IsNullOrWhiteSpace(model.Senha) || string.IsNullOrWhiteSpace(model.Email))
            {
                return Error("Login e a senha devem estar preenchidos");
            }

            var user = _context.Usuarios.AsNoTracking().FirstOrDefault(q => q.Email == model.Email);

            // An unknown email and a wrong password both produce the same message.
            if (user == null || !PasswordHelper.VerifyHashedPassword(user.Senha, model.Senha))
            {
                return Error("Login ou senha incorretos");
            }

            var usuarioSessao = AutoMapperHelper.Map(user).To<Web.Models.UsuarioDaSessao>();
            // Master is copied explicitly after the automatic mapping, so the session carries the
            // stored value whatever the mapper filled in.
            usuarioSessao.Master = user.Master;

            _sessionService.LoadIdentity(usuarioSessao);

            // On success the reply holds the Home/Index URL built from the Default route.
            return Success(new { Url = Url.Link("Default", new { controller = "Home", action = "Index" }) });
        }

        [HttpPost]
        [Route("~/api/Contas/ChangePassword")]
        public IHttpActionResult ChangePassword(ChangePasswordViewModel model)
        {
            // Find loads a tracked entity for the id held in the current session.
            var user = _context.Usuarios.Find(_UsuarioSessao.Id);

            if (!PasswordHelper.VerifyHashedPassword(user.Senha, model.SenhaAtual))
            {
                return Error("Senha atual inválida.");
            }

            // The new password is stored through Encrypt, and VerifyHashedPassword is what checks
            // it at login.
            user.Senha = PasswordHelper.Encrypt(model.NovaSenha);
            _context.Usuarios.AddOrUpdate(user);
            _context.SaveChanges();

            return Success("Senha alterada com sucesso!");
        }

        [HttpPost]
        [AllowAnonymous]
        [Route("~/api/Contas/ForgotPassword")]
        public IHttpActionResult ForgotPassword(ForgotPasswordViewModel viewModel)
        {
            var senhaDesejada = SenhaHelper.GerarSenhaPronunciavel(6);

            // Users are searched first, and a client is considered only when no user has both the
            // given Documento and Email.
            var usuario = _context.Usuarios.FirstOrDefault(q => q.Documento == viewModel.Documento && q.Email == viewModel.Email);

            if (usuario != null)
            {
                usuario.Senha = PasswordHelper.Encrypt(senhaDesejada);
                // The entity is tracked here, so SaveChanges persists the new Senha without
                // AddOrUpdate.
                _context.SaveChanges();
            }
            else
            {
                var cliente = _context.Clientes.FirstOrDefault(q => q.Documento == viewModel.Documento && q.Email == viewModel.Email);

                if (cliente != null)
                {
                    cliente.Senha = PasswordHelper.Encrypt(senhaDesejada);
                    _context.SaveChanges();
                }
            }

            // The reply is Success whether or not any user or client matched, with the generated
            // password passed as the second argument.
            return Success(null, senhaDesejada);
        }
    }
}
