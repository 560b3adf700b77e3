/*
 * Grants profile 1 all four flags on each of forms 1 to 6 by staging six link rows with ids 1 to
 * 6, but only when PROFILE_X_FORM is empty. The profile and form ids match the rows staged by
 * ProfileMigrations and FormMigrations, and CreateUser 1 matches the user from UserMigrations. As
 * in the other seed classes, AddOrUpdate only stages the rows, and the caller's SaveChanges writes
 * them.
 */
using CORE.Domain.Entities;
using System;
using System.Data.Entity.Migrations;
using System.Linq;

namespace CORE.Infrastructure.Sends
{
    public class ProfileXFormMigrations
    {
        public static void AddOrUpdate(DBCore context)
        {
            // Any existing link row skips all six entries, so a database that already holds links
            // gets none of these.
            if (context.PROFILE_X_FORM.Any()) return;
            // AddOrUpdate matches on IdProfileXForm, so an entry whose key is already stored is
            // updated in place rather than duplicated. Each entry's IdProfileXForm equals its
            // IdForm.
            context.PROFILE_X_FORM.AddOrUpdate(new ProfileXForm[]
            {
                new ProfileXForm
                {
                    // FlSearch, FlCreate, FlDelete and FlUpdate are true here and in every other
                    // entry. Each entry reads DateTime.Now on its own, so the six CreateDate
                    // values can differ slightly. No entry sets a modification date or user,
                    // unlike the profile seed.
                    IdProfileXForm = 1,
                    IdProfile = 1,
                    IdForm = 1,
                    FlSearch = true,
                    FlCreate = true,
                    FlDelete = true,
                    FlUpdate = true,
                    CreateDate = DateTime.Now,
                    CreateUser = 1,
                    FlActive = true
                }
            });
            // The remaining entries differ from the first only in IdProfileXForm and IdForm, which
            // step together from 2 to 6.
            context.PROFILE_X_FORM.AddOrUpdate(new ProfileXForm[]
            {
                new ProfileXForm
                {
                    IdProfileXForm = 2,
                    IdProfile = 1,
                    IdForm = 2,
                    FlSearch = true,
                    FlCreate = true,
                    FlDelete = true,
                    FlUpdate = true,
                    CreateDate = DateTime.Now,
                    CreateUser = 1,
                    FlActive = true
                }
            });
            context.PROFILE_X_FORM.AddOrUpdate(new ProfileXForm[]
            {
                new ProfileXForm
                {
                    IdProfileXForm = 3,
                    IdProfile = 1,
                    IdForm = 3,
                    FlSearch = true,
                    FlCreate = true,
                    FlDelete = true,
                    FlUpdate = true,
                    CreateDate = DateTime.Now,
                    CreateUser = 1,
                    FlActive = true
                }
            });
            context.PROFILE_X_FORM.AddOrUpdate(new ProfileXForm[]
            {
                new ProfileXForm
                {
                    IdProfileXForm = 4,
                    IdProfile = 1,
                    IdForm = 4,
                    FlSearch = true,
                    FlCreate = true,
                    FlDelete = true,
                    FlUpdate = true,
                    CreateDate = DateTime.Now,
                    CreateUser = 1,
                    FlActive = true
                }
            });
            context.PROFILE_X_FORM.AddOrUpdate(new ProfileXForm[]
            {
                new ProfileXForm
                {
                    IdProfileXForm = 5,
                    IdProfile = 1,
                    IdForm = 5,
                    FlSearch = true,
                    FlCreate = true,
                    FlDelete = true,
                    FlUpdate = true,
                    CreateDate = DateTime.Now,
                    CreateUser = 1,
                    FlActive = true
                }
            });
            context.PROFILE_X_FORM.AddOrUpdate(new ProfileXForm[]
            {
                new ProfileXForm
                {
                    IdProfileXForm = 6,
                    IdProfile = 1,
                    IdForm = 6,
                    FlSearch = true,
                    FlCreate = true,
                    FlDelete = true,
                    FlUpdate = true,
                    CreateDate = DateTime.Now,
                    CreateUser = 1,
                    FlActive = true
                }
            });
        }
    }
}
