/*
 * One latitude/longitude fix for an elderly person, linked by IdIdoso, with a required Data and an
 * optional DataAparelho.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace WeltaTra.Domain.Models
{
    public class Localizacao
    {
        public int Id { get; set; }
        public DateTime Data { get; set; }
        public DateTime? DataAparelho { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public int IdIdoso { get; set; }
        [ForeignKey("IdIdoso")]
        public virtual Idoso Idoso { get; set; }
    }
}
