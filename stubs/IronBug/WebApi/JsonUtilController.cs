// Substituto da biblioteca IronBug.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using IronBug.Helpers;

namespace IronBug.WebApi
{
    public abstract class JsonUtilController : ApiController
    {
        protected abstract Dictionary<string, Type> Types { get; }

        public virtual IHttpActionResult ListEnums(string typeName)
        {
            if (!Types.TryGetValue(typeName ?? "", out var type))
                return Ok(new object[0]);

            return Ok(Enum.GetValues(type).Cast<Enum>().Select(x => new
            {
                Value = Convert.ToInt32(x),
                Name = x.ToString(),
                Description = x.ToDescriptionString()
            }));
        }
    }
}
