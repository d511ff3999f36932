/*
 * Contract for the session's signed-in user: Usuario holds it, and LoadIdentity and UnloadIdentity
 * attach or drop an identity.
 */
using System.Security.Claims;
using System.Web;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Models;
using WeltaTra.Web.Models;
using IronBug.Injection;

namespace WeltaTra.Web.Services
{
    public interface ISessionService 
    {
        UsuarioDaSessao Usuario { get; set; }
        void LoadIdentity(UsuarioDaSessao user);
        void UnloadIdentity();
    }
}
