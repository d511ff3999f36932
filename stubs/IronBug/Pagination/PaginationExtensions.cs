// Substituto da biblioteca IronBug.
using System.Linq;

namespace IronBug.Pagination
{
    public static class PaginationExtensions
    {
        public static PagedQuery<T> Paginate<T>(this IQueryable<T> query, QueryFilter filter)
        {
            return new PagedQuery<T>(query, filter);
        }
    }
}
