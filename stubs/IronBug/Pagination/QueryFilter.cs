// Substituto da biblioteca IronBug.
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
