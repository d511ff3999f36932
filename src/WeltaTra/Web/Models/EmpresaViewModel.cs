/*
 * Company data mapped from Empresa with its clients; mapping back ignores Clientes, and Senha is
 * skipped both ways.
 */
using System.Collections.Generic;

namespace WeltaTra.Web.Models
{
    public class EmpresaViewModel
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public string Email { get; set; }
        public string Senha { get; set; }
        public string Documento { get; set; }
        public List<ClienteViewModel> Clientes { get; set; }
    }
}
