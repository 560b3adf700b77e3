/*
 * Cargo repository over IBaseRepository<Cargo>, redeclaring Create to return a Guid and adding
 * ValidateDelete.
 */
using CORE.Domain.Entities;
using System;

namespace CORE.Domain.Interfaces.Repositories
{
    public interface ICargoRepository : IBaseRepository<Cargo>
    {
        new Guid Create(Cargo Entity);
        bool ValidateDelete(Cargo Entity);
    }
}
