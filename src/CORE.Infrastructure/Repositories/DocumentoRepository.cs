/*
 * Reads and writes Documento rows through the DBCore context, and each write is committed at once
 * with SaveChanges. GetById(int) returns null for an unknown id, Get() lists active rows, and
 * Get(Documento) combines optional filters on id, Nome and FlActive. Edit copies a fixed set of
 * fields onto the tracked row, and Delete removes the row whose key matches the given entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CORE.Domain.Entities;
using CORE.Domain.Interfaces.Repositories;
using CORE.Infrastructure.Repositories;

namespace CORE.Infrastructure.Repositories
{



    public class DocumentoRepository : IDocumentoRepository
    {
        private DBCore _context;

        public DocumentoRepository(DBCore context)
        {
            _context = context;
        }

        public Documento GetById(int idDocumento)
        {
            return _context.Documento.Where(x => x.IdDocumento == idDocumento)
                            
                        .FirstOrDefault();
        }

        public List<Documento> Get()
        {
            return _context.Documento.Where(x => x.FlActive == true)
                .ToList();
        }

        public List<Documento> Get(Documento Documento)
        {
            var query = _context.Documento.AsQueryable();
            // An IdDocumento of zero or less adds no id filter; a positive id narrows the result
            // to at most one row, and the other filters still apply to it.
            if (Documento.IdDocumento > 0)
            {
                query = query.Where(x => x.IdDocumento == Documento.IdDocumento);
            }

            if (!String.IsNullOrEmpty(Documento.Nome))
            {
                // Substring match: with id 5 and Nome "ab", row 5 comes back only if its name
                // contains "ab".
                query = query.Where(x => x.Nome.Contains(Documento.Nome));
            }

            if (Documento.FlActive != null)
            {
                query = query.Where(x => x.FlActive == Documento.FlActive);
            }

            return query.ToList();
        }

        public void Edit(Documento Documento)
        {
            // If no row has this IdDocumento, entity is null and the next assignment throws.
            var entity = _context.Documento.Where(x => x.IdDocumento == Documento.IdDocumento)
                                .FirstOrDefault();
            entity.FlActive = Documento.FlActive;
            entity.Nome = Documento.Nome;
            // Caminho and IdFuncionario are overwritten with whatever the caller passes, null
            // included.
            entity.Caminho = Documento.Caminho;
            entity.IdFuncionario = Documento.IdFuncionario;
            entity.UserModified = Documento.UserModified;
            entity.DateModified = Documento.DateModified;
            _context.SaveChanges();

        }
        public Documento ValidateEdit(Documento Documento)
        {
            return null;
        }
        public Documento ValidateCreate(Documento Documento)
        {
            return null;
        }
        public int Create(Documento Entity)
        {
            _context.Documento.Add(Entity);
            _context.SaveChanges();
            // Read after SaveChanges, so a key that the database assigns on insert is the one
            // returned.
            return Entity.IdDocumento;
        }
        public void Delete(Documento Entity)
        {
            // Entry attaches a detached Entity before it is marked Deleted, so a Documento with
            // only a matching IdDocumento is enough.
            _context.Entry(Entity).State = System.Data.Entity.EntityState.Deleted;
            _context.SaveChanges();

        }

        public Documento GetById(Guid Id)
        {
            throw new NotSupportedException();
        }
    }
}
