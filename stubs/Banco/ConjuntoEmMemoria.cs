// Substituto do banco de dados: uma tabela do BancoEmMemoria vista como o IDbSet do EF6.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace WeltaTra.Banco
{
    internal class ConjuntoEmMemoria<T> : IDbSet<T> where T : class
    {
        private readonly BancoEmMemoria _banco;

        public ConjuntoEmMemoria(BancoEmMemoria banco)
        {
            _banco = banco;
        }

        private List<object> Tabela => _banco.Tabela(typeof(T));
        private IQueryable<T> Consulta => new ConsultaEmMemoria<T>(Expression.Constant(Tabela.OfType<T>().AsQueryable()));

        public IQueryable<T> AsNoTracking()
        {
            return new ConsultaEmMemoria<T>(Expression.Constant(Tabela.OfType<T>().Select(x => (T)BancoEmMemoria.Copia(x)).AsQueryable()));
        }

        public void AddOrUpdate(params T[] entities)
        {
            foreach (var entidade in entities)
            {
                var atual = Find(BancoEmMemoria.Id(entidade));
                if (atual == null)
                    Add(entidade);
                else
                    foreach (var coluna in typeof(T).GetProperties().Where(p => p.PropertyType.IsValueType || p.PropertyType == typeof(string)))
                        coluna.SetValue(atual, coluna.GetValue(entidade));
            }
        }

        public T Find(params object[] keyValues)
        {
            return Tabela.OfType<T>().FirstOrDefault(x => Equals(BancoEmMemoria.Id(x), keyValues[0]));
        }

        public T Add(T entity)
        {
            Tabela.Add(entity);
            return entity;
        }

        public T Remove(T entity)
        {
            Tabela.Remove(entity);
            return entity;
        }

        public T Attach(T entity) => throw new NotSupportedException();
        public T Create() => throw new NotSupportedException();
        public TDerivedEntity Create<TDerivedEntity>() where TDerivedEntity : class, T => throw new NotSupportedException();
        public ObservableCollection<T> Local => throw new NotSupportedException();

        public Expression Expression => Consulta.Expression;
        public Type ElementType => typeof(T);
        public IQueryProvider Provider => Consulta.Provider;
        public IEnumerator<T> GetEnumerator() => Consulta.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
