// Substituto da biblioteca IronBug.
using System.Collections;
using System.Linq;
using System.Web.Http;
using AutoMapper.QueryableExtensions;
using IronBug.Mappers;
using IronBug.Pagination;

namespace IronBug.WebApi
{
    public abstract class BaseApiController : ApiController
    {
        protected IHttpActionResult Success(string message, object data = null)
        {
            return Ok(new { Status = true, Message = message, Data = data });
        }

        protected IHttpActionResult Success(object data)
        {
            return Success(null, data);
        }

        protected IHttpActionResult Error(string message)
        {
            return Ok(new { Status = false, Message = message, Data = (object)null });
        }

        protected IHttpActionResult Map<T>(object entity)
        {
            if (entity == null)
                return NotFound();

            return Ok(AutoMapperHelper.Mapper.Map<T>(entity));
        }

        protected IHttpActionResult Page<T>(IPagedQuery query, bool inMemory)
        {
            var mapper = AutoMapperHelper.Mapper;
            var result = inMemory
                ? ((IEnumerable)query).Cast<object>().Select(x => (T)mapper.Map(x, query.ElementType, typeof(T))).ToList()
                : query.ProjectTo<T>(mapper.ConfigurationProvider).ToList();
            return Ok(new { Result = result, query.Total });
        }
    }
}
