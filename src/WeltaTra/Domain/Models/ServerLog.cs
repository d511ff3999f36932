/*
 * A timestamped text entry of the server log.
 */
using System;

namespace WeltaTra.Domain.Models
{
    public class ServerLog
    {
        public int Id { get; set; }
        public DateTime Data { get; set; }
        public string TextoLog { get; set; }
    }
}
