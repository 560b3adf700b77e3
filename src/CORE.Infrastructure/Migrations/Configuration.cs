/*
 * Configures Entity Framework code-first migrations for the DBCore context on MySQL and seeds its
 * reference data. It also defines a database initializer that only creates a missing database.
 * Seed runs the per-entity AddOrUpdate helpers in a fixed order: system configuration and forms
 * first, then profiles saved with foreign key checks off, then users and profile-form links saved
 * together.
 */
namespace CORE.Infrastructure.Migrations
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Validation;
    using MySql.Data.Entity;
    using CORE.Domain.Entities;
    using CORE.Infrastructure.Sends;
    using System.Collections.Generic;
    using CORE.Infrastructure;

    internal sealed class Configuration : DbMigrationsConfiguration<DBCore>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = true;
            // The provider name must match the connection's provider so that migrations generate
            // MySQL-specific SQL.
            SetSqlGenerator("MySql.Data.MySqlClient", new MySqlMigrationSqlGenerator());
        }

        protected override void Seed(DBCore context)
        {
            ConfigurationSystemMigrations.AddOrUpdate(context);
            FormMigrations.AddOrUpdate(context);
            // The seeded profile and user reference each other: the profile is saved first, without foreign key checks.
            context.Database.Connection.Open();
            context.Database.ExecuteSqlCommand("SET FOREIGN_KEY_CHECKS = 0");
            ProfileMigrations.AddOrUpdate(context);
            context.SaveChanges();
            context.Database.ExecuteSqlCommand("SET FOREIGN_KEY_CHECKS = 1");
            UserMigrations.AddOrUpdate(context);
            ProfileXFormMigrations.AddOrUpdate(context);

            try
            {
                // Saves users and profile-form links with foreign key checks back on.
                context.SaveChanges();
            }
            catch (DbEntityValidationException ex)
            {
                var errorMessages = new List<string>();

                foreach (var eve in ex.EntityValidationErrors)
                {
                    errorMessages.Add(string.Format("{0}: Entity of type \"{1}\" in state \"{2}\" has the following validation errors:",
                        DateTime.Now, eve.Entry.Entity.GetType().Name, eve.Entry.State));

                    foreach (var ve in eve.ValidationErrors)
                    {
                        errorMessages.Add(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                            ve.PropertyName, ve.ErrorMessage));
                    }
                }

                throw; // Add a breakpoint here to see the exception              
            }
        }
    }

    /// <summary>
    /// Creates the database when it does not exist, and returns when it exists and matches the
    /// model. An existing database that does not match is left as it is, and any exception from the
    /// checks or the create is caught and ignored.
    /// </summary>
    public abstract class MigrateMulticanalDatabaseToLatestVersion<TContext> : IDatabaseInitializer<TContext> where TContext : DbContext
    {
        public void InitializeDatabase(TContext context)
        {
            bool exists = context.Database.Exists();
            try
            {
                if (exists && context.Database.CompatibleWithModel(true))
                {
                    return;
                }
                else if (!exists)
                {
                    context.Database.Create();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
