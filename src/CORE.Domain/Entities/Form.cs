/*
 * Describes a screen granted to profiles through ProfileXForm rows; in the tests the repository
 * lists, filters and edits forms but throws NotSupportedException on create and delete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CORE.Domain.Entities
{
    public class Form
    {
        [Key]
        public int IdForm { get; set; }
        public string Name { get; set; }
        public string Descricao { get; set; }
        public string Icon { get; set; }
        public bool? FlActive { get; set; }
        public DateTime? DateModified { get; set; }
        public int? UserModified { get; set; }

        public virtual ICollection<ProfileXForm> ProfileXForm { get; set; }
    }
}
