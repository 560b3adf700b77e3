/*
 * Reads and writes Encargo rows through a DBCore context given by the caller, which the repository
 * never disposes. Each write method calls SaveChanges itself, so other changes pending on that
 * shared context are saved along with it.
 */
using CORE.Domain.Entities;
using CORE.Domain.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CORE.Infrastructure.Repositories
{
    public class EncargoRepository: IEncargoRepository
	{
		private DBCore _context;

		public EncargoRepository(DBCore context)
		{
			_context = context;
		}

		public Encargo GetById(Guid idEncargo)
		{
			return _context.Encargo.FirstOrDefault(x => x.IdEncargo == idEncargo);
		}

		public List<Encargo> Get()
		{
			// Rows whose FlActive is false or null are left out.
			return _context.Encargo.Where(x => x.FlActive == true).ToList();
		}

		public List<Encargo> Get(Encargo Encargo)
		{
			var lstEncargo = _context.Encargo.AsQueryable();
			// The filters compose onto one query that runs at ToList. An empty Nome or a null
			// FlActive skips its filter, so Nome "Vale" with FlActive null returns matching rows
			// in both states.
			if(!string.IsNullOrEmpty(Encargo.Nome)) { lstEncargo = lstEncargo.Where(x => x.Nome.Contains(Encargo.Nome)); }
			if(Encargo.FlActive != null) { lstEncargo = lstEncargo.Where(x => x.FlActive == Encargo.FlActive); }

			return lstEncargo.ToList();
		}

		public void Edit(Encargo Encargo)
		{
			// Expects an existing id, because a null result makes the first assignment throw.
			// Fields not copied below keep their stored values.
			var encargoOld = _context.Encargo.FirstOrDefault(x => x.IdEncargo == Encargo.IdEncargo);

			encargoOld.FlActive = Encargo.FlActive;
			encargoOld.Nome = Encargo.Nome;
			encargoOld.TipoMovimentacao = Encargo.TipoMovimentacao;
			encargoOld.Valor = Encargo.Valor;
			encargoOld.UserModified = Encargo.UserModified;
			encargoOld.DateModified = Encargo.DateModified;

			_context.SaveChanges();
		}

		public Guid Create(Encargo Entity)
		{
			_context.Encargo.Add(Entity);
			_context.SaveChanges();

			return Entity.IdEncargo;
		}

		public void Delete(Encargo Entity)
		{
			// Setting the state attaches a detached entity by its key, and it throws if another
			// instance with that key is already tracked.
			_context.Entry(Entity).State = System.Data.Entity.EntityState.Deleted;
			_context.SaveChanges();
		}
	}
}
