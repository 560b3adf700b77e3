/*
 * Describes an access profile that users point to through IdProfile and whose ProfileXForm rows
 * grant forms and actions. In the tests ValidateDelete turns true once a user has the profile, and
 * ValidateEdit reports a name clash only with another profile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CORE.Domain.Entities
{
    public class Profile
    {
        [Key]
        public int IdProfile { get; set; }
        public string Name { get; set; }
        public bool? FlActive { get; set; }
        public DateTime CreateDate { get; set; }
        public int CreateUser { get; set; }
        public DateTime? DateModified { get; set; }
        public int? UserModified { get; set; }

        public virtual User USERCreate { get; set; }
        public virtual User USERModification { get; set; }
        public virtual ICollection<User> Users { get; set; }
        public virtual ICollection<ProfileXForm> ProfileXForm { get; set; }
    }
}
