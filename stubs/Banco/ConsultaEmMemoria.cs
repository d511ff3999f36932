// Substituto do banco de dados: consultas em memória, assíncronas e com DbFunctions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace WeltaTra.Banco
{
    internal class ConsultaEmMemoria<T> : ExpressionVisitor, IOrderedQueryable<T>, IDbAsyncQueryProvider
    {
        private static readonly IQueryProvider _linq = new object[0].AsQueryable().Provider;

        public ConsultaEmMemoria(Expression expression)
        {
            Expression = expression;
        }

        public Expression Expression { get; }
        public Type ElementType => typeof(T);
        public IQueryProvider Provider => this;
        public IEnumerator<T> GetEnumerator() => Execute<IEnumerable<T>>(Expression).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public IQueryable CreateQuery(Expression expression)
        {
            var tipo = typeof(ConsultaEmMemoria<>).MakeGenericType(expression.Type.GetGenericArguments()[0]);
            return (IQueryable)Activator.CreateInstance(tipo, expression);
        }

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression) => new ConsultaEmMemoria<TElement>(expression);
        public object Execute(Expression expression) => _linq.Execute(Visit(expression));
        public TResult Execute<TResult>(Expression expression) => _linq.Execute<TResult>(Visit(expression));
        /// <summary>
        /// Async execution here completes synchronously.
        /// </summary>
        public Task<object> ExecuteAsync(Expression expression, CancellationToken cancellationToken) => Task.FromResult(Execute(expression));
        public Task<TResult> ExecuteAsync<TResult>(Expression expression, CancellationToken cancellationToken) => Task.FromResult(Execute<TResult>(expression));

        /// <summary>
        /// DbFunctions calls with a same-signature method here are swapped for it; Entity
        /// Framework's DbFunctions throw when run outside LINQ to Entities, so any other
        /// DbFunctions call fails here.
        /// </summary>
        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            var funcao = node.Method.DeclaringType != typeof(DbFunctions) ? null
                : typeof(ConsultaEmMemoria<T>).GetMethod(node.Method.Name, node.Method.GetParameters().Select(p => p.ParameterType).ToArray());
            return funcao == null ? base.VisitMethodCall(node) : Expression.Call(funcao, Visit(node.Arguments));
        }

        public static DateTime? TruncateTime(DateTime? data) => data?.Date;
        public static int? DiffHours(DateTime? inicio, DateTime? fim) => (int?)(fim?.Ticks / TimeSpan.TicksPerHour - inicio?.Ticks / TimeSpan.TicksPerHour);
        public static int? DiffMinutes(DateTime? inicio, DateTime? fim) => (int?)(fim?.Ticks / TimeSpan.TicksPerMinute - inicio?.Ticks / TimeSpan.TicksPerMinute);
    }
}
