/*
 * Data-store contract exposing one set per entity plus the save calls; WebApiConfig binds it
 * either to the database-backed WeltaTraContext or to an in-memory store read from a file, so
 * callers should rely only on these members.
 */
using System.Data.Entity;
using System.Threading.Tasks;
using WeltaTra.Domain.Models;

namespace WeltaTra.Domain.Context
{
    public interface IWeltaTraContext
    {
        IDbSet<Usuario> Usuarios { get; }
        IDbSet<Cliente> Clientes { get; }
        IDbSet<Empresa> Empresas { get; }
        IDbSet<Idoso> Idosos { get; }
        IDbSet<Pulseira> Pulseiras { get; }
        IDbSet<Localizacao> Localizacoes { get; }
        IDbSet<Monitoramento> Monitoramentos { get; }
        IDbSet<Notificacao> Notificacoes { get; }
        IDbSet<Configuracao> Configuracoes { get; }
        IDbSet<ServerLog> ServerLogs { get; }
        int SaveChanges();
        Task<int> SaveChangesAsync();
    }
}
