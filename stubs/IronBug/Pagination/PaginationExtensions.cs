// Parte da biblioteca IronBug, que nenhum registro de pacotes serve: refeita a partir do que o programa usa.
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
