/*
 * Self-hosts the Web API on HttpListener at the Url setting. Each incoming request is copied into
 * an HttpRequestMessage, run in memory through the configured pipeline, and its status, headers
 * and body are copied back. The loop waits for each request to finish before accepting the next,
 * so requests are served one at a time; an exception from one is printed and the loop continues.
 */
using System;
using System.Configuration;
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
            // HttpServer runs each request through the message handlers, including SessionHandler,
            // before it reaches a controller.
            var servidor = new HttpMessageInvoker(new HttpServer(config));

            var listener = new HttpListener();
            listener.Prefixes.Add(ConfigurationManager.AppSettings["Url"]);
            listener.Start();
            Console.WriteLine("WeltaTra ouvindo em " + ConfigurationManager.AppSettings["Url"]);

            while (true)
            {
                var contexto = listener.GetContext();
                try
                {
                    Atender(contexto, servidor).Wait();
                }
                catch (Exception erro)
                {
                    Console.WriteLine(erro.GetBaseException().Message);
                }
            }
        }

        private static async Task Atender(HttpListenerContext contexto, HttpMessageInvoker servidor)
        {
            var pedido = contexto.Request;
            var requisicao = new HttpRequestMessage(new HttpMethod(pedido.HttpMethod), pedido.Url);
            if (pedido.HasEntityBody)
                requisicao.Content = new StreamContent(pedido.InputStream);
            // Headers the request refuses, such as Content-Type, belong on the content and go
            // there instead; without a body they are dropped.
            foreach (var nome in pedido.Headers.AllKeys)
                if (!requisicao.Headers.TryAddWithoutValidation(nome, pedido.Headers.GetValues(nome)))
                    requisicao.Content?.Headers.TryAddWithoutValidation(nome, pedido.Headers.GetValues(nome));

            using (var resposta = await servidor.SendAsync(requisicao, CancellationToken.None))
            {
                contexto.Response.StatusCode = (int)resposta.StatusCode;
                foreach (var cabecalho in resposta.Headers)
                    foreach (var valor in cabecalho.Value)
                        contexto.Response.AppendHeader(cabecalho.Key, valor);
                // Content-Type is copied apart because content headers are not part of
                // resposta.Headers.
                contexto.Response.ContentType = resposta.Content?.Headers.ContentType?.ToString();
                contexto.Response.Close(resposta.Content == null ? new byte[0] : await resposta.Content.ReadAsByteArrayAsync(), false);
            }
            // Disposes what the pipeline registered on the request, such as the dependency scope
            // holding the per-request context and session.
            requisicao.DisposeRequestResources();
        }
    }
}
