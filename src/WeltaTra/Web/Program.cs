using System;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace WeltaTra.Web
{
    public static class Program
    {
        public static void Main()
        {
            var config = new HttpConfiguration();
            WebApiConfig.Register(config);
            var servidor = new HttpMessageInvoker(new HttpServer(config));

            var listener = new HttpListener();
            listener.Prefixes.Add(ConfigurationManager.AppSettings["Url"]);
            listener.Start();
            Console.WriteLine("WeltaTra ouvindo em " + ConfigurationManager.AppSettings["Url"]);

            while (true)
            {
                try
                {
                    Atender(listener.GetContext(), servidor).Wait();
                }
                catch (Exception erro)
                {
                    Console.WriteLine(erro.GetBaseException().Message);
                }
            }
        }

        private static async Task Atender(HttpListenerContext contexto, HttpMessageInvoker servidor)
        {
            var requisicao = new HttpRequestMessage(new HttpMethod(contexto.Request.HttpMethod), contexto.Request.Url);
            if (contexto.Request.HasEntityBody)
                requisicao.Content = new StreamContent(contexto.Request.InputStream);

            foreach (var nome in contexto.Request.Headers.AllKeys)
            {
                var valores = contexto.Request.Headers.GetValues(nome);
                if (!requisicao.Headers.TryAddWithoutValidation(nome, valores))
                    requisicao.Content?.Headers.TryAddWithoutValidation(nome, valores);
            }

            using (var resposta = await servidor.SendAsync(requisicao, CancellationToken.None))
            {
                contexto.Response.StatusCode = (int)resposta.StatusCode;
                foreach (var cabecalho in resposta.Headers)
                    foreach (var valor in cabecalho.Value)
                        contexto.Response.AppendHeader(cabecalho.Key, valor);

                var corpo = new byte[0];
                if (resposta.Content != null)
                {
                    contexto.Response.ContentType = resposta.Content.Headers.ContentType?.ToString();
                    corpo = await resposta.Content.ReadAsByteArrayAsync();
                }
                contexto.Response.ContentLength64 = corpo.Length;
                await contexto.Response.OutputStream.WriteAsync(corpo, 0, corpo.Length);
            }

            requisicao.DisposeRequestResources();
            contexto.Response.Close();
        }
    }
}
