/*
 * Builds unsaved test entities whose unique fields all come from one key string, so calls with
 * different keys give rows with distinct login, email, document, matricula, CPF and RG values.
 */
using System;
using CORE.Domain.Entities;

namespace CORE.Tests
{
    // New rows for the tests, created by the seeded user 1.
    static class Make
    {
        /// <summary>
        /// The profile defaults to 1, the seeded Administrador profile. Document is the login
        /// upper-cased, so "inactive.user" gives "INACTIVE.USER".
        /// </summary>
        public static User User(string login, int? idProfile = 1, bool active = true)
            => new User { Name = "User " + login, Login = login, Password = "secret", Email = login + "@core.test", Document = login.ToUpperInvariant(), IdProfile = idProfile, FlActive = active, Birthday = new DateTime(1990, 1, 2), CreateDate = DateTime.Now, CreateUser = 1 };

        public static Profile Profile(string name, bool active = true)
            => new Profile { Name = name, FlActive = active, CreateDate = DateTime.Now, CreateUser = 1 };

        /// <summary>
        /// With no arguments, cargo and loja are Guid.Empty. Admission is thirty days before today,
        /// and CreateDate is left unset.
        /// </summary>
        public static Funcionario Funcionario(string nome, Guid idCargo = default(Guid), Guid idLoja = default(Guid))
            => new Funcionario { Nome = nome, Matricula = nome, NrCPF = nome + "-cpf", NrRG = nome + "-rg", Email = nome + "@core.test", DtAdmissao = DateTime.Today.AddDays(-30), SalarioBase = 1500.50m, IdCargo = idCargo, IdLoja = idLoja, FlActive = true, CreateUser = 1 };
    }
}
