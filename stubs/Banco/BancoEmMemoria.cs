// Substituto do banco de dados, sem string de conexão: as linhas do arquivo JSON, em memória.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using System.Linq;
using System.Data.Entity;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Models;

namespace WeltaTra.Banco
{
    public class BancoEmMemoria : IWeltaTraContext
    {
        private static readonly MethodInfo _clonar = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        private readonly Dictionary<Type, List<object>> _tabelas = new Dictionary<Type, List<object>>();

        public BancoEmMemoria(string arquivo)
        {
            foreach (var tabela in JObject.Parse(File.ReadAllText(arquivo)).Properties())
            {
                var tipo = typeof(Usuario).Assembly.GetType(typeof(Usuario).Namespace + "." + tabela.Name);
                Tabela(tipo).AddRange(tabela.Value.Select(linha => linha.ToObject(tipo)));
            }
            SaveChanges();
        }

        public IDbSet<Usuario> Usuarios => Conjunto<Usuario>();
        public IDbSet<Cliente> Clientes => Conjunto<Cliente>();
        public IDbSet<Empresa> Empresas => Conjunto<Empresa>();
        public IDbSet<Idoso> Idosos => Conjunto<Idoso>();
        public IDbSet<Pulseira> Pulseiras => Conjunto<Pulseira>();
        public IDbSet<Localizacao> Localizacoes => Conjunto<Localizacao>();
        public IDbSet<Monitoramento> Monitoramentos => Conjunto<Monitoramento>();
        public IDbSet<Notificacao> Notificacoes => Conjunto<Notificacao>();
        public IDbSet<Configuracao> Configuracoes => Conjunto<Configuracao>();
        public IDbSet<ServerLog> ServerLogs => Conjunto<ServerLog>();

        internal List<object> Tabela(Type tipo)
        {
            while (tipo.BaseType != typeof(object))
                tipo = tipo.BaseType;

            if (!_tabelas.TryGetValue(tipo, out var linhas))
                _tabelas[tipo] = linhas = new List<object>();
            return linhas;
        }

        internal static int Id(object linha)
        {
            return (int)linha.GetType().GetProperty("Id").GetValue(linha);
        }

        private IDbSet<T> Conjunto<T>() where T : class
        {
            return new ConjuntoEmMemoria<T>(this);
        }

        /// <summary>
        /// Runs synchronously and returns a completed task, where Entity Framework saves
        /// asynchronously.
        /// </summary>
        public Task<int> SaveChangesAsync()
        {
            return Task.FromResult(SaveChanges());
        }

        /// <summary>
        /// Unlike Entity Framework, which returns the number of entries written, this returns only
        /// how many new rows got an Id, so updates and deletes count zero; it also rebuilds every
        /// navigation property from the key columns.
        /// </summary>
        public int SaveChanges()
        {
            var novas = 0;
            foreach (var linhas in _tabelas.Values)
            {
                foreach (var linha in linhas.Where(linha => Id(linha) == 0).ToList())
                {
                    linha.GetType().GetProperty("Id").SetValue(linha, linhas.Max(Id) + 1);
                    novas++;
                }
            }
            foreach (var linha in _tabelas.Values.SelectMany(linhas => linhas).ToList())
            {
                foreach (var navegacao in linha.GetType().GetProperties())
                {
                    var chave = navegacao.GetCustomAttribute<ForeignKeyAttribute>();
                    if (chave != null)
                    {
                        var valor = linha.GetType().GetProperty(chave.Name).GetValue(linha);
                        navegacao.SetValue(linha, Linhas(navegacao.PropertyType).FirstOrDefault(x => Equals(Id(x), valor)));
                    }
                    else if (EhColecao(navegacao))
                    {
                        var tipo = navegacao.PropertyType.GetGenericArguments()[0];
                        var inversa = tipo.GetProperties().First(p => p.PropertyType.IsAssignableFrom(navegacao.DeclaringType) && p.IsDefined(typeof(ForeignKeyAttribute)));
                        var coluna = tipo.GetProperty(inversa.GetCustomAttribute<ForeignKeyAttribute>().Name);
                        navegacao.SetValue(linha, Lista(tipo, Linhas(tipo).Where(x => Equals(coluna.GetValue(x), Id(linha)))));
                    }
                }
            }
            return novas;
        }

        internal static object Copia(object linha)
        {
            var copia = _clonar.Invoke(linha, null);
            foreach (var colecao in linha.GetType().GetProperties().Where(EhColecao))
            {
                var itens = (IEnumerable)colecao.GetValue(linha);
                if (itens != null)
                    colecao.SetValue(copia, Lista(colecao.PropertyType.GetGenericArguments()[0], itens.Cast<object>().Select(x => _clonar.Invoke(x, null))));
            }
            return copia;
        }

        private IEnumerable<object> Linhas(Type tipo)
        {
            return Tabela(tipo).Where(tipo.IsInstanceOfType);
        }

        private static bool EhColecao(PropertyInfo propriedade)
        {
            return propriedade.PropertyType.IsGenericType && propriedade.PropertyType.GetGenericTypeDefinition() == typeof(ICollection<>);
        }

        private static IList Lista(Type tipo, IEnumerable<object> itens)
        {
            var lista = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(tipo));
            foreach (var item in itens)
                lista.Add(item);
            return lista;
        }
    }
}
