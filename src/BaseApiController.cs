/*
 * Gives every API controller the current session user, taken from the request-scoped session
 * service that SessionHandler filled.
 */
using System.Net.Http;
using WeltaTra.Web.Models;
using WeltaTra.Web.Services;

namespace WeltaTra.Web.Api
{
    public abstract class BaseApiController : IronBug.WebApi.BaseApiController
    {
        protected UsuarioDaSessao _UsuarioSessao => ((ISessionService)Request.GetDependencyScope().GetService(typeof(ISessionService))).Usuario;
    }
}
