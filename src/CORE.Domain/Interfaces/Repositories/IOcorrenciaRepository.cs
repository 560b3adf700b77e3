/*
 * Ocorrencia data-access contract keyed by int, matching the entity's int IdOcorrencia. Create
 * returns that int, and ValidateCreate and ValidateEdit take and return an Ocorrencia.
 */
using CORE.Domain.Entities;
using System.Collections.Generic;

namespace CORE.Domain.Interfaces.Repositories
{
    public interface IOcorrenciaRepository
    {
        Ocorrencia GetById(int idOcorrencia);
        List<Ocorrencia> Get();
        List<Ocorrencia> Get(Ocorrencia Ocorrencia);
        int Create(Ocorrencia Entity);
        void Edit(Ocorrencia Ocorrencia);
        Ocorrencia ValidateCreate(Ocorrencia Ocorrencia);
        Ocorrencia ValidateEdit(Ocorrencia Ocorrencia);
        void Delete(Ocorrencia Entity);
    }
}
