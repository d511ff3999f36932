/*
 * Database connection details matching the arguments of Settings.GerarStringConexaoCriptografada.
 */
namespace WeltaTra.Web.Models
{
    public class BancoDadosViewModel
    {
        public string Server { get; set; }
        public string Banco { get; set; }
        public string Usuario { get; set; }
        public string Senha { get; set; }
    }
}
