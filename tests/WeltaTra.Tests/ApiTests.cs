/*
 * Tests the web API in memory through Api while an HttpListener stands in for the bracelet server.
 * xUnit builds a new instance for each test, so each test gets its own listener and its own client
 * already logged in as Admin. Consultas checks GET answers for each role. Acoes and Senhas check
 * changes and the logins that follow them. ComandosDaPulseira checks what the API sends to the
 * device server and what it stores after each kind of reply.
 */
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using IronBug.Security;
using Newtonsoft.Json.Linq;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Helpers;
using Xunit;

namespace WeltaTra.Tests
{
    public class ApiTests : IAsyncLifetime
    {
        private readonly Api _api = new Api();
        private readonly HttpListener _servidorDasPulseiras = new HttpListener();

        /// <summary>
        /// This runs before each test. The listener prefix must end in a slash. The admin login
        /// here is what Acoes, Senhas and the facts below run under, unless a test logs in again.
        /// </summary>
        public async Task InitializeAsync()
        {
            _servidorDasPulseiras.Prefixes.Add(ConfigurationManager.AppSettings["UrlApi"] + "/");
            _servidorDasPulseiras.Start();
            await _api.Entrar(Api.Admin);
        }

        public Task DisposeAsync()
        {
            // Frees the prefix so the next test's listener can register it again.
            _servidorDasPulseiras.Close();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Each row gives the email, url, JSON path and the text Api.Texto should produce. For
        /// example, the ListEnums row takes element [1] and its fields Value, Name and Description,
        /// which give 2,Economia,Economia de bateria. In the Usuarios/1 row, Senha reads empty,
        /// hence the trailing comma.
        /// </summary>
        [Theory]
        [InlineData(null, "Criptografar", "", "Unauthorized")]
        [InlineData(null, "JsonUtil/ListEnums?typeName=ModoDeTrabalho", "[1].*", "2,Economia,Economia de bateria")]
        [InlineData(Api.Admin, "Usuarios?CurrentPage=1", "Result[*].Nome", "Administrador,Cuidar Bem Ltda,Viver Mais")]
        [InlineData(Api.Admin, "Usuarios/1", "['Nome','Senha']", "Administrador,")]
        [InlineData(Api.Admin, "Usuarios/EmailDisponivel/admin@weltatra.com.br/2", "Data", "False")]
        [InlineData(Api.Admin, "Usuarios/EmailDisponivel/admin@weltatra.com.br/1", "Data", "True")]
        [InlineData(Api.Admin, "Clientes?ItemsPerPage=2&Search=i", "Result[*].Nome", "Joao Lima,Maria Souza")]
        [InlineData(Api.Admin, "Empresas/2", "..['Nome','Senha']", "Cuidar Bem Ltda,,Maria Souza,,Rui Alves,")]
        [InlineData(Api.Empresa, "Usuarios?CurrentPage=1", "Result[*].Nome", "Cuidar Bem Ltda")]
        [InlineData(Api.Empresa, "Empresas?CurrentPage=1", "Result[*].Nome", "Cuidar Bem Ltda")]
        [InlineData(Api.Empresa, "Clientes?CurrentPage=1", "Total", "2")]
        [InlineData(Api.Empresa, "Notificacoes?CurrentPage=1", "Data.total", "3")]
        [InlineData(Api.Cliente, "Notificacoes?CurrentPage=1", "Data.list[*].NomeIdoso", "Pedro Lima")]
        [InlineData(Api.Admin, "Pulseiras/ListarDisponiveis?Search=1199&ItemsPerPage=2", "..['Id','Total']", "1,2,3")]
        [InlineData(Api.Admin, "Localizacoes?IdPulseira=1&DataInicial=2026-12-01T09:00", "Data.lista[*].Latitude", "-23.551,-23.552")]
        [InlineData(Api.Admin, "Monitoramentos?IdPulseira=1&DataFinal=2026-12-01T09:00", "Data.lista[*].Saturacao", "97")]
        [InlineData(Api.Admin, "Monitoramentos/chats?IdPulseira=1&IdIdoso=1&DataInicial=2026-12-01&DataFinal=2026-12-31", "Data..['Saturacao','Id']", "97,93,96,2")]
        [InlineData(Api.Admin, "Monitoramentos/chats?IdPulseira=2&IdIdoso=2&DataInicial=2026-12-01&DataFinal=2026-12-31", "Data.configuracao.Id", "1")]
        [InlineData(Api.Admin, "Monitoramentos/chats?IdPulseira=1&DataInicial=2026-12-01&DataFinal=2027-01-01", "", "BadRequest")]
        [InlineData(Api.Admin, "Notificacoes?IdosoNome=Ana&Data=2026-12-01T10:00", "Data.list[*]['TipoDescricao','GrupoNotificacao','Cliente','Empresa']", "Queda,1,Maria Souza,Cuidar Bem Ltda")]
        [InlineData(Api.Admin, "Notificacoes?GrupoNotificacao=Avisos", "Data.list[*].Tipo", "6,5")]
        [InlineData(Api.Admin, "Notificacoes?GrupoNotificacao=Alerta&IdosoId=1&Data=2026-12-02", "Data.total", "1")]
        [InlineData(Api.Admin, "Notificacoes?TipoDeNotificacao=Aviso_Estar_Longe&EmpresaNome=Viver&ClienteNome=Joao", "Data.total", "1")]
        [InlineData(Api.Admin, "Notificacoes/ListarHistorico?IdosoId=1&TipoDeNotificacao=Alerta_Queda&Search=01/12/2026", "Result[*].Id", "2")]
        [InlineData(Api.Admin, "Notificacoes/ListarHistorico?IdosoId=1&TipoDeNotificacao=Alerta_Queda&Search=quarto", "Result[*].Id", "3")]
        [InlineData(Api.Admin, "Notificacoes/Idoso?IdosoId=1", "Data.model.*", "Ana Souza,11990000001,356000000000001")]
        [InlineData(Api.Admin, "ServerLogs?Search=conectada", "Result[*].Id", "3,2")]
        public async Task Consultas(string email, string url, string caminho, string esperado)
        {
            // A fresh client carries no cookie, so the row's email alone sets the session. A null
            // email sends a login with a null Email, and those rows read what an anonymous caller
            // gets.
            var api = new Api();
            await api.Entrar(email);
            Assert.Equal(esperado, await api.Ler(url, caminho));
        }

        /// <summary>
        /// Each row runs an action on the admin session. It then compares either that call's own
        /// answer, when the read url is null, or a later GET of the read url. With an empty path
        /// the status is compared, as with NotFound for deleting bracelet 99.
        /// </summary>
        [Theory]
        [InlineData("DELETE", "Usuarios/2", null, "Usuarios?Search=Cuidar", "Total", "0")]
        [InlineData("DELETE", "Clientes/3", null, "Clientes?Search=Maria", "Total", "0")]
        [InlineData("DELETE", "Empresas/5", null, "Empresas?Search=Viver", "Total", "0")]
        [InlineData("DELETE", "Pulseiras/99", null, null, "", "NotFound")]
        [InlineData("POST", "Clientes", "{Id:3,Nome:'Ma'}", "Clientes/3", "['Nome','Empresa_Id']", "Ma,2")]
        [InlineData("POST", "Empresas", "{Nome:'Nova',Senha:'1'}", "Usuarios/7", "Master", "1")]
        [InlineData("POST", "Pulseiras", "{Imei:'9'}", null, "Data", "4")]
        [InlineData("POST", "Pulseiras/SalvarConfiguracao", "{Id:99}", null, "", "NotFound")]
        [InlineData("POST", "Configuracoes", "{Id:1,SaturacaoMinima:90}", "Configuracoes/0", "['Id','SaturacaoMinima']", "1,90")]
        [InlineData("POST", "Contas/ChangePassword", "{SenhaAtual:'x'}", null, "Message", "Senha atual inválida.")]
        [InlineData("POST", "Contas/Login", "{Email:'joao@exemplo.com.br',Senha:'senha123'}", null, "Data.Url", "http://localhost/Home/Index")]
        [InlineData("POST", "Contas/Login", "{Email:'joao@exemplo.com.br',Senha:'x'}", null, "Message", "Login ou senha incorretos")]
        [InlineData("POST", "Contas/Login", "{Email:'joao@exemplo.com.br'}", null, "Message", "Login e a senha devem estar preenchidos")]
        public async Task Acoes(string metodo, string url, string corpo, string leitura, string caminho, string esperado)
        {
            // Bodies are written in lenient JSON, with unquoted names and single quotes.
            // JObject.Parse accepts this, and Chamar then sends the object as standard JSON.
            var resposta = await _api.Chamar(metodo, url, corpo == null ? null : JObject.Parse(corpo));
            Assert.Equal(esperado, leitura == null ? _api.Texto(resposta, caminho) : await _api.Ler(leitura, caminho));
        }

        /// <summary>
        /// Each row changes a user, then logs in on the same client and expects that Status. The
        /// first two rows save a user with no Senha and expect senha123 to still work. The last row
        /// changes the admin password to nova.
        /// </summary>
        [Theory]
        [InlineData("POST", "Usuarios", "{Id:1,Email:'admin@weltatra.com.br',Master:2}", Api.Admin, "senha123", true)]
        [InlineData("POST", "Clientes", "{Id:4,Nome:'J',Email:'joao@exemplo.com.br'}", Api.Cliente, "senha123", true)]
        [InlineData("POST", "Usuarios", "{Nome:'Op',Email:'op@weltatra.com.br',Senha:'op1'}", "op@weltatra.com.br", "op1", true)]
        [InlineData("POST", "Contas/ChangePassword", "{SenhaAtual:'senha123',NovaSenha:'nova'}", Api.Admin, "nova", true)]
        public async Task Senhas(string metodo, string url, string corpo, string email, string senha, bool entra)
        {
            await _api.Chamar(metodo, url, corpo == null ? null : JObject.Parse(corpo));
            Assert.Equal(entra, (bool)(await _api.Entrar(email, senha))["Status"]);
        }

        [Theory]
        [InlineData("GET", "Clientes/4")]
        [InlineData("GET", "Empresas/5")]
        [InlineData("DELETE", "Clientes/4")]
        [InlineData("DELETE", "Empresas/5")]
        public async Task Empresa_NaoAlcancaOutra(string metodo, string url)
        {
            // Logging in as the company replaces the admin cookie. Records of another company must
            // then answer NotFound.
            await _api.Entrar(Api.Empresa);
            await _api.Chamar(metodo, url);
            Assert.Equal(HttpStatusCode.NotFound, _api.Status);
        }

        [Fact]
        public async Task ForgotPassword_DaUmaSenhaQueEntra()
        {
            // The new password comes back in Data, and a login with it must succeed.
            var senha = (string)(await _api.Post("Contas/ForgotPassword", new { Documento = "33333333333", Email = Api.Cliente }))["Data"];
            Assert.True((bool)(await _api.Entrar(Api.Cliente, senha))["Status"]);
        }

        [Fact]
        public async Task Criptografar_ConexaoQueOContextoDecifraEChave()
        {
            // The GET answers with a JSON string holding the encrypted connection string. The
            // context constructor must turn it back into these four parts.
            var cifrada = (string)await _api.Get("Criptografar?Server=srv&Banco=bd&Usuario=usr&Senha=pwd");
            var conexao = new SqlConnectionStringBuilder(new WeltaTraContext(cifrada).Database.Connection.ConnectionString);
            Assert.Equal("srv bd usr pwd", $"{conexao.DataSource} {conexao.InitialCatalog} {conexao.UserID} {conexao.Password}");
            // A post with a null body sends no content. The returned Chave must decrypt with
            // Settings.CHAVE to the value passed.
            var chave = (string)(await _api.Post("Criptografar?chave=abc", null))["Chave"];
            Assert.Equal("abc", EncryptHelper.Decrypt(chave, Settings.CHAVE));
        }

        [Fact]
        public async Task RemoverPulseira_TiraDoIdoso()
        {
            await _api.Chamar("DELETE", "Pulseiras/1");
            // Banco reads the database directly, so this checks the stored link rather than an API
            // answer.
            Assert.Null(_api.Banco.Idosos.Find(1).IdPulseira);
        }

        /// <summary>
        /// Each row gives the command, the bracelet id, the status the fake server replies with,
        /// the expected message, the path and body the server receives, and the interval stored
        /// afterwards. An accepted configuration stores the 5 sent, and a 502 leaves the interval
        /// null. A successful reset leaves it null, and a refused reset keeps 10.
        /// </summary>
        [Theory]
        [InlineData("SalvarConfiguracao", 2, 200, "Configuração da pulseira 356000000000002 salva com sucesso", "/Pulseiras/DefinirConfiguracao {\"imei\":\"356000000000002\",\"Intervalo\":5,\"ModoDeTrabalho\":1}", 5)]
        [InlineData("SalvarConfiguracao", 2, 502, "Não foi enviada mensagem ao servidor", null, null)]
        [InlineData("Resetar", 1, 200, "Pulseira 356000000000001 resetada com sucesso", "/Pulseiras/Resetar/356000000000001 ", null)]
        [InlineData("Resetar", 1, 404, "Não foi enviada mensagem ao servidor", null, 10)]
        public async Task ComandosDaPulseira(string acao, int id, int status, string mensagem, string recebido, int? intervalo)
        {
            // Answers exactly one request from the API with the row's status and returns that
            // request's path and body. This task must be running before the post is awaited,
            // because the post waits on this reply.
            var servidor = Task.Run(() =>
            {
                var contexto = _servidorDasPulseiras.GetContext();
                // A reset sends an empty body, hence the trailing space in its expected text.
                var pedido = contexto.Request.Url.AbsolutePath + " " + new StreamReader(contexto.Request.InputStream).ReadToEnd();
                contexto.Response.StatusCode = status;
                contexto.Response.Close();
                return pedido;
            });
            // ModoDeTrabalho is sent by name as Normal, yet the first row shows it reaching the
            // device server as 1.
            var resposta = await _api.Post("Pulseiras/" + acao, new { Id = id, ModoDeTrabalho = "Normal", IntervaloDeMonitoramento = 5 });
            Assert.Equal(mensagem, (string)resposta["Message"]);
            if (recebido != null)
                Assert.Equal(recebido, await servidor);
            Assert.Equal(intervalo, _api.Banco.Pulseiras.Find(id).IntervaloDeMonitoramento);
        }
    }
}
