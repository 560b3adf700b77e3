/*
 * Checks the user, profile, access, form and configuration repositories against the shared test
 * database. Each helper builds its repository on a new DBCore, so a read after a write goes to the
 * database instead of to a context's cached entities. Where an entity is loaded and then edited or
 * deleted, one repository instance does both, so its context tracks the entity. The asserts rely
 * on the data the first DBCore writes: six forms, form 5 with icon fa-users, form 1 named User,
 * form 2 described as Perfil, and six accesses for profile 1.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CORE.Domain.Entities;
using CORE.Infrastructure;
using CORE.Infrastructure.Repositories;
using Xunit;

namespace CORE.Tests
{
    /// <summary>
    /// The shared collection makes these facts run one at a time with HrTests, after
    /// DatabaseFixture has dropped the database.
    /// </summary>
    [Collection("database")]
    public class AccessControlTests
    {
        static UserRepository Users() => new UserRepository(new DBCore());
        static ProfileRepository Profiles() => new ProfileRepository(new DBCore());
        static ProfileXFormRepository Accesses() => new ProfileXFormRepository(new DBCore());

        /// <summary>
        /// An active access granting all four actions, created by user 1.
        /// </summary>
        static ProfileXForm Access(int idProfile, int idForm)
            => new ProfileXForm { IdProfile = idProfile, IdForm = idForm, FlSearch = true, FlCreate = true, FlUpdate = true, FlDelete = true, FlActive = true, CreateDate = DateTime.Now, CreateUser = 1 };

        [Fact]
        public void UsersAreCreatedListedFilteredEditedAndDeleted()
        {
            var id = Users().Create(Make.User("maria"));
            Assert.Contains(Users().Get(), u => u.IdUser == id);
            // Parts of the name and login ("maria", "mar") combine with IdProfile 1 and FlActive,
            // and exactly one user must match.
            Assert.Equal(id, Users().Get(new User { Name = "maria", Login = "mar", IdProfile = 1, FlActive = true }).Single().IdUser);

            // One instance loads and edits, so the edit goes through the context that tracks the
            // user.
            var users = Users();
            var user = users.GetById(id);
            user.Name = "Maria Silva";
            users.Edit(user);
            // EditPassword needs only the id, the new password and the modification fields.
            users.EditPassword(new User { IdUser = id, Password = "changed", UserModified = 1, DateModified = DateTime.Now });
            var edited = Users().GetById(id);
            Assert.Equal("Maria Silva", edited.Name);
            Assert.Equal("changed", edited.Password);

            Users().Delete(edited);
            // After Delete, GetById returns null rather than throwing.
            Assert.Null(Users().GetById(id));
        }

        [Fact]
        public void UserEditTakesThePasswordOnlyWhenItIsTheDocumentsDigits()
        {
            var user = Make.User("pedro");
            user.Document = "123.456.789-00";
            var id = Users().Create(user);

            // The stored value stays "secret", the password from Make.User, because "guess" is not
            // the document's digits.
            user.Password = "guess";
            Users().Edit(user);
            Assert.Equal("secret", Users().GetById(id).Password);

            user.Password = "12345678900";
            Users().Edit(user);
            Assert.Equal("12345678900", Users().GetById(id).Password);
        }

        [Fact]
        public void UserValidationFindsAnotherUserWithTheSameLoginEmailOrDocument()
        {
            var id = Users().Create(Make.User("joao"));
            // Each step below sets one of other's three fields to joao's value: first the login,
            // then the email, then the document "JOAO".
            var other = new User { FlActive = true, Login = "none", Email = "none", Document = "none" };

            Assert.Null(Users().ValidateCreate(other));
            other.Login = "joao";
            Assert.Equal(id, Users().ValidateCreate(other).IdUser);
            other.Login = "none";
            other.Email = "joao@core.test";
            Assert.Equal(id, Users().ValidateCreate(other).IdUser);
            other.Email = "none";
            other.Document = "JOAO";
            // ValidateEdit also reports another user's matching document; once IdUser is set to
            // joao's own id, the only match is itself and the result is null.
            Assert.Equal(id, Users().ValidateEdit(other).IdUser);
            other.IdUser = id;
            Assert.Null(Users().ValidateEdit(other));
        }

        [Fact]
        public void ProfilesAreCreatedListedFilteredEditedAndDeleted()
        {
            var id = Profiles().Create(Make.Profile("Gerente"));
            Assert.Contains(Profiles().Get(), p => p.IdProfile == id);
            // The name filter matches part of the name, "Geren".
            Assert.Equal(id, Profiles().Get(new Profile { Name = "Geren", FlActive = true }).Single().IdProfile);

            var profiles = Profiles();
            var profile = profiles.GetById(id);
            profile.Name = "Gerente Geral";
            profiles.Edit(profile);
            Assert.Equal("Gerente Geral", Profiles().GetById(id).Name);

            profiles.Delete(profile);
            Assert.Null(Profiles().GetById(id));
        }

        [Fact]
        public void ProfileValidationFindsTheSameNameAndAProfileInUse()
        {
            var id = Profiles().Create(Make.Profile("Caixa"));

            Assert.Equal(id, Profiles().ValidateCreate(Make.Profile("Caixa")).IdProfile);
            Assert.Null(Profiles().ValidateCreate(Make.Profile("Estoquista")));
            Assert.Null(Profiles().ValidateEdit(new Profile { IdProfile = id, Name = "Caixa" }));
            // ValidateEdit ignores the profile itself but reports the clash when profile 1 takes
            // the same name.
            Assert.Equal(id, Profiles().ValidateEdit(new Profile { IdProfile = 1, Name = "Caixa" }).IdProfile);

            // ValidateDelete is false for an unused profile and true once a user holds it, so true
            // means in use.
            Assert.False(Profiles().ValidateDelete(new Profile { IdProfile = id }));
            Users().Create(Make.User("caixa1", id));
            Assert.True(Profiles().ValidateDelete(new Profile { IdProfile = id }));
        }

        [Fact]
        public async Task AccessesAreCreatedFoundEditedDeletedAndDisabledByProfile()
        {
            var profile = Profiles().Create(Make.Profile("Vendedor"));
            var id = Accesses().Create(Access(profile, 1));
            Accesses().Create(Access(profile, 2));
            Assert.Contains(Accesses().GetProfileForm(), a => a.IdProfileXForm == id);
            var found = Accesses().GetProfileForm(new ProfileXForm { IdProfile = profile, IdForm = 1 }).Single();
            // The filtered rows come with Profile and Form loaded.
            Assert.Equal(("Vendedor", "User"), (found.Profile.Name, found.Form.Name));

            // A second access for the same profile and form is a clash; the row itself is not.
            Assert.Equal(id, Accesses().ValidateCreate(Access(profile, 1)).IdProfileXForm);
            Assert.Null(Accesses().ValidateEdit(new ProfileXForm { IdProfileXForm = id, IdProfile = profile, IdForm = 1, FlActive = true }));

            var accesses = Accesses();
            var access = accesses.GetProfileFormById(id);
            access.FlDelete = false;
            accesses.Edit(access);
            Assert.False(Accesses().GetProfileFormById(id).FlDelete);
            // Delete goes through the instance that loaded the access.
            accesses.Delete(access);
            Assert.Null(Accesses().GetProfileFormById(id));

            // After the awaited call, this profile's form 2 row no longer appears in the filtered
            // list, while profile 1 keeps its six.
            await Accesses().DisableByProfile(profile);
            Assert.Empty(Accesses().GetProfileForm(new ProfileXForm { IdProfile = profile }));
            Assert.Equal(6, Accesses().GetProfileForm(new ProfileXForm { IdProfile = 1 }).Count);
        }

        [Fact]
        public void FormsAreListedFilteredAndEditedButNotCreatedOrDeleted()
        {
            var forms = new FormRepository(new DBCore());
            Assert.Equal(6, forms.Get().Count);
            Assert.Equal(5, forms.Get(new Form { Icon = "fa-users", FlActive = true }).Single().IdForm);

            var form = forms.GetById(5);
            form.Descricao = "Clientes";
            forms.Edit(form);
            Assert.Equal("Clientes", new FormRepository(new DBCore()).GetById(5).Descricao);
            // Validation matches on Descricao: "Perfil" clashes with form 2 on create, but not
            // when editing form 2 itself.
            Assert.Equal(2, forms.ValidateCreate(new Form { Descricao = "Perfil", FlActive = true }).IdForm);
            Assert.Null(forms.ValidateEdit(new Form { IdForm = 2, Descricao = "Perfil", FlActive = true }));

            // Forms are a fixed list here: Create and Delete throw NotSupportedException.
            Assert.Throws<NotSupportedException>(() => forms.Create(new Form()));
            Assert.Throws<NotSupportedException>(() => forms.Delete(form));
        }

        [Fact]
        public void TheSystemConfigurationIsReadAndEdited()
        {
            var configurations = new ConfigurationRepository(new DBCore());
            configurations.Edit(new ConfigurationSystem { IdConfigurationSystem = 1, Name = "Loja", ColorSystem = "ffffff" });
            var edited = new ConfigurationRepository(new DBCore()).GetConfiguration();
            // Row 1 is put back to "CoreSystem" and "26292e" before asserting, so it is restored
            // even when the assert fails.
            configurations.Edit(new ConfigurationSystem { IdConfigurationSystem = 1, Name = "CoreSystem", ColorSystem = "26292e" });

            Assert.Equal(("Loja", "ffffff"), (edited.Name, edited.ColorSystem));
        }
    }
}
