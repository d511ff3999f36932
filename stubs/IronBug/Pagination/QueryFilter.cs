// Parte da biblioteca IronBug, que nenhum registro de pacotes serve: refeita a partir do que o programa usa.
namespace IronBug.Pagination
{
    public class QueryFilter
    {
        public string Search { get; set; }
        public bool Reverse { get; set; }
        public int ItemsPerPage { get; set; } = 10;
        public int CurrentPage { get; set; } = 1;
    }
}
