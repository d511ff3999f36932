/*
 * Log entry as returned to callers, mapped from ServerLog.
 */
using System;

namespace WeltaTra.Web.Models
{
    public class ServerLogViewModel
    {
        public int Id { get; set; }
        public DateTime Data { get; set; }
        public string TextoLog { get; set; }
    }
}
