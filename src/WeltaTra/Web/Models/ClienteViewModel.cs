/*
 * Client data mapped both ways with Cliente; the mapper skips Senha in both directions.
 */
namespace WeltaTra.Web.Models
{
    public class ClienteViewModel
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public string Email { get; set; }
        public string Senha { get; set; }
        public string Documento { get; set; }
        public int? Empresa_Id { get; set; }
    }
}
