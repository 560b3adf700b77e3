/*
 * Runs in the xUnit "database" collection, so these tests never run in parallel with others in
 * that collection. Each repository gets its own new DBCore, so each check reads what was saved
 * rather than what one context has cached.
 */
using System;
using System.Linq;
using CORE.Domain.Entities;
using CORE.Infrastructure;
using CORE.Infrastructure.Repositories;
using Xunit;

namespace CORE.Tests
{
    [Collection("database")]
    public class SetUpAndSignInTests
    {
        [Fact]
        public void AFreshDatabaseGetsItsTablesKeysAndSeedOnce()
        {
            using (var context = new DBCore())
            {
                // DATABASE() limits the query to the current schema. Both lists are sorted because
                // the query gives no fixed order.
                var tables = context.Database.SqlQuery<string>("SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE()").ToList();
                Assert.Equal(new[] { "__MigrationHistory", "Cargo", "CONFIGURATIONSYSTEM", "Dependente", "Documento", "Encargo", "FORM", "Funcionario", "Loja", "Ocorrencia", "Profile", "ProfileXForm", "USER" }.OrderBy(t => t), tables.OrderBy(t => t));
                // Counts every foreign key constraint in the schema.
                Assert.Equal(18, context.Database.SqlQuery<int>("SELECT COUNT(*) FROM information_schema.REFERENTIAL_CONSTRAINTS WHERE CONSTRAINT_SCHEMA = DATABASE()").Single());

                // The password is changed through a separate context. Initialize(true) then forces
                // the initializer to run again, and the checks that follow show the seed neither
                // overwrites the existing row nor duplicates the forms.
                new UserRepository(new DBCore()).EditPassword(new User { IdUser = 1, Password = "changed", UserModified = 1, DateModified = DateTime.Now });
                context.Database.Initialize(true);
                Assert.Equal("changed", context.USER.Single(u => u.IdUser == 1).Password);
                Assert.Equal(6, context.FORM.Count());
                Assert.Equal(6, context.PROFILE_X_FORM.Count(a => a.IdProfile == 1));
            }
            // Reads through new contexts after the first one is disposed.
            var configuration = new ConfigurationRepository(new DBCore()).GetConfiguration();
            Assert.Equal("CoreSystem", configuration.Name);
            Assert.Equal("26292e", configuration.ColorSystem);
            // Sorting by IdForm makes this check the seed's order as well as its names.
            Assert.Equal(new[] { "User", "Profile", "Form", "ProfileForm", "Customer", "Configuration" }, new FormRepository(new DBCore()).Get().OrderBy(f => f.IdForm).Select(f => f.Name));
            Assert.Equal("Administrador", new ProfileRepository(new DBCore()).GetById(1).Name);
            Assert.Equal("Admin", new UserRepository(new DBCore()).GetById(1).Login);
        }

        [Fact]
        public void SignInReturnsTheActiveUserWithProfileAccessesAndForms()
        {
            // Only a login is passed, and the user still comes back with its profile, accesses and
            // forms loaded.
            var user = new UserRepository(new DBCore()).SignIn(new User { Login = "Admin" });

            Assert.Equal("Administrador", user.Profile.Name);
            Assert.Equal(new[] { "User", "Profile", "Form", "ProfileForm", "Customer", "Configuration" }, user.Profile.ProfileXForm.OrderBy(a => a.IdForm).Select(a => a.Form.Name));
            // An unknown login returns null rather than throwing.
            Assert.Null(new UserRepository(new DBCore()).SignIn(new User { Login = "Nobody" }));
        }

        [Fact]
        public void SignInRefusesAnInactiveUserAndAUserOfAnInactiveProfile()
        {
            // Create's result is passed to Make.User as the profile id.
            var inactiveProfile = new ProfileRepository(new DBCore()).Create(Make.Profile("Inactive", active: false));
            new UserRepository(new DBCore()).Create(Make.User("inactive.user", active: false));
            new UserRepository(new DBCore()).Create(Make.User("inactive.profile", inactiveProfile));

            // Both users exist, so these nulls come from the active flags, not from a missing
            // login.
            Assert.Null(new UserRepository(new DBCore()).SignIn(new User { Login = "inactive.user" }));
            Assert.Null(new UserRepository(new DBCore()).SignIn(new User { Login = "inactive.profile" }));
        }
    }
}
