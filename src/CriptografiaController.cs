/*
 * Exposes two encryption helpers over HTTP. GET builds an encrypted connection string from the
 * server, database, user and password query values, and POST encrypts the chave query value with
 * Settings.CHAVE.
 */
using WeltaTra.Domain.Helpers;
using WeltaTra.Web.Models;
using IronBug.Security;
using System.Web.Http;

namespace WeltaTra.Web.Api
{
    [RoutePrefix("api/Criptografar")]
    public class CriptografiaController : BaseApiController
    {
        [HttpGet]
        [Route]
        public IHttpActionResult Get([FromUri]BancoDadosViewModel vw)
        {
            return Ok(Settings.GerarStringConexaoCriptografada(vw.Server, vw.Banco, vw.Usuario, vw.Senha));
        }

        [HttpPost]
        [Route]
        public IHttpActionResult Post([FromUri]string chave)
        {
            return Ok(new
            {
                Chave = EncryptHelper.Encrypt(chave, Settings.CHAVE)
            });
        }
    }
}
