/*
 * Loja repository over IBaseRepository<Loja>, redeclaring Create to return a Guid and adding
 * ValidateDelete.
 */
using CORE.Domain.Entities;
using System;

namespace CORE.Domain.Interfaces.Repositories
{
    public interface ILojaRepository : IBaseRepository<Loja>
    {
        new Guid Create(Loja Entity);
        bool ValidateDelete(Loja Entity);
    }
}
