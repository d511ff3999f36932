/*
 * A client is a user optionally tied to a company through Empresa_Id.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace WeltaTra.Domain.Models
{
    public class Cliente : Usuario
    {
        public int? Empresa_Id { get; set; }
        [ForeignKey("Empresa_Id")]
        public virtual Empresa Empresa { get; set; }
    }
}
