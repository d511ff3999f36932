/*
 * An elderly person owned by a client through IdCliente; Pulseiras holds the bracelets whose
 * IdIdoso points back here, while IdPulseira is a plain number with no navigation.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace WeltaTra.Domain.Models
{
    public class Idoso
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public int? IdPulseira { get; set; }
        public int IdCliente { get; set; }
        [ForeignKey("IdCliente")]
        public virtual Cliente Cliente { get; set; }
        public virtual ICollection<Pulseira> Pulseiras { get; set; }
    }
}
