/*
 * Profile–form access contract: the base repository's operations under their own names, plus
 * DisableByProfile, the only asynchronous member, after which the tests find none of that
 * profile's rows in the filtered list.
 */
using CORE.Domain.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CORE.Domain.Interfaces.Repositories
{
    public interface IProfileXFormRepository
    {
        ProfileXForm GetProfileFormById(int idProfileForm);
        List<ProfileXForm> GetProfileForm();
        List<ProfileXForm> GetProfileForm(ProfileXForm profileForm);
        int Create(ProfileXForm profileForm);
        void Edit(ProfileXForm profileForm);
        ProfileXForm ValidateCreate(ProfileXForm profile);
        ProfileXForm ValidateEdit(ProfileXForm profile);
        void Delete(ProfileXForm profileForm);
        Task DisableByProfile(int id);
    }
}
