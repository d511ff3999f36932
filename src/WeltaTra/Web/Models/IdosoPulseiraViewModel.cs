/*
 * An elderly person's name with a bracelet's phone and IMEI.
 */
namespace WeltaTra.Web.Models
{
    public class IdosoPulseiraViewModel
    {
        public string Nome { get; set; }
        public string Telefone { get; set; }
        public string Imei { get; set; }
    }
}
