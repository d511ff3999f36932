/*
 * Saves a client by inserting it or updating the row with the same key through the injected
 * context, then commits at once, so each Salvar call is a complete save.
 */
using System.Data.Entity.Migrations;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Models;

namespace WeltaTra.Domain.Clientes
{
    public class SalvadorDeCliente : ISalvadorDeCliente
    {
        private readonly IWeltaTraContext _context;

        public SalvadorDeCliente(IWeltaTraContext context)
        {
            _context = context;
        }

        public void Salvar(Cliente cliente)
        {
            _context.Clientes.AddOrUpdate(cliente);
            _context.SaveChanges();
        }
    }
}
