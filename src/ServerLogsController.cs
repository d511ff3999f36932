/*
 * Lists server log entries, optionally filtered by a substring of TextoLog, then paged and sorted
 * by Id with the filter's Reverse flag forced on.
 */
using WeltaTra.Domain.Context;
using IronBug.Pagination;
using System.Data.Entity;
using System.Linq;
using System.Web.Http;
using WeltaTra.Web.Models;

namespace WeltaTra.Web.Api
{
    [RoutePrefix("api/ServerLogs")]
    public class ServerLogsController : BaseApiController
    {
        private readonly IWeltaTraContext _context;

        public ServerLogsController(IWeltaTraContext context)
        {
            _context = context;
        }

        [HttpGet]
        [Route]
        public IHttpActionResult List([FromUri] QueryFilter filter)
        {
            // Id > 0 is the starting predicate; the text filter is added on top of it only when
            // Search has content.
            var qLogs = _context.ServerLogs.AsNoTracking().Where(q => q.Id > 0);
            if (!string.IsNullOrWhiteSpace(filter.Search))
            {
                qLogs = qLogs.Where(q => q.TextoLog.Contains(filter.Search));
            }
            // Reverse is set before Paginate reads the filter, so whatever value the request sent
            // is ignored.
            filter.Reverse = true;
            var paginacao = qLogs.Paginate(filter); 
            paginacao.AddSorterField<int>(q => q.Id);
            return Page<ServerLogViewModel>(paginacao, true);
        }
    }
}
