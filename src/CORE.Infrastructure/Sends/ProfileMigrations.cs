/*
 * Stages one active profile, id 1, when PROFILE is empty. Its creator and modifier ids are 1, the
 * IdUser that UserMigrations seeds, and both dates take the local time at seeding.
 */
using CORE.Domain.Entities;
using System;
using System.Data.Entity.Migrations;
using System.Linq;

namespace CORE.Infrastructure.Sends
{
    public class ProfileMigrations
    {
        public static void AddOrUpdate(DBCore context)
        {
            if (context.PROFILE.Any()) return;
            context.PROFILE.AddOrUpdate(new Profile[]
            {
                new Profile
                {
                    IdProfile = 1,
                    Name = "Administrador",
                    CreateDate = DateTime.Now,
                    CreateUser = 1,
                    DateModified = DateTime.Now,
                    UserModified = 1,
                    FlActive = true
                }
            });
        }
    }
}
