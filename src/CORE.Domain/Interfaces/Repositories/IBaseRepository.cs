/*
 * Generic repository contract: fetch by int or Guid key, list all or filtered by a sample, create,
 * edit, delete, and two clash checks.
 */
using CORE.Domain.Entities;
using System;
using System.Collections.Generic;

namespace CORE.Domain.Interfaces.Repositories
{
    public interface IBaseRepository<T> where T : class
    {
        T GetById(int Id);
        T GetById(Guid Id);
        List<T> Get();
        List<T> Get(T Entity);
        int Create(T Entity);
        void Edit(T Entity);
        T ValidateCreate(T Entity);
        T ValidateEdit(T Entity);
        void Delete(T Entity);
    }
}
