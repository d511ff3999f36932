// Substituto do servidor das pulseiras (UrlApi).
using System;
using System.IO;
using System.Net;

namespace WeltaTra.Dispositivos
{
    public static class Program
    {
        public static void Main()
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:5001/");
            listener.Start();
            while (true)
            {
                var contexto = listener.GetContext();
                var caminho = contexto.Request.Url.AbsolutePath;
                var aceita = caminho == "/Pulseiras/DefinirConfiguracao" || caminho.StartsWith("/Pulseiras/Resetar/");
                contexto.Response.StatusCode = contexto.Request.HttpMethod == "POST" && aceita ? 200 : 404;
                Console.WriteLine($"{contexto.Request.HttpMethod} {caminho} {new StreamReader(contexto.Request.InputStream).ReadToEnd()} -> {contexto.Response.StatusCode}");
                contexto.Response.Close();
            }
        }
    }
}
