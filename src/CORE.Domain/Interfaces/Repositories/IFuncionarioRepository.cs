/*
 * Funcionario data-access contract that also carries Dependente operations: CreateDependente,
 * GetDependent, and a ValidateCreate overload taking a Dependente beside the Funcionario one, so
 * calls resolve by argument type. PrazoDeExperienciaProximoDoVencimento returns Funcionario
 * records for an int company id.
 */
using CORE.Domain.Entities;
using System;
using System.Collections.Generic;

namespace CORE.Domain.Interfaces.Repositories
{
    public interface IFuncionarioRepository
    {
        Funcionario GetById(Guid idFuncionario);
        List<Funcionario> Get();
        List<Funcionario> Get(Funcionario funcionario);
        Guid Create(Funcionario funcionario);
        void Edit(Funcionario funcionario);
        Funcionario ValidateCreate(Funcionario funcionario);
        Funcionario ValidateEdit(Funcionario funcionario);
        void Delete(Funcionario funcionario);
        List<Funcionario> PrazoDeExperienciaProximoDoVencimento(int idCompany);
        Guid CreateDependente(Dependente dependente);
        List<Dependente> GetDependent(Dependente dependente);
        Dependente ValidateCreate(Dependente dependente);
    }
}
