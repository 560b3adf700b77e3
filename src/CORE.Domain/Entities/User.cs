/*
 * Holds a login account: identity and contact data, password, birthday, an optional IdProfile with
 * its Profile navigation, a nullable FlActive, audit fields and collections of related profiles,
 * accesses, positions, stores and employees.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CORE.Domain.Entities
{
    public class User
    {
        [Key]
        public int IdUser { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// ValidateCreate and ValidateEdit in the tests return another user sharing this login, the
        /// Email or the Document; ValidateEdit ignores a match on the user's own IdUser.
        /// </summary>
        public string Login { get; set; }
        /// <summary>
        /// Edit keeps the stored value unless the new one equals Document's digits: with
        /// "123.456.789-00", "12345678900" is taken and "guess" is not. EditPassword sets it
        /// outright.
        /// </summary>
        public string Password { get; set; }
        public string Email { get; set; }
        public string Document { get; set; }
        public string Gender { get; set; }
        public string Phone { get; set; }
        public DateTime Birthday { get; set; }
        public int? IdProfile { get; set; }
        public bool? FlActive { get; set; }
        public DateTime CreateDate { get; set; }
        public int CreateUser { get; set; }
        public DateTime? DateModified { get; set; }
        public int? UserModified { get; set; }

        public virtual Profile Profile { get; set; }
        public virtual ICollection<Profile> Profile1 { get; set; }
        public virtual ICollection<Profile> Profile2 { get; set; }
        public virtual ICollection<ProfileXForm> ProfileXForm { get; set; }
        public virtual ICollection<ProfileXForm> ProfileXForm1 { get; set; }
        public virtual ICollection<Cargo> Cargo { get; set; }
        public virtual ICollection<Cargo> Cargo2 { get; set; }
        public virtual ICollection<Loja> Loja { get; set; }
        public virtual ICollection<Loja> Loja2 { get; set; }
        public virtual ICollection<Funcionario> Funcionario { get; set; }
        public virtual ICollection<Funcionario> Funcionario2 { get; set; }
        public virtual ICollection<Funcionario> Funcionario3 { get; set; }
    }
}
