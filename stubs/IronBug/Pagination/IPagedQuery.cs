// Substituto da biblioteca IronBug.
using System.Linq;

namespace IronBug.Pagination
{
    public interface IPagedQuery : IQueryable
    {
        int Total { get; }
    }
}
