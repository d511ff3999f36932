// Substituto do servidor das pulseiras (o de UrlApi, que as comanda; não é refeito aqui):
// aceita com 200 as duas ordens que o programa envia e mostra o que recebeu; responde 404 a todo o resto.
using System;
using System.IO;
using System.Linq;
using System.Net;

namespace WeltaTra.Dispositivos
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://localhost:5001/");
            listener.Start();
            Console.WriteLine("Servidor das pulseiras (substituto) ouvindo em " + listener.Prefixes.ElementAt(0));

            while (true)
            {
                var contexto = listener.GetContext();
                var caminho = contexto.Request.Url.AbsolutePath;
                var corpo = new StreamReader(contexto.Request.InputStream).ReadToEnd();
                var aceita = contexto.Request.HttpMethod == "POST"
                    && (caminho == "/Pulseiras/DefinirConfiguracao" || caminho.StartsWith("/Pulseiras/Resetar/"));

                contexto.Response.StatusCode = aceita ? 200 : 404;
                Console.WriteLine($"{contexto.Request.HttpMethod} {caminho} {corpo} -> {contexto.Response.StatusCode}");
                contexto.Response.Close();
            }
        }
    }
}
