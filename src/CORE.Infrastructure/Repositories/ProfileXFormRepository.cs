/*
 * Manages the links between profiles and forms, each carrying create, search, update and delete
 * flags, through the shared DBCore context. Writes save immediately. The Validate methods return
 * an existing row for the same profile and form pair, or null, and DisableByProfile switches off
 * every link of one profile.
 */
using System.Collections.Generic;
using System.Linq;
using CORE.Domain.Entities;
using CORE.Domain.Interfaces.Repositories;
using System.Data.Entity;
using System.Threading.Tasks;

namespace CORE.Infrastructure.Repositories
{
    public class ProfileXFormRepository : IProfileXFormRepository
    {
        DBCore _context;

        public ProfileXFormRepository(DBCore context)
        {
            _context = context;
        }
        public ProfileXForm GetProfileFormById(int idProfileForm)
        {
            return _context.PROFILE_X_FORM.FirstOrDefault(x => x.IdProfileXForm == idProfileForm);
        }

        public List<ProfileXForm> GetProfileForm()
        {
            // Lazy loading is switched on for the context instance, so it stays on for later
            // queries made through the same context.
            _context.Configuration.LazyLoadingEnabled = true;

            return _context.PROFILE_X_FORM.Where(x => x.FlActive == true).ToList();
        }

        public List<ProfileXForm> GetProfileForm(ProfileXForm profileForm)
        {
            _context.Configuration.LazyLoadingEnabled = true;
            // Only active links are returned, whatever the filter says, with Profile and Form
            // loaded eagerly; zero or negative ids in the filter add no condition.
            var profileForms = _context.PROFILE_X_FORM.Include(x => x.Profile).Include(x => x.Form).Where(x=> x.FlActive == true).AsQueryable();

            if (profileForm.IdProfile > 0)
            {
                profileForms = profileForms.Where(x => x.IdProfile == profileForm.IdProfile);
            }

            if (profileForm.IdForm > 0)
            {
                profileForms = profileForms.Where(x => x.IdForm == profileForm.IdForm);
            }

            if(profileForm.IdProfileXForm > 0)
            {
                profileForms = profileForms.Where(x => x.IdProfileXForm == profileForm.IdProfileXForm);
            }

            return profileForms.ToList();
        }

        public int Create(ProfileXForm profileForm)
        {
            _context.PROFILE_X_FORM.Add(profileForm);
            _context.SaveChanges();
            return profileForm.IdProfileXForm;
        }

        public void Edit(ProfileXForm profileForm)
        {
            // If no link has this id, entity is null and the following assignment throws.
            var entity = _context.PROFILE_X_FORM.Where(x => x.IdProfileXForm == profileForm.IdProfileXForm).FirstOrDefault();
            entity.IdProfile = profileForm.IdProfile;
            entity.IdForm = profileForm.IdForm;
            entity.FlActive = profileForm.FlActive;
            entity.DateModified = profileForm.DateModified;
            entity.UserModified = profileForm.UserModified;
            entity.FlCreate = profileForm.FlCreate;
            entity.FlSearch = profileForm.FlSearch;
            entity.FlUpdate = profileForm.FlUpdate;
            entity.FlDelete = profileForm.FlDelete;
            _context.SaveChanges();
        }

        public ProfileXForm ValidateEdit(ProfileXForm profile)
        {
            // A row counts as a duplicate when it has the same profile, form and FlActive value
            // and a different id.
            return _context.PROFILE_X_FORM.Where(x => x.FlActive == profile.FlActive && x.IdProfileXForm != profile.IdProfileXForm && x.IdProfile == profile.IdProfile && x.IdForm == profile.IdForm).AsQueryable().FirstOrDefault();
        }

        public ProfileXForm ValidateCreate(ProfileXForm profile)
        {
            // Same match as ValidateEdit, but without excluding any id.
            return _context.PROFILE_X_FORM.Where(x => x.FlActive == profile.FlActive && x.IdProfile == profile.IdProfile && x.IdForm == profile.IdForm).AsQueryable().FirstOrDefault();
        }

        public void Delete(ProfileXForm profileForm)
        {
            _context.Entry(profileForm).State = System.Data.Entity.EntityState.Deleted;
            _context.SaveChanges();
        }

        public async Task DisableByProfile(int id)
        {
            // ForEachAsync loads every link of the profile, active or not, as tracked entities and
            // sets each FlActive to false in memory. The following SaveChanges writes those
            // updates, and when the profile has no links it writes nothing.
            await _context.PROFILE_X_FORM.Where(profile => profile.IdProfile == id)
                         .ForEachAsync(profileXForm => profileXForm.FlActive = false);
            _context.SaveChanges();
        }
    }
}
