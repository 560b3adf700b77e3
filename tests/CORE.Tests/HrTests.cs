/*
 * Checks the HR repositories for stores, positions, employees, dependents, documents, occurrences
 * and charges in the same database collection as AccessControlTests. Stores, positions and
 * employees have Guid keys, and Create returns that Guid; for stores and positions, GetById(int)
 * and the base interface's int Create throw NotSupportedException. Reads after a write use a new
 * DBCore. Where an entity is loaded and then edited or deleted, the repositories doing it share
 * the loading context. The employee facts also pin down Edit's dismissal and acknowledgement rules
 * and the window of the experience alert.
 */
using System;
using System.Linq;
using CORE.Domain.Entities;
using CORE.Domain.Interfaces.Repositories;
using CORE.Infrastructure;
using CORE.Infrastructure.Repositories;
using Xunit;

namespace CORE.Tests
{
    [Collection("database")]
    public class HrTests
    {
        /// <summary>
        /// Each helper gives a repository on a new context, so reads see saved data.
        /// </summary>
        static LojaRepository Stores() => new LojaRepository(new DBCore());
        static CargoRepository Positions() => new CargoRepository(new DBCore());
        static FuncionarioRepository Employees() => new FuncionarioRepository(new DBCore());
        static DependenteRepository Dependents() => new DependenteRepository(new DBCore());

        [Fact]
        public void StoresAreCreatedListedFilteredEditedCheckedAndDeleted()
        {
            var id = Stores().Create(new Loja { Nome = "Loja Centro", CNPJ = "11.111.111/0001-11", Descricao = "Matriz", FlActive = true, CreateUser = 1 });
            Assert.Contains(Stores().Get(), l => l.IdLoja == id);
            // Parts of the name, CNPJ and description must all match, with FlActive, for exactly
            // one store.
            Assert.Equal(id, Stores().Get(new Loja { Nome = "Centro", CNPJ = "11.111", Descricao = "Matr", FlActive = true }).Single().IdLoja);

            var context = new DBCore();
            var stores = new LojaRepository(context);
            // Both repositories share one context, so the store loaded here is tracked when stores
            // edits it and later deletes it.
            var store = new LojaRepository(context).GetById(id);
            store.Nome = "Loja Norte";
            stores.Edit(store);
            Assert.Equal("Loja Norte", Stores().GetById(id).Nome);
            // A clash is found by CNPJ alone.
            Assert.Equal(id, Stores().ValidateCreate(new Loja { CNPJ = "11.111.111/0001-11", FlActive = true }).IdLoja);
            Assert.Null(Stores().ValidateEdit(store));
            // Stores have Guid keys, so GetById(int) throws. The cast reaches the interface's
            // int-returning Create, which throws too, unlike the Guid-returning Create used above.
            Assert.Throws<NotSupportedException>(() => Stores().GetById(1));
            Assert.Throws<NotSupportedException>(() => ((IBaseRepository<Loja>)Stores()).Create(store));

            stores.Delete(store);
            Assert.Null(Stores().GetById(id));
        }

        [Fact]
        public void PositionsAreCreatedListedFilteredEditedCheckedAndDeleted()
        {
            var id = Positions().Create(new Cargo { Nome = "Repositor", IdTempoExperienciar = 90, FlActive = true, CreateUser = 1 });
            Assert.Contains(Positions().Get(), c => c.IdCargo == id);
            Assert.Equal(id, Positions().Get(new Cargo { Nome = "Reposit", FlActive = true }).Single().IdCargo);

            var context = new DBCore();
            var positions = new CargoRepository(context);
            // The context is shared here as it is for stores, and the change to
            // IdTempoExperienciar must reach the database.
            var position = new CargoRepository(context).GetById(id);
            position.IdTempoExperienciar = 45;
            positions.Edit(position);
            Assert.Equal(45, Positions().GetById(id).IdTempoExperienciar);
            // A position clash is found by name.
            Assert.Equal(id, Positions().ValidateCreate(new Cargo { Nome = "Repositor", FlActive = true }).IdCargo);
            Assert.Null(Positions().ValidateEdit(position));
            Assert.Throws<NotSupportedException>(() => Positions().GetById(1));
            Assert.Throws<NotSupportedException>(() => ((IBaseRepository<Cargo>)Positions()).Create(position));

            positions.Delete(position);
            Assert.Null(Positions().GetById(id));
        }

        [Fact]
        public void AStoreOrPositionIsInUseWhileAnEmployeeHasIt()
        {
            var store = Stores().Create(new Loja { Nome = "Loja Sul", CNPJ = "22", FlActive = true, CreateUser = 1 });
            var position = Positions().Create(new Cargo { Nome = "Gerente de loja", FlActive = true, CreateUser = 1 });
            // ValidateDelete is false while nothing uses the store or position and true once an
            // employee holds both, so true means in use.
            Assert.False(Stores().ValidateDelete(new Loja { IdLoja = store }));
            Assert.False(Positions().ValidateDelete(new Cargo { IdCargo = position }));

            // This Make.Funcionario overload places the employee in the given position and store.
            Employees().Create(Make.Funcionario("ana", position, store));
            Assert.True(Stores().ValidateDelete(new Loja { IdLoja = store }));
            Assert.True(Positions().ValidateDelete(new Cargo { IdCargo = position }));
        }

        [Fact]
        public void EmployeesAreCreatedListedFilteredLoadedWithTheirRecordsEditedAndDeleted()
        {
            var id = Employees().Create(Make.Funcionario("bruno"));
            Assert.Contains(Employees().Get(), f => f.IdFuncionario == id);
            // The name filter takes a part, "brun", alongside NrCPF, Matricula, an admission date
            // 30 days back and FlActive; exactly one employee must match.
            Assert.Equal(id, Employees().Get(new Funcionario { Nome = "brun", NrCPF = "bruno", Matricula = "bruno", DtAdmissao = DateTime.Today.AddDays(-30), FlActive = true }).Single().IdFuncionario);
            new DocumentoRepository(new DBCore()).Create(new Documento { IdFuncionario = id, Nome = "RG", FlActive = true });
            // The dependent goes through the employee repository's CreateDependente; each of the
            // other three records uses its own repository.
            Employees().CreateDependente(new Dependente { IdFuncionario = id, Nome = "Bia", NrCPF = "bia-cpf", FlActive = true });
            new OcorrenciaRepository(new DBCore()).Create(new Ocorrencia { IdFuncionario = id, Nome = "Atraso", DtOcorrencia = DateTime.Today, FlActive = true });
            new EncargoRepository(new DBCore()).Create(new Encargo { IdFuncionario = id, Nome = "INSS", Valor = 120.50m, FlActive = true });

            var employee = Employees().GetById(id);
            // GetById returns the employee with one record in each of the four lists.
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { employee.Documentos.Count, employee.Dependentes.Count, employee.Ocorrencias.Count, employee.Encargos.Count });
            employee.Nome = "Bruno Lima";
            employee.SalarioBase = 2000.25m;
            Employees().Edit(employee);
            var edited = Employees().GetById(id);
            // With no dismissal date, Edit leaves the employee active.
            Assert.Equal(("Bruno Lima", 2000.25m, true), (edited.Nome, edited.SalarioBase, edited.FlActive));
            // A freshly made "bruno" clashes with the saved one, since Make.Funcionario gives the
            // same compared values on each call.
            Assert.Equal(id, Employees().ValidateCreate(Make.Funcionario("bruno")).IdFuncionario);
            Assert.Null(Employees().ValidateEdit(edited));

            // Delete needs only the key, and the employee then drops out of Get.
            Employees().Delete(new Funcionario { IdFuncionario = id });
            Assert.DoesNotContain(Employees().Get(), f => f.IdFuncionario == id);
        }

        [Fact]
        public void EditDeactivatesADismissedEmployeeAndTakesTheAcknowledgementOnlyWithItsUser()
        {
            var employee = Make.Funcionario("carla");
            var id = Employees().Create(employee);

            // Edit does not keep a date given without UserCienteVencExperiencia.
            employee.DtCienteVencExperiencia = DateTime.Today;
            Employees().Edit(employee);
            Assert.Null(Employees().GetById(id).DtCienteVencExperiencia);

            employee.UserCienteVencExperiencia = 1;
            // With the user set, the date is kept, and the dismissal date makes FlActive false.
            employee.DtDemissao = DateTime.Today;
            Employees().Edit(employee);
            var edited = Employees().GetById(id);
            Assert.Equal((DateTime.Today, 1, false), (edited.DtCienteVencExperiencia, edited.UserCienteVencExperiencia, edited.FlActive));
        }

        [Fact]
        public void TheExperienceAlertListsPeriodsEndingWithinTheParameterDaysUnlessAcknowledgedToday()
        {
            // Each entry is a Make.Funcionario employee with one field changed before Create.
            void Add(string nome, Action<Funcionario> set)
            {
                var employee = Make.Funcionario(nome);
                set(employee);
                Employees().Create(employee);
            }
            // With QtdDiaAvisoPrazoExperiencia at 5, "first" ends in 4 days and is listed, while
            // "later" (5 days) and "past" (yesterday) are not. "second" and "third" show that the
            // second and third period dates count as well.
            Add("first", f => f.FimPrimeiroPeriodoExperiencia = DateTime.Today.AddDays(CrossCutting.Parameter.QtdDiaAvisoPrazoExperiencia - 1));
            Add("second", f => f.FimSegundoPeriodoExperiencia = DateTime.Today);
            Add("third", f => f.FimTerceiroPeriodoExperiencia = DateTime.Today.AddDays(1));
            Add("later", f => f.FimPrimeiroPeriodoExperiencia = DateTime.Today.AddDays(CrossCutting.Parameter.QtdDiaAvisoPrazoExperiencia));
            Add("past", f => f.FimPrimeiroPeriodoExperiencia = DateTime.Today.AddDays(-1));
            // Efetivado excludes an employee whose period ends today; an acknowledgement dated
            // today excludes one, and one dated yesterday does not.
            Add("effective", f => { f.FimPrimeiroPeriodoExperiencia = DateTime.Today; f.Efetivado = true; });
            Add("seen today", f => { f.FimPrimeiroPeriodoExperiencia = DateTime.Today; f.DtCienteVencExperiencia = DateTime.Today; });
            Add("seen before", f => { f.FimPrimeiroPeriodoExperiencia = DateTime.Today; f.DtCienteVencExperiencia = DateTime.Today.AddDays(-1); });

            // Sorting the names keeps the assert independent of query order.
            Assert.Equal(new[] { "first", "second", "seen before", "third" }, Employees().PrazoDeExperienciaProximoDoVencimento(0).Select(f => f.Nome).OrderBy(n => n));
        }

        [Fact]
        public void DependentsAreCreatedListedFilteredEditedCheckedAndDeleted()
        {
            var employee = Employees().Create(Make.Funcionario("daniel"));
            var id = Dependents().Create(new Dependente { IdFuncionario = employee, Nome = "Davi", NrCPF = "davi-cpf", Parentesco = "Filho", FlActive = true });
            Assert.Contains(Dependents().Get(), d => d.IdDependente == id);
            Assert.Equal(id, Dependents().Get(new Dependente { Nome = "Dav", FlActive = true }).Single().IdDependente);
            // The employee repository's GetDependent finds the same dependent by name.
            Assert.Equal(id, Employees().GetDependent(new Dependente { Nome = "Davi" }).Single().IdDependente);

            var dependents = Dependents();
            var dependent = dependents.GetById(id);
            dependent.Parentesco = "Enteado";
            dependents.Edit(dependent);
            Assert.Equal("Enteado", Dependents().GetById(id).Parentesco);
            // A dependent clash is found by CPF, through either repository.
            Assert.Equal(id, Dependents().ValidateCreate(new Dependente { NrCPF = "davi-cpf", FlActive = true }).IdDependente);
            Assert.Equal(id, Employees().ValidateCreate(new Dependente { NrCPF = "davi-cpf", FlActive = true }).IdDependente);
            // The loaded dependent is not a clash with itself.
            Assert.Null(Dependents().ValidateEdit(dependent));

            dependents.Delete(dependent);
            Assert.Null(Dependents().GetById(id));
        }

        [Fact]
        public void DocumentsAreCreatedListedFilteredEditedAndDeleted()
        {
            var context = new DBCore();
            var documents = new DocumentoRepository(context);
            // documents and the GetById below share one context, so the loaded document is tracked
            // when documents edits and deletes it.
            var id = documents.Create(new Documento { IdFuncionario = Employees().Create(Make.Funcionario("eva")), Nome = "CTPS", Caminho = "/docs/ctps.pdf", FlActive = true });
            Assert.Contains(new DocumentoRepository(new DBCore()).Get(), d => d.IdDocumento == id);
            // The filter combines the id with part of the name.
            Assert.Equal(id, new DocumentoRepository(new DBCore()).Get(new Documento { IdDocumento = id, Nome = "CTP", FlActive = true }).Single().IdDocumento);

            var document = new DocumentoRepository(context).GetById(id);
            document.Caminho = "/docs/ctps-2.pdf";
            documents.Edit(document);
            Assert.Equal("/docs/ctps-2.pdf", new DocumentoRepository(new DBCore()).GetById(id).Caminho);
            documents.Delete(document);
            Assert.Null(new DocumentoRepository(new DBCore()).GetById(id));
        }

        [Fact]
        public void OccurrencesAreCreatedListedFilteredEditedAndDeleted()
        {
            var occurrences = new OcorrenciaRepository(new DBCore());
            var id = occurrences.Create(new Ocorrencia { IdFuncionario = Employees().Create(Make.Funcionario("fabio")), Nome = "Falta", DtOcorrencia = DateTime.Today, FlActive = true });
            Assert.Contains(new OcorrenciaRepository(new DBCore()).Get(), o => o.IdOcorrencia == id);
            Assert.Equal(id, new OcorrenciaRepository(new DBCore()).Get(new Ocorrencia { IdOcorrencia = id, Nome = "Falt", FlActive = true }).Single().IdOcorrencia);

            // One instance loads, edits and deletes, so its context tracks the occurrence.
            var occurrence = occurrences.GetById(id);
            occurrence.Descricao = "Sem aviso";
            occurrences.Edit(occurrence);
            Assert.Equal("Sem aviso", new OcorrenciaRepository(new DBCore()).GetById(id).Descricao);
            occurrences.Delete(occurrence);
            Assert.Null(new OcorrenciaRepository(new DBCore()).GetById(id));
        }

        [Fact]
        public void ChargesAreCreatedListedFilteredEditedAndDeleted()
        {
            var charges = new EncargoRepository(new DBCore());
            var id = charges.Create(new Encargo { IdFuncionario = Employees().Create(Make.Funcionario("gil")), Nome = "Vale transporte", TipoMovimentacao = 1, Valor = 80m, FlActive = true });
            Assert.Contains(new EncargoRepository(new DBCore()).Get(), e => e.IdEncargo == id);
            // The name filter matches a part, "transporte".
            Assert.Equal(id, new EncargoRepository(new DBCore()).Get(new Encargo { Nome = "transporte", FlActive = true }).Single().IdEncargo);

            var charge = charges.GetById(id);
            charge.Valor = 95.75m;
            charges.Edit(charge);
            // A decimal with cents, 95.75, must round-trip unchanged.
            Assert.Equal(95.75m, new EncargoRepository(new DBCore()).GetById(id).Valor);
            charges.Delete(charge);
            Assert.Null(new EncargoRepository(new DBCore()).GetById(id));
        }
    }
}
