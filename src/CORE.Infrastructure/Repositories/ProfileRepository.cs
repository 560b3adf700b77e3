/*
 * Reads and writes Profile rows through the shared DBCore context, and every create, edit and
 * delete saves immediately. The Validate methods look for conflicting rows and return the first
 * match or null, and ValidateDelete reports whether any user still points at a profile.
 */
using CORE.Domain.Entities;
using CORE.Domain.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CORE.Infrastructure.Repositories
{
    public class ProfileRepository : IProfileRepository
    {
        DBCore _context;

        public ProfileRepository(DBCore context)
        {
            _context = context;
        }


        public Profile GetById(int idProfile)
        {
            return _context.PROFILE.FirstOrDefault(x => x.IdProfile == idProfile);
        }

        public List<Profile> Get()
        {
            return _context.PROFILE.Where(x => x.FlActive == true).ToList();
        }


        /// <summary>
        /// Builds the query from whichever filter fields are set: a null FlActive, an IdProfile of
        /// zero or less and an empty Name add no condition. For example, FlActive null with Name
        /// "adm" returns every profile, active or not, whose name contains "adm".
        /// </summary>
        public List<Profile> Get(Profile profile)
        {            

            var profiles = _context.PROFILE.AsQueryable();

            if (profile.FlActive.HasValue)
            {
                profiles = profiles.Where(x => x.FlActive == profile.FlActive);
            }

            if (profile.IdProfile > 0)
            {
                profiles = profiles.Where(x => x.IdProfile == profile.IdProfile);
            }

            if (!string.IsNullOrEmpty(profile.Name))
            {
                profiles = profiles.Where(x => x.Name.Contains(profile.Name));
            }

            return profiles.ToList();
        }

        public int Create(Profile profile)
        {
            _context.PROFILE.Add(profile);
            _context.SaveChanges();
            // The key is read after SaveChanges, which fills in the generated identity.
            return profile.IdProfile;
        }

        public void Edit(Profile profile)
        {
            // If no profile has this id, entity is null and the next assignment throws a
            // NullReferenceException.
            var entity = _context.PROFILE.FirstOrDefault(x => x.IdProfile == profile.IdProfile);
            entity.FlActive = profile.FlActive;
            entity.Name = profile.Name;
            entity.DateModified = profile.DateModified;
            entity.UserModified = profile.UserModified;
            _context.SaveChanges();
        }

        public Profile ValidateEdit(Profile profile)
        {
            // Finds another active profile that already uses the same name; the profile's own id
            // is excluded, so saving it unchanged is not a clash.
            return _context.PROFILE.Where(x => x.FlActive == true && x.IdProfile != profile.IdProfile && x.Name == profile.Name).AsQueryable().FirstOrDefault();
        }

        public Profile ValidateCreate(Profile profile)
        {
            return _context.PROFILE.Where(x => x.FlActive == profile.FlActive && x.Name == profile.Name).AsQueryable().FirstOrDefault();
        }

        public bool ValidateDelete(Profile Entity)
        {
            // True means at least one user still references this profile.
            return _context.USER.Any(x => x.IdProfile == Entity.IdProfile);
        }

        public void Delete(Profile Entity)
        {
            _context.Entry(Entity).State = System.Data.Entity.EntityState.Deleted;
            _context.SaveChanges();
        }
    }
}
