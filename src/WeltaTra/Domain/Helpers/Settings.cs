/*
 * Reads the encryption key from the Chave app setting and builds an encrypted SQL Server
 * connection string from server, database, user and password, the form WeltaTraContext decrypts
 * with the same key.
 */
using System.Configuration;
using System.Data.SqlClient;
using IronBug.Security;

namespace WeltaTra.Domain.Helpers
{
    public static class Settings
    {
        public static readonly string CHAVE = ConfigurationManager.AppSettings["Chave"];

        public static string GerarStringConexaoCriptografada(string server, string banco, string usuario, string senha)
        {
            var conexao = new SqlConnectionStringBuilder
            {
                DataSource = server,
                InitialCatalog = banco,
                UserID = usuario,
                Password = senha
            };
            return EncryptHelper.Encrypt(conexao.ConnectionString, CHAVE);
        }
    }
}
