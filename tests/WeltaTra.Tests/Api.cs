/*
 * Calls the web API in memory through its Web API configuration and turns each answer into a short
 * string for comparison. A cookie set by any answer, such as the login one, is sent on every later
 * call of the same instance, so one Api is one session. Status keeps the code of the last call,
 * Texto renders a JSON path query, and Banco takes the database context from the same
 * configuration's resolver.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WeltaTra.Domain.Context;
using WeltaTra.Web;

namespace WeltaTra.Tests
{
    public class Api
    {
        public const string Admin = "admin@weltatra.com.br", Empresa = "contato@cuidarbem.com.br", Cliente = "joao@exemplo.com.br";
        private readonly HttpConfiguration _config = new HttpConfiguration();
        private readonly HttpClient _http;

        public Api()
        {
            WebApiConfig.Register(_config);
            _http = new HttpClient(new HttpServer(_config)) { BaseAddress = new Uri("http://localhost/api/") };
        }

        public HttpStatusCode Status { get; private set; }

        public async Task<JToken> Chamar(string metodo, string url, object corpo = null)
        {
            var requisicao = new HttpRequestMessage(new HttpMethod(metodo), url);
            if (corpo != null)
                requisicao.Content = new StringContent(JsonConvert.SerializeObject(corpo), Encoding.UTF8, "application/json");
            var resposta = await _http.SendAsync(requisicao);
            // Only the name=value part of the first Set-Cookie is kept and it replaces any earlier
            // cookie, so a new login on this instance switches the session.
            if (resposta.Headers.TryGetValues("Set-Cookie", out var cookies))
            {
                _http.DefaultRequestHeaders.Remove("Cookie");
                _http.DefaultRequestHeaders.Add("Cookie", cookies.First().Split(';')[0]);
            }
            Status = resposta.StatusCode;
            var texto = resposta.Content == null ? "" : await resposta.Content.ReadAsStringAsync();
            // An empty body gives null, so Texto must then be called with an empty path.
            return texto == "" ? null : JToken.Parse(texto);
        }

        public Task<JToken> Get(string url) => Chamar("GET", url);
        public Task<JToken> Post(string url, object corpo) => Chamar("POST", url, corpo);
        public Task<JToken> Entrar(string email, string senha = "senha123") => Post("Contas/Login", new { Email = email, Senha = senha });

        public async Task<string> Ler(string url, string caminho) => Texto(await Get(url), caminho);
        /// <summary>
        /// An empty path gives the status name, such as Unauthorized. Otherwise every matched token
        /// is joined with commas: strings come unquoted, a null value gives an empty item, and
        /// booleans read True or False.
        /// </summary>
        public string Texto(JToken json, string caminho) => caminho == "" ? Status.ToString() : string.Join(",", json.SelectTokens(caminho));

        public IWeltaTraContext Banco => (IWeltaTraContext)_config.DependencyResolver.GetService(typeof(IWeltaTraContext));
    }
}
