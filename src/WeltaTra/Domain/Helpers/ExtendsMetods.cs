/*
 * Restricts data to a session user: administrators see everything, other users only their own user
 * row. For notifications a company sees those of its clients' elderly people and any other user
 * those of its own elderly people; that rule is an expression so queries can apply it in Where.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using WeltaTra.Domain.Models;
using WeltaTra.Web.Models;

namespace WeltaTra.Domain.Helpers
{
    public static class ExtendsMetods
    {
        public static IQueryable<Usuario> VerificaPermissao(this IQueryable<Usuario> query, UsuarioDaSessao usuario)
        {
            if (usuario.Master == TipoUsuario.Administrador)
                return query;

            return query.Where(q => q.Id == usuario.Id);
        }

        public static Expression<Func<Notificacao, bool>> VerificaPermissaoNotificacao(this UsuarioDaSessao usuario)
        {
            if (usuario.Master == TipoUsuario.Administrador)
                return q => true;

            if (usuario.Master == TipoUsuario.Empresa)
                return q => q.Idoso.Cliente.Empresa_Id == usuario.Id;

            return q => q.Idoso.IdCliente == usuario.Id;
        }
    }
}
