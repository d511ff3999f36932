// Substituto da biblioteca IronBug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace IronBug.Pagination
{
    public class PagedQuery<T> : IPagedQuery, IQueryable<T>
    {
        private readonly IQueryable<T> _query;
        private readonly QueryFilter _filter;
        private Func<IQueryable<T>, IQueryable<T>> _sorter = q => q;

        public PagedQuery(IQueryable<T> query, QueryFilter filter)
        {
            _query = query;
            _filter = filter;
        }

        public int Total => _query.Count();

        public PagedQuery<T> AddSorterField<TKey>(Expression<Func<T, TKey>> field)
        {
            _sorter = q => _filter.Reverse ? q.OrderByDescending(field) : q.OrderBy(field);
            return this;
        }

        private IQueryable<T> Page => _sorter(_query).Skip((_filter.CurrentPage - 1) * _filter.ItemsPerPage).Take(_filter.ItemsPerPage);

        public Type ElementType => typeof(T);
        public Expression Expression => Page.Expression;
        public IQueryProvider Provider => _query.Provider;
        public IEnumerator<T> GetEnumerator() => Page.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
