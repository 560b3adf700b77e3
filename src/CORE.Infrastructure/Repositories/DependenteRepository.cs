/*
 * Reads and writes Dependente rows through an Entity Framework DBCore context that the caller
 * passes in and every method shares. Get(filter) builds its query step by step from the fields
 * that are filled in. ValidateCreate and ValidateEdit look for a row with the same CPF and active
 * flag. Edit, Create and Delete each commit at once with SaveChanges.
 */
using CORE.Domain.Entities;
using CORE.Domain.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace CORE.Infrastructure.Repositories
{
    public class DependenteRepository : IDependenteRepository
    {
        /// <summary>
        /// Kept for the repository's lifetime, so each SaveChanges call commits every pending
        /// change this context tracks, not only the current method's.
        /// </summary>
        private DBCore _context;
        public DependenteRepository(DBCore context) { _context = context; }

        public Dependente GetById(Guid idDependente)
        {
            return _context.Dependente
                .FirstOrDefault(x => x.IdDependente == idDependente);
        }

        public List<Dependente> Get()
        {
            return _context.Dependente.Where(x => x.FlActive == true).ToList();
        }

        /// <summary>
        /// A filter is added only for a set field, so an empty Nome with a null FlActive returns
        /// every row, active or not. Nome matches as a substring.
        /// </summary>
        public List<Dependente> Get(Dependente Dependente)
        {
            var lista = _context.Dependente.AsQueryable();
            if (!string.IsNullOrEmpty(Dependente.Nome))
            {
                lista = lista.Where(x => x.Nome.Contains(Dependente.Nome));
            }
            
            if (Dependente.FlActive.HasValue)
            {
                lista = lista.Where(x => x.FlActive == Dependente.FlActive);
            }
            return lista.ToList();
        }
        

        public void Edit(Dependente Dependente)
        {
            // The row must exist: if no IdDependente matches, entity is null and the first
            // assignment throws.
            var entity = _context.Dependente.FirstOrDefault(x => x.IdDependente == Dependente.IdDependente);
            entity.FlActive = Dependente.FlActive;
            entity.Nome = Dependente.Nome;
            entity.NrCPF = Dependente.NrCPF;
            entity.DtNascimento = Dependente.DtNascimento;
            entity.Parentesco = Dependente.Parentesco;
            entity.UserModified = Dependente.UserModified;
            entity.DateModified = Dependente.DateModified;
            _context.SaveChanges();
        }
        

        /// <summary>
        /// The IdDependente inequality keeps the record from matching itself. For example, editing
        /// A with CPF X returns B only if B also has CPF X and the same active flag.
        /// </summary>
        public Dependente ValidateEdit(Dependente Dependente)
        {
            return _context.Dependente
                .Where(x => x.FlActive == Dependente.FlActive
                        && x.IdDependente != Dependente.IdDependente
                        && x.NrCPF == Dependente.NrCPF
                        ).AsQueryable()
                .FirstOrDefault();
        }

        public Dependente ValidateCreate(Dependente Dependente)
        {
            return _context.Dependente
                .Where(x => x.FlActive == Dependente.FlActive
                        && x.NrCPF == Dependente.NrCPF
                        ).AsQueryable()
                .FirstOrDefault();
        }

        /// <summary>
        /// IdDependente is read after SaveChanges, so it holds whatever key the insert stored.
        /// </summary>
        public Guid Create(Dependente Entity)
        {
            _context.Dependente.Add(Entity);
            _context.SaveChanges();
            return Entity.IdDependente;
        }

        public void Delete(Dependente Entity)
        {
            _context.Entry(Entity).State = EntityState.Deleted;
            _context.SaveChanges();
        }
    }
}
