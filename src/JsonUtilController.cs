/*
 * Lets anonymous callers list the members of an enum registered in Types, through the base class
 * ListEnums at a fixed route.
 */
using WeltaTra.Domain.Enums;
using IronBug.WebApi;
using System;
using System.Collections.Generic;
using System.Web.Http;

namespace WeltaTra.Web.Api
{
    [AllowAnonymous]
    public class JsonUtilController : IronBug.WebApi.JsonUtilController
    {
        /// <summary>
        /// The keys are the typeName values that ListEnums can resolve, and the dictionary is
        /// rebuilt on each access.
        /// </summary>
        protected override Dictionary<string, Type> Types => new Dictionary<string, Type>
        {
            { "ModoDeTrabalho", typeof(ModoDeTrabalho) }
        };

        [HttpGet]
        [Route("~/api/JsonUtil/ListEnums")]
        public override IHttpActionResult ListEnums(string typeName)
        {
            return base.ListEnums(typeName);
        }
    }
}
