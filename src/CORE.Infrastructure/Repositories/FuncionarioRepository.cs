/*
 * Provides Entity Framework data access over the DBCore context for employee (Funcionario) records
 * and their Dependente rows. It covers lookup by id with related lists, filtered search, create,
 * edit, delete, duplicate checks before saving, and a list of employees whose experience period
 * ends soon. Every method works on the one context passed to the constructor, so entities tracked
 * by one call are still tracked in later calls. Entity validation failures in GetById, Create and
 * Edit are turned into a single Exception whose message lists each failing entity and property.
 */
using CORE.CrossCutting;
using CORE.Domain.Entities;
using CORE.Domain.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace CORE.Infrastructure.Repositories
{
    public class FuncionarioRepository : IFuncionarioRepository
    {
        /// <summary>
        /// Set once by the constructor and used by every method; this class never creates or
        /// disposes it, so the caller controls its lifetime.
        /// </summary>
        private DBCore _context;

        public FuncionarioRepository(DBCore context)
        {
            _context = context;
        }

        public Funcionario GetById(Guid idFuncionario)
        {
            try
            {
                // This flag is on the shared context, so it stays enabled for every later query
                // made through the same context.
                _context.Configuration.LazyLoadingEnabled = true;
                // The id must exist: FirstOrDefault returns null on no match, and the next
                // assignment would then throw a NullReferenceException.
                Funcionario _funcionario = _context.Funcionario.FirstOrDefault(x => x.IdFuncionario == idFuncionario);
                // Each related list is filled by its own query on IdFuncionario, which makes four
                // extra database round trips after the employee query.
                _funcionario.Documentos = _context.Documento.Where(d => d.IdFuncionario == idFuncionario).ToList();
                _funcionario.Dependentes = _context.Dependente.Where(d => d.IdFuncionario == idFuncionario).ToList();
                _funcionario.Ocorrencias = _context.Ocorrencia.Where(d => d.IdFuncionario == idFuncionario).ToList();
                _funcionario.Encargos = _context.Encargo.Where(d => d.IdFuncionario == idFuncionario).ToList();

                return _funcionario;
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException ex)
            {
                // The list gets one header line per invalid entity, with the current time, type
                // name and state, followed by one line per property error.
                var errorMessages = new List<string>();

                foreach (var eve in ex.EntityValidationErrors)
                {
                    errorMessages.Add(string.Format("{0}: Entity of type \"{1}\" in state \"{2}\" has the following validation errors:",
                            DateTime.Now,
                            eve.Entry.Entity.GetType().Name, eve.Entry.State));

                    foreach (var ve in eve.ValidationErrors)
                    {
                        errorMessages.Add(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                            ve.PropertyName,
                            ve.ErrorMessage));
                    }
                }

                // The lines are joined with commas; for example, one entity with two property
                // errors gives "…validation errors:,- Property: "A", Error: "…",- Property: "B",
                // Error: "…"".
                throw new Exception(String.Join(",", errorMessages.ToArray()));

            }
        }

        /// <summary>
        /// Returns only rows whose FlActive is true; inactive and null-flag rows are left out.
        /// </summary>
        public List<Funcionario> Get()
        {
            return _context.Funcionario.Where(x => x.FlActive == true).ToList();
        }

        /// <summary>
        /// Each filled field of the sample adds an AND condition. Text fields match by substring
        /// through Contains, and null or empty text adds no filter. A null FlActive returns active
        /// and inactive rows, so a sample with nothing set returns every employee.
        /// </summary>
        public List<Funcionario> Get(Funcionario funcionario)
        {
            var query = _context.Funcionario.AsQueryable();
            if (funcionario.FlActive != null)
                query = query.Where(x => x.FlActive == funcionario.FlActive);
            if (!string.IsNullOrEmpty(funcionario.NrCPF))
                query = query.Where(x => x.NrCPF.Contains(funcionario.NrCPF));
            if (!string.IsNullOrEmpty(funcionario.Email))
                query = query.Where(x => x.Email.Contains(funcionario.Email));
            if (!string.IsNullOrEmpty(funcionario.Nome))
                query = query.Where(x => x.Nome.Contains(funcionario.Nome));
            if (!string.IsNullOrEmpty(funcionario.NrRG))
                query = query.Where(x => x.NrRG.Contains(funcionario.NrRG));
            if (!string.IsNullOrEmpty(funcionario.Matricula))
                query = query.Where(x => x.Matricula.Contains(funcionario.Matricula));
            // DateTime.MinValue, the default for an unset date, means the admission date is not
            // used as a filter.
            if (funcionario.DtAdmissao != DateTime.MinValue)
                query = query.Where(x => x.DtAdmissao == funcionario.DtAdmissao);
            // The single & evaluates both sides. A null dismissal date gives false on the left, so
            // no filter is added; a set date filters for an exact match.
            if (funcionario.DtDemissao != null & funcionario.DtDemissao != DateTime.MinValue)
                query = query.Where(x => x.DtDemissao == funcionario.DtDemissao);

            return query.ToList();
        }

        /// <summary>
        /// Adds the entity and saves it at once, then returns IdFuncionario as the entity holds it
        /// after SaveChanges.
        /// </summary>
        public Guid Create(Funcionario funcionario)
        {
            try
            {
                _context.Funcionario.Add(funcionario);
                _context.SaveChanges();
                return funcionario.IdFuncionario;
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException ex)
            {
                var errorMessages = new List<string>();

                foreach (var eve in ex.EntityValidationErrors)
                {
                    errorMessages.Add(string.Format("{0}: Entity of type \"{1}\" in state \"{2}\" has the following validation errors:",
                            DateTime.Now,
                            eve.Entry.Entity.GetType().Name, eve.Entry.State));

                    foreach (var ve in eve.ValidationErrors)
                    {
                        errorMessages.Add(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                            ve.PropertyName,
                            ve.ErrorMessage));
                    }
                }

                throw new Exception(String.Join(",", errorMessages.ToArray()));
            }
        }

        public void Edit(Funcionario funcionario)
        {
            try
            {
                // Loads the tracked copy so that SaveChanges writes only the changed columns. If
                // the id does not exist this is null, and the first assignment throws.
                var _funcionario = _context.Funcionario.FirstOrDefault(x => x.IdFuncionario == funcionario.IdFuncionario);
                // Only the scalar fields listed below are copied; Documentos, Dependentes,
                // Ocorrencias and Encargos are not changed by Edit.
                _funcionario.Banco = funcionario.Banco;
                _funcionario.Agencia = funcionario.Agencia;
                _funcionario.Conta = funcionario.Conta;
                _funcionario.IdTipoConta = funcionario.IdTipoConta;
                _funcionario.Cep = funcionario.Cep;
                _funcionario.Logradouro = funcionario.Logradouro;
                _funcionario.Numero = funcionario.Numero;
                _funcionario.Bairro = funcionario.Bairro;
                _funcionario.Cidade = funcionario.Cidade;
                _funcionario.IdEstado = funcionario.IdEstado;
                _funcionario.IdSexo = funcionario.IdSexo;
                _funcionario.IdEstadoCivil = funcionario.IdEstadoCivil;
                _funcionario.NrCPF = funcionario.NrCPF;
                _funcionario.DtEmissaoCPF = funcionario.DtEmissaoCPF;
                _funcionario.NrRG = funcionario.NrRG;
                _funcionario.NrPisNrPasep = funcionario.NrPisNrPasep;
                _funcionario.NrCTPS = funcionario.NrCTPS;
                _funcionario.SerieCTPS = funcionario.SerieCTPS;
                _funcionario.UfCTPS = funcionario.UfCTPS;
                _funcionario.DtEmissaoCTPS = funcionario.DtEmissaoCTPS;
                _funcionario.NrTituloEleitoral = funcionario.NrTituloEleitoral;
                _funcionario.NrCertificadoReservista = funcionario.NrCertificadoReservista;
                _funcionario.NrCNH = funcionario.NrCNH;
                _funcionario.DtPrimeiraCNH = funcionario.DtPrimeiraCNH;
                _funcionario.DtVencimentoCNH = funcionario.DtVencimentoCNH;
                _funcionario.NrTelefone = funcionario.NrTelefone;
                _funcionario.NrCelular = funcionario.NrCelular;
                _funcionario.Email = funcionario.Email;
                _funcionario.IdFuncionario = funcionario.IdFuncionario;
                _funcionario.Nome = funcionario.Nome;
                _funcionario.Matricula = funcionario.Matricula;
                _funcionario.NomePai = funcionario.NomePai;
                _funcionario.NomeMae = funcionario.NomeMae;
                _funcionario.DtNascimento = funcionario.DtNascimento;
                _funcionario.Nacionalidade = funcionario.Nacionalidade;
                _funcionario.Naturalidade = funcionario.Naturalidade;
                _funcionario.DtAdmissao = funcionario.DtAdmissao;
                _funcionario.Efetivado = funcionario.Efetivado;
                _funcionario.FimPrimeiroPeriodoExperiencia = funcionario.FimPrimeiroPeriodoExperiencia;
                _funcionario.FimSegundoPeriodoExperiencia = funcionario.FimSegundoPeriodoExperiencia;
                _funcionario.FimTerceiroPeriodoExperiencia = funcionario.FimTerceiroPeriodoExperiencia;
                
                // Any dismissal date forces the record inactive, whatever FlActive the caller
                // sent.
                if (funcionario.DtDemissao != null)
                    _funcionario.FlActive = false;
                else
                    _funcionario.FlActive = funcionario.FlActive;

                _funcionario.DtDemissao = funcionario.DtDemissao;
                _funcionario.SalarioBase = funcionario.SalarioBase;
                _funcionario.IdCargo = funcionario.IdCargo;
                _funcionario.IdLoja = funcionario.IdLoja;
                _funcionario.IdCategoriaHabilitacao = funcionario.IdCategoriaHabilitacao;
                _funcionario.DateModified = funcionario.DateModified;
                _funcionario.UserModified = funcionario.UserModified;

                // The acknowledgement is written only when the user id is above zero. With null or
                // 0, the stored DtCienteVencExperiencia and UserCienteVencExperiencia are kept.
                if (funcionario.UserCienteVencExperiencia != null & funcionario.UserCienteVencExperiencia > 0)
                {
                    _funcionario.DtCienteVencExperiencia = funcionario.DtCienteVencExperiencia;
                    _funcionario.UserCienteVencExperiencia = funcionario.UserCienteVencExperiencia;
                }

                _context.SaveChanges();
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException ex)
            {
                var errorMessages = new List<string>();

                foreach (var eve in ex.EntityValidationErrors)
                {
                    errorMessages.Add(string.Format("{0}: Entity of type \"{1}\" in state \"{2}\" has the following validation errors:",
                            DateTime.Now,
                            eve.Entry.Entity.GetType().Name, eve.Entry.State));

                    foreach (var ve in eve.ValidationErrors)
                    {
                        errorMessages.Add(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                            ve.PropertyName,
                            ve.ErrorMessage));
                    }
                }

                throw new Exception(String.Join(",", errorMessages.ToArray()));
            }
        }

        /// <summary>
        /// Returns the first other active employee that shares CPF, Matricula or RG with the given
        /// one, or null if there is none. Excluding the employee's own id lets an unchanged record
        /// pass.
        /// </summary>
        public Funcionario ValidateEdit(Funcionario funcionario)
        {
            return _context.Funcionario.Where(x => x.FlActive == true & x.IdFuncionario != funcionario.IdFuncionario & (x.NrCPF == funcionario.NrCPF || x.Matricula == funcionario.Matricula || x.NrRG == funcionario.NrRG)).AsQueryable().FirstOrDefault();
        }
        
        /// <summary>
        /// Unlike ValidateEdit, this matches rows whose FlActive equals the incoming value and does
        /// not exclude any id.
        /// </summary>
        public Funcionario ValidateCreate(Funcionario funcionario)
        {
            return _context.Funcionario.Where(x => x.FlActive == funcionario.FlActive & (x.NrCPF == funcionario.NrCPF || x.Matricula == funcionario.Matricula || x.NrRG == funcionario.NrRG)).AsQueryable().FirstOrDefault();
        }

        /// <summary>
        /// Setting the state to Deleted also attaches an untracked instance, so only its key needs
        /// to be valid. SaveChanges then issues the delete immediately.
        /// </summary>
        public void Delete(Funcionario funcionario)
        {
            _context.Entry(funcionario).State = EntityState.Deleted;
            _context.SaveChanges();
        }

        public List<Funcionario> PrazoDeExperienciaProximoDoVencimento(int idCompany)
        {
            // The window runs from midnight today to 23:59 today, taken from the local clock.
            DateTime dtCorrenteInicio = DateTime.Now.Date;
            DateTime dtCorrenteFim = DateTime.Now.AddDays(1).Date.AddMinutes(-1);

            // The active, not-yet-effective filter runs in SQL. ToList then brings those rows into
            // memory, where the TimeSpan day arithmetic runs. An employee is kept when any of the
            // three period-end dates is 0 to QtdDiaAvisoPrazoExperiencia−1 whole days away. For
            // example, with a limit of 5, an end date 3 days ahead gives Days 3 and is kept, and
            // yesterday gives −1 and is dropped. Employees who acknowledged the warning today are
            // removed.
            return _context.Funcionario.Where(p => p.FlActive == true & p.Efetivado == false).ToList().Where(x => (x.FimPrimeiroPeriodoExperiencia != null && ((TimeSpan)(x.FimPrimeiroPeriodoExperiencia - dtCorrenteInicio)).Days < Parameter.QtdDiaAvisoPrazoExperiencia && ((TimeSpan)(x.FimPrimeiroPeriodoExperiencia - dtCorrenteInicio)).Days >= 0 || x.FimSegundoPeriodoExperiencia != null && ((TimeSpan)(x.FimSegundoPeriodoExperiencia - dtCorrenteInicio)).Days < Parameter.QtdDiaAvisoPrazoExperiencia && ((TimeSpan)(x.FimSegundoPeriodoExperiencia - dtCorrenteInicio)).Days >= 0 || x.FimTerceiroPeriodoExperiencia != null && ((TimeSpan)(x.FimTerceiroPeriodoExperiencia - dtCorrenteInicio)).Days < Parameter.QtdDiaAvisoPrazoExperiencia && ((TimeSpan)(x.FimTerceiroPeriodoExperiencia - dtCorrenteInicio)).Days >= 0) && !(x.DtCienteVencExperiencia != null && x.DtCienteVencExperiencia <= dtCorrenteFim && x.DtCienteVencExperiencia >= dtCorrenteInicio)).ToList();
        }

        /// <summary>
        /// Saves the dependent at once and returns IdDependente as set after SaveChanges.
        /// </summary>
        public Guid CreateDependente(Dependente dependente)
        {
            _context.Dependente.Add(dependente);
            _context.SaveChanges();
            return dependente.IdDependente;
        }

        /// <summary>
        /// Name matches by substring, and a null FlActive matches both states. No employee id is
        /// applied, so dependents of all employees can be returned.
        /// </summary>
        public List<Dependente> GetDependent(Dependente dependente)
        {
            var query = _context.Dependente.AsQueryable();

            if (!string.IsNullOrEmpty(dependente.Nome))
                query = query.Where(x => x.Nome.Contains(dependente.Nome));
            if (dependente.FlActive != null)
                query = query.Where(x => x.FlActive == dependente.FlActive);

            return query.ToList();

        }
        
        /// <summary>
        /// Reports a duplicate when another dependent with the same FlActive value has the same
        /// NrCPF, and returns null when there is none.
        /// </summary>
        public Dependente ValidateCreate(Dependente dependente)
        {
            return _context.Dependente.Where(x => x.FlActive == dependente.FlActive & x.NrCPF == dependente.NrCPF).AsQueryable().FirstOrDefault();
        }
    }
}
