/*
 * Reads and writes Ocorrencia rows, keyed by an int, through a DBCore Entity Framework context
 * supplied by the caller. Get(filter) narrows the query only by the fields that are set. Edit
 * copies fields onto the row the context loads. Edit, Create and Delete each save right away.
 * ValidateCreate and ValidateEdit return null without querying.
 */
using CORE.Domain.Entities;
using CORE.Domain.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace CORE.Infrastructure.Repositories
{
    public class OcorrenciaRepository : IOcorrenciaRepository
    {
        private DBCore _context;
        public OcorrenciaRepository(DBCore context) { _context = context; }

        public Ocorrencia GetById(int idOcorrencia)
        {
            return _context.Ocorrencia
                .FirstOrDefault(x => x.IdOcorrencia == idOcorrencia);
        }

        public List<Ocorrencia> Get()
        {
            return _context.Ocorrencia.Where(x => x.FlActive == true).ToList();
        }

        public List<Ocorrencia> Get(Ocorrencia Ocorrencia)
        {
            var lista = _context.Ocorrencia.AsQueryable();
            // An IdOcorrencia of 0 or below adds no id filter. A positive id combines with the
            // other filters: id 5 with Nome "x" returns row 5 only if its name contains "x".
            if (Ocorrencia.IdOcorrencia > 0)
            {
                lista = lista.Where(x => x.IdOcorrencia == Ocorrencia.IdOcorrencia);
            }
            if (!string.IsNullOrEmpty(Ocorrencia.Nome))
            {
                lista = lista.Where(x => x.Nome.Contains(Ocorrencia.Nome));
            }
            
            if (Ocorrencia.FlActive.HasValue)
            {
                lista = lista.Where(x => x.FlActive == Ocorrencia.FlActive);
            }
            return lista.ToList();
        }
        

        public void Edit(Ocorrencia Ocorrencia)
        {
            // This throws a null reference when no row has this id. UserModified and DateModified
            // are taken from the caller, not set here.
            var entity = _context.Ocorrencia.FirstOrDefault(x => x.IdOcorrencia == Ocorrencia.IdOcorrencia);
            entity.FlActive = Ocorrencia.FlActive;
            entity.Nome = Ocorrencia.Nome;
            entity.Descricao = Ocorrencia.Descricao;
            entity.DtOcorrencia = Ocorrencia.DtOcorrencia;
            entity.IdFuncionario = Ocorrencia.IdFuncionario;
            entity.UserModified = Ocorrencia.UserModified;
            entity.DateModified = Ocorrencia.DateModified;
            _context.SaveChanges();
        }
        

        public Ocorrencia ValidateEdit(Ocorrencia Ocorrencia)
        {
            return null;
        }

        public Ocorrencia ValidateCreate(Ocorrencia Ocorrencia)
        {
            return null;
        }

        public int Create(Ocorrencia Entity)
        {
            _context.Ocorrencia.Add(Entity);
            _context.SaveChanges();
            // The id is read after SaveChanges, so a key the database generates on insert has
            // already been written back to Entity.
            return Entity.IdOcorrencia;
        }

        public void Delete(Ocorrencia Entity)
        {
            // Setting the state attaches Entity if the context does not track it yet, and the
            // delete is then issued by its key.
            _context.Entry(Entity).State = EntityState.Deleted;
            _context.SaveChanges();
        }
    }
}
