/*
 * Bracelet data mapped both ways with Pulseira; it leaves out the Excluido flag and the Idoso
 * navigation, so mapping back never sets them.
 */
using WeltaTra.Domain.Enums;

namespace WeltaTra.Domain.Dto
{
    public class PulseiraDto
    {
        public int Id { get; set; }
        public string Imei { get; set; }
        public string Telefone { get; set; }
        public int? IdIdoso { get; set; }
        public ModoDeTrabalho? ModoDeTrabalho { get; set; }
        public int? IntervaloDeMonitoramento { get; set; }
    }
}
