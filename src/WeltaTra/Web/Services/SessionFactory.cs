/*
 * Process-wide store of sessions keyed by token: Abrir issues a new 32-hex-digit GUID token for a
 * user, Obter gives null for a null or unknown token, and Fechar removes one, ignoring null.
 * Sessions last until closed or the process ends.
 */
using System;
using System.Collections.Concurrent;
using WeltaTra.Web.Models;

namespace WeltaTra.Web.Services
{
    public static class SessionFactory
    {
        private static readonly ConcurrentDictionary<string, UsuarioDaSessao> _sessoes = new ConcurrentDictionary<string, UsuarioDaSessao>();

        public static string Abrir(UsuarioDaSessao usuario)
        {
            var token = Guid.NewGuid().ToString("N");
            _sessoes[token] = usuario;
            return token;
        }

        public static UsuarioDaSessao Obter(string token)
        {
            return token != null && _sessoes.TryGetValue(token, out var usuario) ? usuario : null;
        }

        public static void Fechar(string token)
        {
            _sessoes.TryRemove(token ?? "", out _);
        }
    }
}
