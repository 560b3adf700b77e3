/*
 * Reads and writes Cargo rows through the shared DBCore context, and each write is committed at
 * once with SaveChanges. Lookups return null when no row matches, Get() lists only active rows,
 * and Get(Cargo) builds a query from optional filters. The Validate methods only query and change
 * nothing. ValidateCreate and ValidateEdit return a row that shares Nome and FlActive, and
 * ValidateDelete reports whether any Funcionario still points at the cargo, so they constrain
 * Create, Edit and Delete only if a caller runs them first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CORE.Domain.Entities;
using CORE.Domain.Interfaces.Repositories;
using CORE.Infrastructure.Repositories;

namespace CORE.Infrastructure.Repositories
{



    public class CargoRepository : ICargoRepository
    {
        /// <summary>
        /// The constructor supplies this context and every query and save here uses it; nothing in
        /// this class creates or disposes it.
        /// </summary>
        private DBCore _context;

        public CargoRepository(DBCore context)
        {
            _context = context;
        }

        public Cargo GetById(Guid idCargo)
        {
            // FirstOrDefault gives null when no cargo has this id; FlActive is not checked, so
            // inactive rows are returned too.
            return _context.Cargo.Where(x => x.IdCargo == idCargo)
                            
                        .FirstOrDefault();
        }

        public List<Cargo> Get()
        {
            return _context.Cargo.Where(x => x.FlActive == true)
                .ToList();
        }

        public List<Cargo> Get(Cargo Cargo)
        {
            // Each filter is added to a deferred query and all of them run once at ToList. An
            // empty Nome and a null FlActive add nothing and return every row, active or not.
            var query = _context.Cargo.AsQueryable();
            if (!String.IsNullOrEmpty(Cargo.Nome))
            {
                // Contains becomes a substring match in the database, so Nome "ab" finds both
                // "cab" and "abc".
                query = query.Where(x => x.Nome.Contains(Cargo.Nome));
            }

            if (Cargo.FlActive != null)
            {
                query = query.Where(x => x.FlActive == Cargo.FlActive);
            }

            return query.ToList();
        }

        public void Edit(Cargo Cargo)
        {
            // Loads the tracked row so that only the fields copied below change; if no row has
            // this IdCargo, entity is null and the next assignment throws NullReferenceException.
            var entity = _context.Cargo.Where(x => x.IdCargo == Cargo.IdCargo)
                                .FirstOrDefault();
            entity.FlActive = Cargo.FlActive;
            entity.Nome = Cargo.Nome;
            entity.IdTempoExperienciar = Cargo.IdTempoExperienciar;
            entity.UserModified = Cargo.UserModified;
            entity.DateModified = Cargo.DateModified;
            _context.SaveChanges();

        }
        public Cargo ValidateEdit(Cargo Cargo)
        {
            // A non-null result is another row (different IdCargo) with the same Nome and the same
            // FlActive. A row of that name with the opposite flag is not returned, so an inactive
            // cargo does not clash with an active one.
            return _context.Cargo.Where(x => x.FlActive == Cargo.FlActive && x.IdCargo != Cargo.IdCargo && x.Nome == Cargo.Nome).AsQueryable().FirstOrDefault();
        }
        public Cargo ValidateCreate(Cargo Cargo)
        {
            // Same check as ValidateEdit but with no id excluded, so any existing row with this
            // Nome and flag is returned.
            return _context.Cargo.Where(x => x.FlActive == Cargo.FlActive && x.Nome == Cargo.Nome).AsQueryable().FirstOrDefault();
        }
        public bool ValidateDelete(Cargo Cargo)
        {
            // True when at least one Funcionario references this IdCargo; Any lets the database
            // stop at the first match.
            return _context.Funcionario.Any(x => x.IdCargo == Cargo.IdCargo);           

        }       
        public Guid Create(Cargo Entity)
        {
            _context.Cargo.Add(Entity);
            _context.SaveChanges();
            // Returns the key as it stands on Entity after SaveChanges, which fills in a key that
            // the store generates.
            return Entity.IdCargo;
        }
        public void Delete(Cargo Entity)
        {
            // Setting the state through Entry attaches a detached Entity, so only its IdCargo has
            // to match a row; SaveChanges then issues the delete.
            _context.Entry(Entity).State = System.Data.Entity.EntityState.Deleted;
            _context.SaveChanges();

        }

        public Cargo GetById(int Id)
        {
            throw new NotSupportedException();
        }

        int IBaseRepository<Cargo>.Create(Cargo Entity)
        {
            throw new NotSupportedException();
        }
    }
}
