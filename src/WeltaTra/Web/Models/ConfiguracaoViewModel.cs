/*
 * Copy of Configuracao's properties under the same names, so the mapper copies every field both
 * ways.
 */
namespace WeltaTra.Web.Models
{
    public class ConfiguracaoViewModel
    {
        public int Id { get; set; }
        public int? IdIdoso { get; set; }
        public int FrequenciaCardiacaMinima { get; set; }
        public int FrequenciaCardiacaMaxima { get; set; }
        public int SistolicaMaxima { get; set; }
        public int DiastolicaMaxima { get; set; }
        public int SaturacaoMinima { get; set; }
    }
}
