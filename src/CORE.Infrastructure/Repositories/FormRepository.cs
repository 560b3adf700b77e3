/*
 * Queries and updates Form rows in the context's FORM set. Get() returns active forms, and
 * Get(Form) narrows the set by any mix of IdForm, Name, Descricao, Icon and FlActive. Edit
 * overwrites the editable fields of the stored row and saves. ValidateCreate and ValidateEdit look
 * for a clash on Descricao, not on Name, among rows with the same FlActive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CORE.Domain.Entities;
using CORE.Domain.Interfaces.Repositories;
using CORE.Infrastructure.Repositories;

namespace CORE.Infrastructure.Repositories
{



    public class FormRepository : IFormRepository
    {
        private DBCore _context;

        public FormRepository(DBCore context)
        {
            _context = context;
        }


        public Form GetById(int idForm)
        {
            // Null when no form has this id; inactive forms are returned as well.
            return _context.FORM.Where(x => x.IdForm == idForm)

                        .FirstOrDefault();
        }

        public List<Form> Get()
        {
            return _context.FORM.Where(x => x.FlActive == true)
                .ToList();
        }

        public List<Form> Get(Form form)
        {
            // Each filter below applies only when its field is set, and every filter that applies
            // must hold. A probe with IdForm 0, empty strings and null FlActive returns every
            // form.
            var query = _context.FORM.AsQueryable();
            if (form.IdForm > 0)
            {
                query = query.Where(x => x.IdForm == form.IdForm);
            }
            
            if (!String.IsNullOrEmpty(form.Name))
            {
                // The text filters match substrings, so Icon "ab" matches any stored icon value
                // that contains "ab".
                query = query.Where(x => x.Name.Contains(form.Name));
            }

            if (!String.IsNullOrEmpty(form.Descricao))
            {
                query = query.Where(x => x.Descricao.Contains(form.Descricao));
            }

            if (!String.IsNullOrEmpty(form.Icon))
            {
                query = query.Where(x => x.Icon.Contains(form.Icon));
            }

            if (form.FlActive != null)
            {
                query = query.Where(x => x.FlActive == form.FlActive);
            }

            return query.ToList();
        }

        public void Edit(Form form)
        {
            // If no row has this IdForm, entity is null and the next assignment throws.
            var entity = _context.FORM.Where(x => x.IdForm == form.IdForm)
                                .FirstOrDefault();
            entity.FlActive = form.FlActive;
            entity.Descricao = form.Descricao;
            entity.Name = form.Name;
            entity.Icon = form.Icon;
            entity.UserModified = form.UserModified;
            entity.DateModified = form.DateModified;
            // IdForm itself is never copied; SaveChanges writes the changed fields of the tracked
            // row.
            _context.SaveChanges();

        }
        public Form ValidateEdit(Form form)
        {
            // Returns another form (different IdForm) with the same Descricao and FlActive. Two
            // forms that share only a Name are not reported.
            return _context.FORM.Where(x => x.FlActive == form.FlActive && x.IdForm != form.IdForm && x.Descricao == form.Descricao).AsQueryable().FirstOrDefault();
        }
        public Form ValidateCreate(Form form)
        {
            // No id is excluded here, so any existing form with this Descricao and flag is
            // returned.
            return _context.FORM.Where(x => x.FlActive == form.FlActive && x.Descricao == form.Descricao).AsQueryable().FirstOrDefault();
        }

        public int Create(Form Entity)
        {
            throw new NotSupportedException();
        }

        public void Delete(Form Entity)
        {
            throw new NotSupportedException();
        }

        public Form GetById(Guid Id)
        {
            throw new NotSupportedException();
        }
    }
}
