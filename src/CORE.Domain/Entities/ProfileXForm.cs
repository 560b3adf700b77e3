/*
 * Grants one profile one form, with flags for search, create, update and delete and its own
 * FlActive. The example program prints a user's rows only when FlActive is set, listing the
 * granted actions after the form name.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CORE.Domain.Entities
{
    public class ProfileXForm
    {
        [Key]
        public int IdProfileXForm { get; set; }
        public int IdProfile { get; set; }
        public int IdForm { get; set; }
        public bool FlSearch { get; set; }
        public bool FlCreate { get; set; }
        public bool FlUpdate { get; set; }
        public bool FlDelete { get; set; }
        public bool FlActive { get; set; }
        public DateTime CreateDate { get; set; }
        public int CreateUser { get; set; }
        public DateTime? DateModified { get; set; }
        public int? UserModified { get; set; }

        public virtual Profile Profile { get; set; }
        public virtual Form Form { get; set; }
        public virtual User UserCreation { get; set; }
        public virtual User UserModification { get; set; }
    }
}
