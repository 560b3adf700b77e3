/*
 * Describes a job position whose Guid key is generated whenever an instance is built, and which
 * CargoRepository.Create returns in the tests; it carries a name, IdTempoExperienciar, a nullable
 * FlActive and audit fields.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CORE.Domain.Entities
{
    public class Cargo
    {
        [Key]
        public Guid IdCargo { get; set; } = Guid.NewGuid();
        public string Nome { get; set; }
        public int IdTempoExperienciar { get; set; }
        public bool? FlActive { get; set; }
        public int CreateUser { get; set; }
        public DateTime? DateModified { get; set; }
        public int? UserModified { get; set; }

        public virtual User USERCreate { get; set; }
        public virtual User USERModification { get; set; }
    }
}
