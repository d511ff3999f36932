/*
 * Saves a company by inserting it or updating the row with the same key, then commits immediately
 * through the injected context.
 */
using System.Data.Entity.Migrations;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Models;

namespace WeltaTra.Domain.Empresas
{
    public class SalvadorDeEmpresa : ISalvadorDeEmpresa
    {
        private readonly IWeltaTraContext _context;

        public SalvadorDeEmpresa(IWeltaTraContext context)
        {
            _context = context;
        }

        public void Salvar(Empresa empresa)
        {
            _context.Empresas.AddOrUpdate(empresa);
            _context.SaveChanges();
        }
    }
}
