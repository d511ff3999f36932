/*
 * Paged bracelet data filter: a bracelet id, which is 0 when not given, plus an optional elderly
 * person and date range.
 */
using System;
using IronBug.Pagination;

namespace WeltaTra.Web.Models.Filter
{
    public class PulseiraFilter : QueryFilter
    {
        public int IdPulseira { get; set; }
        public int? IdIdoso { get; set; }
        public DateTime? DataInicial { get; set; }
        public DateTime? DataFinal { get; set; }
    }
}
