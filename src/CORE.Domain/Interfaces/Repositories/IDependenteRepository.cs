/*
 * Data-access contract for Dependente: lookup by Guid key, two Get overloads, and a Create that
 * returns the new Guid. ValidateCreate and ValidateEdit each take and return a Dependente.
 */
using CORE.Domain.Entities;
using System;
using System.Collections.Generic;

namespace CORE.Domain.Interfaces.Repositories
{
    public interface IDependenteRepository
    {
        Dependente GetById(Guid idDependente);
        List<Dependente> Get();
        List<Dependente> Get(Dependente Dependente);
        Guid Create(Dependente Entity);
        void Edit(Dependente Dependente);
        Dependente ValidateCreate(Dependente Dependente);
        Dependente ValidateEdit(Dependente Dependente);
        void Delete(Dependente Entity);
    }
}
