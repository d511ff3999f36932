/*
 * Ties the session cookie to each request. Before the controller runs, the cookie's token goes
 * into the request's SessionService, and if it maps to a user a principal carrying the user id and
 * a non-empty authentication type is set, which counts as authenticated for the global
 * AuthorizeAttribute. Afterwards, if the token changed during the request, the new one is sent as
 * the cookie, empty once cleared.
 */
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace WeltaTra.Web.Services
{
    public class SessionHandler : DelegatingHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var sessao = (SessionService)request.GetDependencyScope().GetService(typeof(ISessionService));
            var tokenRecebido = request.Headers.GetCookies(SessionService.Cookie).FirstOrDefault()?[SessionService.Cookie].Value;
            sessao.Token = tokenRecebido;
            if (sessao.Usuario != null)
                request.GetRequestContext().Principal = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.NameIdentifier, sessao.Usuario.Id.ToString()) }, "Sessao"));

            var resposta = await base.SendAsync(request, cancellationToken);

            if (sessao.Token != tokenRecebido)
                resposta.Headers.AddCookies(new[] { new CookieHeaderValue(SessionService.Cookie, sessao.Token ?? "") { HttpOnly = true, Path = "/" } });
            return resposta;
        }
    }
}
