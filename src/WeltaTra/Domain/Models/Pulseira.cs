/*
 * A bracelet known by IMEI and phone number, with optional working mode, monitoring interval and
 * elderly person, plus an Excluido flag that PulseiraDto does not carry.
 */
using System.ComponentModel.DataAnnotations.Schema;
using WeltaTra.Domain.Enums;

namespace WeltaTra.Domain.Models
{
    public class Pulseira
    {
        public int Id { get; set; }
        public string Imei { get; set; }
        public string Telefone { get; set; }
        public bool Excluido { get; set; }
        public ModoDeTrabalho? ModoDeTrabalho { get; set; }
        public int? IntervaloDeMonitoramento { get; set; }
        public int? IdIdoso { get; set; }
        [ForeignKey("IdIdoso")]
        public virtual Idoso Idoso { get; set; }
    }
}
