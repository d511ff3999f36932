using System.Security.Claims;
using System.Web;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Merge;
using WeltaTra.Domain.Models;
using WeltaTra.Web.Models;
using IronBug.Injection;
using Microsoft.Owin.Security;

namespace WeltaTra.Web.Services
{
    public interface ISessionService 
    {
        UsuarioDaSessao Usuario { get; set; }
        void LoadIdentity(UsuarioDaSessao user);
        void UnloadIdentity();
    }
}
