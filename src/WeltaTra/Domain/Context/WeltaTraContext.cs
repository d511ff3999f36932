/*
 * Entity Framework context over the real database; it receives an encrypted connection string and
 * decrypts it with the Chave key before passing it to DbContext, so the string must be encrypted
 * with that same key, as Settings.GerarStringConexaoCriptografada does.
 */
using System.Data.Entity;
using IronBug.Security;
using WeltaTra.Domain.Helpers;
using WeltaTra.Domain.Models;

namespace WeltaTra.Domain.Context
{
    public class WeltaTraContext : DbContext, IWeltaTraContext
    {
        public WeltaTraContext(string stringConexaoCriptografada)
            : base(EncryptHelper.Decrypt(stringConexaoCriptografada, Settings.CHAVE))
        {
        }

        /// <summary>
        /// Public setters let DbContext assign these sets when the context is created.
        /// </summary>
        public IDbSet<Usuario> Usuarios { get; set; }
        public IDbSet<Cliente> Clientes { get; set; }
        public IDbSet<Empresa> Empresas { get; set; }
        public IDbSet<Idoso> Idosos { get; set; }
        public IDbSet<Pulseira> Pulseiras { get; set; }
        public IDbSet<Localizacao> Localizacoes { get; set; }
        public IDbSet<Monitoramento> Monitoramentos { get; set; }
        public IDbSet<Notificacao> Notificacoes { get; set; }
        public IDbSet<Configuracao> Configuracoes { get; set; }
        public IDbSet<ServerLog> ServerLogs { get; set; }
    }
}
