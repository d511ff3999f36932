/*
 * A notification of one kind with text and time, optionally tied to an elderly person through the
 * nullable IdIdoso.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using WeltaTra.Domain.Enums;

namespace WeltaTra.Domain.Models
{
    public class Notificacao
    {
        public int Id { get; set; }
        public TipoDeNotificacao Tipo { get; set; }
        public DateTime Data { get; set; }
        public string Texto { get; set; }
        public int? IdIdoso { get; set; }
        [ForeignKey("IdIdoso")]
        public virtual Idoso Idoso { get; set; }
    }
}
