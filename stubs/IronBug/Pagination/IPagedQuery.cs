// Parte da biblioteca IronBug, que nenhum registro de pacotes serve: refeita a partir do que o programa usa.
using System.Linq;

namespace IronBug.Pagination
{
    public interface IPagedQuery : IQueryable
    {
        int Total { get; }
    }
}
