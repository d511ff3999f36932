// Substituto do banco de dados: o contexto de cada requisição sobre o BancoEmMemoria.
using System.Data.Entity;
using System.Threading.Tasks;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Models;

namespace WeltaTra.Banco
{
    public class ContextoEmMemoria : IWeltaTraContext
    {
        private readonly BancoEmMemoria _banco;

        public ContextoEmMemoria(BancoEmMemoria banco)
        {
            _banco = banco;
        }

        public IDbSet<Usuario> Usuarios => new ConjuntoEmMemoria<Usuario>(_banco);
        public IDbSet<Cliente> Clientes => new ConjuntoEmMemoria<Cliente>(_banco);
        public IDbSet<Empresa> Empresas => new ConjuntoEmMemoria<Empresa>(_banco);
        public IDbSet<Idoso> Idosos => new ConjuntoEmMemoria<Idoso>(_banco);
        public IDbSet<Pulseira> Pulseiras => new ConjuntoEmMemoria<Pulseira>(_banco);
        public IDbSet<Localizacao> Localizacoes => new ConjuntoEmMemoria<Localizacao>(_banco);
        public IDbSet<Monitoramento> Monitoramentos => new ConjuntoEmMemoria<Monitoramento>(_banco);
        public IDbSet<Notificacao> Notificacoes => new ConjuntoEmMemoria<Notificacao>(_banco);
        public IDbSet<Configuracao> Configuracoes => new ConjuntoEmMemoria<Configuracao>(_banco);
        public IDbSet<ServerLog> ServerLogs => new ConjuntoEmMemoria<ServerLog>(_banco);

        public int SaveChanges()
        {
            return _banco.Salvar();
        }

        public Task<int> SaveChangesAsync()
        {
            return Task.FromResult(SaveChanges());
        }
    }
}
