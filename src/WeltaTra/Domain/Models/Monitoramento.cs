/*
 * One vital-sign reading for an elderly person: heart rate, systolic and diastolic pressure and
 * saturation, the measures whose limits Configuracao holds.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace WeltaTra.Domain.Models
{
    public class Monitoramento
    {
        public int Id { get; set; }
        public DateTime Data { get; set; }
        public int FrequenciaCardiaca { get; set; }
        public int Sistolica { get; set; }
        public int Diastolica { get; set; }
        public int Saturacao { get; set; }
        public int IdIdoso { get; set; }
        [ForeignKey("IdIdoso")]
        public virtual Idoso Idoso { get; set; }
    }
}
