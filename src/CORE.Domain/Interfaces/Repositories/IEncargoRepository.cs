/*
 * Encargo data-access contract: lookup by Guid key, two Get overloads, Create returning a Guid,
 * then Edit and Delete, with no validation members.
 */
using CORE.Domain.Entities;
using System;
using System.Collections.Generic;

namespace CORE.Domain.Interfaces.Repositories
{
    public interface IEncargoRepository
    {
        Encargo GetById(Guid idEncargo);
        List<Encargo> Get();
        List<Encargo> Get(Encargo Encargo);
        Guid Create(Encargo Entity);
        void Edit(Encargo Encargo);
        void Delete(Encargo Entity);
    }
}
