/*
 * Stages one active user, id 1, when USER is empty. The user is linked to profile 1 from
 * ProfileMigrations, and its CreateUser id points at itself. CreateDate and Birthday both take the
 * local time at seeding, and the row is written when the caller saves.
 */
using CORE.Domain.Entities;
using System;
using System.Data.Entity.Migrations;
using System.Linq;

namespace CORE.Infrastructure.Sends
{
    public class UserMigrations
    {
        public static void AddOrUpdate(DBCore context)
        {
            if (context.USER.Any()) return;
            context.USER.AddOrUpdate(new User[]
            {
                new User
                {
                    IdUser = 1,
                    Name = "Administrator",
                    Login="Admin",
                    Password="Admin",
                    Email="administrator@administrator.com",
                    Document="00000000000",
                    IdProfile=1,
                    CreateDate = DateTime.Now,
                    CreateUser = 1,
                    FlActive = true,
                    Birthday=DateTime.Now
                }
            });
        }
    }
}
