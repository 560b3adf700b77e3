/*
 * Reads and writes Loja rows through the DBCore context, and each write is committed at once with
 * SaveChanges. Get() lists active rows, and Get(Loja) filters by substring on Nome, CNPJ and
 * Descricao and by FlActive. ValidateCreate and ValidateEdit look for a row with the same CNPJ and
 * FlActive, and ValidateDelete reports whether any Funcionario still references the Loja. These
 * checks only query, so they constrain Create, Edit and Delete only when called before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CORE.Domain.Entities;
using CORE.Domain.Interfaces.Repositories;
using CORE.Infrastructure.Repositories;

namespace CORE.Infrastructure.Repositories
{



    public class LojaRepository : ILojaRepository
    {
        private DBCore _context;

        public LojaRepository(DBCore context)
        {
            _context = context;
        }

        public Loja GetById(Guid idLoja)
        {
            // Null when no Loja has this id; FlActive is not checked.
            return _context.Loja.Where(x => x.IdLoja == idLoja)
                            
                        .FirstOrDefault();
        }

        public List<Loja> Get()
        {
            return _context.Loja.Where(x => x.FlActive == true)
                .ToList();
        }

        public List<Loja> Get(Loja Loja)
        {
            // Filters are combined with AND on a deferred query that runs once at ToList; with no
            // filter set, every row, active or inactive, is returned.
            var query = _context.Loja.AsQueryable();
            if (!String.IsNullOrEmpty(Loja.Nome))
            {
                query = query.Where(x => x.Nome.Contains(Loja.Nome));
            }

             if (!String.IsNullOrEmpty(Loja.CNPJ))
            {
                // CNPJ matches by substring here, so a partial number finds every Loja that
                // contains it, while the Validate methods compare CNPJ exactly.
                query = query.Where(x => x.CNPJ.Contains(Loja.CNPJ));
            }

            if (!String.IsNullOrEmpty(Loja.Descricao))
            {
                query = query.Where(x => x.Descricao.Contains(Loja.Descricao));
            }

            if (Loja.FlActive != null)
            {
                query = query.Where(x => x.FlActive == Loja.FlActive);
            }

            return query.ToList();
        }

        public void Edit(Loja Loja)
        {
            // If no row has this IdLoja, entity is null and the next assignment throws.
            var entity = _context.Loja.Where(x => x.IdLoja == Loja.IdLoja)
                                .FirstOrDefault();
            entity.FlActive = Loja.FlActive;
            entity.Descricao = Loja.Descricao;
            entity.Nome = Loja.Nome;
            // Edit can change CNPJ without checking other rows; only ValidateEdit compares the new
            // value against them.
            entity.CNPJ = Loja.CNPJ;
            entity.UserModified = Loja.UserModified;
            entity.DateModified = Loja.DateModified;
            _context.SaveChanges();

        }
        public Loja ValidateEdit(Loja Loja)
        {
            // Non-null when a different IdLoja has this exact CNPJ with the same FlActive; a clash
            // only with rows of the other flag is not reported.
            return _context.Loja.Where(x => x.FlActive == Loja.FlActive && x.IdLoja != Loja.IdLoja && x.CNPJ == Loja.CNPJ).AsQueryable().FirstOrDefault();
        }
        public Loja ValidateCreate(Loja Loja)
        {
            // No id is excluded, because the new entity has no row yet; any Loja with this CNPJ
            // and flag is returned.
            return _context.Loja.Where(x => x.FlActive == Loja.FlActive && x.CNPJ == Loja.CNPJ).AsQueryable().FirstOrDefault();
        }
        public Guid Create(Loja Entity)
        {
            _context.Loja.Add(Entity);
            _context.SaveChanges();
            // Returns IdLoja as it stands after SaveChanges, so a key generated by the store is
            // included.
            return Entity.IdLoja;
        }

        public bool ValidateDelete(Loja Entity)
        {
            // True as soon as one Funcionario references this IdLoja.
            return _context.Funcionario.Any(x => x.IdLoja == Entity.IdLoja);
        }

        public void Delete(Loja Entity)
        {
            // Entry attaches a detached Entity before it is marked Deleted, so only its IdLoja has
            // to match a stored row.
            _context.Entry(Entity).State = System.Data.Entity.EntityState.Deleted;
            _context.SaveChanges();

        }

        public Loja GetById(int Id)
        {
            throw new NotSupportedException();
        }

        int IBaseRepository<Loja>.Create(Loja Entity)
        {
            throw new NotSupportedException();
        }
    }
}
