/*
 * Profile data-access contract keyed by int. ValidateCreate and ValidateEdit return a Profile,
 * while ValidateDelete returns a bool, and Create returns the new int key.
 */
using CORE.Domain.Entities;
using System.Collections.Generic;

namespace CORE.Domain.Interfaces.Repositories
{
    public interface IProfileRepository
    {
        Profile GetById(int idProfile);
        List<Profile> Get();
        List<Profile> Get(Profile profile);
        int Create(Profile profile);
        void Edit(Profile profile);
        Profile ValidateCreate(Profile profile);
        Profile ValidateEdit(Profile profile);
        bool ValidateDelete(Profile Entity);
        void Delete(Profile Entity);
    }
}
