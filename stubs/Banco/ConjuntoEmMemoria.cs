// Substituto do banco de dados: uma tabela vista como IDbSet.
using System;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace WeltaTra.Banco
{
    internal class ConjuntoEmMemoria<T> : ConsultaEmMemoria<T>, IDbSet<T> where T : class
    {
        private readonly BancoEmMemoria _banco;

        public ConjuntoEmMemoria(BancoEmMemoria banco)
            : base(Expression.Constant(banco.Tabela(typeof(T)).OfType<T>().AsQueryable()))
        {
            _banco = banco;
        }

        public IQueryable<T> AsNoTracking()
        {
            return new ConsultaEmMemoria<T>(Expression.Constant(this.AsEnumerable().Select(x => (T)BancoEmMemoria.Copia(x)).AsQueryable()));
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
            return this.AsEnumerable().FirstOrDefault(x => Equals(BancoEmMemoria.Id(x), keyValues[0]));
        }

        /// <summary>
        /// Add and Remove change the table at once, while Entity Framework only marks entities for
        /// SaveChanges to apply.
        /// </summary>
        public T Add(T entity)
        {
            _banco.Tabela(typeof(T)).Add(entity);
            return entity;
        }

        public T Remove(T entity)
        {
            _banco.Tabela(typeof(T)).Remove(entity);
            return entity;
        }

        /// <summary>
        /// These throw NotSupportedException here, whereas Entity Framework's DbSet implements
        /// them.
        /// </summary>
        public T Attach(T entity) => throw new NotSupportedException();
        public T Create() => throw new NotSupportedException();
        public TDerivedEntity Create<TDerivedEntity>() where TDerivedEntity : class, T => throw new NotSupportedException();
        public ObservableCollection<T> Local => throw new NotSupportedException();
    }
}
