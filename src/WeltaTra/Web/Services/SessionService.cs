/*
 * Holds the request's session token; reading Usuario looks it up in SessionFactory each time,
 * setting Usuario or calling LoadIdentity opens a new session under a new token, and
 * UnloadIdentity closes it and clears the token.
 */
using WeltaTra.Web.Models;

namespace WeltaTra.Web.Services
{
    public class SessionService : ISessionService
    {
        public const string Cookie = "WeltaTra.Sessao";

        public string Token { get; set; }

        public UsuarioDaSessao Usuario
        {
            get { return SessionFactory.Obter(Token); }
            set { LoadIdentity(value); }
        }

        public void LoadIdentity(UsuarioDaSessao user)
        {
            Token = SessionFactory.Abrir(user);
        }

        public void UnloadIdentity()
        {
            SessionFactory.Fechar(Token);
            Token = null;
        }
    }
}
